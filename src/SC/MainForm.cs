/*
 * MainForm is the main window of a fiscal-register service console. It owns one Registrator (FR),
 * binds FR's state tree to the TreeView, and recomputes menu visibility whenever that tree
 * changes. Menu handlers either call FR directly, push device work into BackgroundOperation so the
 * GUI thread stays free, or open dialog controls through FormNameAttribute and then reload state.
 * Failures and cancellations are signalled by throwing. Exceptions from the GUI loop reach
 * Application_ThreadException and then show_exception, which unwraps and displays them;
 * cancellation is shown as nothing. On Shown the form tries to reconnect from saved settings, and
 * a state refresh requested while another window is active is deferred until this form is
 * activated again.
 */
using Brivato.EKKR;
using SC.Controls;
using SC.CurrencyExchange;
using SC.Internals;
using SC.ПТКС;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utils;
using Helpers;
using System.Text.RegularExpressions;

namespace SC
{
  public partial class MainForm : Form
  {
    /// <summary>
    /// Shared logger used for GUI-thread exceptions and for the result of the startup update check.
    /// </summary>
    static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// The single device wrapper every handler talks to; it is created once in the constructor and
    /// never replaced, so bindings made there stay valid.
    /// </summary>
    internal Registrator FR { get; private set; }

    /// <summary>
    /// Looks the form up in Application.OpenForms instead of keeping a static field, so it yields
    /// null whenever no MainForm is open.
    /// </summary>
    public static MainForm Instance
    {
      get
      {
        return Application.OpenForms.OfType<MainForm>().FirstOrDefault();
      }
    }

    /// <summary>
    /// Order matters here: FR must exist before the binding source and the tree binding read it,
    /// and the menu changes below assume InitializeComponent has built every item.
    /// </summary>
    public MainForm()
    {
      InitializeComponent();

      // Subscribed first so that exceptions thrown by any later menu or event handler on the
      // message loop end up in show_exception rather than the default dialog.
      Application.ThreadException += Application_ThreadException;

      FR = new Registrator { SyncObject = this };
      registratorBindingSource.DataSource = FR;

      // The tree is bound to FR's state and then expanded so every node present at startup is
      // open.
      treeview_bind.Bind(treeView1, FR);
      treeView1.ExpandAll();

      // Under Mono the update item and its separator are hidden, platform workarounds are applied
      // to the tree, menu and settings, and closing this window explicitly ends the application.
      if (Mono.Detected)
      {
        проверитьОбновленияToolStripMenuItem.Visible = false;
        toolStripMenuItem9.Visible = false;

        Mono.Костыли.Применить(treeView1);

        Mono.Костыли.Применить(menuStrip1);

        Mono.Костыли.Применить(Properties.Settings.Default);

        this.FormClosed += delegate
        {
          Application.Exit();
        };
      }

      // Only the family is replaced; size and style are kept from the designer font, so the tree
      // renders its values in a monospaced face.
      treeView1.Font = new System.Drawing.Font(SC.Controls.MonospacedFont.FontFamily, treeView1.Font.Size, treeView1.Font.Style);

      // Outside service mode the title changes and the cashier password item is moved out of the
      // Passwords menu, which is hidden, into the Settings drop-down so it stays reachable.
      if (!Properties.Settings.Default.ServiceMode)
      {
        настройкиToolStripMenuItem.Text = "Консоль администратора";
        this.Text = "Консоль администратора ЭККР \"Мария\"";

        //почистим панель и добавим только один пункт
        toolStripMenuItemPasswords.DropDownItems.Remove(toolStripMenuItemПарольКассира);
        toolStripMenuItemPasswords.Visible = false;
        установкиЭККРToolStripMenuItem.DropDownItems.Add(toolStripMenuItemПарольКассира);
      }

      // Settings migration runs on Load, and only outside Mono.
      if (!Mono.Detected)
        Load += (o, e) => upgrade_settings();

      // The connect step is queued with BeginInvokeAction rather than called inline, so it starts
      // after the Shown handler has returned.
      Shown += (o, e) => this.BeginInvokeAction(connect_dialog);

      // Every state tree change reruns set_menu_items_visible, so item visibility always follows
      // the current connection and device features.
      FR.StateTreeChanged += set_menu_items_visible;

      // On close, each open TerminalForm is closed through InvokeAction on its own thread; ToArray
      // takes a snapshot because closing forms changes OpenForms during the loop.
      FormClosed += (o, e) =>
      {
        foreach (var fm in Application.OpenForms.OfType<TerminalForm>().ToArray())
          fm.InvokeAction(fm.Close);
      };

    }

    /// <summary>
    /// With Remember set, reconnects without asking, using the last protocol. Serial uses the saved
    /// port, rate and password. Tcp connects only if a recent host is saved; with an empty host
    /// nothing happens at all. An unknown protocol, or Remember off, opens the connect2 dialog
    /// instead.
    /// </summary>
    void connect_dialog()
    {
      if (Properties.Settings.Default.Remember)
      {
        switch (Properties.Settings.Default.RecentProtocol)
        {
          case ConnectionProtocol.Serial:
            // The settings are copied into locals before the lambda, so the background connect
            // uses the values read at this moment.
            string port = Properties.Settings.Default.Port;
            int rate = Properties.Settings.Default.Rate;
            var password = Properties.Settings.Default.Password;
            BackgroundOperation.Run("Подключение ЭККР: " + port, () => FR.Connect(port, rate, password));
            break;

          case ConnectionProtocol.Tcp:
            var host = Properties.Settings.Default.RecentIP;
            if (!string.IsNullOrEmpty(host))
            {
              var password3 = Properties.Settings.Default.Password;
              BackgroundOperation.Run("Подключение ЭККР: " + host, () => FR.Connect(host, password3));
            }
            break;

          default:
            FormNameAttribute.ShowForm<Controls.connect2>(this);
            break;
        }
      }
      else
        FormNameAttribute.ShowForm<Controls.connect2>(this);
    }

    /// <summary>
    /// Logs whether the exception came from the GUI thread or from another thread id, then hands it
    /// to the display logic.
    /// </summary>
    void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
      logger.Warn("Application.ThreadException" +
        (Mono.IsGuiThread
        ? " (GUI thread)"
        : "(thread " + Thread.CurrentThread.ManagedThreadId + ")"));
      show_exception(e.Exception);
    }

