/*
 * Maps names to the Control types in the executing assembly that carry this attribute, then builds
 * those controls and shows them as fixed-size modal dialogs. Controls that are not a Form are
 * wrapped in a UserControlHostForm. The name-to-type table is built lazily on first use, and Init
 * builds it early on a worker task. Before showing a form that implements IFR, the code may check
 * that MainForm's FR is connected. If it is not, it first shows the connect2 dialog and throws
 * OperationCanceledException unless that dialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Linq.Expressions;
using Helpers;
using Helpers.Attr;
using System.Threading.Tasks;
using NLog;
namespace SC {
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal class FormNameAttribute : Attribute {
        static readonly Logger logger = LogManager.GetCurrentClassLogger();
        public string Name { get; private set; }
        /// <summary>
        /// Defaults to true in the constructor, so a form opts out of the connection check only by
        /// setting it to false.
        /// </summary>
        public bool EnsureEkkrIsConnected { get; set; }
        public FormNameAttribute(string Name) {
            this.Name = Name;
            this.EnsureEkkrIsConnected = true;
        }

        /// <summary>
        /// A type can carry several names, since AllowMultiple is true, but ToDictionary throws on
        /// a name used twice; Lazy then caches that exception, so every later lookup rethrows it.
        /// </summary>
        static Lazy<IDictionary<string, Type>> formTypes = new Lazy<IDictionary<string, Type>>(() => getFormTypes());

        /// <summary>
        /// The task result is discarded; the continuation runs only if building the table faulted,
        /// and it only logs the error.
        /// </summary>
        public static void Init() {
            Task
                .Factory
                .StartNew(
                    () => {
                        return formTypes.Value;
                    }
                ).ContinueWith(
                    a => { // error
                        logger.Error("FormName.Init(): {0}", a.Exception);
                    }
                    , TaskContinuationOptions.OnlyOnFaulted
                );
        }
        static IDictionary<string, Type> getFormTypes() {
            var query0 =
                from t in Assembly
                    .GetExecutingAssembly()
                    .GetTypes()
                where typeof(Control).IsAssignableFrom(t)
                let Attrs = Attr.GetAttributes<FormNameAttribute>(t)
                where Attrs != null && Attrs.Length > 0
                from A in Attrs
                select new Tuple<string,Type>(A.Name, t)
                ;

            return query0.ToDictionary(k => k.Item1, v=>v.Item2);
        }
        static Func<string, Func<Control>> GetFormConstructorByName = CachingFunc.Create<string, Func<Control>>(
            getFormConstructorByName
        );

        /// <summary>
        /// Returns null for an unknown name; otherwise it compiles a call to the parameterless
        /// constructor once and returns a factory that reuses it.
        /// </summary>
        static Func<Control> getFormConstructorByName(String FormName) {
            Type t;
            if (formTypes.Value.TryGetValue(FormName, out t)) {
                var ctor = Expression.Lambda<Func<object>>(Expression.New(t)).Compile();
                Func<Control> func = () =>
                {
                    try {
                        var obj = ctor();

                        // Passes on the name that was used, because one type may be registered
                        // under several names.
                        if (obj is IFormName) {
                            obj.toType<IFormName>().FormName = FormName;
                        }



                        return (Control)obj;
                    } catch (TargetInvocationException e) {
                        throw e.InnerException;
                    }
                };
                return func;
            }


            return null;
        }
        /// <summary>
        /// Reads FR from MainForm.Instance, so the main form must already exist.
        /// </summary>
        static void ensure_connected(IWin32Window window) {
            var FR = MainForm.Instance.FR;
            if (!FR.IsConnected) {
                if (ShowForm<Controls.connect2>(window) != System.Windows.Forms.DialogResult.OK) {
                    throw new OperationCanceledException();// не соединились, а шо ему делать тут!
                }
            }
        }
        public static DialogResult ShowForm<T>(IWin32Window window) where T : Control, new() {
            if (require_FR<T>()) {
                ensure_connected(window);
            }


            var F = CreateFormOfType<T>();

            configure_form(F);

            if (F is IPreinit) {
                F.toType<IPreinit>().Preinit();
            }

            // The form is disposed as soon as the modal dialog closes.
            using (F)
                return F.ShowDialog(window ?? MainForm.Instance);
        }



        public static DialogResult ShowFormByName(IWin32Window window, String FormName) {
            var w = window ?? MainForm.Instance;
            var F = CreateFormByName(FormName);
            if (F == null) {
                throw new NotImplementedException("Форма '" + FormName + "' не найдена");
            }
            // The form is already built at this point, so it is disposed before the connection
            // failure is rethrown.
            if (require_FR(F)) {
                try {
                    ensure_connected(w);
                } catch {
                    F.Dispose();
                    throw;
                }
            }
            if (F is IPreinit) {
                F.toType<IPreinit>().Preinit();
            }

            using (F)
                return F.ShowDialog(w);
        }

        /// <summary>
        /// Type-based check: T must implement IFR and at least one of its FormName attributes must
        /// keep EnsureEkkrIsConnected; a type with no attribute yields false.
        /// </summary>
        static bool require_FR<T>() {
            if (typeof(IFR).IsAssignableFrom(typeof(T))) {
                return Attr
                    .GetAttributes<FormNameAttribute>(typeof(T))
                    .Any(a => a.EnsureEkkrIsConnected);
            }
            return false;
        }
        /// <summary>
        /// Instance-based check: for a host form the wrapped control's attributes decide; any other
        /// IFR form always requires a connection.
        /// </summary>
        static bool require_FR(Form F) {
            if (F is IFR) {
                if (F is UserControlHostForm cf) {
                    return
                        Attr.GetAttributes<FormNameAttribute>(cf.UserControl.GetType())
                        .Any(a => a.EnsureEkkrIsConnected);
                }
                return true;
            }
            return false;
        }
        internal static void configure_form(Form F) {
            F.MaximizeBox = false;
            F.MinimizeBox = false;
            F.FormBorderStyle = FormBorderStyle.FixedDialog;
            F.AutoScaleMode = AutoScaleMode.None;
            F.StartPosition = FormStartPosition.CenterParent;
            F.ShowIcon = false;    
            F.ShowInTaskbar = false;
        }
        /// <summary>
        /// The cast through Control lets the type parameter be converted to Form; any other control
        /// gets a generic host form.
        /// </summary>
        public static Form CreateFormOfType<T>() where T : Control, new() {
            {
                var instance = new T();

                var F = instance is Form ? (Form)(Control)instance : new UserControlHostForm<T>(instance);


                configure_form(F);



                if (Mono.Detected) {
                    var FNA_Mono = Attr.GetAttribute<FormNameAttribute>(typeof(T), false);
                    if (FNA_Mono != null) {
                        Mono.Костыли.Применить(instance, FNA_Mono.Name);
                    }
                } else {
                    var FNA = Attr.GetAttribute<FormNameAttribute>(typeof(T), false);
                    if (FNA != null) {
                        F.Shown += (o, e) => {
                        };
                    }
                }

                // FR is assigned to the created control itself, not to the host form.
                if (instance is IFR) {
                    var FR = MainForm.Instance.FR;
                    instance.toType<IFR>().FR = FR;
                }
                

                return F;
            }
        }



        public static Form CreateFormByName(String FormName) {
            var sw = Stopwatch.StartNew();
            var cTORS = GetFormConstructorByName(FormName);
            if (cTORS != null) {
                var ctl = cTORS();
                // Unlike CreateFormOfType, the IFR check below tests the form F, so a wrapped
                // control receives FR only if the host form implements IFR.
                var F = ctl is Form ? (Form)ctl : new UserControlHostForm(ctl);
                
                F.AutoScaleMode = AutoScaleMode.None;


                if (F is IFR) {
                    var FR = MainForm.Instance.FR;
                    F.toType<IFR>().FR = FR;
                }

                configure_form(F);

                if (Mono.Detected) {
                    Mono.Костыли.Применить(ctl, FormName);
                } else {
                    F.Shown += (o, e) =>{
                    };
                }

                return F;
            }
            return null;
        }
    }
}
