/*
 * Builds the main M5 window in code, connects it to the device link and keeps its layout and job
 * settings in the settings object imp. The constructor lays out the controls, opens the status
 * log, creates RenrorixConverter with the Link tab's controls, joins display and touch pad, hooks
 * the close events and restores the saved layout. OnShown then chooses the phonebook entry, forces
 * handles on every tab page, starts the link, and only afterwards creates Flist and UpDown and
 * fills the upload and download controls from saved settings. Menu items and buttons call into
 * Renrorix, Flist and UpDown, mostly through pool threads.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using LibCtrl;
using LibDownloadRenrorix;
using LibM5;
using LibM5_AES;
using LibM5Display;
using LibRasBook;
using LibRenrorix;
using SPB;
using Dl = LibM5.ClassImpostazioniRenrorix.classDownloadFile;

namespace Renrorix
{
    /// <summary>
    /// The main window: it creates the link (RenrorixConverter), the device display and touch pad,
    /// the console, the command list, the file transfer, the buffer, the update check and the
    /// configuration controls, and hands each its controls.
    /// </summary>
    public class FormRenrorix : Form
    {
        /// <summary>
        /// entryArg is the entry name given at start and may be null; entry is the one actually in
        /// use, fixed in OnShown.
        /// </summary>
        private readonly string entryArg;
        private string entry;
        private readonly ClassImpostazioniRenrorix imp = new ClassImpostazioniRenrorix();
        internal RenrorixConverter Renrorix;
        /// <summary>
        /// Flist and UpDown stay null until OnShown runs, so the handlers that use them depend on
        /// the form having been shown.
        /// </summary>
        internal ClassFlist Flist;
        internal ClassUpDownLoad UpDown;
        private ClassLogStatusLabel statusLog;

        internal MenuStrip menu;
        internal SplitContainer split;
        internal TabControl tabMain;
        internal TabPage tabConsole, tabFlist, tabFiles, tabConfig, tabLink;
        internal usrM5Display UsrM5Display1;
        internal usrTouchPad UsrTouchPad1;
        internal ClassLedCircle LedStatusRas, ledCmdAsync, ledFile;
        internal Label lblRasStat, lblErrorRas, lblDeviceIp, lblNumBytesRx, lblPhoneBook;
        internal ListBox listboxConnRas;
        internal TextBox txtLogRas, txtCmdRenrorix, txtRxRenrorix, txtUploadFile, txtPassword, txtFileGeneric, txtPathSave;
        internal Button btnSendCmdRenrorix, btnRefreshFlist, btnLoadFlist, btnStartDownload, btnStopDwn, btnStartUpload, btnBuffStart, btnBuffStop, btnBuffSave, btnRestartRas, btnDisconnectRas;
        internal ComboBox cmbSource, cmbWhen, cmbToday, cmbTipoFlist, cmbImp;
        internal CheckBox chkEvents2, chkFaseAb;
        internal DateTimePicker dtFrom, dtTo;
        internal TabControl TabControlFlist;
        internal Label lblDtmsFlist, lblReading, lblNumCmd, lblProgBar, lblFtsta, lblNbyteAvalable, lblBuffSave;
        internal SmoothProgressBar pbarDownload;
        internal usrBarDownMulti BarDownMulti;
        internal usrHwsetVal UsrHwsetVal1;
        internal ClassLabelMulti lblStatus;

        public FormRenrorix(string entryName)
        {
            entryArg = entryName;
            InitializeComponent();
            // The status label also writes each line to StatusLog.txt in the application-data
            // folder; ex receives any error from opening that file and is not checked here.
            statusLog = new ClassLogStatusLabel(lblStatus);
            Exception ex = null;
            statusLog.LogOgniRigaInitFile(true, System.IO.Path.Combine(LibPaths.ClassPATH.CreaDirAppdataRenrorix(), "StatusLog.txt"), true, ref ex);
            Renrorix = new RenrorixConverter(LedStatusRas, lblRasStat, listboxConnRas, lblPhoneBook, lblErrorRas, txtLogRas, lblDeviceIp, lblNumBytesRx, this);
            Renrorix.DisplayM5 = UsrM5Display1;
            UsrTouchPad1.disp = UsrM5Display1;
            // Delegates run in the order they were added, so the form's own FormClosed handler
            // saves the layout before Renrorix.FormClosed runs.
            FormClosing += Renrorix.FormClosing;
            FormClosed += FormRenrorix_FormClosed;
            FormClosed += Renrorix.FormClosed;
            // Each new connection queues a refresh of the command list on a pool thread, with
            // false as its argument.
            Renrorix.Connected += () => ThreadPool.QueueUserWorkItem(Flist.thRefreshFlist, false);
            // Runs before the window is first shown, so a saved location with StartPosition Manual
            // and a saved size apply to that first display.
            LoadAspect();
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // An entry given at start wins; with none, the name comes from the connection that is
            // active now.
            entry = entryArg ?? Renrorix.GetEntrybyActiveConnection();
            Text = "Renrorix - " + entry;
            Renrorix.SetEntryName(entry);
            // Handles are created on every page, hidden ones too, before Start lets the link's
            // threads write to their controls.
            foreach (TabPage page in new[] { tabConsole, tabFlist, tabFiles, tabConfig, tabLink })
                CreaHandle(page);
            Renrorix.Start();

            ClassFlist.classDataRefreshFlist d = new ClassFlist.classDataRefreshFlist();
            d.TabControlFlist = TabControlFlist;
            d.btnRefreshFlist = btnRefreshFlist;
            d.lblDtmsFlist = lblDtmsFlist;
            d.ledCmdAsync = ledCmdAsync;
            d.M5Dut = Renrorix.M5Dut;
            d.Imagelist1 = new ImageList();
            d.lblReading = lblReading;
            d.menustrip = menu;
            d.lblNumCmd = lblNumCmd;
            d.txtCmdRenrorix = txtCmdRenrorix;
            // nFramesMin is loaded straight into the data object by ref before ClassFlist receives
            // it.
            imp.ImpFlist.Load(ref d.nFramesMin);
            Flist = new ClassFlist(d);
            Flist.SetModsv += m => statusLog.print(m);
            // SortedByMenu is the value passed to LoadFunctionList by ref; the combo index is the
            // enum's number, which matches because AddCombo lists the names in value order and the
            // values run from 0.
            ClassFlist.enumTipo tipo = ClassFlist.enumTipo.SortedByMenu;
            imp.Aspect.LoadFunctionList(ref tipo);
            Flist.SetTipo(tipo);
            cmbTipoFlist.SelectedIndex = (int)tipo;
            // The handler is hooked only after the restored index is set, so restoring does not
            // save the order again or queue a reload.
            cmbTipoFlist.SelectedIndexChanged += (s, e) => TipoFlist();
            UpDown = new ClassUpDownLoad(Renrorix.M5Dut, this);
            string upload = "";
            new ClassImpostazioniRenrorix.classUploadFile().Load(ref upload);
            txtUploadFile.Text = upload;
            LoadDownload();
        }

        /// <summary>
        /// Fills the download job's controls from DownloadFiles.ini.
        /// </summary>
        private void LoadDownload()
        {
            Dl s = imp.DownloadFile;
            DateTime from = DateTime.Today, to = DateTime.Today;
            Dl.enumToday today = Dl.enumToday.All;
            Dl.enumWhen when = Dl.enumWhen.Today;
            Dl.enumTipoDataSource source = Dl.enumTipoDataSource.Events;
            // The job's current paths and today's date are the values handed to each Load call by
            // ref.
            string generic = UpDown.JobFile.CustomConvPath, path = UpDown.JobFile.PathSavePc;
            s.LoadDate(ref from, ref to);
            s.LoadToday(ref today);
            s.LoadWhen(ref when);
            s.LoadTipoDataSource(ref source);
            s.LoadFileGeneric(ref generic);
            s.LoadPathSave(ref path);
            dtFrom.Value = from;
            dtTo.Value = to;
            // Each combo index is taken straight from its enum value, the same numbering AddCombo
            // relies on.
            cmbToday.SelectedIndex = (int)today;
            cmbWhen.SelectedIndex = (int)when;
            cmbSource.SelectedIndex = (int)source;
            txtFileGeneric.Text = generic;
            txtPathSave.Text = path;
        }

        /// <summary>
        /// The chosen order is saved and the list redrawn from the cache.
        /// </summary>
        private void TipoFlist()
        {
            ClassFlist.enumTipo tipo = (ClassFlist.enumTipo)cmbTipoFlist.SelectedIndex;
            Flist.SetTipo(tipo);
            imp.Aspect.SaveFunctionList(tipo);
            ThreadPool.QueueUserWorkItem(Flist.thLoadFlist);
        }

        /// <summary>
        /// Shows or hides the commands of one access level and redraws the list from the cache.
        /// </summary>
        private void FiltroLivello(int level, bool on)
        {
            // The field name is built from the level, so level 3 sets field L3 on the shared
            // ClassFiltroFlist.Tipo; only levels with a matching field L0 to L6 work, because
            // GetField returns null for any other name.
            typeof(ClassFiltroFlist.classTipo).GetField("L" + level).SetValue(ClassFiltroFlist.Tipo, on);
            ThreadPool.QueueUserWorkItem(Flist.thLoadFlist);
        }

        /// <summary>
        /// Switches the processor through the RTS line of the COM port of the entry in use.
        /// </summary>
        private void Cpu(ClassM5Cpu.enumCpu cpu)
        {
            // The entry is matched by exact name in M5.pbk; with no match e is null and a null
            // port is passed on, and the switch itself runs on a pool thread.
            ClassRasBook.classEntry e = new ClassRasBook().GetEntryList().Find(x => x.EntryName == entry);
            ThreadPool.QueueUserWorkItem(o => new ClassM5Cpu(e?.ComPort).ChangeCpu(cpu));
        }

        private void Rapporto(ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio ratio)
        {
            // Zoom keeps the display's proportions; every other ratio stretches the image to the
            // box.
            UsrM5Display1.PictureBoxDisplay1.SizeMode = ratio == ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Zoom ? PictureBoxSizeMode.Zoom : PictureBoxSizeMode.StretchImage;
        }

        private void ScegliRapporto(ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio ratio)
        {
            Rapporto(ratio);
            imp.Aspect.SaveAspectRatio(ratio);
        }

        /// <summary>
        /// Mono hands a control's calls on to the UI thread only once the control has a handle, so
        /// the controls of pages not shown yet get theirs before the link's threads write to them.
        /// </summary>
        private static void CreaHandle(Control c)
        {
            // Reading Handle is what makes the control create it; the recursion does the same for
            // every child.
            IntPtr handle = c.Handle;
            foreach (Control child in c.Controls)
                CreaHandle(child);
        }

        private void LoadAspect()
        {
            // The view type lives in the static ClassFormAspect.tipo, which MostraPannelli reads
            // next.
            imp.Aspect.LoadFormAspect(ref ClassFormAspect.tipo);
            MostraPannelli();
            Size size = Size;
            if (imp.Aspect.LoadFormSize(ref size))
                Size = size;
            Point location = Location;
            if (imp.Aspect.LoadFormLocation(ref location))
            {
                StartPosition = FormStartPosition.Manual;
                Location = location;
            }
            bool maximized = false;
            imp.Aspect.LoadFormIsMaximized(ref maximized);
            if (maximized)
                WindowState = FormWindowState.Maximized;
            int vertical = split.SplitterDistance, horizontal = 0;
            // Only the vertical splitter distance is applied, and only when LoadAspectSplit
            // returns true.
            if (imp.Aspect.LoadAspectSplit(ref vertical, ref horizontal))
                split.SplitterDistance = vertical;
            ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio ratio = ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Zoom;
            imp.Aspect.LoadAspectRatio(ref ratio);
            Rapporto(ratio);
        }

        private void FormRenrorix_FormClosed(object sender, FormClosedEventArgs e)
        {
            // When the window is maximized or minimized, RestoreBounds gives its normal size and
            // place, so that is what is saved.
            Rectangle bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            imp.Aspect.SaveFormAspect(ClassFormAspect.tipo);
            imp.Aspect.SaveFormIsMaximized(WindowState == FormWindowState.Maximized);
            imp.Aspect.SaveFormSize(bounds.Size);
            imp.Aspect.SaveFormLocation(bounds.Location);
            imp.Aspect.SaveAspectSplit(split.SplitterDistance, 0, 0);
        }

        /// <summary>
        /// SoloDisplay shows the display alone, DisplayEConsolRenrorix adds the console, All shows
        /// every tab.
        /// </summary>
        private void MostraPannelli()
        {
            // SoloDisplay hides the whole right panel; the pages are still rebuilt below.
            split.Panel2Collapsed = ClassFormAspect.tipo == ClassFormAspect.enumType.SoloDisplay;
            // The first page is selected and the focus leaves the pages first: Mono moves the focus
            // on while they are removed and fails on a selected page that is gone.
            tabMain.SelectedIndex = 0;
            if (tabMain.ContainsFocus)
                ActiveControl = tabMain;
            // The pages are rebuilt each time: Console always, the other four only for All, so
            // DisplayEConsolRenrorix shows the panel with Console alone.
            tabMain.TabPages.Clear();
            tabMain.TabPages.Add(tabConsole);
            if (ClassFormAspect.tipo == ClassFormAspect.enumType.All)
                tabMain.TabPages.AddRange(new[] { tabFlist, tabFiles, tabConfig, tabLink });
        }

        private void Vista(ClassFormAspect.enumType tipo)
        {
            ClassFormAspect.tipo = tipo;
            MostraPannelli();
        }

        private void btnSendCmdRenrorix_Click(object sender, EventArgs e)
        {
            btnSendCmdRenrorix.Enabled = false;
            // The disabled button is handed on with the reply box to ButtonSendCmdRenrorix.
            Renrorix.ButtonSendCmdRenrorix(txtCmdRenrorix.Text, btnSendCmdRenrorix, txtRxRenrorix);
        }

        /// <summary>
        /// The job's choices are saved in DownloadFiles.ini; for a date range every day gets its
        /// file, command and destination.
        /// </summary>
        private void btnStartDownload_Click(object sender, EventArgs e)
        {
            Dl s = imp.DownloadFile;
            ClassJobFile job = UpDown.JobFile;
            DateTime from = dtFrom.Value.Date, to = dtTo.Value.Date;
            Dl.enumToday today = (Dl.enumToday)cmbToday.SelectedIndex;
            Dl.enumWhen when = (Dl.enumWhen)cmbWhen.SelectedIndex;
            Dl.enumTipoDataSource source = (Dl.enumTipoDataSource)cmbSource.SelectedIndex;
            string generic = txtFileGeneric.Text, path = txtPathSave.Text;
            bool events2 = chkEvents2.Checked;
            s.SaveDate(from, to);
            s.SaveToday(today);
            s.SaveWhen(when);
            s.SaveTipoDataSource(source);
            s.SaveFileGeneric(generic);
            s.SavePathSave(path);
            // The source is converted by number, so Dl.enumTipoDataSource and
            // ClassJobFile.enumSource must share their numbering.
            job.TipoSource = (ClassJobFile.enumSource)(int)source;
            // Any choice other than Today counts as a range, and for Today the end date is reset
            // to today whatever dtTo shows.
            job.TipoDays = when == Dl.enumWhen.Today ? ClassJobFile.enumTipoDays.Today : ClassJobFile.enumTipoDays.Range;
            job.TipoToday = today == Dl.enumToday.Last ? ClassJobFile.enumTipoToday.Last : ClassJobFile.enumTipoToday.All;
            job.CustomConvPath = generic;
            job.PathSavePc = path;
            job.dateFrom = from;
            job.dateTo = job.TipoDays == ClassJobFile.enumTipoDays.Today ? DateTime.Today : to;
            job.listFilesSource.Clear();
            job.listFilesDest.Clear();
            job.listCmdRenrorix.Clear();
            // Each day from "from" to "to" inclusive adds one source name, one destination path
            // and one command; 1 to 3 March gives three of each, with command indexes 0, 1 and 2
            // taken from the list count before each add. With from after to, or for Today or
            // CustomPath, the three lists stay empty.
            if (job.TipoDays == ClassJobFile.enumTipoDays.Range && job.TipoSource != ClassJobFile.enumSource.CustomPath)
            {
                for (DateTime d = from; d <= to; d = d.AddDays(1))
                {
                    job.listFilesSource.Add(job.CreaNomeFileSource(generic, "", d, events2));
                    job.listFilesDest.Add(job.CreaPathNomeFileDest(generic, path, ClassJobFile.SrnumStr, d, events2));
                    job.listCmdRenrorix.Add(job.CreaCmdNomeFileDownload(job.listCmdRenrorix.Count, events2));
                }
            }
            // The serial number of the current connection goes with the job; the null fills a
            // control slot that this window does not supply.
            UpDown.StartDownloadFiles(pbarDownload, lblProgBar, ledFile, btnStartDownload, btnStartUpload, btnStopDwn, null, lblFtsta, Renrorix.M5Dut.ConnM5.srnum, BarDownMulti, events2, lblNbyteAvalable);
        }

        private void btnStartUpload_Click(object sender, EventArgs e)
        {
            // The upload path is saved before the transfer starts, so it is restored at the next
            // start even if the upload fails.
            new ClassImpostazioniRenrorix.classUploadFile().Save(txtUploadFile.Text);
            UpDown.StartUpLoadFile(txtUploadFile.Text, pbarDownload, lblProgBar, ledFile, btnStartUpload, btnStartDownload, btnStopDwn, null, true, lblNbyteAvalable);
        }

        private void CheckUpdate()
        {
            new ClassUpdate(LibPaths.ClassPATH.GetPathDownload()).StartDownload(statusLog);
        }

        private void MostraColori()
        {
            using (DialogColor d = new DialogColor())
            {
                d.display = UsrM5Display1;
                d.ShowDialog(this);
            }
        }

        private void MostraRicerca()
        {
            DiagSearchFlist d = new DiagSearchFlist();
            d.Flist = Flist;
            d.Show(this);
        }

        /// <summary>
        /// Sets bounds, sets Text only when one is given, adds the control to parent and returns it
        /// with its own type so fields can be assigned in one line.
        /// </summary>
        private static T Add<T>(Control parent, T c, int x, int y, int w, int h, string text = null) where T : Control
        {
            c.SetBounds(x, y, w, h);
            if (text != null)
                c.Text = text;
            parent.Controls.Add(c);
            return c;
        }

        private static Button AddButton(Control parent, int x, int y, string text, EventHandler click)
        {
            Button b = Add(parent, new Button(), x, y, 100, 26, text);
            b.Click += click;
            return b;
        }

        /// <summary>
        /// The list holds the enum's names in value order, cannot be edited, and starts on the
        /// first name.
        /// </summary>
        private static ComboBox AddCombo(Control parent, int x, int y, int w, Type values)
        {
            ComboBox c = Add(parent, new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, x, y, w, 24);
            c.Items.AddRange(Enum.GetNames(values));
            c.SelectedIndex = 0;
            return c;
        }

        /// <summary>
        /// Every control is created here; the controls for the link, the command list and the
        /// transfers are kept in fields because later code hands them to those classes.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Text = "Renrorix";
            Size = new Size(1100, 700);
            StartPosition = FormStartPosition.CenterScreen;

            menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("File");
            file.DropDownItems.Add("Exit", null, (s, e) => Close());
            ToolStripMenuItem view = new ToolStripMenuItem("View");
            view.DropDownItems.Add("Display only", null, (s, e) => Vista(ClassFormAspect.enumType.SoloDisplay));
            view.DropDownItems.Add("Display and console", null, (s, e) => Vista(ClassFormAspect.enumType.DisplayEConsolRenrorix));
            view.DropDownItems.Add("All", null, (s, e) => Vista(ClassFormAspect.enumType.All));
            view.DropDownItems.Add("Zoom", null, (s, e) => ScegliRapporto(ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Zoom));
            view.DropDownItems.Add("Stretch", null, (s, e) => ScegliRapporto(ClassImpostazioniRenrorix.classAspect.enumDisplayAspectRatio.Strech));
            ToolStripMenuItem tools = new ToolStripMenuItem("Tools");
            tools.DropDownItems.Add("Display colours...", null, (s, e) => MostraColori());
            tools.DropDownItems.Add("Search commands...", null, (s, e) => MostraRicerca());
            tools.DropDownItems.Add("Check for updates...", null, (s, e) => CheckUpdate());
            tools.DropDownItems.Add("CPU 1", null, (s, e) => Cpu(ClassM5Cpu.enumCpu.CPU1));
            tools.DropDownItems.Add("CPU 2", null, (s, e) => Cpu(ClassM5Cpu.enumCpu.CPU2));
            menu.Items.AddRange(new ToolStripItem[] { file, view, tools });

            split = new SplitContainer { Dock = DockStyle.Fill };
            UsrM5Display1 = new usrM5Display { Dock = DockStyle.Fill };
            UsrTouchPad1 = new usrTouchPad { Dock = DockStyle.Bottom };
            split.Panel1.Controls.Add(UsrM5Display1);
            split.Panel1.Controls.Add(UsrTouchPad1);

            tabMain = new TabControl { Dock = DockStyle.Fill };
            tabConsole = new TabPage("Console");
            txtCmdRenrorix = Add(tabConsole, new TextBox(), 8, 8, 420, 24);
            btnSendCmdRenrorix = AddButton(tabConsole, 436, 6, "Send", btnSendCmdRenrorix_Click);
            AcceptButton = btnSendCmdRenrorix;
            txtRxRenrorix = Add(tabConsole, new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical }, 8, 40, 528, 300);
            Add(tabConsole, new Label(), 8, 351, 70, 20, "Password");
            txtPassword = Add(tabConsole, new TextBox { UseSystemPasswordChar = true }, 80, 348, 120, 24);
            txtPassword.TextChanged += (s, e) => ClassAcode.Pwd = txtPassword.Text;

            tabFlist = new TabPage("Commands");
            btnRefreshFlist = AddButton(tabFlist, 8, 6, "Refresh", (s, e) => { Flist.ResetAlreadyReaden(); ThreadPool.QueueUserWorkItem(Flist.thRefreshFlist, false); });
            btnLoadFlist = AddButton(tabFlist, 112, 6, "Load", (s, e) => ThreadPool.QueueUserWorkItem(Flist.thLoadFlist));
            ledCmdAsync = Add(tabFlist, new ClassLedCircle(), 216, 8, 320, 22);
            lblNumCmd = Add(tabFlist, new Label(), 8, 36, 100, 20);
            lblDtmsFlist = Add(tabFlist, new Label(), 112, 36, 240, 20);
            lblReading = Add(tabFlist, new Label(), 356, 36, 180, 20);
            TabControlFlist = Add(tabFlist, new TabControl(), 8, 60, 528, 400);
            cmbTipoFlist = AddCombo(tabFlist, 8, 466, 140, typeof(ClassFlist.enumTipo));
            for (int i = 0; i <= 6; i++)
            {
                int level = i;
                CheckBox chk = Add(tabFlist, new CheckBox { Checked = true }, 156 + 54 * i, 466, 50, 24, "L" + i);
                chk.CheckedChanged += (s, e) => FiltroLivello(level, chk.Checked);
            }

            tabFiles = new TabPage("Files");
            btnStartDownload = AddButton(tabFiles, 8, 6, "Download", btnStartDownload_Click);
            btnStopDwn = AddButton(tabFiles, 112, 6, "Stop", (s, e) => UpDown.StopDownloadFile());
            ledFile = Add(tabFiles, new ClassLedCircle(), 216, 8, 320, 22);
            pbarDownload = Add(tabFiles, new SmoothProgressBar(), 8, 38, 528, 16);
            lblProgBar = Add(tabFiles, new Label(), 8, 58, 260, 20);
            lblNbyteAvalable = Add(tabFiles, new Label(), 272, 58, 264, 20);
            lblFtsta = Add(tabFiles, new Label(), 8, 80, 528, 20);
            BarDownMulti = Add(tabFiles, new usrBarDownMulti(), 8, 102, 528, 40);
            txtUploadFile = Add(tabFiles, new TextBox(), 8, 150, 420, 24);
            btnStartUpload = AddButton(tabFiles, 436, 148, "Upload", btnStartUpload_Click);
            btnBuffStart = AddButton(tabFiles, 8, 190, "Buffer start", (s, e) => Renrorix.M5Dut.M5buff.StartNewBuff(btnBuffStart, btnBuffStop, chkFaseAb.Checked));
            btnBuffStop = AddButton(tabFiles, 112, 190, "Buffer stop", (s, e) => Renrorix.M5Dut.M5buff.StopBuff());
            btnBuffSave = AddButton(tabFiles, 216, 190, "Buffer save", (s, e) => Renrorix.M5Dut.M5buff.SaveBuffStartThread((ClassBuffM5.EnumImp)cmbImp.SelectedIndex, Renrorix.M5Dut.ConnM5.srnum, Text, lblBuffSave, btnBuffSave));
            lblBuffSave = Add(tabFiles, new Label(), 320, 194, 216, 20);
            chkFaseAb = Add(tabFiles, new CheckBox(), 8, 220, 140, 24, "Two phases");
            cmbImp = AddCombo(tabFiles, 156, 220, 100, typeof(ClassBuffM5.EnumImp));
            Add(tabFiles, new Label(), 8, 263, 60, 20, "Source");
            cmbSource = AddCombo(tabFiles, 72, 260, 130, typeof(Dl.enumTipoDataSource));
            chkEvents2 = Add(tabFiles, new CheckBox(), 210, 260, 100, 24, "Events 2");
            cmbWhen = AddCombo(tabFiles, 8, 290, 100, typeof(Dl.enumWhen));
            dtFrom = Add(tabFiles, new DateTimePicker { Format = DateTimePickerFormat.Short }, 112, 290, 130, 24);
            dtTo = Add(tabFiles, new DateTimePicker { Format = DateTimePickerFormat.Short }, 248, 290, 130, 24);
            cmbToday = AddCombo(tabFiles, 386, 290, 80, typeof(Dl.enumToday));
            Add(tabFiles, new Label(), 8, 323, 80, 20, "Generic file");
            txtFileGeneric = Add(tabFiles, new TextBox(), 92, 320, 444, 24);
            Add(tabFiles, new Label(), 8, 353, 80, 20, "Save to");
            txtPathSave = Add(tabFiles, new TextBox(), 92, 350, 444, 24);

            tabConfig = new TabPage("Configuration");
            UsrHwsetVal1 = new usrHwsetVal { Dock = DockStyle.Fill };
            tabConfig.Controls.Add(UsrHwsetVal1);

            tabLink = new TabPage("Link");
            LedStatusRas = Add(tabLink, new ClassLedCircle(), 8, 8, 260, 22);
            lblRasStat = Add(tabLink, new Label(), 276, 8, 260, 20);
            lblDeviceIp = Add(tabLink, new Label(), 8, 36, 260, 20);
            lblNumBytesRx = Add(tabLink, new Label(), 276, 36, 260, 20);
            lblPhoneBook = Add(tabLink, new Label(), 8, 60, 528, 20);
            lblErrorRas = Add(tabLink, new Label(), 8, 84, 528, 40);
            listboxConnRas = Add(tabLink, new ListBox(), 8, 128, 528, 80);
            txtLogRas = Add(tabLink, new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical }, 8, 214, 528, 240);
            btnRestartRas = AddButton(tabLink, 8, 460, "Restart", (s, e) => Renrorix.ButtonRestartRas());
            btnDisconnectRas = AddButton(tabLink, 112, 460, "Disconnect", (s, e) => Renrorix.DisconnectRas());

            split.Panel2.Controls.Add(tabMain);
            lblStatus = new ClassLabelMulti { Dock = DockStyle.Bottom, Height = 36 };
            Controls.Add(split);
            Controls.Add(lblStatus);
            Controls.Add(menu);
            MainMenuStrip = menu;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