    /// <summary>
    /// Rebuilt from scratch on every state change. Each device-specific condition includes
    /// IsConnected, so a disconnect hides those items again.
    /// </summary>
    void set_menu_items_visible()
    {
      пароль_на_техпролив.Visible = FR.IsConnected && FR.БензиноваяКасса;
      АЗС_меню_ToolStripMenuItem.Visible = FR.IsConnected && FR.БензиноваяКасса;
      модемToolStripMenuItem.Visible = FR.IsConnected && FR.SupportsMDMD;
      // The indicator settings item needs a connection, service mode on the device, and model M303
      // or M304.
      индикаторToolStripMenuItem1.Visible = FR.IsConnected && FR.ServiceMode && FR.Model.In(Model.M303, Model.M304);

      кСЕФToolStripMenuItem.Visible = FR.IsConnected && FR.КЛЭФ;
      кСЕФToolStripMenuItem1.Visible = FR.IsConnected && FR.КЛЭФ;
      доступПоTcpipToolStripMenuItem.Visible = FR.IsConnected && FR.КЛЭФ && FR.GUID_supported;
      печатьQRкодаToolStripMenuItem.Visible =  FR.IsConnected && FR.GCPR_supported;
      списокПолучателейToolStripMenuItem.Visible = FR.IsConnected && FR.PRGT_Supported;
      пТКСПлажёжToolStripMenuItem.Visible = FR.IsConnected && FR.PRGT_Supported;
      пТКСToolStripMenuItem.Visible = FR.IsConnected && FR.PRGT_Supported;

      // Both branches set the same list of items to opposite values, so switching between a
      // currency and a non-currency device fully flips them. An item added to one branch must also
      // be added to the other, or it keeps the state left by the previous connection.
      if (FR.IsConnected && FR.ВалютнаяМария)
      {
        toolStripMenuItem17.Visible = true;
        toolStripMenuItem18.Visible = true;
        программированиеВалютToolStripMenuItem.Visible = true;
        курсыToolStripMenuItem.Visible = true;
        программироватьКросскурсToolStripMenuItem.Visible = true;
        обменВалютToolStripMenuItem.Visible = true;
        служоперацияСВалютойToolStripMenuItem.Visible = true;
        подведениеИтоговToolStripMenuItem.Visible = true;
        //Если касса валютная некоторые операции не имеют смысла
        налогиToolStripMenuItem1.Enabled = false;
        формыОплатыToolStripMenuItem.Enabled = false;
        режимАртикульнйоТаблицыToolStripMenuItem.Enabled = false;
        реализацияToolStripMenuItem.Enabled = false;
        скидкинадбавкиToolStripMenuItem.Enabled = false;
        фискальныйЧекToolStripMenuItem.Enabled = false;
        чекToolStripMenuItem.Enabled = false;
        внесениеToolStripMenuItem.Enabled = false;
        изъятиеИзКассыToolStripMenuItem.Enabled = false;
        денежныеНастройкиToolStripMenuItem.Enabled = false;
      }
      else
      {
        toolStripMenuItem17.Visible = false;
        toolStripMenuItem18.Visible = false;
        программированиеВалютToolStripMenuItem.Visible = false;
        курсыToolStripMenuItem.Visible = false;
        программироватьКросскурсToolStripMenuItem.Visible = false;
        обменВалютToolStripMenuItem.Visible = false;
        служоперацияСВалютойToolStripMenuItem.Visible = false;
        подведениеИтоговToolStripMenuItem.Visible = false;
        //Если касса не валютная дополнительные операции не имеют смысла
        налогиToolStripMenuItem1.Enabled = true;
        формыОплатыToolStripMenuItem.Enabled = true;
        режимАртикульнйоТаблицыToolStripMenuItem.Enabled = true;
        реализацияToolStripMenuItem.Enabled = true;
        скидкинадбавкиToolStripMenuItem.Enabled = true;
        фискальныйЧекToolStripMenuItem.Enabled = true;
        чекToolStripMenuItem.Enabled = true;
        внесениеToolStripMenuItem.Enabled = true;
        изъятиеИзКассыToolStripMenuItem.Enabled = true;
        денежныеНастройкиToolStripMenuItem.Enabled = true;
      }

      // Placed last so the Mono overrides win over the assignments above.
      if (Mono.Detected)
      {
        чекToolStripMenuItem.Visible = false;
        АЗС_меню_ToolStripMenuItem.Visible = false;
      }
    }

    /// <summary>
    /// Runs ApplicationSettingsBase.Upgrade once, while RequireUpgrade is set. It then clears the
    /// flag and saves, so later starts skip the upgrade.
    /// </summary>
    void upgrade_settings()
    {
      try
      {
        if (Properties.Settings.Default.RequireUpgrade)
        {
          Properties.Settings.Default.Upgrade();
          Properties.Settings.Default.RequireUpgrade = false;
          Properties.Settings.Default.Save();
        }
      }
      catch (Exception E)
      {
        // The failure is rethrown inside a posted delegate, so it is raised on the GUI message
        // loop and shown through Application_ThreadException instead of being lost in the Load
        // handler.
        this.BeginInvokeAction(() =>
        {
          throw new ApplicationException("Ошибка при обновлении сохранённых настроек: " + E.ToString(Options.Compact));
        });
      }
    }

    /// <summary>
    /// Because of the Conditional attribute, calls to this method are compiled out unless the
    /// Restricted_Menu symbol is defined.
    /// </summary>
    [Conditional("Restricted_Menu")]
    void hide_some_menuitems()
    {
      налогиToolStripMenuItem1.Visible = false;
      формыОплатыToolStripMenuItem.Visible = false;
      регистрацияToolStripMenuItem.Visible = false;
      денежныеНастройкиToolStripMenuItem.Visible = false;
    }

    void show_exception(Exception Exception)
    {
      show_exception(null, Exception);
    }

