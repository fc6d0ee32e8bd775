/*
 * Extension helpers for WinForms data binding: they create Binding objects from lambda selectors,
 * attach one-way formatting functions, and push or pull values for whole binding collections.
 * Property names come from expression trees via getName, so each selector must be a plain member
 * access. The formatter path turns a Func into a single ConvertEventHandler and attaches it to new
 * display-only bindings, then reads the source once right away. The WriteAll, ReadAll and
 * update-mode helpers loop over a ControlBindingsCollection or over the bindings of a
 * BindingSource's CurrencyManager.
 */
using System.Linq.Expressions;
using System.Windows.Forms;
using System;
using System.Diagnostics;

namespace Helpers.DataBindings {
    public static class DataBindings {
        public static Binding DataBindings_Add<TControl, TData, TControlProperty, TDataProperty>(this TControl Ctl, Expression<Func<TControl, TControlProperty>> controlPropertySelector, TData data, Expression<Func<TData, TDataProperty>> dataPropertySelector) where TControl : IBindableComponent {
            return AddBinding(Ctl, controlPropertySelector, data, dataPropertySelector);
        }
        public static Binding AddBinding<TControl, TData, TControlProperty, TDataProperty>(this TControl Ctl, Expression<Func<TControl, TControlProperty>> controlPropertySelector, TData data, Expression<Func<TData, TDataProperty>> dataPropertySelector) where TControl : IBindableComponent {
            var controlProperty = getName(controlPropertySelector);
            var dataProperty = getName(dataPropertySelector);
            // Formatting is enabled, and the update mode is whatever the control's collection has
            // as its default, so this matches a designer-made binding with formatting on.
            var binding = Ctl.DataBindings.Add(controlProperty, data, dataProperty, true, Ctl.DataBindings.DefaultDataSourceUpdateMode);
            return binding;
        }
        /// <summary>
        /// TDataProperty appears in no parameter, so it cannot be inferred and callers must give
        /// all four type arguments explicitly.
        /// </summary>
        public static Binding DataBindings_Add<TControl, TData, TControlProperty, TDataProperty>(this TControl Ctl, Expression<Func<TControl, TControlProperty>> controlPropertySelector, object data, string dataProperty) where TControl : IBindableComponent {
            var controlProperty = getName(controlPropertySelector);
            var binding = Ctl.DataBindings.Add(controlProperty, data, dataProperty, true, Ctl.DataBindings.DefaultDataSourceUpdateMode);
            return binding;
        }
        internal static string getName<T, R>(Expression<Func<T, R>> F) {
            return getName(F.Body);
        }
        /// <summary>
        /// A member access gives its member name, so c =&gt; c.Text gives "Text"; for x =&gt; x.A.B
        /// only the outer "B" is returned. A unary node, such as the Convert that wraps a
        /// value-type member returned as object, is unwrapped first. Anything else, such as a
        /// method call, throws.
        /// </summary>
        static string getName(this Expression expr) {
            if (expr is MemberExpression) return expr.toType<MemberExpression>().Member.Name; else
                if (expr is UnaryExpression) return getName(((UnaryExpression)expr).Operand);
            throw new NotSupportedException("getName() не поддерживает параметры типа " + expr.GetType().Name);
        }
        static ConvertEventHandler formatter_from_func<Tin, Tout>(Func<Tin, Tout> F) {
            ConvertEventHandler formatter = (sender, e) =>
            {
                // If the binding wants a type that Tout cannot be assigned to, the handler leaves
                // e.Value alone so default formatting still applies.
                if (!(e.DesiredType.IsAssignableFrom(typeof(Tout)))) return;
                // Null passes this check; for a value-type Tin the cast below then throws and the
                // catch substitutes default(Tout).
                if (e.Value != null && !(e.Value is Tin)) return;
                try
                {
                    var input = (Tin)e.Value;
                    var output = F(input);
                    e.Value = output;
                }
                catch (Exception ex)
                {
                    // e.Value is logged before being overwritten, so the message shows the input
                    // that failed; {0} is the exception and {1} to {3} the type names and value.
                    System.Diagnostics.Debug.Print("Ошибка форматирования<{1},{2}>: Форматировалось '{3}', Исключение: {0}", ex, typeof(Tin).Name, typeof(Tout).Name, e.Value);
                    e.Value = default(Tout);
                }
            };
            return formatter;
        }
        static Binding[] add_Formatter<Tin, Tout>(string property, object binding_source, string dataMember, Func<Tin, Tout> F, params ControlBindingsCollection[] C) {
            // One handler instance is shared by every binding created in this call.
            var formatter = formatter_from_func<Tin, Tout>(F);
            var Result = new Binding[C.Length];
            for (int i = 0; i < C.Length; i++) {
                var Databindings = C[i];
                // Never keeps a formatted, display-only value from being written back to the
                // source.
                var binding = new Binding(property, binding_source, dataMember, true, DataSourceUpdateMode.Never);
                Result[i] = binding;
                binding.Format += formatter.Invoke;

                Databindings.Add(binding);
                // Reading right after Add pushes the current source value through the formatter at
                // once, so the control shows formatted text without waiting for a change.
                binding.ReadValue();
            }            
            // The array is in the same order as C, one Binding per collection.
            return Result;
        }
        public static void Add_Formatter<Tin, Tout>(string property, object binding_source, string dataMember, Func<Tin, Tout> F, params Control[] C) {
            // Each control contributes its own DataBindings collection; the returned bindings are
            // discarded here.
            add_Formatter(property, binding_source, dataMember, F, Array.ConvertAll(C, c => c.DataBindings));

        }
        public static void Add_Formatter<Tin, Tout>(this Control c, string property, object binding_source, string dataMember, Func<Tin, Tout> F) {
            Add_Formatter(property, binding_source, dataMember, F, c);
        }

