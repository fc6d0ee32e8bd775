namespace SC
{
  partial class MainForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this.menuStrip1 = new System.Windows.Forms.MenuStrip();
      this.связьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.xToolStripMenuItem3 = new SC.XToolStripMenuItem();
      this.xToolStripMenuItem4 = new SC.XToolStripMenuItem();
      this.подключитьЭККРToolStripMenuItem = new SC.XToolStripMenuItem();
      this.отключитьЭККРToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.разъединение2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
      this.выполнитьКомандуToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.выполнитьСкриптЭККРToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
      this.выходToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.установкиЭККРToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.чеки2ToolStripMenuItem = new SC.XToolStripMenuItem();
      this.логотипToolStripMenuItem = new SC.XToolStripMenuItem();
      this.налогиToolStripMenuItem1 = new SC.XToolStripMenuItem();
      this.времяToolStripMenuItem = new SC.XToolStripMenuItem();
      this.формыОплатыToolStripMenuItem = new SC.XToolStripMenuItem();
      this.регистрацияToolStripMenuItem = new SC.XToolStripMenuItem();
      this.сервислимитToolStripMenuItem = new SC.XToolStripMenuItem();
      this.денежныеНастройкиToolStripMenuItem = new SC.XToolStripMenuItem();
      this.режимАртикульнйоТаблицыToolStripMenuItem = new SC.XToolStripMenuItem();
      this.индикаторToolStripMenuItem = new SC.XToolStripMenuItem();
      this.индикаторToolStripMenuItem1 = new SC.XToolStripMenuItem();
      this.доступПоTcpipToolStripMenuItem = new SC.XToolStripMenuItem();
      this.списокПолучателейToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
      this.курсыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.программироватьКросскурсToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemPasswords = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemПарольКассира = new SC.XToolStripMenuItem();
      this.toolStripMenuItem3 = new SC.XToolStripMenuItem();
      this.пароль_на_техпролив = new SC.XToolStripMenuItem();
      this.сбросПаролейToolStripMenuItem = new SC.ToolStripMenuItemWithPostAction();
      this.операцииToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.xотчётToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.zотчётToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.реализацияToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.периодическийОтчётToolStripMenuItem = new SC.XToolStripMenuItem();
      this.скидкинадбавкиToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
      this.состояниеАппаратурыToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.пТКСToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.операцииToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
      this.фискальныйЧекToolStripMenuItem = new SC.ToolStripMenuItemWithPostAction();
      this.нулевойЧекToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.нулевойZотчётToolStripMenuItem = new SC.ToolStripMenuItemWithPostAction();
      this.открытьДенежныйЯщикToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.чекToolStripMenuItem = new SC.XToolStripMenuItem();
      this.печатьQRкодаToolStripMenuItem = new SC.XToolStripMenuItem();
      this.кСЕФToolStripMenuItem1 = new SC.XToolStripMenuItem();
      this.кСЕФToolStripMenuItem = new SC.XToolStripMenuItem();
      this.возвратныйЧекToolStripMenuItem = new SC.XToolStripMenuItem();
      this.пТКСПлажёжToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
      this.внесениеToolStripMenuItem = new SC.XToolStripMenuItem();
      this.изъятиеИзКассыToolStripMenuItem = new SC.XToolStripMenuItem();
      this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
      this.тестВстроенногоИндикатораToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.тестВыносногоИндикатораToolStripMenuItem = new SC.XToolStripMenuItem();
      this.пингToolStripMenuItem = new SC.XToolStripMenuItem();
      this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
      this.обменВалютToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.служоперацияСВалютойToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.подведениеИтоговToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.настройкиToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.русскийToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.державнаМоваToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
      this.журналToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.обновлениеToolStripMenuItem = new SC.XToolStripMenuItem();
      this.проверитьОбновленияToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.открытьСайтКомпанииToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
      this.оПрограммеToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.АЗС_меню_ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new SC.ToolStripMenuItemWithPostAction();
      this.АЗС_отпускТопливаToolStripMenuItem = new SC.ToolStripMenuItemWithPostAction();
      this.АЗС_прерываниеВсехТранзакцийToolStripMenuItem = new SC.ToolStripMenuItemWithPostAction();
      this.приходГСМToolStripMenuItem = new SC.XToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.отчётыToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
      this.реализацияНПToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.необнуляемыеСчётчикиТРКToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.отпускНППоСчётчикамToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.состояниеКаналовСвязиToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.конфигурацияToolStripMenuItem = new SC.XToolStripMenuItem();
      this.конфигурацияАЗСToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.модемToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.xToolStripMenuItem1 = new SC.XToolStripMenuItem();
      this.сервераToolStripMenuItem = new SC.XToolStripMenuItem();
      this.xToolStripMenuItem2 = new SC.XToolStripMenuItem();
      this.информацияОМодемеToolStripMenuItem = new SC.XToolStripMenuItem();
      this.состояниеToolStripMenuItem = new SC.ToolStripMenuItemWithPostAction();
      this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
      this.проверкаСвязиССерверомСтатистикиToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.проверкаСвязиССерверомЭквайераToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.принудительноОтправитьСтатистикуToolStripMenuItem = new SC.Internals.EkkrCmdToolStripMenuItem();
      this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
      this.инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.персонализацияУстройстваToolStripMenuItem = new SC.XToolStripMenuItem();
      this.treeView1 = new System.Windows.Forms.TreeView();
      this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.обновитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
      this.копироватьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.копировать2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.копироватьВсёToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.сохранитьToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
      this.registratorBindingSource = new System.Windows.Forms.BindingSource(this.components);
      this.программированиеВалютToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuStrip1.SuspendLayout();
      this.contextMenuStrip1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.registratorBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // menuStrip1
      // 
      this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.связьToolStripMenuItem,
            this.установкиЭККРToolStripMenuItem,
            this.toolStripMenuItemPasswords,
            this.операцииToolStripMenuItem,
            this.операцииToolStripMenuItem1,
            this.настройкиToolStripMenuItem,
            this.АЗС_меню_ToolStripMenuItem,
            this.модемToolStripMenuItem});
      this.menuStrip1.Location = new System.Drawing.Point(0, 0);
      this.menuStrip1.Name = "menuStrip1";
      this.menuStrip1.Padding = new System.Windows.Forms.Padding(8, 2, 0, 2);
      this.menuStrip1.Size = new System.Drawing.Size(832, 28);
      this.menuStrip1.TabIndex = 0;
      this.menuStrip1.Text = "menuStrip1";
      // 
      // связьToolStripMenuItem
      // 
      this.связьToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem3,
            this.xToolStripMenuItem4,
            this.подключитьЭККРToolStripMenuItem,
            this.отключитьЭККРToolStripMenuItem,
            this.разъединение2ToolStripMenuItem,
            this.toolStripMenuItem6,
            this.выполнитьКомандуToolStripMenuItem,
            this.выполнитьСкриптЭККРToolStripMenuItem,
            this.toolStripMenuItem5,
            this.выходToolStripMenuItem});
      this.связьToolStripMenuItem.Name = "связьToolStripMenuItem";
      this.связьToolStripMenuItem.Size = new System.Drawing.Size(61, 24);
      this.связьToolStripMenuItem.Text = "Связь";
      // 
      // xToolStripMenuItem3
      // 
      this.xToolStripMenuItem3.FormName = "connect2";
      this.xToolStripMenuItem3.Image = global::SC.Properties.Resources.connect;
      this.xToolStripMenuItem3.Name = "xToolStripMenuItem3";
      this.xToolStripMenuItem3.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.O)));
      this.xToolStripMenuItem3.Size = new System.Drawing.Size(261, 26);
      this.xToolStripMenuItem3.Text = "Соединение...";
      // 
      // xToolStripMenuItem4
      // 
      this.xToolStripMenuItem4.FormName = "connect2";
      this.xToolStripMenuItem4.Image = global::SC.Properties.Resources.connect;
      this.xToolStripMenuItem4.Name = "xToolStripMenuItem4";
      this.xToolStripMenuItem4.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
      this.xToolStripMenuItem4.Size = new System.Drawing.Size(261, 26);
      this.xToolStripMenuItem4.Text = "Соединение...";
      this.xToolStripMenuItem4.Visible = false;
      // 
      // подключитьЭККРToolStripMenuItem
      // 
      this.подключитьЭККРToolStripMenuItem.FormName = "connect_tcp";
      this.подключитьЭККРToolStripMenuItem.Image = global::SC.Properties.Resources.connect;
      this.подключитьЭККРToolStripMenuItem.Name = "подключитьЭККРToolStripMenuItem";
      this.подключитьЭККРToolStripMenuItem.Size = new System.Drawing.Size(261, 26);
      this.подключитьЭККРToolStripMenuItem.Text = "Cоединение (tcp/ip)...";
      this.подключитьЭККРToolStripMenuItem.Visible = false;
      // 
      // отключитьЭККРToolStripMenuItem
      // 
      this.отключитьЭККРToolStripMenuItem.Image = global::SC.Properties.Resources.disconnect;
      this.отключитьЭККРToolStripMenuItem.Name = "отключитьЭККРToolStripMenuItem";
      this.отключитьЭККРToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
      this.отключитьЭККРToolStripMenuItem.Size = new System.Drawing.Size(261, 26);
      this.отключитьЭККРToolStripMenuItem.Text = "Разъединение";
      this.отключитьЭККРToolStripMenuItem.Click += new System.EventHandler(this.отключитьЭККРToolStripMenuItem_Click);
      // 
      // разъединение2ToolStripMenuItem
      // 
      this.разъединение2ToolStripMenuItem.Name = "разъединение2ToolStripMenuItem";
      this.разъединение2ToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
      this.разъединение2ToolStripMenuItem.Size = new System.Drawing.Size(261, 26);
      this.разъединение2ToolStripMenuItem.Text = "Разъединение2";
      this.разъединение2ToolStripMenuItem.Visible = false;
      this.разъединение2ToolStripMenuItem.Click += new System.EventHandler(this.отключитьЭККРToolStripMenuItem_Click);
      // 
      // toolStripMenuItem6
      // 
      this.toolStripMenuItem6.Name = "toolStripMenuItem6";
      this.toolStripMenuItem6.Size = new System.Drawing.Size(258, 6);
      // 
      // выполнитьКомандуToolStripMenuItem
      // 
      this.выполнитьКомандуToolStripMenuItem.Image = global::SC.Properties.Resources.terminal;
      this.выполнитьКомандуToolStripMenuItem.Name = "выполнитьКомандуToolStripMenuItem";
      this.выполнитьКомандуToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.T)));
      this.выполнитьКомандуToolStripMenuItem.Size = new System.Drawing.Size(261, 26);
      this.выполнитьКомандуToolStripMenuItem.Text = "Терминал ЭККР";
      this.выполнитьКомандуToolStripMenuItem.Click += new System.EventHandler(this.выполнитьКомандуToolStripMenuItem_Click);
      // 
      // выполнитьСкриптЭККРToolStripMenuItem
      // 
      this.выполнитьСкриптЭККРToolStripMenuItem.Image = global::SC.Properties.Resources.script;
      this.выполнитьСкриптЭККРToolStripMenuItem.Name = "выполнитьСкриптЭККРToolStripMenuItem";
      this.выполнитьСкриптЭККРToolStripMenuItem.Size = new System.Drawing.Size(261, 26);
      this.выполнитьСкриптЭККРToolStripMenuItem.Text = "Выполнить скрипт ЭККР...";
      this.выполнитьСкриптЭККРToolStripMenuItem.Click += new System.EventHandler(this.выполнитьСкриптЭККРToolStripMenuItem_Click);
      // 
      // toolStripMenuItem5
      // 
      this.toolStripMenuItem5.Name = "toolStripMenuItem5";
      this.toolStripMenuItem5.Size = new System.Drawing.Size(258, 6);
      // 
      // выходToolStripMenuItem
      // 
      this.выходToolStripMenuItem.Name = "выходToolStripMenuItem";
      this.выходToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.F4)));
      this.выходToolStripMenuItem.Size = new System.Drawing.Size(261, 26);
      this.выходToolStripMenuItem.Text = "Выход";
      this.выходToolStripMenuItem.Click += new System.EventHandler(this.выходToolStripMenuItem_Click);
      // 
      // установкиЭККРToolStripMenuItem
      // 
      this.установкиЭККРToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.чеки2ToolStripMenuItem,
            this.логотипToolStripMenuItem,
            this.налогиToolStripMenuItem1,
            this.времяToolStripMenuItem,
            this.формыОплатыToolStripMenuItem,
            this.регистрацияToolStripMenuItem,
            this.сервислимитToolStripMenuItem,
            this.денежныеНастройкиToolStripMenuItem,
            this.режимАртикульнйоТаблицыToolStripMenuItem,
            this.индикаторToolStripMenuItem,
            this.индикаторToolStripMenuItem1,
            this.доступПоTcpipToolStripMenuItem,
            this.списокПолучателейToolStripMenuItem,
            this.toolStripMenuItem17,
            this.программированиеВалютToolStripMenuItem,
            this.курсыToolStripMenuItem,
            this.программироватьКросскурсToolStripMenuItem});
      this.установкиЭККРToolStripMenuItem.Name = "установкиЭККРToolStripMenuItem";
      this.установкиЭККРToolStripMenuItem.Size = new System.Drawing.Size(96, 24);
      this.установкиЭККРToolStripMenuItem.Text = "Настройки";
      // 
      // чеки2ToolStripMenuItem
      // 
      this.чеки2ToolStripMenuItem.FormName = "checks2";
      this.чеки2ToolStripMenuItem.Name = "чеки2ToolStripMenuItem";
      this.чеки2ToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.чеки2ToolStripMenuItem.Text = "Печать чеков";
      // 
      // логотипToolStripMenuItem
      // 
      this.логотипToolStripMenuItem.FormName = "Логотип";
      this.логотипToolStripMenuItem.Name = "логотипToolStripMenuItem";
      this.логотипToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.логотипToolStripMenuItem.Text = "Логотип";
      // 
      // налогиToolStripMenuItem1
      // 
      this.налогиToolStripMenuItem1.FormName = "taxes";
      this.налогиToolStripMenuItem1.Name = "налогиToolStripMenuItem1";
      this.налогиToolStripMenuItem1.ServiceModeOnly = true;
      this.налогиToolStripMenuItem1.Size = new System.Drawing.Size(288, 26);
      this.налогиToolStripMenuItem1.Text = "Налоги";
      // 
      // времяToolStripMenuItem
      // 
      this.времяToolStripMenuItem.FormName = "clock";
      this.времяToolStripMenuItem.Name = "времяToolStripMenuItem";
      this.времяToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.времяToolStripMenuItem.Text = "Время";
      // 
      // формыОплатыToolStripMenuItem
      // 
      this.формыОплатыToolStripMenuItem.FormName = "Названия форм оплаты";
      this.формыОплатыToolStripMenuItem.Name = "формыОплатыToolStripMenuItem";
      this.формыОплатыToolStripMenuItem.ServiceModeOnly = true;
      this.формыОплатыToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.формыОплатыToolStripMenuItem.Text = "Названия форм оплаты";
      // 
      // регистрацияToolStripMenuItem
      // 
      this.регистрацияToolStripMenuItem.FormName = "Регистрация";
      this.регистрацияToolStripMenuItem.Name = "регистрацияToolStripMenuItem";
      this.регистрацияToolStripMenuItem.ServiceModeOnly = true;
      this.регистрацияToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.регистрацияToolStripMenuItem.Text = "Регистрация ЭККР";
      // 
      // сервислимитToolStripMenuItem
      // 
      this.сервислимитToolStripMenuItem.FormName = "Сервис-лимит";
      this.сервислимитToolStripMenuItem.Name = "сервислимитToolStripMenuItem";
      this.сервислимитToolStripMenuItem.ServiceModeOnly = true;
      this.сервислимитToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.сервислимитToolStripMenuItem.Text = "Сервис-лимит";
      // 
      // денежныеНастройкиToolStripMenuItem
      // 
      this.денежныеНастройкиToolStripMenuItem.FormName = "Финансовые настройки";
      this.денежныеНастройкиToolStripMenuItem.Name = "денежныеНастройкиToolStripMenuItem";
      this.денежныеНастройкиToolStripMenuItem.ServiceModeOnly = true;
      this.денежныеНастройкиToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.денежныеНастройкиToolStripMenuItem.Text = "Денежная единица";
      // 
      // режимАртикульнйоТаблицыToolStripMenuItem
      // 
      this.режимАртикульнйоТаблицыToolStripMenuItem.FormName = "ARMO";
      this.режимАртикульнйоТаблицыToolStripMenuItem.Name = "режимАртикульнйоТаблицыToolStripMenuItem";
      this.режимАртикульнйоТаблицыToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.режимАртикульнйоТаблицыToolStripMenuItem.Text = "Режим артикульной таблицы";
      // 
      // индикаторToolStripMenuItem
      // 
      this.индикаторToolStripMenuItem.FormName = "indicator";
      this.индикаторToolStripMenuItem.Name = "индикаторToolStripMenuItem";
      this.индикаторToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.индикаторToolStripMenuItem.Text = "Выносной индикатор";
      this.индикаторToolStripMenuItem.Visible = false;
      // 
      // индикаторToolStripMenuItem1
      // 
      this.индикаторToolStripMenuItem1.FormName = "indicator304";
      this.индикаторToolStripMenuItem1.Name = "индикаторToolStripMenuItem1";
      this.индикаторToolStripMenuItem1.ServiceModeOnly = true;
      this.индикаторToolStripMenuItem1.Size = new System.Drawing.Size(288, 26);
      this.индикаторToolStripMenuItem1.Text = "Индикатор";
      // 
      // доступПоTcpipToolStripMenuItem
      // 
      this.доступПоTcpipToolStripMenuItem.FormName = "tcpserver";
      this.доступПоTcpipToolStripMenuItem.Name = "доступПоTcpipToolStripMenuItem";
      this.доступПоTcpipToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.доступПоTcpipToolStripMenuItem.Text = "Доступ по tcp/ip";
      // 
      // списокПолучателейToolStripMenuItem
      // 
      this.списокПолучателейToolStripMenuItem.Name = "списокПолучателейToolStripMenuItem";
      this.списокПолучателейToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.списокПолучателейToolStripMenuItem.Text = "ПТКС: получатели платежей";
      this.списокПолучателейToolStripMenuItem.Visible = false;
      this.списокПолучателейToolStripMenuItem.Click += new System.EventHandler(this.списокПолучателейToolStripMenuItem_Click_1);
      // 
      // toolStripMenuItem17
      // 
      this.toolStripMenuItem17.Name = "toolStripMenuItem17";
      this.toolStripMenuItem17.Size = new System.Drawing.Size(285, 6);
      // 
      // курсыToolStripMenuItem
      // 
      this.курсыToolStripMenuItem.Name = "курсыToolStripMenuItem";
      this.курсыToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.курсыToolStripMenuItem.Text = "Курсы валют";
      this.курсыToolStripMenuItem.Click += new System.EventHandler(this.курсыToolStripMenuItem_Click);
      // 
      // программироватьКросскурсToolStripMenuItem
      // 
      this.программироватьКросскурсToolStripMenuItem.Name = "программироватьКросскурсToolStripMenuItem";
      this.программироватьКросскурсToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.программироватьКросскурсToolStripMenuItem.Text = "Кросс-курсы валют";
      this.программироватьКросскурсToolStripMenuItem.Click += new System.EventHandler(this.программироватьКросскурсToolStripMenuItem_Click);
      // 
      // toolStripMenuItemPasswords
      // 
      this.toolStripMenuItemPasswords.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemПарольКассира,
            this.toolStripMenuItem3,
            this.пароль_на_техпролив,
            this.сбросПаролейToolStripMenuItem});
      this.toolStripMenuItemPasswords.Name = "toolStripMenuItemPasswords";
      this.toolStripMenuItemPasswords.Size = new System.Drawing.Size(75, 24);
      this.toolStripMenuItemPasswords.Text = "Пароли";
      // 
      // toolStripMenuItemПарольКассира
      // 
      this.toolStripMenuItemПарольКассира.FormName = "user password";
      this.toolStripMenuItemПарольКассира.Name = "toolStripMenuItemПарольКассира";
      this.toolStripMenuItemПарольКассира.Size = new System.Drawing.Size(235, 26);
      this.toolStripMenuItemПарольКассира.Text = "Пароль кассира";
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.FormName = "service password";
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.ServiceModeOnly = true;
      this.toolStripMenuItem3.Size = new System.Drawing.Size(235, 26);
      this.toolStripMenuItem3.Text = "Сервисный пароль";
      // 
      // пароль_на_техпролив
      // 
      this.пароль_на_техпролив.FormName = "t.password";
      this.пароль_на_техпролив.Name = "пароль_на_техпролив";
      this.пароль_на_техпролив.ServiceModeOnly = true;
      this.пароль_на_техпролив.Size = new System.Drawing.Size(235, 26);
      this.пароль_на_техпролив.Text = "Пароль на техпролив";
      // 
      // сбросПаролейToolStripMenuItem
      // 
      this.сбросПаролейToolStripMenuItem.Name = "сбросПаролейToolStripMenuItem";
      this.сбросПаролейToolStripMenuItem.Size = new System.Drawing.Size(235, 26);
      this.сбросПаролейToolStripMenuItem.Text = "Сброс паролей";
      this.сбросПаролейToolStripMenuItem.Click += new System.EventHandler(this.сбросПаролейToolStripMenuItem_Click);
      // 
      // операцииToolStripMenuItem
      // 
      this.операцииToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xотчётToolStripMenuItem,
            this.zотчётToolStripMenuItem,
            this.реализацияToolStripMenuItem,
            this.периодическийОтчётToolStripMenuItem,
            this.скидкинадбавкиToolStripMenuItem,
            this.toolStripMenuItem7,
            this.состояниеАппаратурыToolStripMenuItem,
            this.пТКСToolStripMenuItem});
      this.операцииToolStripMenuItem.Name = "операцииToolStripMenuItem";
      this.операцииToolStripMenuItem.Size = new System.Drawing.Size(71, 24);
      this.операцииToolStripMenuItem.Text = "Отчёты";
      // 
      // xотчётToolStripMenuItem
      // 
      this.xотчётToolStripMenuItem.Command = "ZREP";
      this.xотчётToolStripMenuItem.Description = "Печать X-отчёта";
      this.xотчётToolStripMenuItem.Name = "xотчётToolStripMenuItem";
      this.xотчётToolStripMenuItem.PrintsCheck = true;
      this.xотчётToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
      this.xотчётToolStripMenuItem.Size = new System.Drawing.Size(321, 26);
      this.xотчётToolStripMenuItem.Text = "X-отчёт";
      // 
      // zотчётToolStripMenuItem
      // 
      this.zотчётToolStripMenuItem.Command = "NREP";
      this.zотчётToolStripMenuItem.Description = "Печать Z-отчёта";
      this.zотчётToolStripMenuItem.Name = "zотчётToolStripMenuItem";
      this.zотчётToolStripMenuItem.PrintsCheck = true;
      this.zотчётToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Z)));
      this.zотчётToolStripMenuItem.Size = new System.Drawing.Size(321, 26);
      this.zотчётToolStripMenuItem.Text = "Z-отчёт";
      // 
      // реализацияToolStripMenuItem
      // 
      this.реализацияToolStripMenuItem.Command = "ARTZ";
      this.реализацияToolStripMenuItem.Description = "Печать отчёта по реализации артикулов";
      this.реализацияToolStripMenuItem.Name = "реализацияToolStripMenuItem";
      this.реализацияToolStripMenuItem.PrintsCheck = true;
      this.реализацияToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.A)));
      this.реализацияToolStripMenuItem.Size = new System.Drawing.Size(321, 26);
      this.реализацияToolStripMenuItem.Text = "Реализация артикулов";
      // 
      // периодическийОтчётToolStripMenuItem
      // 
      this.периодическийОтчётToolStripMenuItem.FormName = "периодический отчёт";
      this.периодическийОтчётToolStripMenuItem.Name = "периодическийОтчётToolStripMenuItem";
      this.периодическийОтчётToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.P)));
      this.периодическийОтчётToolStripMenuItem.Size = new System.Drawing.Size(321, 26);
      this.периодическийОтчётToolStripMenuItem.Text = "Периодический отчёт...";
      // 
      // скидкинадбавкиToolStripMenuItem
      // 
      this.скидкинадбавкиToolStripMenuItem.Command = "DIZV";
      this.скидкинадбавкиToolStripMenuItem.Description = "Печать отчёта \"Скидки-надбавки\"";
      this.скидкинадбавкиToolStripMenuItem.Name = "скидкинадбавкиToolStripMenuItem";
      this.скидкинадбавкиToolStripMenuItem.Size = new System.Drawing.Size(321, 26);
      this.скидкинадбавкиToolStripMenuItem.Text = "Скидки-надбавки...";
      // 
      // toolStripMenuItem7
      // 
      this.toolStripMenuItem7.Name = "toolStripMenuItem7";
      this.toolStripMenuItem7.Size = new System.Drawing.Size(318, 6);
      // 
      // состояниеАппаратурыToolStripMenuItem
      // 
      this.состояниеАппаратурыToolStripMenuItem.Command = "HDZV0";
      this.состояниеАппаратурыToolStripMenuItem.Description = "Печать отчёта \"Состояние аппаратуры\"";
      this.состояниеАппаратурыToolStripMenuItem.Name = "состояниеАппаратурыToolStripMenuItem";
      this.состояниеАппаратурыToolStripMenuItem.PrintsCheck = true;
      this.состояниеАппаратурыToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
      this.состояниеАппаратурыToolStripMenuItem.Size = new System.Drawing.Size(321, 26);
      this.состояниеАппаратурыToolStripMenuItem.Text = "Протокол регистратора";
      // 
      // пТКСToolStripMenuItem
      // 
      this.пТКСToolStripMenuItem.Command = "PRZV";
      this.пТКСToolStripMenuItem.Description = "Печать отчёта";
      this.пТКСToolStripMenuItem.Name = "пТКСToolStripMenuItem";
      this.пТКСToolStripMenuItem.PrintsCheck = true;
      this.пТКСToolStripMenuItem.Size = new System.Drawing.Size(321, 26);
      this.пТКСToolStripMenuItem.Text = "ПТКС: отчета о суммах переводов";
      this.пТКСToolStripMenuItem.Visible = false;
      // 
      // операцииToolStripMenuItem1
      // 
      this.операцииToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.фискальныйЧекToolStripMenuItem,
            this.нулевойЧекToolStripMenuItem,
            this.нулевойZотчётToolStripMenuItem,
            this.открытьДенежныйЯщикToolStripMenuItem,
            this.чекToolStripMenuItem,
            this.печатьQRкодаToolStripMenuItem,
            this.кСЕФToolStripMenuItem1,
            this.кСЕФToolStripMenuItem,
            this.возвратныйЧекToolStripMenuItem,
            this.пТКСПлажёжToolStripMenuItem,
            this.toolStripMenuItem10,
            this.внесениеToolStripMenuItem,
            this.изъятиеИзКассыToolStripMenuItem,
            this.toolStripMenuItem11,
            this.тестВстроенногоИндикатораToolStripMenuItem,
            this.тестВыносногоИндикатораToolStripMenuItem,
            this.пингToolStripMenuItem,
            this.toolStripMenuItem18,
            this.обменВалютToolStripMenuItem,
            this.служоперацияСВалютойToolStripMenuItem,
            this.подведениеИтоговToolStripMenuItem});
      this.операцииToolStripMenuItem1.Name = "операцииToolStripMenuItem1";
      this.операцииToolStripMenuItem1.Size = new System.Drawing.Size(93, 24);
      this.операцииToolStripMenuItem1.Text = "Операции";
      // 
      // фискальныйЧекToolStripMenuItem
      // 
      this.фискальныйЧекToolStripMenuItem.Name = "фискальныйЧекToolStripMenuItem";
      this.фискальныйЧекToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F1;
      this.фискальныйЧекToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.фискальныйЧекToolStripMenuItem.Text = "Фискальный чек на 0.00₴";
      this.фискальныйЧекToolStripMenuItem.Click += new System.EventHandler(this.фискальныйЧекToolStripMenuItem_Click);
      // 
      // нулевойЧекToolStripMenuItem
      // 
      this.нулевойЧекToolStripMenuItem.Command = "NULL";
      this.нулевойЧекToolStripMenuItem.Description = "Печать нулевого чека";
      this.нулевойЧекToolStripMenuItem.Name = "нулевойЧекToolStripMenuItem";
      this.нулевойЧекToolStripMenuItem.PrintsCheck = true;
      this.нулевойЧекToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F2;
      this.нулевойЧекToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.нулевойЧекToolStripMenuItem.Text = "Нулевой чек";
      // 
      // нулевойZотчётToolStripMenuItem
      // 
      this.нулевойZотчётToolStripMenuItem.Name = "нулевойZотчётToolStripMenuItem";
      this.нулевойZотчётToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F3;
      this.нулевойZотчётToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.нулевойZотчётToolStripMenuItem.Text = "Нулевой Z-отчёт";
      this.нулевойZотчётToolStripMenuItem.Click += new System.EventHandler(this.нулевойZотчётToolStripMenuItem_Click);
      // 
      // открытьДенежныйЯщикToolStripMenuItem
      // 
      this.открытьДенежныйЯщикToolStripMenuItem.Command = "KASS";
      this.открытьДенежныйЯщикToolStripMenuItem.Description = "Открытие денежного ящика";
      this.открытьДенежныйЯщикToolStripMenuItem.Name = "открытьДенежныйЯщикToolStripMenuItem";
      this.открытьДенежныйЯщикToolStripMenuItem.Refresh_FR = false;
      this.открытьДенежныйЯщикToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F4;
      this.открытьДенежныйЯщикToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.открытьДенежныйЯщикToolStripMenuItem.Text = "Открыть денежный ящик";
      // 
      // чекToolStripMenuItem
      // 
      this.чекToolStripMenuItem.FormName = "CustomCheck";
      this.чекToolStripMenuItem.Name = "чекToolStripMenuItem";
      this.чекToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.чекToolStripMenuItem.Text = "Чек...";
      // 
      // печатьQRкодаToolStripMenuItem
      // 
      this.печатьQRкодаToolStripMenuItem.FormName = "qr";
      this.печатьQRкодаToolStripMenuItem.Name = "печатьQRкодаToolStripMenuItem";
      this.печатьQRкодаToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Q)));
      this.печатьQRкодаToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.печатьQRкодаToolStripMenuItem.Text = "Печать QR-кода";
      // 
      // кСЕФToolStripMenuItem1
      // 
      this.кСЕФToolStripMenuItem1.FormName = "ELDAVO2";
      this.кСЕФToolStripMenuItem1.Name = "кСЕФToolStripMenuItem1";
      this.кСЕФToolStripMenuItem1.Size = new System.Drawing.Size(366, 26);
      this.кСЕФToolStripMenuItem1.Text = "Поиск документов в КЛЭФ...";
      // 
      // кСЕФToolStripMenuItem
      // 
      this.кСЕФToolStripMenuItem.FormName = "ELDAVO";
      this.кСЕФToolStripMenuItem.Name = "кСЕФToolStripMenuItem";
      this.кСЕФToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
      this.кСЕФToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.кСЕФToolStripMenuItem.Text = "Печать документов из КЛЭФ...";
      this.кСЕФToolStripMenuItem.ToolTipText = "Контрольна стрічка в електронній формі";
      this.кСЕФToolStripMenuItem.Visible = false;
      // 
      // возвратныйЧекToolStripMenuItem
      // 
      this.возвратныйЧекToolStripMenuItem.FormName = "Возврат_по_ELDAVO";
      this.возвратныйЧекToolStripMenuItem.Name = "возвратныйЧекToolStripMenuItem";
      this.возвратныйЧекToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.возвратныйЧекToolStripMenuItem.Text = "Возвратный чек...";
      this.возвратныйЧекToolStripMenuItem.Visible = false;
      // 
      // пТКСПлажёжToolStripMenuItem
      // 
      this.пТКСПлажёжToolStripMenuItem.Name = "пТКСПлажёжToolStripMenuItem";
      this.пТКСПлажёжToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.пТКСПлажёжToolStripMenuItem.Text = "ПТКС: платёж";
      this.пТКСПлажёжToolStripMenuItem.Click += new System.EventHandler(this.пТКСПлажёжToolStripMenuItem_Click);
      // 
      // toolStripMenuItem10
      // 
      this.toolStripMenuItem10.Name = "toolStripMenuItem10";
      this.toolStripMenuItem10.Size = new System.Drawing.Size(363, 6);
      // 
      // внесениеToolStripMenuItem
      // 
      this.внесениеToolStripMenuItem.FormName = "Внесение";
      this.внесениеToolStripMenuItem.Name = "внесениеToolStripMenuItem";
      this.внесениеToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
      this.внесениеToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.внесениеToolStripMenuItem.Text = "Внесение денег в кассу";
      // 
      // изъятиеИзКассыToolStripMenuItem
      // 
      this.изъятиеИзКассыToolStripMenuItem.FormName = "Изъятие";
      this.изъятиеИзКассыToolStripMenuItem.Name = "изъятиеИзКассыToolStripMenuItem";
      this.изъятиеИзКассыToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F6;
      this.изъятиеИзКассыToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.изъятиеИзКассыToolStripMenuItem.Text = "Изъятие денег из кассы";
      // 
      // toolStripMenuItem11
      // 
      this.toolStripMenuItem11.Name = "toolStripMenuItem11";
      this.toolStripMenuItem11.Size = new System.Drawing.Size(363, 6);
      // 
      // тестВстроенногоИндикатораToolStripMenuItem
      // 
      this.тестВстроенногоИндикатораToolStripMenuItem.Name = "тестВстроенногоИндикатораToolStripMenuItem";
      this.тестВстроенногоИндикатораToolStripMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F9;
      this.тестВстроенногоИндикатораToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.тестВстроенногоИндикатораToolStripMenuItem.Text = "Тест индикатора клиента";
      this.тестВстроенногоИндикатораToolStripMenuItem.Click += new System.EventHandler(this.тестВстроенногоИндикатораToolStripMenuItem_Click);
      // 
      // тестВыносногоИндикатораToolStripMenuItem
      // 
      this.тестВыносногоИндикатораToolStripMenuItem.FormName = "test_indicator2";
      this.тестВыносногоИндикатораToolStripMenuItem.Name = "тестВыносногоИндикатораToolStripMenuItem";
      this.тестВыносногоИндикатораToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.тестВыносногоИндикатораToolStripMenuItem.Text = "Тест выносного индикатора";
      this.тестВыносногоИндикатораToolStripMenuItem.Visible = false;
      // 
      // пингToolStripMenuItem
      // 
      this.пингToolStripMenuItem.FormName = "ping";
      this.пингToolStripMenuItem.Name = "пингToolStripMenuItem";
      this.пингToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Alt | System.Windows.Forms.Keys.P)));
      this.пингToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.пингToolStripMenuItem.Text = "Пинг";
      // 
      // toolStripMenuItem18
      // 
      this.toolStripMenuItem18.Name = "toolStripMenuItem18";
      this.toolStripMenuItem18.Size = new System.Drawing.Size(363, 6);
      // 
      // обменВалютToolStripMenuItem
      // 
      this.обменВалютToolStripMenuItem.Name = "обменВалютToolStripMenuItem";
      this.обменВалютToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.обменВалютToolStripMenuItem.Text = "Обмен валют";
      this.обменВалютToolStripMenuItem.Click += new System.EventHandler(this.обменВалютToolStripMenuItem_Click);
      // 
      // служоперацияСВалютойToolStripMenuItem
      // 
      this.служоперацияСВалютойToolStripMenuItem.Name = "служоперацияСВалютойToolStripMenuItem";
      this.служоперацияСВалютойToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.служоперацияСВалютойToolStripMenuItem.Text = "Служебная операция с валютой";
      this.служоперацияСВалютойToolStripMenuItem.Click += new System.EventHandler(this.служоперацияСВалютойToolStripMenuItem_Click);
      // 
      // подведениеИтоговToolStripMenuItem
      // 
      this.подведениеИтоговToolStripMenuItem.Name = "подведениеИтоговToolStripMenuItem";
      this.подведениеИтоговToolStripMenuItem.Size = new System.Drawing.Size(366, 26);
      this.подведениеИтоговToolStripMenuItem.Text = "Документ подведения итогов по валюте";
      this.подведениеИтоговToolStripMenuItem.Click += new System.EventHandler(this.подведениеИтоговToolStripMenuItem_Click);
      // 
      // настройкиToolStripMenuItem
      // 
      this.настройкиToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
      this.настройкиToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.русскийToolStripMenuItem,
            this.державнаМоваToolStripMenuItem,
            this.toolStripMenuItem8,
            this.журналToolStripMenuItem,
            this.обновлениеToolStripMenuItem,
            this.проверитьОбновленияToolStripMenuItem,
            this.открытьСайтКомпанииToolStripMenuItem,
            this.toolStripMenuItem9,
            this.оПрограммеToolStripMenuItem});
      this.настройкиToolStripMenuItem.Name = "настройкиToolStripMenuItem";
      this.настройкиToolStripMenuItem.Size = new System.Drawing.Size(157, 24);
      this.настройкиToolStripMenuItem.Text = "Сервисная консоль";
      // 
      // русскийToolStripMenuItem
      // 
      this.русскийToolStripMenuItem.Name = "русскийToolStripMenuItem";
      this.русскийToolStripMenuItem.Size = new System.Drawing.Size(284, 26);
      this.русскийToolStripMenuItem.Text = "Москальська мова";
      this.русскийToolStripMenuItem.Visible = false;
      // 
      // державнаМоваToolStripMenuItem
      // 
      this.державнаМоваToolStripMenuItem.Name = "державнаМоваToolStripMenuItem";
      this.державнаМоваToolStripMenuItem.Size = new System.Drawing.Size(284, 26);
      this.державнаМоваToolStripMenuItem.Text = "Державна мова";
      this.державнаМоваToolStripMenuItem.Visible = false;
      // 
      // toolStripMenuItem8
      // 
      this.toolStripMenuItem8.Name = "toolStripMenuItem8";
      this.toolStripMenuItem8.Size = new System.Drawing.Size(281, 6);
      this.toolStripMenuItem8.Visible = false;
      // 
      // журналToolStripMenuItem
      // 
      this.журналToolStripMenuItem.Name = "журналToolStripMenuItem";
      this.журналToolStripMenuItem.Size = new System.Drawing.Size(284, 26);
      this.журналToolStripMenuItem.Text = "Лог";
      this.журналToolStripMenuItem.Visible = false;
      // 
      // обновлениеToolStripMenuItem
      // 
      this.обновлениеToolStripMenuItem.FormName = "update";
      this.обновлениеToolStripMenuItem.Name = "обновлениеToolStripMenuItem";
      this.обновлениеToolStripMenuItem.Size = new System.Drawing.Size(284, 26);
      this.обновлениеToolStripMenuItem.Text = "Обновление";
      this.обновлениеToolStripMenuItem.Visible = false;
      // 
      // проверитьОбновленияToolStripMenuItem
      // 
      this.проверитьОбновленияToolStripMenuItem.Name = "проверитьОбновленияToolStripMenuItem";
      this.проверитьОбновленияToolStripMenuItem.Size = new System.Drawing.Size(284, 26);
      this.проверитьОбновленияToolStripMenuItem.Text = "Обновление через интернет";
      this.проверитьОбновленияToolStripMenuItem.Click += new System.EventHandler(this.проверитьОбновленияToolStripMenuItem_Click);
      // 
      // открытьСайтКомпанииToolStripMenuItem
      // 
      this.открытьСайтКомпанииToolStripMenuItem.Name = "открытьСайтКомпанииToolStripMenuItem";
      this.открытьСайтКомпанииToolStripMenuItem.Size = new System.Drawing.Size(284, 26);
      this.открытьСайтКомпанииToolStripMenuItem.Text = "Открыть сайт компании";
      this.открытьСайтКомпанииToolStripMenuItem.Click += new System.EventHandler(this.открытьСайтКомпанииToolStripMenuItem_Click);
      // 
      // toolStripMenuItem9
      // 
      this.toolStripMenuItem9.Name = "toolStripMenuItem9";
      this.toolStripMenuItem9.Size = new System.Drawing.Size(281, 6);
      // 
      // оПрограммеToolStripMenuItem
      // 
      this.оПрограммеToolStripMenuItem.Name = "оПрограммеToolStripMenuItem";
      this.оПрограммеToolStripMenuItem.Size = new System.Drawing.Size(284, 26);
      this.оПрограммеToolStripMenuItem.Text = "О программе";
      this.оПрограммеToolStripMenuItem.Click += new System.EventHandler(this.оПрограммеToolStripMenuItem_Click);
      // 
      // АЗС_меню_ToolStripMenuItem
      // 
      this.АЗС_меню_ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.АЗС_отпускТопливаToolStripMenuItem,
            this.АЗС_прерываниеВсехТранзакцийToolStripMenuItem,
            this.приходГСМToolStripMenuItem,
            this.toolStripMenuItem2,
            this.отчётыToolStripMenuItem,
            this.toolStripMenuItem14,
            this.реализацияНПToolStripMenuItem,
            this.необнуляемыеСчётчикиТРКToolStripMenuItem,
            this.отпускНППоСчётчикамToolStripMenuItem,
            this.состояниеКаналовСвязиToolStripMenuItem,
            this.конфигурацияToolStripMenuItem,
            this.конфигурацияАЗСToolStripMenuItem});
      this.АЗС_меню_ToolStripMenuItem.Name = "АЗС_меню_ToolStripMenuItem";
      this.АЗС_меню_ToolStripMenuItem.Size = new System.Drawing.Size(48, 24);
      this.АЗС_меню_ToolStripMenuItem.Text = "АЗС";
      this.АЗС_меню_ToolStripMenuItem.Visible = false;
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(396, 26);
      this.toolStripMenuItem1.Text = "Техпролив...";
      this.toolStripMenuItem1.Click += new System.EventHandler(this.АЗС_техпроливToolStripMenuItem_Click);
      // 
      // АЗС_отпускТопливаToolStripMenuItem
      // 
      this.АЗС_отпускТопливаToolStripMenuItem.Name = "АЗС_отпускТопливаToolStripMenuItem";
      this.АЗС_отпускТопливаToolStripMenuItem.Size = new System.Drawing.Size(396, 26);
      this.АЗС_отпускТопливаToolStripMenuItem.Text = "Отпуск топлива...";
      this.АЗС_отпускТопливаToolStripMenuItem.Click += new System.EventHandler(this.АЗС_отпускТопливаToolStripMenuItem_Click);
      // 
      // АЗС_прерываниеВсехТранзакцийToolStripMenuItem
      // 
      this.АЗС_прерываниеВсехТранзакцийToolStripMenuItem.Name = "АЗС_прерываниеВсехТранзакцийToolStripMenuItem";
      this.АЗС_прерываниеВсехТранзакцийToolStripMenuItem.Size = new System.Drawing.Size(396, 26);
      this.АЗС_прерываниеВсехТранзакцийToolStripMenuItem.Text = "Прерывание всех НП-транзакций";
      this.АЗС_прерываниеВсехТранзакцийToolStripMenuItem.Click += new System.EventHandler(this.прерываниеВсехТранзакцийToolStripMenuItem_Click);
      // 
      // приходГСМToolStripMenuItem
      // 
      this.приходГСМToolStripMenuItem.FormName = "ПриходГСМ";
      this.приходГСМToolStripMenuItem.Name = "приходГСМToolStripMenuItem";
      this.приходГСМToolStripMenuItem.Size = new System.Drawing.Size(396, 26);
      this.приходГСМToolStripMenuItem.Text = "Приход ГСМ";
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(393, 6);
      // 
      // отчётыToolStripMenuItem
      // 
      this.отчётыToolStripMenuItem.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.отчётыToolStripMenuItem.Enabled = false;
      this.отчётыToolStripMenuItem.Font = new System.Drawing.Font("Arial", 6.75F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.отчётыToolStripMenuItem.Name = "отчётыToolStripMenuItem";
      this.отчётыToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
      this.отчётыToolStripMenuItem.Size = new System.Drawing.Size(396, 24);
      this.отчётыToolStripMenuItem.Text = "Отчёты";
      // 
      // toolStripMenuItem14
      // 
      this.toolStripMenuItem14.Name = "toolStripMenuItem14";
      this.toolStripMenuItem14.Size = new System.Drawing.Size(393, 6);
      // 
      // реализацияНПToolStripMenuItem
      // 
      this.реализацияНПToolStripMenuItem.Command = "PMZV0";
      this.реализацияНПToolStripMenuItem.Description = "Печать детального отчета о реализации НП";
      this.реализацияНПToolStripMenuItem.Name = "реализацияНПToolStripMenuItem";
      this.реализацияНПToolStripMenuItem.PrintsCheck = true;
      this.реализацияНПToolStripMenuItem.Size = new System.Drawing.Size(396, 26);
      this.реализацияНПToolStripMenuItem.Text = "Детальный отчёт о реализации НП";
      // 
      // необнуляемыеСчётчикиТРКToolStripMenuItem
      // 
      this.необнуляемыеСчётчикиТРКToolStripMenuItem.Command = "PMZV1";
      this.необнуляемыеСчётчикиТРКToolStripMenuItem.Description = "Печать отчёта о состоянии необнуляемых счетчиков ТРК";
      this.необнуляемыеСчётчикиТРКToolStripMenuItem.Name = "необнуляемыеСчётчикиТРКToolStripMenuItem";
      this.необнуляемыеСчётчикиТРКToolStripMenuItem.PrintsCheck = true;
      this.необнуляемыеСчётчикиТРКToolStripMenuItem.Size = new System.Drawing.Size(396, 26);
      this.необнуляемыеСчётчикиТРКToolStripMenuItem.Text = "Необнуляемые счётчики ТРК";
      // 
      // отпускНППоСчётчикамToolStripMenuItem
      // 
      this.отпускНППоСчётчикамToolStripMenuItem.Command = "PMZV2";
      this.отпускНППоСчётчикамToolStripMenuItem.Description = "Печать отчёта об отпуске НП в разрезе  видов НП на основании данных необнуляемых счетчиков ТРК";
      this.отпускНППоСчётчикамToolStripMenuItem.Name = "отпускНППоСчётчикамToolStripMenuItem";
      this.отпускНППоСчётчикамToolStripMenuItem.PrintsCheck = true;
      this.отпускНППоСчётчикамToolStripMenuItem.Size = new System.Drawing.Size(396, 26);
      this.отпускНППоСчётчикамToolStripMenuItem.Text = "Отпуск НП по необнуляемым счётчикам ТРК";
      // 
      // состояниеКаналовСвязиToolStripMenuItem
      // 
      this.состояниеКаналовСвязиToolStripMenuItem.Command = "HDZV1";
      this.состояниеКаналовСвязиToolStripMenuItem.Description = "Печать протокола работоспособности каналов связи с контроллерами ТРК";
      this.состояниеКаналовСвязиToolStripMenuItem.Name = "состояниеКаналовСвязиToolStripMenuItem";
      this.состояниеКаналовСвязиToolStripMenuItem.PrintsCheck = true;
      this.состояниеКаналовСвязиToolStripMenuItem.Size = new System.Drawing.Size(396, 26);
      this.состояниеКаналовСвязиToolStripMenuItem.Text = "Протокол состояния каналов связи с ТРК";
      // 
      // конфигурацияToolStripMenuItem
      // 
      this.конфигурацияToolStripMenuItem.FormName = "FuellingStationConfig";
      this.конфигурацияToolStripMenuItem.Name = "конфигурацияToolStripMenuItem";
      this.конфигурацияToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.A)));
      this.конфигурацияToolStripMenuItem.Size = new System.Drawing.Size(396, 26);
      this.конфигурацияToolStripMenuItem.Text = "Конфигурация АЗС...";
      this.конфигурацияToolStripMenuItem.Visible = false;
      // 
      // конфигурацияАЗСToolStripMenuItem
      // 
      this.конфигурацияАЗСToolStripMenuItem.Name = "конфигурацияАЗСToolStripMenuItem";
      this.конфигурацияАЗСToolStripMenuItem.Size = new System.Drawing.Size(396, 26);
      this.конфигурацияАЗСToolStripMenuItem.Text = "Конфигурация АЗС";
      this.конфигурацияАЗСToolStripMenuItem.Click += new System.EventHandler(this.конфигурацияАЗСToolStripMenuItem_Click);
      // 
      // модемToolStripMenuItem
      // 
      this.модемToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem1,
            this.сервераToolStripMenuItem,
            this.xToolStripMenuItem2,
            this.информацияОМодемеToolStripMenuItem,
            this.состояниеToolStripMenuItem,
            this.toolStripMenuItem12,
            this.проверкаСвязиССерверомСтатистикиToolStripMenuItem,
            this.проверкаСвязиССерверомЭквайераToolStripMenuItem,
            this.принудительноОтправитьСтатистикуToolStripMenuItem,
            this.toolStripMenuItem15,
            this.инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem,
            this.toolStripMenuItem4,
            this.персонализацияУстройстваToolStripMenuItem});
      this.модемToolStripMenuItem.Name = "модемToolStripMenuItem";
      this.модемToolStripMenuItem.Size = new System.Drawing.Size(103, 24);
      this.модемToolStripMenuItem.Text = "Модем/РРО";
      this.модемToolStripMenuItem.Visible = false;
      // 
      // xToolStripMenuItem1
      // 
      this.xToolStripMenuItem1.FormName = "extmodem";
      this.xToolStripMenuItem1.Name = "xToolStripMenuItem1";
      this.xToolStripMenuItem1.Size = new System.Drawing.Size(488, 26);
      this.xToolStripMenuItem1.Text = "Настройка tcp/ip...";
      // 
      // сервераToolStripMenuItem
      // 
      this.сервераToolStripMenuItem.FormName = "mtm01servers";
      this.сервераToolStripMenuItem.Name = "сервераToolStripMenuItem";
      this.сервераToolStripMenuItem.Size = new System.Drawing.Size(488, 26);
      this.сервераToolStripMenuItem.Text = "Адрес сервера...";
      // 
      // xToolStripMenuItem2
      // 
      this.xToolStripMenuItem2.FormName = "extmodem2";
      this.xToolStripMenuItem2.Name = "xToolStripMenuItem2";
      this.xToolStripMenuItem2.Size = new System.Drawing.Size(488, 26);
      this.xToolStripMenuItem2.Text = "Дополнительные настройки...";
      // 
      // информацияОМодемеToolStripMenuItem
      // 
      this.информацияОМодемеToolStripMenuItem.Name = "информацияОМодемеToolStripMenuItem";
      this.информацияОМодемеToolStripMenuItem.Size = new System.Drawing.Size(488, 26);
      this.информацияОМодемеToolStripMenuItem.Text = "Информация об устройстве...";
      this.информацияОМодемеToolStripMenuItem.Click += new System.EventHandler(this.информацияОМодемеToolStripMenuItem_Click);
      // 
      // состояниеToolStripMenuItem
      // 
      this.состояниеToolStripMenuItem.Name = "состояниеToolStripMenuItem";
      this.состояниеToolStripMenuItem.Refresh_FR = false;
      this.состояниеToolStripMenuItem.Size = new System.Drawing.Size(488, 26);
      this.состояниеToolStripMenuItem.Text = "Состояние КЛЭФ и передачи данных...";
      this.состояниеToolStripMenuItem.Click += new System.EventHandler(this.состояниеToolStripMenuItem_Click);
      // 
      // toolStripMenuItem12
      // 
      this.toolStripMenuItem12.Name = "toolStripMenuItem12";
      this.toolStripMenuItem12.Size = new System.Drawing.Size(485, 6);
      // 
      // проверкаСвязиССерверомСтатистикиToolStripMenuItem
      // 
      this.проверкаСвязиССерверомСтатистикиToolStripMenuItem.Command = "MDMD2301FF";
      this.проверкаСвязиССерверомСтатистикиToolStripMenuItem.Description = "Проверка связи с сервером статистики";
      this.проверкаСвязиССерверомСтатистикиToolStripMenuItem.Name = "проверкаСвязиССерверомСтатистикиToolStripMenuItem";
      this.проверкаСвязиССерверомСтатистикиToolStripMenuItem.Refresh_FR = false;
      this.проверкаСвязиССерверомСтатистикиToolStripMenuItem.Size = new System.Drawing.Size(488, 26);
      this.проверкаСвязиССерверомСтатистикиToolStripMenuItem.Text = "Проверка связи с сервером статистики";
      this.проверкаСвязиССерверомСтатистикиToolStripMenuItem.AnswerToCommand += new System.Action<SC.Internals.EkkrCmdToolStripMenuItem, Brivato.EKKR.ResponseMessageList>(this.check_проверка_связи_с_сервером_статистики_answer);
      // 
      // проверкаСвязиССерверомЭквайераToolStripMenuItem
      // 
      this.проверкаСвязиССерверомЭквайераToolStripMenuItem.Command = "MDMD2301FE";
      this.проверкаСвязиССерверомЭквайераToolStripMenuItem.Name = "проверкаСвязиССерверомЭквайераToolStripMenuItem";
      this.проверкаСвязиССерверомЭквайераToolStripMenuItem.Refresh_FR = false;
      this.проверкаСвязиССерверомЭквайераToolStripMenuItem.Size = new System.Drawing.Size(488, 26);
      this.проверкаСвязиССерверомЭквайераToolStripMenuItem.Text = "Проверка связи с сервером эквайера";
      this.проверкаСвязиССерверомЭквайераToolStripMenuItem.AnswerToCommand += new System.Action<SC.Internals.EkkrCmdToolStripMenuItem, Brivato.EKKR.ResponseMessageList>(this.check_проверка_связи_с_сервером_эквайера_answer);
      // 
      // принудительноОтправитьСтатистикуToolStripMenuItem
      // 
      this.принудительноОтправитьСтатистикуToolStripMenuItem.Command = "MDMD2301FD";
      this.принудительноОтправитьСтатистикуToolStripMenuItem.Name = "принудительноОтправитьСтатистикуToolStripMenuItem";
      this.принудительноОтправитьСтатистикуToolStripMenuItem.Refresh_FR = false;
      this.принудительноОтправитьСтатистикуToolStripMenuItem.Size = new System.Drawing.Size(488, 26);
      this.принудительноОтправитьСтатистикуToolStripMenuItem.Text = "Принудительно отправить статистику";
      this.принудительноОтправитьСтатистикуToolStripMenuItem.AnswerToCommand += new System.Action<SC.Internals.EkkrCmdToolStripMenuItem, Brivato.EKKR.ResponseMessageList>(this.check_принудительно_отправить_статистику_answer);
      // 
      // toolStripMenuItem15
      // 
      this.toolStripMenuItem15.Name = "toolStripMenuItem15";
      this.toolStripMenuItem15.Size = new System.Drawing.Size(488, 26);
      this.toolStripMenuItem15.Text = "Принудительно передать данные на сервер эквайера";
      this.toolStripMenuItem15.Click += new System.EventHandler(this.toolStripMenuItem15_Click);
      // 
      // инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem
      // 
      this.инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem.Name = "инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem";
      this.инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem.Size = new System.Drawing.Size(488, 26);
      this.инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem.Text = "Принудительно передать все данные на сервер эквайера";
      this.инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem.Click += new System.EventHandler(this.инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem_Click);
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(485, 6);
      // 
      // персонализацияУстройстваToolStripMenuItem
      // 
      this.персонализацияУстройстваToolStripMenuItem.Name = "персонализацияУстройстваToolStripMenuItem";
      this.персонализацияУстройстваToolStripMenuItem.Size = new System.Drawing.Size(488, 26);
      this.персонализацияУстройстваToolStripMenuItem.Text = "Персонализация устройства";
      this.персонализацияУстройстваToolStripMenuItem.Click += new System.EventHandler(this.персонализацияУстройстваToolStripMenuItem_Click);
      // 
      // treeView1
      // 
      this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.treeView1.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.treeView1.Location = new System.Drawing.Point(0, 28);
      this.treeView1.Name = "treeView1";
      this.treeView1.Size = new System.Drawing.Size(832, 527);
      this.treeView1.TabIndex = 1;
      this.treeView1.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
      // 
      // contextMenuStrip1
      // 
      this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
      this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.обновитьToolStripMenuItem,
            this.toolStripMenuItem13,
            this.копироватьToolStripMenuItem,
            this.копировать2ToolStripMenuItem,
            this.копироватьВсёToolStripMenuItem,
            this.сохранитьToolStripMenuItem});
      this.contextMenuStrip1.Name = "contextMenuStrip1";
      this.contextMenuStrip1.Size = new System.Drawing.Size(205, 140);
      // 
      // обновитьToolStripMenuItem
      // 
      this.обновитьToolStripMenuItem.Name = "обновитьToolStripMenuItem";
      this.обновитьToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.R)));
      this.обновитьToolStripMenuItem.Size = new System.Drawing.Size(204, 26);
      this.обновитьToolStripMenuItem.Text = "Обновить";
      this.обновитьToolStripMenuItem.Click += new System.EventHandler(this.обновитьToolStripMenuItem_Click);
      // 
      // toolStripMenuItem13
      // 
      this.toolStripMenuItem13.Name = "toolStripMenuItem13";
      this.toolStripMenuItem13.Size = new System.Drawing.Size(201, 6);
      // 
      // копироватьToolStripMenuItem
      // 
      this.копироватьToolStripMenuItem.Name = "копироватьToolStripMenuItem";
      this.копироватьToolStripMenuItem.Size = new System.Drawing.Size(204, 26);
      this.копироватьToolStripMenuItem.Text = "Копировать";
      this.копироватьToolStripMenuItem.Click += new System.EventHandler(this.копироватьToolStripMenuItem1_Click);
      // 
      // копировать2ToolStripMenuItem
      // 
      this.копировать2ToolStripMenuItem.Name = "копировать2ToolStripMenuItem";
      this.копировать2ToolStripMenuItem.Size = new System.Drawing.Size(204, 26);
      this.копировать2ToolStripMenuItem.Text = "Копировать2";
      this.копировать2ToolStripMenuItem.Click += new System.EventHandler(this.копировать2ToolStripMenuItem_Click);
      // 
      // копироватьВсёToolStripMenuItem
      // 
      this.копироватьВсёToolStripMenuItem.Name = "копироватьВсёToolStripMenuItem";
      this.копироватьВсёToolStripMenuItem.Size = new System.Drawing.Size(204, 26);
      this.копироватьВсёToolStripMenuItem.Text = "Копировать всё";
      this.копироватьВсёToolStripMenuItem.Click += new System.EventHandler(this.копироватьToolStripMenuItem_Click);
      // 
      // сохранитьToolStripMenuItem
      // 
      this.сохранитьToolStripMenuItem.Name = "сохранитьToolStripMenuItem";
      this.сохранитьToolStripMenuItem.Size = new System.Drawing.Size(204, 26);
      this.сохранитьToolStripMenuItem.Text = "Сохранить...";
      this.сохранитьToolStripMenuItem.Click += new System.EventHandler(this.сохранитьToolStripMenuItem_Click);
      // 
      // saveFileDialog1
      // 
      this.saveFileDialog1.DefaultExt = "txt";
      this.saveFileDialog1.Filter = "Текстовые файлы|*.txt|Все файлы|*.*";
      this.saveFileDialog1.Title = "Сохранить";
      // 
      // registratorBindingSource
      // 
      this.registratorBindingSource.DataSource = typeof(SC.Registrator);
      // 
      // программированиеВалютToolStripMenuItem
      // 
      this.программированиеВалютToolStripMenuItem.Name = "программированиеВалютToolStripMenuItem";
      this.программированиеВалютToolStripMenuItem.Size = new System.Drawing.Size(288, 26);
      this.программированиеВалютToolStripMenuItem.Text = "Классификатор валют";
      this.программированиеВалютToolStripMenuItem.Click += new System.EventHandler(this.программированиеВалютToolStripMenuItem_Click);
      // 
      // MainForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 19F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(832, 555);
      this.Controls.Add(this.treeView1);
      this.Controls.Add(this.menuStrip1);
      this.Font = new System.Drawing.Font("Arial", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.MainMenuStrip = this.menuStrip1;
      this.Margin = new System.Windows.Forms.Padding(4);
      this.Name = "MainForm";
      this.Text = "Сервисная консоль ЭККР \"Мария\"";
      this.Activated += new System.EventHandler(this.MainForm_Activated);
      this.Load += new System.EventHandler(this.MainForm_Load);
      this.menuStrip1.ResumeLayout(false);
      this.menuStrip1.PerformLayout();
      this.contextMenuStrip1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.registratorBindingSource)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ToolStripMenuItem связьToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem отключитьЭККРToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem выходToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem АЗС_меню_ToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem установкиЭККРToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem настройкиToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
    private System.Windows.Forms.ToolStripMenuItem выполнитьСкриптЭККРToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemPasswords;
    private System.Windows.Forms.ToolStripMenuItem операцииToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
    private System.Windows.Forms.ToolStripMenuItem журналToolStripMenuItem;
    private XToolStripMenuItem налогиToolStripMenuItem1;
    private XToolStripMenuItem времяToolStripMenuItem;
    private XToolStripMenuItem индикаторToolStripMenuItem;
    private XToolStripMenuItem toolStripMenuItem3;
    private XToolStripMenuItem toolStripMenuItemПарольКассира;
    private XToolStripMenuItem пароль_на_техпролив;
    private SC.Internals.EkkrCmdToolStripMenuItem xотчётToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem zотчётToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem реализацияToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem состояниеАппаратурыToolStripMenuItem;
    private XToolStripMenuItem периодическийОтчётToolStripMenuItem;
    private XToolStripMenuItem подключитьЭККРToolStripMenuItem;
    private System.Windows.Forms.BindingSource registratorBindingSource;
    private System.Windows.Forms.TreeView treeView1;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem копироватьВсёToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem сохранитьToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem оПрограммеToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem русскийToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem державнаМоваToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem9;
    private XToolStripMenuItem чеки2ToolStripMenuItem;
    private XToolStripMenuItem регистрацияToolStripMenuItem;
    private XToolStripMenuItem сервислимитToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem обновитьToolStripMenuItem;
    private XToolStripMenuItem логотипToolStripMenuItem;
    private XToolStripMenuItem денежныеНастройкиToolStripMenuItem;
    private XToolStripMenuItem режимАртикульнйоТаблицыToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem операцииToolStripMenuItem1;
    private SC.Internals.EkkrCmdToolStripMenuItem открытьДенежныйЯщикToolStripMenuItem;
    private XToolStripMenuItem формыОплатыToolStripMenuItem;
    private XToolStripMenuItem тестВыносногоИндикатораToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem тестВстроенногоИндикатораToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem нулевойЧекToolStripMenuItem;
    private System.Windows.Forms.SaveFileDialog saveFileDialog1;
    private XToolStripMenuItem внесениеToolStripMenuItem;
    private XToolStripMenuItem изъятиеИзКассыToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem10;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem11;
    private XToolStripMenuItem чекToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem выполнитьКомандуToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem модемToolStripMenuItem;
    private XToolStripMenuItem xToolStripMenuItem1;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem12;
    private SC.Internals.EkkrCmdToolStripMenuItem проверкаСвязиССерверомСтатистикиToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem проверкаСвязиССерверомЭквайераToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem принудительноОтправитьСтатистикуToolStripMenuItem;
    private XToolStripMenuItem xToolStripMenuItem2;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem отчётыToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem реализацияНПToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem необнуляемыеСчётчикиТРКToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem отпускНППоСчётчикамToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem состояниеКаналовСвязиToolStripMenuItem;
    private ToolStripMenuItemWithPostAction toolStripMenuItem1;
    private ToolStripMenuItemWithPostAction сбросПаролейToolStripMenuItem;
    private ToolStripMenuItemWithPostAction АЗС_отпускТопливаToolStripMenuItem;
    private ToolStripMenuItemWithPostAction АЗС_прерываниеВсехТранзакцийToolStripMenuItem;
    private ToolStripMenuItemWithPostAction состояниеToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem14;
    private ToolStripMenuItemWithPostAction нулевойZотчётToolStripMenuItem;
    private ToolStripMenuItemWithPostAction фискальныйЧекToolStripMenuItem;
    private XToolStripMenuItem сервераToolStripMenuItem;
    private XToolStripMenuItem обновлениеToolStripMenuItem;
    private XToolStripMenuItem пингToolStripMenuItem;
    private XToolStripMenuItem персонализацияУстройстваToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem проверитьОбновленияToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem скидкинадбавкиToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
    private System.Windows.Forms.ToolStripMenuItem разъединение2ToolStripMenuItem;
    private XToolStripMenuItem xToolStripMenuItem3;
    private XToolStripMenuItem индикаторToolStripMenuItem1;
    private XToolStripMenuItem кСЕФToolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem15;
    private System.Windows.Forms.ToolStripMenuItem инициироватьПередачуДанныхНаСерверЭквайераToolStripMenuItem;
    private XToolStripMenuItem конфигурацияToolStripMenuItem;
    private XToolStripMenuItem xToolStripMenuItem4;
    private XToolStripMenuItem доступПоTcpipToolStripMenuItem;
    private XToolStripMenuItem печатьQRкодаToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem копироватьToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem копировать2ToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem13;
    private XToolStripMenuItem информацияОМодемеToolStripMenuItem;
    private XToolStripMenuItem кСЕФToolStripMenuItem;
    private XToolStripMenuItem приходГСМToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem конфигурацияАЗСToolStripMenuItem;
    private XToolStripMenuItem возвратныйЧекToolStripMenuItem;
    internal System.Windows.Forms.MenuStrip menuStrip1;
    private System.Windows.Forms.ToolStripMenuItem списокПолучателейToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem пТКСПлажёжToolStripMenuItem;
    private SC.Internals.EkkrCmdToolStripMenuItem пТКСToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem открытьСайтКомпанииToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem17;
    private System.Windows.Forms.ToolStripMenuItem курсыToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem программироватьКросскурсToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem18;
    private System.Windows.Forms.ToolStripMenuItem обменВалютToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem служоперацияСВалютойToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem подведениеИтоговToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem программированиеВалютToolStripMenuItem;
  }
}