    /// <summary>
    /// TargetInvocationException and single-item AggregateException are unwrapped recursively,
    /// keeping descr, and the innermost error is shown. OperationCanceledException is dropped
    /// silently, which is how ensure_connected and aborted operations end quietly. For example,
    /// descr null with an InvalidOperationException gives the title "Ошибка:
    /// InvalidOperationException".
    /// </summary>
    void show_exception(string descr, Exception E)
    {
      if (E is TargetInvocationException && E.InnerException != null)
      {
        show_exception(descr, E.InnerException);
        return;
      }

      // For an AggregateException, InnerException is the first inner exception, so with exactly
      // one inner the recursion shows that one.
      if (E is AggregateException && (((AggregateException)E).InnerExceptions.Count == 1))
      {
        show_exception(descr, E.InnerException);
        return;
      }

      if (E is OperationCanceledException)
        return;

      if (Program.Debug != 0)
      {
        Console.WriteLine("GUI thread exception: {0}", E);
        if (E is ReflectionTypeLoadException rtle)
        {
          if (rtle.LoaderExceptions != null)
            foreach (var x in rtle.LoaderExceptions)
              Console.WriteLine("ReflectionTypeLoadException details: {0}", x);
        }
      }

      // After the form is disposed there is no owner for a message box, so the error is dropped.
      if (IsDisposed)
        return;

      var title = (descr ?? "Ошибка") + ": " + E.GetType().Name;

      Action f = () => MessageBoxEx.Show(this, E.Message, title,
        MessageBoxButtons.OK, MessageBoxIcon.Hand);

      // Calls from another thread, and all calls under Mono, are posted to the form's thread;
      // otherwise the box is shown immediately.
      if (InvokeRequired || Mono.Detected)
        this.BeginInvokeAction(f);
      else
        f();
    }

    #region ==================== Связь

    /// <summary>
    /// Also wired to the hidden Ctrl+D duplicate item.
    /// </summary>
    void отключитьЭККРToolStripMenuItem_Click(object sender, EventArgs e)
    {
      FR.Disconnect();
    }

    #region Сброс (восстановление) защитных паролей

    /// <summary>
    /// If the user cancels the connect dialog, ensure_connected throws and nothing is asked. The
    /// success box appears only after CommandNice returns, so an error from it skips the message.
    /// </summary>
    [Operation("Сброс паролей")]
    void сбросПаролейToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ensure_connected();

      if (MessageBoxEx.Show(this, "Сбросить пароли ЭККР?", "Подтверждение",
        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
      {
        FR.CommandNice("cusp");
        MessageBoxEx.Show(this, "Пароли сброшены", "Операция завершена",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
    }
    #endregion

    void выходToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Close();
    }
    #endregion

    #region ==================== Операции

    /// <summary>
    /// The command layout depends on the device's article table mode. Any mode other than the two
    /// handled throws EkkrNotSupportedException, which is shown as an error.
    /// </summary>
    [Operation("Печать фискального чека")]
    void фискальныйЧекToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ensure_connected();

      switch (FR.Режим_артикульной_таблицы)
      {
        case ArtikulMode.Регистрация_новых:
          фискальныйЧекARMO0();
          break;

        case ArtikulMode.Регистрация_новых_по_бухгалтерским_кодам:
          фискальныйЧекARMO2();
          break;

        default:
          throw new EkkrNotSupportedException("Печать чеков не поддерживается: в текущем режиме работы артикульной таблицы ЭККР операция не поддерживается");
      }
    }

    /// <summary>
    /// Opens the connect dialog when disconnected. Any result other than OK throws
    /// OperationCanceledException, so the caller stops without an error box. After OK the
    /// connection state is not checked again.
    /// </summary>
    void ensure_connected()
    {
      if (!FR.IsConnected)
      {
        if (FormNameAttribute.ShowForm<Controls.connect2>(this) != DialogResult.OK)
          throw new OperationCanceledException();
      }
    }

    /// <summary>
    /// Builds fixed-width records with .NET composite formatting. {n:D9} zero-pads, so 1 becomes
    /// "000000001", and {0,-12} left-aligns "тест" into 12 characters.
    /// </summary>
    void фискальныйЧекARMO0()
    {
      var bfis = "BFIS{0,-12}{1:D9}{2:D9}{3:D5}{4:D1}" + "{5:D1}{6:D6}{7:D6}{8:D6}{9:D6}{10:D6}" + "{11:D6}{12:D6}{13:D6}{14:D4}{15}{16,-13}{17:D9}";
      bfis = bfis.FormatWith("тест", 1, 1, 0, 1, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0, '-', "100%", 1);
      var comp = "COMP{0:D10}{1:D10}{2:D10}{3:D10}{4:D10}{5:D10}";
      comp = comp.FormatWith(0, 0, 0, 0, 0, 0);

      // The whole sequence runs in one background operation so the commands go out in this order.
      // CANC comes first, and a failing command throws and stops the rest, including the final
      // Reload.
      BackgroundOperation.Run(() =>
      {
        FR.Command("CANC");
        FR.Command("BCHN0 [тест]");
        FR.Command("PREP тестовый чек ");
        FR.Command(bfis);
        FR.Command(comp);
        FR.Reload();
      });
    }

    /// <summary>
    /// Same sequence as the mode-0 variant, but the item record uses the BFCD layout, where {n,1}
    /// right-aligns a character in a one-character field.
    /// </summary>
    void фискальныйЧекARMO2()
    {
      var bfcd = "BFCD{0,-24}{1:D9}{2:D9}{3:D6}{4:D1}{5:D1}{6,1}{7,1}{8:D9}{9,1}{10,-13}{11:D9}";
      bfcd = bfcd.FormatWith("тест", 1, 1, 0, 1, 2, '0', '0', 0, '-', "100%", 1);
      var comp = "COMP{0:D10}{1:D10}{2:D10}{3:D10}{4:D10}{5:D10}";
      comp = comp.FormatWith(0, 0, 0, 0, 0, 0);

      BackgroundOperation.Run(() =>
      {
        FR.Command("CANC");
        FR.Command("BCHN0 [тест]");
        FR.Command("PREP тестовый чек ");
        FR.Command(bfcd);
        FR.Command(comp);
        FR.Reload();
      });
    }


    #endregion

    #region ==================== Сервисная консоль

    /// <summary>
    /// Not forced, so if another window is active the refresh is only scheduled.
    /// </summary>
    void обновитьToolStripMenuItem_Click(object sender, EventArgs e)
    {
      refresh_ekkr_state();
    }

    /// <summary>
    /// The terminal form's own open dialog picks the script. Filter index 2 reads it as code page
    /// 866, and any other index reads it as 1251. The terminal is shown modeless and owned by this
    /// form.
    /// </summary>
    void выполнитьСкриптЭККРToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ensure_connected();

      var TF = (TerminalForm)FormNameAttribute.CreateFormOfType<TerminalForm>();

      if (TF.openFileDialog1.ShowDialog(this) == DialogResult.OK)
      {
        TF.ScriptFile = TF.openFileDialog1.FileName;
        TF.Encoding = TF.openFileDialog1.FilterIndex == 2 ? Encoding.GetEncoding(866) : Encoding.GetEncoding(1251);
        TF.Show(this);
      }
    }