        public static void Add_Formatter<Tin, Tout>(this Control c, string property, object binding_source, Func<Tin, Tout> F) {
            // A null dataMember makes the binding target binding_source itself rather than one of
            // its properties.
            Add_Formatter(c, property, binding_source, null, F);
        }

        public static void Add_Formatter<Tin, Tout>(this Binding B, Func<Tin, Tout> F) {
            // No ReadValue happens here, so a value already shown is reformatted only when the
            // binding next pushes to the control.
            B.Format += formatter_from_func<Tin, Tout>(F);
        }

        /// <summary>
        /// Не падает, если нет Binding-а для property
        /// </summary>
        /// <param name="databinding"></param>
        /// <param name="property"></param>
        public static void Remove(this ControlBindingsCollection databinding, string property) {
            // The indexer returns null when no binding exists for the property, which is what
            // makes this removal tolerant.
            var b = databinding[property];
            if (b != null)
                databinding.Remove(b);
        }
        public static Binding Add_Formatter<Tin, Tout>(this ControlBindingsCollection databinding, string property, object binding_source, string dataMember, Func<Tin, Tout> F) {
            // Only one collection is passed, so the result holds exactly one binding.
            return add_Formatter<Tin, Tout>(property, binding_source, dataMember, F, databinding)[0];
        }

        public static Binding Add_Formatter<Tin, Tout>(this ControlBindingsCollection databinding, string property, object binding_source, Func<Tin, Tout> F) {
            return Add_Formatter(databinding, property, binding_source, null, F);
        }
        /// <summary>
        /// Считывает значения всех привязок контролов из источника данных
        /// </summary>
        /// <param name="Databindings"></param>
        public static void ReadAll(this ControlBindingsCollection Databindings) {
            foreach (Binding db in Databindings) {
                // ReadValue copies from the source into the control regardless of the binding's
                // ControlUpdateMode.
                db.ReadValue();
            }
        }