    void оПрограммеToolStripMenuItem_Click(object sender, EventArgs e)
    {
      new AboutBox1().ShowDialog(this);
    }

    #endregion

    #region ==================== Работа с внешним индикатором

    /// <summary>
    /// Loops until the user aborts. Each step sends ten copies of one digit; for i = 2 the command
    /// is "DISp13" followed by "2222222222", and the progress text shows "22222222.22" because the
    /// dot is inserted at 10 − i. Each step lasts ten 100 ms sleeps, and Aborting is polled after
    /// each sleep, so an abort is honoured within about 100 ms, after which "DISp" is sent.
    /// </summary>
    [Operation("Тест встроенного индикатора")]
    void тестВстроенногоИндикатораToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ensure_connected();

      BackgroundOperation.Run(() =>
      {
        BackgroundOperation.CanAbort = true;

        while (true)
        {
          for (int i = 0; i < 10; i++)
          {
            var str = new string("0123456789"[i], 10);
            var command = "DISp1{0}{1}".FormatWith((i + 1) % 10, str);
            var str2 = i < 9 ? str.Insert(10 - i, ".") : str;
            BackgroundOperation.ReportProgress("Тест встроенного индикатора\r\nСтрока на индикаторе: [" + str2 + "]");
            FR.Command(command);
            for (int j = 0; j < 10; j++)
            {
              Thread.Sleep(100);
              if (BackgroundOperation.Aborting)
              {
                FR.Command("DISp");
                return;
              }
            }
          }
        }
      });
    }
    #endregion

    #region ==================== Копирование и сохранение данных

    /// <summary>
    /// Serialises the whole state tree with indentation. Nothing is copied when the result is
    /// empty, for example when disconnected, because Clipboard.SetText rejects an empty string.
    /// </summary>
    void копироватьToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var ti = FR.GetStateTreeRoot();

      var sw = new StringWriter();
      var itw = new IndentedTextWriter(sw);
      save_state_to(itw, ti);

      if (sw.ToString() != "")
        Clipboard.SetText(sw.ToString());
    }

    /// <summary>
    /// Does nothing while disconnected. The suggested file name is the device factory number plus
    /// ".txt".
    /// </summary>
    void сохранитьToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (!FR.IsConnected)
        return;

      saveFileDialog1.FileName = FR.FactoryNumber + ".txt";

      if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
      {
        var ti = FR.GetStateTreeRoot();

        var fs = File.Create(saveFileDialog1.FileName);
        var sw = new StreamWriter(fs);
        var itw = new IndentedTextWriter(sw);

        save_state_to(itw, ti);

        // Flushing the IndentedTextWriter pushes the buffered StreamWriter text into the file
        // before the file stream is closed.
        itw.Flush();
        fs.Close();
      }
    }

    /// <summary>
    /// Depth-first walk that writes each item on its own line, with children one indent level
    /// deeper. It writes nothing, at any level, while FR is disconnected.
    /// </summary>
    void save_state_to(IndentedTextWriter itw, IEnumerable<StateItem> items)
    {
      if (!FR.IsConnected)
        return;

      foreach (var item in items)
      {
        itw.WriteLine(item.ToString());

        if (item.Childs != null)
        {
          itw.Indent++;
          save_state_to(itw, item.Childs);
          itw.Indent--;
        }
      }
    }

    #endregion

    /// <summary>
    /// Reads CONF in the background and sends "nrep" then "NREP" only when the closed-shift flag is
    /// set; otherwise it throws and nothing is printed. Reload then refreshes the tree.
    /// </summary>
    [Operation("Печать нулевого Z-отчёта")]
    void нулевойZотчётToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ensure_connected();

      FR.Model.RequireNew();

      BackgroundOperation.Run(() =>
      {
        var answer = FR.GetAnswer("CONF");
        // Character 77 of the CONF answer is the closed-shift flag. Any value other than '1'
        // counts as an open shift and refuses the report.
        var смена_закрыта = answer[77] == '1';

        if (смена_закрыта)
        {
          FR.Command("nrep");
          FR.Command("NREP");
          FR.Reload();
        }
        else
          throw new InvalidOperationException("Печать нулевого Z-отчёта невозможна, когда в ЭККР есть открытая смена");
      });
    }

    /// <summary>
    /// Reuses an open terminal window if there is one. The InvokeRequired branch lets that window
    /// live on another UI thread. Without one, GetInstance creates it.
    /// </summary>
    void выполнитьКомандуToolStripMenuItem_Click(object sender, EventArgs e)
    {
      ensure_connected();

      var TF = Application.OpenForms.OfType<TerminalForm>().FirstOrDefault();
      if (TF != null)
      {
        if (TF.InvokeRequired)
          TF.BeginInvokeAction(() =>
          {
            TF.BringToFront();
            TF.Activate();
          });
        else
        {
          TF.BringToFront();
          TF.Activate();
        }
      }
      else
        TerminalForm.GetInstance();
    }

    /// <summary>
    /// Key is formatted as two digits, so 5 sends "MDMD280105". A tag 0x48 answer with at least
    /// four bytes yields its first four bytes as an int32 in machine byte order. An unsupported
    /// command propagates, any other error gives "ошибка", and the object return lets numbers and
    /// text share one format slot.
    /// </summary>
    object get_mdmd_stats_item_value(int key)
    {
      try
      {
        var answer = FR.Command("MDMD2801{0:D2}".FormatWith(key));
        var tlv = new TLV(answer);
        if (tlv.Tag == 0x48 && tlv.Value.Length >= 4)
          return BitConverter.ToInt32(tlv.Value, 0);
        else
          return "неизвестно";
      }
      catch (EkkrNotSupportedException)
      {
        throw;
      }
      catch
      {
        return "ошибка";
      }
    }

    /// <summary>
    /// The report is built in the background. It is read after Run returns, so this relies on Run
    /// finishing the work before it returns. A null full status selects the local-counter layout.
    /// </summary>
    [Operation("Определение состояния модема")]
    void состояниеToolStripMenuItem_Click(object sender, EventArgs e)
    {
      string status = null;

      BackgroundOperation.Run(this, () =>
      {
        var sw = new StringWriter();

        var full_status = get_mdmd_full_status();

        if (full_status == null) // Локальный ДПА
        {
          sw.WriteLine("Количество пакетов данных для передачи");

          sw.WriteLine("Z-отчёты: {0}", get_mdmd_stats_item_value(0));
          sw.WriteLine("Чеки: {0}", get_mdmd_stats_item_value(1));
          sw.WriteLine("Служебные документы: {0}", get_mdmd_stats_item_value(2));
          if (FR.БензиноваяКасса)
          {
            sw.WriteLine("Тех.пролив: {0}", get_mdmd_stats_item_value(4));
            sw.WriteLine("Приход топлива: {0}", get_mdmd_stats_item_value(5));
          }

          // This answer is parsed by fixed offsets: an int32 total at 0, a 14-character timestamp
          // at 4, and an int32 second count at 18, hence the 22-byte minimum.
          var status_tlv = new TLV(FR.Command("MDMD2801FF"));
          if (status_tlv.Tag == 0x48 && status_tlv.Value.Length >= 22)
          {
            var data = status_tlv.Value;
            var last_success = DateTime.ParseExact(
                Encoding.ASCII.GetString(data, 4, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            var span = TimeSpan.FromSeconds(BitConverter.ToInt32(data, 18));

            sw.WriteLine("ВСЕГО: " + BitConverter.ToInt32(data, 0));
            sw.WriteLine("Сообщений для печати: {0}", get_mdmd_stats_item_value(3));
            sw.WriteLine("Последний успешный сеанс связи: " + last_success);

            // A positive span prints the time left; for example, 93784 seconds prints "26ч 3м".
            // Zero or negative is treated as already blocked, and the block moment is the device
            // clock from GETD plus the span.
            if (span > TimeSpan.Zero)
              sw.WriteLine("До блокировки ЭККА осталось: {0}ч {1}м", (int)span.TotalHours, span.Minutes);
            else
            {
              var now = DateTime.ParseExact(FR.GetAnswer("GETD"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
              var лок = now + span;
              sw.WriteLine("ЭККА ЗАБЛОКИРОВАН начиная c {0}",
                лок.ToString("dd MMMM yyyy HH:mm", CultureInfo.GetCultureInfo("ru-RU")));
            }
          }
        }
        else // КЛЭФ
        {
          // Sector counts are divided by 2048 to print MB. For example, 1024 used and 3072 free
          // gives total 4096, printed as 25% and 0.5 of 2 MB.
          var total_pg_size = full_status.USE_SECTOR + full_status.FREE_SECTOR;
          sw.WriteLine("Память КЛЭФ: использовано {0:0.#}% ({1:0.#} из {2:0.#} MB)",
             100m * full_status.USE_SECTOR / total_pg_size,
             (decimal)full_status.USE_SECTOR / 2048,
             (decimal)total_pg_size / 2048);
          sw.WriteLine("Последний пакет данных КЛЭФ: {0}", full_status.LAST_DI);
          sw.WriteLine("Пакетов данных для передачи: {0}", full_status.TOTAL_PKG);
          if (full_status.TOTAL_PKG > 0)
          {
            // A filled marker flags counters above zero, an empty one flags zero.
            Func<int, char> sq = i => i > 0 ? '▪' : '▫';
            sw.WriteLine(" {0} z-отчётов для передачи: {1}", sq(full_status.TOTAL_ZRREP), full_status.TOTAL_ZRREP);
            sw.WriteLine(" {0} чеков для передачи: {1}", sq(full_status.TOTAL_CHK), full_status.TOTAL_CHK);
            sw.WriteLine(" {0} служебных документов для передачи: {1}", sq(full_status.TOTAL_SDOC), full_status.TOTAL_SDOC);
          }

          sw.WriteLine("Последний успешный сеанс связи: {0}", full_status.LNK_TIME);

          // Here zero seconds still counts as time remaining; for example, 5400 prints "1ч 30м"
          // and 1800 prints "30м". Only a negative value takes the blocked branch, where the block
          // moment is the device time plus H_SEC.
          if (full_status.H_SEC >= 0)
          {
            int h = full_status.H_SEC / 3600;
            int m = (full_status.H_SEC % 3600) / 60;
            if (h > 0)
              sw.WriteLine("До блокировки ЭККА осталось: {0}ч {1}м", h, m);
            else
              sw.WriteLine("До блокировки ЭККА осталось: {0}м", m);
          }
          else
          {
            var now = DateTime.ParseExact(FR.GetAnswer("GETD"), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            var лок = now.AddSeconds(full_status.H_SEC);
            sw.WriteLine();
            sw.WriteLine("ЭККА ЗАБЛОКИРОВАН начиная c {0}",
              лок.ToString("dd MMMM yyyy HH:mm", CultureInfo.GetCultureInfo("ru-RU")));
          }
        }

        status = sw.ToString();
      });

      MessageBoxEx.Show(this, status, "Состояние передачи данных",
        MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Any failure, including an unsupported command, returns null, which the status report takes
    /// as the cue to use the per-counter queries.
    /// </summary>
    full_dpa_status get_mdmd_full_status()
    {
      try
      {
        var tlv = FR.MDMD(0x27, new byte[] { 0x00 });
        return new full_dpa_status(tlv);
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Success requires tag 0x42 with a first value byte of 1. Anything else throws
    /// BadMDMDAnswerException naming the menu item. The three AnswerToCommand handlers below differ
    /// only in the success text.
    /// </summary>
    void check_MDMD_answer(EkkrCmdToolStripMenuItem menuitem, ResponseMessageList answer, string on_success_text)
    {
      var tlv = new TLV(answer);
      if (tlv.Tag == 0x42 && tlv.Value.Length > 0 && tlv.Value[0] == 1)
        MessageBoxEx.Show(this, on_success_text, "Результат операции", MessageBoxButtons.OK, MessageBoxIcon.Information);
      else
        throw new BadMDMDAnswerException("Ошибка выполнения операции '{0}'".FormatWith(menuitem.Text));
    }

    void check_проверка_связи_с_сервером_статистики_answer(EkkrCmdToolStripMenuItem arg1, ResponseMessageList arg2)
    {
      check_MDMD_answer(arg1, arg2, "Проверка связи с сервером статистики пройдена успешно");
    }

    void check_проверка_связи_с_сервером_эквайера_answer(EkkrCmdToolStripMenuItem arg1, ResponseMessageList arg2)
    {
      check_MDMD_answer(arg1, arg2, "Проверка связи с сервером эквайера пройдена успешно");
    }

    void check_принудительно_отправить_статистику_answer(EkkrCmdToolStripMenuItem arg1, ResponseMessageList arg2)
    {
      check_MDMD_answer(arg1, arg2, "Статистика отправлена");
    }

    void check_принудительно_передать_данные_на_сервер_эквайера_answer(EkkrCmdToolStripMenuItem arg1, ResponseMessageList arg2)
    {
      check_MDMD_answer(arg1, arg2, "Данные переданы на сервер эквайера");
    }

    /// <summary>
    /// Nothing is sent unless the user confirms with OK.
    /// </summary>
    void прерываниеВсехТранзакцийToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var вопрос = "Прервать все транзакции по отпуску топлива?";
      if (MessageBoxEx.Show(this, вопрос, "Подтверждение",
          MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
        return;

      FR.CommandNice("emstEMST", "Прерывание НП-транзакций");
    }

    void АЗС_техпроливToolStripMenuItem_Click(object sender, EventArgs e)
    {
      show_техпролив(ТехпроливUserControl.FuellingMode.Tech);
    }

    /// <summary>
    /// Shared by the test-pour and fuel-release items, which differ only in mode. Mode and FR are
    /// set before Preinit, and Preinit runs before the modal dialog opens. The using block disposes
    /// the host form after it closes.
    /// </summary>
    void show_техпролив(ТехпроливUserControl.FuellingMode mode)
    {
      using (var f = new UserControlHostForm<ТехпроливUserControl>())
      {
        f.UserControl.Mode = mode;
        f.UserControl.FR = FR;
        f.UserControl.toType<IPreinit>().Preinit();

        f.ShowDialog(this);
      }
    }

    void АЗС_отпускТопливаToolStripMenuItem_Click(object sender, EventArgs e)
    {
      show_техпролив(ТехпроливUserControl.FuellingMode.Check);
    }

    /// <summary>
    /// Set when a refresh is requested while another window is active, and cleared whenever a
    /// refresh actually starts.
    /// </summary>
    public bool refresh_ekkr_state_scheduled { get; set; }

    [Operation("Обновление состояния ЭККР")]
    internal void refresh_ekkr_state(bool force = false)
    {
      if (!FR.IsConnected)
        return;

      // While another window is active, the refresh is only flagged. MainForm_Activated then runs
      // it once with force.
      // Under Mono no window is active for a while after a modal one closes, and Activated does
      // not follow.
      var active = Form.ActiveForm;
      if (active == this || force || (Mono.Detected && active == null))
      {
        refresh_ekkr_state_scheduled = false;
        // The flag is cleared before Reload starts, so a request that arrives during the reload
        // while another window is active schedules a new refresh.
        BackgroundOperation.Run(FR.Reload);
      }
      else
        refresh_ekkr_state_scheduled = true;
    }

    /// <summary>
    /// Runs a deferred refresh with force, which skips the active-window test.
    /// </summary>
    void MainForm_Activated(object sender, EventArgs e)
    {
      if (refresh_ekkr_state_scheduled)
        refresh_ekkr_state(true);
    }

    [Operation("Отправка запроса на персонализацию")]
    void персонализацияУстройстваToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var msg = "ВНИМАНИЕ! Выполняйте эту операцию только в случае необходимости." +
        " Ошибка в процессе персонализации может привести к блокировке ЭККА" + Environment.NewLine +
        Environment.NewLine + "Перед выполнением операции обязательно убедитесь, что ЭККА имеет доступ к интернету";
      var icon = MessageBoxIcon.Exclamation;
      MessageBoxEx.Confirm(this, msg, icon);

      // The device request runs off the GUI thread; the info box follows only once Run returns.
      BackgroundOperation.Run(FR.Персонализация);

      MessageBoxEx.Show(this, "Запрос на персонализацию отправлен",
        "Результат операции", MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    #region ==================== Проверка обновления

    void проверитьОбновленияToolStripMenuItem_Click(object sender, EventArgs e)
    {
      Updater.CheckUpdatesInteractive(this);
    }

    #endregion

    /// <summary>
    /// Sends transfer requests until the device queue is empty. lock(FR) keeps the loop exclusive
    /// with other code that locks FR. Abort is checked before each request, a failed answer throws,
    /// and the queue is recounted after a 10-second wait. For example, 40 queued and 10 left prints
    /// "Передано 30 из 40 (75%)".
    /// </summary>
    void инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var док = 0;
      var передано = 0;

      var X = BackgroundOperation.Run("Передача документов", () =>
      {
        lock (FR)
        {
          BackgroundOperation.CanAbort = true;

          док = FR.Документов_для_ДПА_в_очереди();
          if (док == 0)
            return Tuple.Create(передано, док);

          int в_очереди;
          do
          {
            if (BackgroundOperation.Aborting)
              throw new OperationCanceledException();

            var answer = FR.MDMD(0x23, new byte[] { 0xBB });
            var success = answer.Tag == 0x42 && answer.Value.Length >= 1 && answer.Value[0] == 1;
            if (!success)
              throw new InvalidOperationException("Ошибка передачи данных");

            BackgroundOperation.Sleep(10000);
            в_очереди = FR.Документов_для_ДПА_в_очереди();
            передано = док - в_очереди;

            if (док > 0)
              BackgroundOperation.ReportProgress("Передано {0} из {1} ({2}%)", передано, док, передано * 100 / док);

          } while (в_очереди != 0);

          // The lock time is refreshed only if the device reports one.
          if (FR.LockTime.HasValue)
            FR.UpdateLockTime();

          return Tuple.Create(передано, док);
        }
      });

      // Item1 is the number transferred and Item2 the count at the start. A zero start count means
      // the queue was already empty.
      if (X.Item2 == 0)
        MessageBoxEx.Show(this, "Нет документов для передачи", "Передача в ДПА",
        MessageBoxButtons.OK, MessageBoxIcon.Information);
      else
        if (X.Item1 == X.Item2)
          MessageBoxEx.Show(this, "Все документы ({0}) переданы".FormatWith(X.Item1), "Передача в ДПА",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
        else
          MessageBoxEx.Show(this, "Передано {0} из {1} документов".FormatWith(X.Item1, X.Item2), "Передача в ДПА",
            MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Sends a single transfer request, and only when the queue is non-empty; the answer is checked
    /// back on the GUI thread. A null result means there was nothing to send.
    /// </summary>
    void toolStripMenuItem15_Click(object sender, EventArgs e)
    {
      var X = BackgroundOperation.Run("Передача документов", () =>
      {
        var в_очереди = FR.Документов_для_ДПА_в_очереди();
        if (в_очереди > 0)
        {
          var answer = FR.MDMD(0x23, new byte[] { 0xBB });
          if (FR.LockTime.HasValue)
            FR.UpdateLockTime();
          return answer;
        }

        return null;
      });

      if (X != null)
      {
        var success = X.Tag == 0x42 && X.Value.Length >= 1 && X.Value[0] == 1;
        if (!success)
          throw new InvalidOperationException("Ошибка передачи данных");

        MessageBoxEx.Show(this, "Данные переданы", "Передача в ДПА",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else
        MessageBoxEx.Show(this, "Нет документов для передачи", "Передача в ДПА",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
    }

    /// <summary>
    /// Skipped under Mono. The update lookup runs on a worker task; the continuation runs on the UI
    /// synchronization context so it can change menu images. A fault is logged with its first inner
    /// exception, and a non-null result marks both menus.
    /// </summary>
    void MainForm_Load(object sender, EventArgs e)
    {
      if (Mono.Detected) return;

      Task.Factory.StartNew(() => Updater.GetUpdate())
        .ContinueWith(t =>
        {
          if (t.IsFaulted)
            logger.Error("Ошибка при поиске обновлений: {0}", (Compact)t.Exception.InnerException);
          else if (t.Result != null)
          {
            logger.Info("Обнаружена новая версия: {0}", t.Result.Item1);
            настройкиToolStripMenuItem.Image = Properties.Resources._new;
            проверитьОбновленияToolStripMenuItem.Image = Properties.Resources._new;
          }
        }, TaskScheduler.FromCurrentSynchronizationContext());
    }

    /// <summary>
    /// Only right clicks are handled; the clicked node is selected first. Leaf nodes carrying a
    /// StateItem get two copy entries, one for the value and one for "Name: Value". Other nodes
    /// hide and clear both entries before the context menu opens at the click point.
    /// </summary>
    void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
    {
      if (e.Button != System.Windows.Forms.MouseButtons.Right)
        return;

      treeView1.SelectedNode = e.Node;

      if (e.Node.Nodes.Count == 0 && e.Node.Tag is StateItem)
      {
        var item = (StateItem)e.Node.Tag;
        копироватьToolStripMenuItem.Text = fmt300("Копировать '{0}'", item.Value);
        копироватьToolStripMenuItem.Tag = item;
        копироватьToolStripMenuItem.Visible = true;
        копировать2ToolStripMenuItem.Text = fmt300("Копировать '{0}'",
          "{0}: {1}".FormatWith(item.Name, item.Value));
        копировать2ToolStripMenuItem.Tag = item;
        копировать2ToolStripMenuItem.Visible = true;
      }
      else
      {
        копироватьToolStripMenuItem.Text = "";
        копироватьToolStripMenuItem.Tag = null;
        копироватьToolStripMenuItem.Visible = false;
        копировать2ToolStripMenuItem.Text = "";
        копировать2ToolStripMenuItem.Tag = null;
        копировать2ToolStripMenuItem.Visible = false;
      }

      this.contextMenuStrip1.Show(this.treeView1, e.X, e.Y);
    }

    /// <summary>
    /// Shortens value one character at a time, adding "..." once it has been cut, until the
    /// rendered text is under 300 px in the copy item's font. If no prefix fits, or value is empty,
    /// it returns fmt with "..." alone, for example "Копировать '...'".
    /// </summary>
    string fmt300(string fmt, string value)
    {
      var v = value;
      while (v != "")
      {
        var rs = fmt.FormatWith(v == value ? v : v + "...");
        var sz = System.Windows.Forms.TextRenderer.MeasureText(rs, копироватьToolStripMenuItem.Font);

        if (sz.Width < 300)
          return rs;

        v = v.Substring(0, v.Length - 1);
      }

      return fmt.FormatWith("...");
    }

    /// <summary>
    /// Null or empty values are skipped, as Clipboard.SetText rejects an empty string.
    /// </summary>
    void копироватьToolStripMenuItem1_Click(object sender, EventArgs e)
    {
      if (копироватьToolStripMenuItem.Tag is StateItem)
      {
        var si = (StateItem)копироватьToolStripMenuItem.Tag;
        if (!string.IsNullOrEmpty(si.Value))
          Clipboard.SetText(si.Value);
      }
    }

    /// <summary>
    /// The text always contains ": " plus a newline, so it is never empty.
    /// </summary>
    void копировать2ToolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (копировать2ToolStripMenuItem.Tag is StateItem)
      {
        var si = (StateItem)копировать2ToolStripMenuItem.Tag;
        Clipboard.SetText("{0}: {1}".FormatWith(si.Name, si.Value) + Environment.NewLine);
      }
    }

    void информацияОМодемеToolStripMenuItem_Click(object sender, EventArgs e)
    {
      var answer = FR.CommandNice("MDMD260100");
      var tlv = new TLV(answer);

      // The answer must be tag 0x46 with a length of 36, 68 or 74. The first 36 bytes are nine
      // uint32 fields. The 74-byte form puts a 6-byte MAC straight after them, so the MAC must be
      // read before the address block that 68 and 74 share.
      if (tlv.Tag == 0x46 && tlv.Value.Length.In(36, 68, 74))
      {
        string version = null;
        using (var br = new BinaryReader(new MemoryStream(tlv.Value)))
        {
          uint UID0 = br.ReadUInt32();
          uint UID1 = br.ReadUInt32();
          uint UID2 = br.ReadUInt32();
          uint UID3 = br.ReadUInt32();
          uint ID_DEV = br.ReadUInt32(); // id модема первичной или вторичной платы модема
          uint ID_SAM = br.ReadUInt32();
          uint SAMv = br.ReadUInt32();
          // The high and low halves of SAMv give the version, so 0x0003001F prints as "3.31".
          uint MajorVersion = SAMv >> 16;
          uint MinorVersion = SAMv & 0xFFFF;
          uint reserved1 = br.ReadUInt32(); // =0
          uint reserved2 = br.ReadUInt32(); // =0
          byte[] MAC = tlv.Value.Length == 74 ? br.ReadBytes(6) : null;

          var UID = "{0:X8}-{1:X8}-{2:X8}-{3:X8}".FormatWith(UID0, UID1, UID2, UID3);

          var sw = new StringWriter();
          sw.WriteLine("UID: {0}", UID);
          sw.WriteLine("ID_DEV: {0} (0x{0:X8})", ID_DEV);
          sw.WriteLine("ID_SAM: {0} (0x{0:X8})", ID_SAM);
          if (MAC != null)
            sw.WriteLine("MAC: {0}", BitConverter.ToString(MAC).Replace('-', ':'));

          // With a drel answer, each "L" or "M" entry becomes "device:version"; the comment's
          // sample gives "L:1.25, M:3.31". On a КЛЭФ device with no drel answer and SAMv zero,
          // version stays null and the line prints without a value.
          if (FR.КЛЭФ && FR.drel_answer != null)
          {
            // drel выдаёт несколько устройств M и L в одной строке
            // L v1.25 M v3.31
            var matches = Regex.Matches(FR.drel_answer, @" * ([LM]) v(\d+\.\d+)");
            var versions = from m in matches.OfType<Match>()
                           select new { m, Device = m.Groups[1].Value }
                           into a
                           select new { a, Value = a.m.Groups[2].Value }
                           into b
                           select "{0}:{1}".FormatWith(b.a.Device, b.Value);
            version = versions.Join(", ");
          }
          else if (SAMv != 0 || !FR.КЛЭФ)
            version = "{0}.{1}".FormatWith(MajorVersion, MinorVersion);

          sw.WriteLine("Версия ПО устройства: " + version);

          if (tlv.Value.Length >= 68)
          {
            var IP_ADDR = br.ReadIPAddress();
            var IP_MASK = br.ReadIPAddress();
            var IP_GW = br.ReadIPAddress();
            var IP_DNS = br.ReadIPAddress();
            var IP_DNS2 = br.ReadIPAddress();
            var WTCP_ADDR = br.ReadIPEndPoint();
            var WTCP_ADDR_STAT = br.ReadIPEndPoint();

            sw.WriteLine();
            sw.WriteLine("IP-адрес: {0}", IP_ADDR);
            sw.WriteLine("Маска: {0}", IP_MASK);
            sw.WriteLine("Шлюз: {0}", IP_GW);
            sw.WriteLine("DNS1: {0}", IP_DNS);
            sw.WriteLine("DNS2: {0}", IP_DNS2);
            sw.WriteLine("Адрес сервера эквайера: {0}", WTCP_ADDR);
            sw.WriteLine("Адрес сервера статистики: {0}", WTCP_ADDR_STAT);
          }

          MessageBoxWithCopyButton.Show(this, sw.ToString(), "КЛЭФ");
        }
      }
      else
        throw new BadMDMDAnswerException(null);
    }

    void конфигурацияАЗСToolStripMenuItem_Click(object sender, EventArgs e)
    {
      // The print runs in the background, owned by this form.
      BackgroundOperation.Run(this, FR.PrintStationConfig);
    }

    private void курсыToolStripMenuItem_Click(object sender, EventArgs e)
    {
      show<SetExchangeRateControl>();
    }

    private void служоперацияСВалютойToolStripMenuItem_Click(object sender, EventArgs e)
    {
      show<ServiceOperationControl>();
    }

    /// <summary>
    /// Used by every currency and payment item. The modal control opens first; the reload runs
    /// whatever result the dialog returns.
    /// </summary>
    void show<T1>() where T1 : Control, new()
    {
      FormNameAttribute.ShowForm<T1>(this);

      // На кассе может смениться режим работы с валютой, поэтому обновим состояние
      FR.ReloadAsync();
    }

    private void обменВалютToolStripMenuItem_Click(object sender, EventArgs e)
    {
      show<RegisterExchangeControl>();
    }

    private void подведениеИтоговToolStripMenuItem_Click(object sender, EventArgs e)
    {
      show<RegisterTotalsControl>();
    }

    private void программироватьКросскурсToolStripMenuItem_Click(object sender, EventArgs e)
    {
      show<SetExchangeRateC2CControl>();
    }

    private void списокПолучателейToolStripMenuItem_Click(object sender, EventArgs e)
    {
      
    }

    private void списокПолучателейToolStripMenuItem_Click_1(object sender, EventArgs e)
    {
      show<PTKCDatabaseControl>();
    }

    private void пТКСПлажёжToolStripMenuItem_Click(object sender, EventArgs e)
    {
      show<PaymentControl>();
    }

    private void открытьСайтКомпанииToolStripMenuItem_Click(object sender, EventArgs e)
    {
       // Opens the vendor web page through the shell's default handler.
       Process.Start("http://vendor.example");
    }

    private void программированиеВалютToolStripMenuItem_Click(object sender, EventArgs e)
    {
      show<ProgramControl>();
    }

  }
}