        public static void WriteAll(this ControlBindingsCollection Databindings) {
            foreach (Binding db in Databindings) {
                // WriteValue copies each control's current value into its data source, in
                // collection order.
                db.WriteValue();
            }
        }
        public static void WriteAll(bool stop_control_updates, params Control[] ctls) {
            // Unlike the BindingSource overload, the modes are not set back afterwards, so these
            // bindings stay at Never after the call.
            if (stop_control_updates)
                foreach (var c in ctls)
                    foreach (Binding db in c.DataBindings)
                        db.ControlUpdateMode = ControlUpdateMode.Never;
            // Resolves to the params Control[] overload, which writes every binding of every
            // control.
            WriteAll(ctls);
        }
        /// <summary>
        /// Устанавливает контролам указанный режим обновления с привязками
        /// </summary>
        /// <param name="bindings">Привязки контролов</param>
        /// <param name="mode">Режим обновления</param>
        public static void SetControlsUpdateMode(this BindingsCollection bindings, ControlUpdateMode mode)
        {
            foreach (Binding b in bindings)
                b.ControlUpdateMode = mode;
        }
        /// <summary>
        /// Устанавливает контролам указанный режим обновления с привязками
        /// </summary>
        /// <param name="bindingSource"></param>
        /// <param name="mode">Режим обновления</param>
        public static void SetControlsUpdateMode(this BindingSource bindingSource, ControlUpdateMode mode)
        {
            // The CurrencyManager's Bindings are the control bindings attached to this source, so
            // every control bound to it is affected.
            SetControlsUpdateMode(bindingSource.CurrencyManager.Bindings, mode);
        }
        /// <summary>
        /// Устанавливает контролам режим предотвращения обновлений с привязками
        /// </summary>
        /// <param name="bindings">Привязки контролов</param>
        public static void StopControlUpdates(this BindingsCollection bindings)
        {
            SetControlsUpdateMode(bindings, ControlUpdateMode.Never);
        }
        /// <summary>
        /// Устанавливает контролам режим предотвращения обновлений с привязками
        /// </summary>
        /// <param name="bindingSource"></param>
        public static void StopControlUpdates(this BindingSource bindingSource)
        {
            SetControlsUpdateMode(bindingSource, ControlUpdateMode.Never);
        }
        /// <summary>
        /// Устанавливает контролам режим активного обновления с привязками
        /// </summary>
        /// <param name="bindings">Привязки контролов</param>
        public static void StartControlUpdates(this BindingsCollection bindings)
        {
            SetControlsUpdateMode(bindings, ControlUpdateMode.OnPropertyChanged);
        }
        /// <summary>
        /// Устанавливает контролам режим активного обновления с привязками
        /// </summary>
        /// <param name="bindingSource"></param>
        public static void StartControlUpdates(this BindingSource bindingSource)
        {
            SetControlsUpdateMode(bindingSource, ControlUpdateMode.OnPropertyChanged);
        }
        /// <summary>
        /// Устанавливает привязкам указанный режим обновления источника данных
        /// </summary>
        /// <param name="bindings">Привязки</param>
        /// <param name="mode">Режим обновления</param>
        public static void SetDataSourceUpdateMode(this BindingsCollection bindings, DataSourceUpdateMode mode)
        {
            foreach (Binding b in bindings)
                b.DataSourceUpdateMode = mode;
        }
        /// <summary>
        /// Устанавливает привязкам указанный режим обновления источника данных
        /// </summary>
        /// <param name="bindingSource"></param>
        /// <param name="mode">Режим обновления</param>
        public static void SetDataSourceUpdateMode(this BindingSource bindingSource, DataSourceUpdateMode mode)
        {
            // Same target set as SetControlsUpdateMode: every binding on the source's
            // CurrencyManager.
            SetDataSourceUpdateMode(bindingSource.CurrencyManager.Bindings, mode);
        }
        /// <summary>
        /// Сохраняет значения контролов в объект
        /// </summary>
        /// <param name="bindingSource"></param>
        public static void WriteAll(this BindingSource bindingSource)
        {
            // Writes without touching ControlUpdateMode.
            WriteAll(bindingSource, false);
        }
        /// <summary>
        /// Сохраняет значения контролов в объект
        /// </summary>
        /// <param name="bindingSource"></param>
        /// <param name="stop_control_updates">Устанавливает режим отключения обновлений контролов в момент записи.
        /// После записи взад устанавливается обычный режим</param>
        public static void WriteAll(this BindingSource bindingSource, bool stop_control_updates)
        {
            if (stop_control_updates)
            {
                // Stopping refresh first means a source change caused by writing one binding does
                // not overwrite other controls before their own values are written.
                StopControlUpdates(bindingSource);
                WriteAll(bindingSource.CurrencyManager.Bindings);
                // The mode is always restored to OnPropertyChanged, not to whatever each binding
                // had before the call.
                StartControlUpdates(bindingSource);
            }
            else
                WriteAll(bindingSource.CurrencyManager.Bindings);


        }
        /// <summary>
        /// Записывает значения всех контролов источнику данных.
        /// </summary>
        /// <param name="bindings"></param>
        public static void WriteAll(this BindingsCollection bindings)
        {
            foreach (Binding b in bindings)
                b.WriteValue();
        }
        public static void WriteAll(params Control[] ctls)
        {
            // Each control's whole DataBindings collection is written before moving to the next
            // control.
            foreach (Control c in ctls)
                WriteAll(c.DataBindings);
        }
    }
}
