/*
 * Runs the main window of a file registration tool. It keeps the list of registered entries, shows
 * that list through either a grid or a thumbnail list built on one shared binding source, and
 * previews the current entry through plugins. Files arrive through the file dialog, drops, Ctrl+V
 * and folder scans. They also arrive through a chain: a folder watcher copies matching files into
 * the auto-registration folder, and a timer then moves that folder's files into dated storage
 * folders. Every new entry passes checkDualReg and checkSameBinary, which may ask the user through
 * the shared WndChkReg dialog. Long jobs run in the single generalWorker slot with the WndNotify
 * progress window, and the thumbnail thread and the input-rerouting message filter are paused
 * around each job or modal window and restored afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ACPlugin;
using Microsoft.VisualBasic.FileIO;
using Win32Wrappers;
namespace AssistCollector
{
    /// <summary>
    /// Main window. It owns the registered file list, the folder watcher, the auto-registration
    /// timer, background jobs and the thumbnail thread, and reroutes key and wheel input to the
    /// active list view.
    /// </summary>
    public class WndMain : Form, IACPluginMainWindow, IMessageFilter
    {
        /// <summary>
        /// Mouse wheel message id, compared directly in PreFilterMessage.
        /// </summary>
        private const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// Executable name without its extension. It captions the message boxes and names the
        /// folder under Documents in which SetProperties builds default paths. For that reason the
        /// constructor sets it before calling SetProperties.
        /// </summary>
        private string AppName;
        /// <summary>
        /// Registered entries, bound to ACFileInfoBindingSource. Load may put a new instance here
        /// through the by-ref read. Worker jobs add and remove entries on pool threads, and the
        /// thumbnail thread reads entries by index, so several threads touch this list during a
        /// session.
        /// </summary>
        private ACFileInfoList acFileInfoList;
        /// <summary>
        /// Entry whose preview is shown in the preview pane, or null. The current-file handler sets
        /// it. When it is null, the next selection has no previous entry to compare plugins with,
        /// so that selection builds a new preview instance.
        /// </summary>
        private ACFileInfo currentACFileInfo;
        /// <summary>
        /// Progress window for background jobs. Each job starter creates it when it is null and
        /// hooks wndMain_NoActivate at the same time. generalWorker_ClickOK closes it, disposes it
        /// and clears the field. Worker threads pass it as the owner of comparison dialogs and
        /// message boxes.
        /// </summary>
        private WndNotify wndNotify;
        /// <summary>
        /// Comparison dialog shared by all files of one batch, so an answer remembered with its
        /// checkbox holds for the rest of that batch. Each batch creates a fresh one and disposes
        /// it at the end, and getCheckRegResult relies on it being set while it runs.
        /// </summary>
        private WndChkReg wndChkReg;
        /// <summary>
        /// The one background job slot. Each job starter refuses to begin while this is non-null.
        /// Each completion handler detaches its handlers, disposes the worker and sets the field
        /// back to null, which frees the slot.
        /// </summary>
        private BackgroundWorker generalWorker;
        /// <summary>
        /// Worker for the watch-folder refresh. It is kept apart from generalWorker, so a refresh
        /// can run while a registration or delete job is running.
        /// </summary>
        private BackgroundWorker folderRefresher;
        /// <summary>
        /// Background thumbnail thread, null whenever it is stopped. thumbnailCreatorRun starts a
        /// thread only when this is null, and thumbnailCreatorStop joins the thread and clears the
        /// field.
        /// </summary>
        private Thread thumbnailCreator;
        /// <summary>
        /// Auto-reset event the thumbnail thread waits on between rounds. A Set from
        /// thumbnailCreatorStop cuts the wait short.
        /// </summary>
        private EventWaitHandle thumbnailCreateStatrEvent;
        /// <summary>
        /// Stop request for the thumbnail thread. It is written on the UI thread and polled on the
        /// thumbnail thread without a lock. Being volatile, each poll reads the latest value.
        /// </summary>
        private volatile bool thumbnailCreatorComp;
        /// <summary>
        /// Folder watcher. Null means watching is off, and btnDown_Click and btnSetting_Click test
        /// this field as the watching state.
        /// </summary>
        private FileSystemWatcher webCacheWatcher;
        /// <summary>
        /// Auto-registration timer. Null means auto-registration is off, and the settings, viewer
        /// and toggle paths test it that way before pausing and resuming it.
        /// </summary>
        private System.Windows.Forms.Timer watchedFolderTimer;
        /// <summary>
        /// Watch extensions split from the setting at ';'. webCacheWatcher_Changed compares each
        /// entry with the lowercased extension without its dot.
        /// </summary>
        private string[] watchTargetExtension;
        /// <summary>
        /// Extensions for manual folder registration. addManyACFileInfo passes them to the bulk job
        /// as its file filter.
        /// </summary>
        private string[] manualRegTargetExtension;
        /// <summary>
        /// Thumbnail list view. It is hidden at start and swapped in by btnChangeView_Click.
        /// </summary>
        private ThumbnailListView lvFileInfo;
        /// <summary>
        /// Grid view, the one that is active when the form opens.
        /// </summary>
        private ThumbnailDGViewWndMain dgvFileInfo;
        /// <summary>
        /// The active view. Selection, deletion, index changes and key redirection all go through
        /// this interface. Reassigning it in btnChangeView_Click moves all of them to the other
        /// view.
        /// </summary>
        private IACMainView IACView;
        /// <summary>
        /// Window handle captured on the UI thread in Load. The thumbnail thread passes this copy
        /// to WndThumbCreator instead of reading the form's Handle property.
        /// </summary>
        private IntPtr handle = IntPtr.Zero;

        /// <summary>
        /// Container for the components created with it, here the context menu and the binding
        /// source. Dispose(bool) releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Shared by both views. FormClosed saves its currency position as the current index, and
        /// its ListChanged event keeps the counter label current.
        /// </summary>
        private System.Windows.Forms.BindingSource ACFileInfoBindingSource;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        /// <summary>
        /// Fills the same pane as the preview panel. It is brought to the front to show why no
        /// preview is drawn, and hidden when a preview starts.
        /// </summary>
        private System.Windows.Forms.Label lblNoSupport;
        /// <summary>
        /// Position over total, for example 3/120. Both the current-file handler and ListChanged
        /// write it.
        /// </summary>
        private System.Windows.Forms.Label lblCnt;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnDown2;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.PictureBox picRight;
        private System.Windows.Forms.Button btnDeleteType;
        private System.Windows.Forms.Button btnSetting;
        private System.Windows.Forms.TextBox txtAutoRegFolder;
        private System.Windows.Forms.TextBox txtStorageFolder;
        private System.Windows.Forms.TextBox txtWatchFolder;
        private System.Windows.Forms.Button btnOpenStorageFolder;
        private System.Windows.Forms.Button btnOpenAutoRegFolder;
        private System.Windows.Forms.Button btnOpenWatchFolder;
        private System.Windows.Forms.ContextMenuStrip contextMenuFileOpe;
        private System.Windows.Forms.ToolStripMenuItem OpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExtrOpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem CopyToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem EditToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ZipxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ZipcToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem DelRegToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DelFileToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem ZipcPassToolStripMenuItem;
        private System.Windows.Forms.Button btnChangeView;
        private System.Windows.Forms.Button btnFolderAdd;
        private System.Windows.Forms.Button btnFileAdd;
        private System.Windows.Forms.ToolStripMenuItem DetectDualRegToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem DetectSameBinalyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem OpenFolderToolStripMenuItem;
        /// <summary>
        /// Panel handed to plugins through PreviewPanel to draw previews in.
        /// </summary>
        private System.Windows.Forms.Panel previewPanel;
        private System.Windows.Forms.Label lblUseMemory;

        /// <summary>
        /// Sets up everything that does not need the saved list; the list itself is read in Load.
        /// AppName must exist before SetProperties builds default paths, and the plugin host is set
        /// before the list and views are created.
        /// </summary>
        public WndMain()
        {
            // Creates the controls and attaches the event handlers that the following lines build
            // on.
            InitializeComponent();

            AppName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            // Fills unset settings with defaults before anything reads folders or extensions.
            SetProperties();             

            // Auto-reset, so one Set wakes the waiting thumbnail thread exactly once.
            thumbnailCreateStatrEvent = new EventWaitHandle(false, EventResetMode.AutoReset);

            // The plugin host is a static member of ACFileInfo, so all entries share one instance.
            // SetMainWindow hands it this form through the IACPluginMainWindow members further
            // down.
            ACFileInfo.Plugins = new Plugin();
            ACFileInfo.Plugins.SetMainWindow(this);

            // An empty list is bound first so the views can be built on it. Load reads the saved
            // entries later and binds the result again.
            acFileInfoList = new ACFileInfoList();
            ACFileInfoBindingSource.DataSource = acFileInfoList;

            // Both views are built on the same binding source, so they show the same list and
            // either can be swapped in.
            lvFileInfo = new ThumbnailListView(ACFileInfoBindingSource);
            dgvFileInfo = new ThumbnailDGViewWndMain(ACFileInfoBindingSource);

            // The grid starts as the active view. Load may switch to the thumbnail list according
            // to the saved view state.
            IACView = dgvFileInfo;

            // Both views sit in the right-hand panel at once. Only one is visible, and a view
            // switch changes which one.
            splitContainer1.Panel2.Controls.Add(dgvFileInfo);
            splitContainer1.Panel2.Controls.Add(lvFileInfo);

            dgvFileInfo.Dock = DockStyle.Fill;
            // Each view event goes to a handler on this form. The views only report what happened,
            // and the form decides what to do.
            dgvFileInfo.ContextMenuStripNeeded += dgvFileInfo_ContextMenuStripNeeded;
            dgvFileInfo.FileMouseDoubleClick += dgvFileInfo_FileMouseDoubleClick;
            dgvFileInfo.CurrentFileChanged += dgvFileInfo_CurrentFileChanged;
            dgvFileInfo.KeyDown += dgvFileInfo_KeyDown;
            dgvFileInfo.FileDelete += dgvFileInfo_FileDelete;
            dgvFileInfo.Visible = true;

            // The thumbnail list uses the same handlers as the grid, except FileDelete, which is
            // wired only on the grid.
            lvFileInfo.ContextMenuStripNeeded += dgvFileInfo_ContextMenuStripNeeded;
            lvFileInfo.FileMouseDoubleClick += dgvFileInfo_FileMouseDoubleClick;
            lvFileInfo.CurrentFileChanged += dgvFileInfo_CurrentFileChanged;
            lvFileInfo.KeyDown += dgvFileInfo_KeyDown;
            lvFileInfo.Visible = false;
            
            // Replaces the Maximized state that InitializeComponent sets.
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Disposes every registered entry and the wait handle, then the form itself.
        /// </summary>
        public void Dispose()
        {
            // Entries are disposed while they are still in the list; the list itself is not
            // emptied.
            foreach (ACFileInfo acFileInfo in acFileInfoList)
            {
                acFileInfo.Dispose();
            }

            // The thumbnail thread waits on this handle, so the thread has to be stopped before
            // the handle is closed, as FormClosing does.
            thumbnailCreateStatrEvent.Close();

            base.Dispose();
        }

        /// <summary>
        /// Designer disposal pattern. With disposing true, the component container is released
        /// first, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Event
        /// <summary>
        /// Loads the saved list behind a splash window, then restores layout, folders, images, view
        /// and current position from settings, and finally starts the message filter and the
        /// thumbnail thread. Any exception is logged and shown, and the form still opens with
        /// whatever state was reached.
        /// </summary>
        private void wndMain_Load(object sender, EventArgs e)
        {            
            try
            {
                // Reading Handle creates the window handle here on the UI thread. The stored copy
                // is what the thumbnail thread uses later.
                handle = this.Handle;
                Icon = ResMgr.ACIcon;

                // The splash window is shown and painted before the blocking read below.
                WndStartUp wStart = new WndStartUp();
                wStart.Show();
                wStart.Refresh();
                // Under Mono a window is painted only from the message loop.
                Application.DoEvents();

                // The read runs on a pool thread, but EndInvoke blocks the UI thread until it
                // finishes, so the splash window stays up for the whole load.
                MethodInvoker readInvoker = delegate()
                {
                    // The read takes the field by ref and may assign a new list to it.
                    ACFileIO.ReadACFileInfoList(ref acFileInfoList);
                };
                IAsyncResult readResult = readInvoker.BeginInvoke(null, null);
                // EndInvoke rethrows any exception from the read on this thread, so a failed read
                // ends up in the catch at the bottom of Load.
                readInvoker.EndInvoke(readResult);

                // The list is bound again because the read takes it by ref and may have replaced
                // the instance.
                ACFileInfoBindingSource.DataSource = acFileInfoList;

                wStart.Close();
                wStart.Dispose();

                // The form is created minimized and only here takes the saved state, position and
                // size.
                WindowState = ResMgr.WndMainWindowState;
                // Width and height are applied one after the other, after the location.
                Location = ResMgr.WndMainLocation;
                Width = ResMgr.WndMainSize.Width;
                Height = ResMgr.WndMainSize.Height;

                // Read-only text boxes show the three folders. btnSetting_Click refreshes them
                // after the settings change.
                txtWatchFolder.Text = ResMgr.WatchFolder;
                txtAutoRegFolder.Text = ResMgr.AutoRegFolder;
                txtStorageFolder.Text = ResMgr.StorageFolder;
                // Splits at ';' with no limit on the number of parts and compares the separator as
                // text. A setting of jpg;png gives two entries, jpg and png.
                watchTargetExtension = Microsoft.VisualBasic.Strings.Split(ResMgr.WatchTargetExtension, ";", -1,
                                                                      Microsoft.VisualBasic.CompareMethod.Text);
                manualRegTargetExtension = Microsoft.VisualBasic.Strings.Split(ResMgr.ManualRegTargetExtension, ";", -1,
                                                                      Microsoft.VisualBasic.CompareMethod.Text);
                
                // Images come from ResMgr. The two toggle buttons start in their paused look
                // because watching and auto-registration are off when the form opens.
                btnRefresh.BackgroundImage = ResMgr.refreshImage;
                btnDown.BackgroundImage = ResMgr.pauseImage;
                btnDown2.BackgroundImage = ResMgr.pauseImage;
                picRight.Image = ResMgr.pauseImage;
                btnFileAdd.BackgroundImage = ResMgr.fileImage;
                btnFolderAdd.BackgroundImage = ResMgr.folderImage;                
                btnDeleteType.BackgroundImage = ResMgr.cancelImage;
                btnSetting.BackgroundImage = ResMgr.settingImage;
                btnChangeView.BackgroundImage = ResMgr.dataGridViewImage;
                // Both toggle buttons are raised above the other controls in their panel.
                btnDown.BringToFront();
                btnDown2.BringToFront();

                // The notice stays hidden until a current file needs it.
                lblNoSupport.Visible = false;

                // Splitter positions come from the last session, as saved in FormClosed.
                splitContainer1.SplitterDistance = ResMgr.WndMainSplitterDistance;
                splitContainer2.SplitterDistance = ResMgr.WndMainSplitter2Distance;

                // -1 before the saved index forces a change notification, so the preview loads
                // even when the index is unchanged.
                IACView.Activate();
                IACView.CurrentFileIndex = -1;
                IACView.CurrentFileIndex = ResMgr.CurrentIndex;
                
                // From here on, key and wheel input is rerouted to the active view. Each later
                // modal window removes this filter and adds it back around itself.
                Application.AddMessageFilter(this);
                // Starts thumbnail work for the active view when thumbnails are enabled in
                // settings.
                thumbnailCreatorRun();

                // The flag is reset to 0 first because the toggle handler flips it, and that flip
                // lands on 1 with the thumbnail view active.
                if (1 == ResMgr.WndMainViewStat)
                {
                    ResMgr.WndMainViewStat = 0;
                    btnChangeView_Click(null, null);
                }

                // The delete button image follows the saved delete mode. The cancelImage set above
                // stands for deleting registrations only.
                if (ResMgr.WndMainDeleteFile)
                {
                    btnDeleteType.BackgroundImage = ResMgr.dustBoxImage;
                }
            }
            catch (Exception ex)
            {
                // A failure in Load is logged and shown, and the form keeps whatever state had
                // been reached.
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// The thread and filter are stopped before the question so the dialog gets normal input.
        /// Cancel puts both back and keeps the form open.
        /// </summary>
        private void wndMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            thumbnailCreatorStop();
            Application.RemoveMessageFilter(this);

            // The question has this form as owner, so it appears over the main window.
            DialogResult result = 
                MessageBox.Show(this, "終了しますか。", AppName, MessageBoxButtons.OKCancel, 
                                                                MessageBoxIcon.Question);
            // Cancel undoes the two steps above in reverse order and keeps the form open.
            if (result == DialogResult.Cancel)
            {
                Application.AddMessageFilter(this);
                thumbnailCreatorRun();

                e.Cancel = true;
                return;
            }

            // The preview instance is released before the form hides.
            if (currentACFileInfo != null)
            {
                currentACFileInfo.RemovePreviewInstance();
                currentACFileInfo = null;
            }
            // The form is hidden here; FormClosed then writes the list and the settings.
            Visible = false;
        }

        /// <summary>
        /// Stops the watcher and the timer so no copy or registration starts during shutdown. It
        /// then saves the list, releases the plugins and views, stores the window layout and
        /// position, and writes the settings.
        /// </summary>
        private void WndMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                if (webCacheWatcher != null)
                {
                    webCacheWatcherStop();
                }
                if (watchedFolderTimer != null)
                {
                    autoRegStop();
                }
                Application.RemoveMessageFilter(this);

                // The list is saved before the plugins and views are disposed. Window layout and
                // the current position are saved after it.
                ACFileIO.WriteACFileInfoList(ref acFileInfoList);
                // Plugins are released only after the list has been written.
                ACFileInfo.Plugins.Dispose();
                lvFileInfo.Dispose();
                dgvFileInfo.Dispose();

                ResMgr.WndMainLocation = Location;
                ResMgr.WndMainWindowState = WindowState;
                ResMgr.WndMainSize = new Size(Width, Height);
                ResMgr.WndMainSplitterDistance = splitContainer1.SplitterDistance;
                ResMgr.WndMainSplitter2Distance = splitContainer2.SplitterDistance;
                // The binding source position becomes the index that Load restores at the next
                // start.
                ResMgr.CurrentIndex = ACFileInfoBindingSource.CurrencyManager.Position;

                // Writes all ResMgr values, including ones changed during the session, such as the
                // last folders used for adding files.
                ResMgr.SaveProperties();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion
        #region IACPluginMainWindow メンバ

        /// <summary>
        /// Modal viewer for plugins. Thumbnails, the timer and the message filter are paused for
        /// the dialog, and the timer is resumed only if it was running before.
        /// </summary>
        public void ShowFileList(string title, string[] pathNames)
        {
            try
            {
                // autoRegStop clears the timer field, so whether the timer was running has to be
                // noted first in order to resume it afterwards.
                bool isAutoRefesh = false;
                thumbnailCreatorStop();
                if (watchedFolderTimer != null)
                {
                    autoRegStop();
                    isAutoRefesh = true;
                }
                Application.RemoveMessageFilter(this);

                // The viewer is modal, so control returns here only after it closes.
                WndView wView = new WndView(title, pathNames);
                wView.ShowDialog();
                wView.Dispose();
                wView = null;

                // Resuming runs in the reverse order of pausing: filter, then timer, then
                // thumbnails.
                Application.AddMessageFilter(this);
                if (isAutoRefesh)
                {
                    autoRegStart();
                }
                thumbnailCreatorRun();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Serves plugins and the ZIP password prompts. The prompt is placed relative to this
        /// form's client area.
        /// </summary>
        public string ShowInputBox(string msg, string title, string defaultString)
        {
            // The input box is placed a third across and half down the client area, moved 60
            // pixels up and left.
            Point location = PointToScreen(new Point(this.ClientRectangle.Width / 3, this.ClientRectangle.Height / 2));
            Application.RemoveMessageFilter(this);
            string s = Microsoft.VisualBasic.Interaction.InputBox(msg, title, defaultString, location.X - 60, location.Y - 60);
            Application.AddMessageFilter(this);
            // Cancel returns an empty string, the same as an empty entry, so callers cannot tell
            // the two apart.
            return s;
        }

        /// <summary>
        /// Plugins draw previews into this panel in the lower left pane. lblNoSupport covers it
        /// when that notice is in front.
        /// </summary>
        public Panel PreviewPanel
        {
            get { return previewPanel; }            
        }

        /// <summary>
        /// Lets plugins write to the same log as the form.
        /// </summary>
        public void WriteException(Exception ex, string msg)
        {
            ACFileIO.WriteException(ex, msg);
        }

        /// <summary>
        /// Moves the preview control between the preview pane and the form itself. Each call
        /// toggles its parent, and BringToFront puts it above the siblings in its new parent.
        /// </summary>
        public void Preview_SizeChange(Control control)
        {
            try
            {
                if (control != null)
                {
                    // A control whose parent is the form goes back to splitContainer2.Panel2, not
                    // into previewPanel. Any other parent, including none, sends the control to
                    // the form.
                    if (this.Equals(control.Parent))
                    {
                        this.Controls.Remove(control);
                        splitContainer2.Panel2.Controls.Add(control);
                        control.BringToFront();
                    }
                    else
                    {
                        splitContainer2.Panel2.Controls.Remove(control);
                        this.Controls.Add(control);
                        control.BringToFront();
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Only returns the control to the pane if it currently sits on the form, so a second call
        /// does nothing.
        /// </summary>
        public void Preview_ResetSize(Control control)
        {
            // Unlike Preview_SizeChange there is no null check here, so callers must pass a
            // control.
            if (this.Equals(control.Parent))
            {
                Preview_SizeChange(control);
            }
        }

        /// <summary>
        /// Explicit interface member that passes through to Control.BeginInvoke, so a plugin can
        /// queue work onto this form's UI thread.
        /// </summary>
        IAsyncResult IACPluginMainWindow.BeginInvoke(Delegate method)
        {
            return this.BeginInvoke(method);
        }
        #endregion

        #region IMessageFilter メンバ

        /// <summary>
        /// Key presses and wheel turns aimed at any other window in this thread are posted again to
        /// the active list view. The original message is then swallowed by returning true, so the
        /// list keeps scrolling and reacting to keys wherever focus sits. Before any modal dialog,
        /// input box or context menu, the filter is removed so typing in those windows is not
        /// stolen, and it is added back afterwards.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // The handle is read on every message because IACView is swapped between the grid and
            // the thumbnail list when the view changes.
            IntPtr mainHWnd = IACView.Handle;

            // Only key-down and wheel messages are considered. Key-up, character and all other
            // messages pass through untouched.
            switch (m.Msg)
            {                
                case Win32.WM_KEYDOWN:
                    // Under Mono dialogs and message boxes are managed forms too: their keys and
                    // wheel turns stay with them.
                    if (!m.HWnd.Equals(mainHWnd) && ContainsFocus)
                    {
                        // The view is focused first, so the reposted message acts on it.
                        IACView.Select();
                        // PostMessage only queues the message. When it comes back through this
                        // filter its window is the view itself, so the first test lets it pass and
                        // it is not rerouted again.
                        Win32.PostMessage(mainHWnd, m.Msg, m.WParam, m.LParam);
                        return true;
                    }
                    break;
                case WM_MOUSEWHEEL:
                    // ContainsFocus holds only while focus is inside this form, so other windows
                    // of the thread keep their own wheel input.
                    if (!m.HWnd.Equals(mainHWnd) && ContainsFocus)
                    {
                        IACView.Select();
                        Win32.PostMessage(mainHWnd, m.Msg, m.WParam, m.LParam);
                        return true;
                    }
                    break;
            }

            // False lets the message go on to its own window.
            return false;
        }
        #endregion        
        #region 初期化
        /// <summary>
        /// Empty settings get defaults. Folders and the data file default to a folder named after
        /// the executable under the user's documents, and the watch folder defaults to the internet
        /// cache.
        /// </summary>
        private void SetProperties()
        {
            // Only an exact empty string counts as unset. Any other value is kept as it is, even
            // when the folder does not exist.
            if ("" == ResMgr.WatchFolder)
            {
                ResMgr.WatchFolder = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
            }
            if ("" == ResMgr.WatchTargetExtension)
            {
                ResMgr.WatchTargetExtension = WndSetting.defaultWatchTargetExtension;
            }
            if ("" == ResMgr.AutoRegFolder)
            {
                // Parts are joined with backslashes. With an executable named AssistCollector.exe
                // this gives the Documents folder, then AssistCollector, then the default folder
                // name.
                ResMgr.AutoRegFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                   @"\" + AppName + @"\" + WndSetting.defaultAutoRegFolder;
            }
            if ("" == ResMgr.StorageFolder)
            {
                ResMgr.StorageFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                   @"\" + AppName + @"\" + WndSetting.defaultStorageFolder;
            }
            if ("" == ResMgr.ManualRegTargetExtension)
            {
                ResMgr.ManualRegTargetExtension = WndSetting.defaultManualRegTargetExtension;
            }
            // The thumbnail cache folder is built the same way.
            if ("" == ResMgr.ThumbnailFolder)
            {
                ResMgr.ThumbnailFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                   @"\" + AppName + @"\" + WndSetting.defaultThumbnailFolder;
            }
            if ("" == ResMgr.AssistCollectorDatFilePath)
            {
                // The list data file sits in the same folder under a fixed file name.
                ResMgr.AssistCollectorDatFilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) +
                                   @"\" + AppName + @"\AssistCollector.dat";
            }
        }
        #endregion
        #region 監視フォルダ監視処理
        // 監視フォルダ監視処理の開始
        private void webCacheWatcherStart()
        {
            try
            {
                // まだ監視が開始されていない場合
                if (webCacheWatcher == null)
                {
                    // FileSystemWatcher rejects a folder that does not exist, so the folder is
                    // created first.
                    if (!Directory.Exists(ResMgr.WatchFolder))
                    {
                        Directory.CreateDirectory(ResMgr.WatchFolder);
                    }

                    // Only LastWrite changes in the folder and its subfolders raise events, and
                    // each is handled in webCacheWatcher_Changed on a pool thread.
                    webCacheWatcher = new System.IO.FileSystemWatcher(ResMgr.WatchFolder);

                    webCacheWatcher.NotifyFilter = System.IO.NotifyFilters.LastWrite;
                    webCacheWatcher.IncludeSubdirectories = true;
                    webCacheWatcher.Changed += new FileSystemEventHandler(webCacheWatcher_Changed);
                    // Events start only once this is set, after the handler is attached.
                    webCacheWatcher.EnableRaisingEvents = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the watch folder path and shown to the user.
                ACFileIO.WriteException(ex, ResMgr.WatchFolder);
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
       
        // 監視フォルダ監視処理の終了
        private void webCacheWatcherStop()
        {
            try
            {
                // 監視が開始されている場合
                if (webCacheWatcher != null)
                {
                    // Events are switched off before disposal so no handler starts during
                    // teardown.
                    webCacheWatcher.EnableRaisingEvents = false;
                    // Disposed, then cleared. The null field is what the buttons read as watching
                    // being off.
                    webCacheWatcher.Dispose();
                    webCacheWatcher = null;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, ResMgr.WatchFolder);
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion
        #region 指定フォルダ監視処理
        // 指定フォルダ監視処理の開始
        private void autoRegStart()
        {
            try
            {
                // An existing timer makes this call a no-op, so calling it twice does not add a
                // second timer.
                if (watchedFolderTimer == null)
                {
                    if (!Directory.Exists(ResMgr.AutoRegFolder))
                    {
                        // The folder is created so the first scan and later checks have something
                        // to look at.
                        Directory.CreateDirectory(ResMgr.AutoRegFolder);
                    }

                    watchedFolderTimer = new System.Windows.Forms.Timer();
                    // Timer.Interval is in milliseconds and must be at least 1.
                    watchedFolderTimer.Interval = ResMgr.AutoRegInterval;
                    // Ticks run on the UI thread, since this is a Windows Forms timer.
                    watchedFolderTimer.Tick += watchedFolderTimer_Tick;
                    // Calling the tick handler directly runs the first scan at once. The handler
                    // ends with Start, which is the only place this timer is started, so this call
                    // also arms the interval.
                    watchedFolderTimer_Tick(null, null);
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        // 指定フォルダ監視処理の終了
        private void autoRegStop()
        {
            try
            {
                if (watchedFolderTimer != null)
                {
                    // Stopped, unhooked, disposed and cleared. The null field is what the other
                    // code reads as auto-registration being off.
                    watchedFolderTimer.Stop();
                    watchedFolderTimer.Tick -= watchedFolderTimer_Tick;
                    watchedFolderTimer.Dispose();
                    watchedFolderTimer = null;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion
        #region サムネイル表示処理
        // サムネイル表示処理の開始
        private void thumbnailCreatorRun()
        {
            // With thumbnails disabled in settings, neither the view nor the thread is started.
            if (!ResMgr.IsEnabledThumbnail)
            {
                return;
            }

            try
            {
                // The view is told to begin even when the thread is already running.
                IACView.BeginCreateThumbnail();

                // A null field means no thread exists, so this check keeps a second one from
                // starting.
                if (thumbnailCreator == null)
                {
                    // The stop flag is cleared before Start, or the new thread would return at its
                    // first check.
                    thumbnailCreatorComp = false;
                    thumbnailCreator = new Thread(thumbnailCreator_CreateThumbnail);
                    // STA is set before Start, which is the only point where the apartment can be
                    // chosen. Lowest priority keeps thumbnail work behind the UI.
                    thumbnailCreator.SetApartmentState(ApartmentState.STA);
                    thumbnailCreator.Priority = ThreadPriority.Lowest;
                    thumbnailCreator.Start();
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);

                // The reference is dropped after a failed start so the next run tries to create
                // the thread again.
                if (thumbnailCreator != null)
                {
                    thumbnailCreator = null;
                }
            }
        }

        // サムネイル表示処理の終了
        private void thumbnailCreatorStop()
        {
            try
            {
                // The view stops its own thumbnail work first, then the background thread is
                // stopped.
                IACView.EndCreateThumbnail();

                if (thumbnailCreator != null)
                {
                    // Order matters. The flag is set first so the woken thread sees it, Set ends
                    // its wait early instead of after up to 3000 ms, and Join blocks until it has
                    // returned. Only then is the field cleared, so Run can start a fresh thread.
                    thumbnailCreatorComp = true;
                    thumbnailCreateStatrEvent.Set();
                    thumbnailCreator.Join();
                    thumbnailCreator = null;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        // サムネイル表示処理
        private void thumbnailCreator_CreateThumbnail()
        {
            // -1 lets the first increment in createThumbnailBackGround land on 0. The value is
            // kept across rounds so each round resumes where the last one stopped.
            int startIndex = -1;
            try
            {
                // Each pass waits, checks the stop flag, and then runs one bounded round of
                // background creation.
                while (true)
                {
                    // The flag is raised before each wait. The view is expected to clear it when
                    // the user is active, and the inner loop stops on that.
                    IACView.IdleFlag = true;

                    // The wait ends after at most 3000 ms or as soon as thumbnailCreatorStop sets
                    // the event. The completion flag is checked right after, so a stop request
                    // never starts another round.
                    thumbnailCreateStatrEvent.WaitOne(3000);
                    if (thumbnailCreatorComp)
                    {
                        return;
                    }

                    // With background creation turned off, the thread still wakes every 3000 ms
                    // and checks the stop flag, but does no work.
                    if (ResMgr.IsEnabledThumbnailBG)
                    {
                        createThumbnailBackGround(ref startIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception that escapes ends the thread. The field stays set, so
                // thumbnailCreatorRun does not start another thread until thumbnailCreatorStop has
                // joined the finished one and cleared the field.
                ACFileIO.WriteException(ex, "");
                MessageBox.Show("サムネイル表示機能が停止しました。", ex.Source,
                                MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Creates missing thumbnails for up to 1000 entries per call, starting after the index it
        /// is given. It leaves the index where the next call should continue.
        /// </summary>
        private void createThumbnailBackGround(ref int index)
        {
            // The helper window is created on this thread with the main window's handle and closed
            // when the round ends.
            WndThumbCreator thumbCreator = new WndThumbCreator(handle);

            // Each round handles a bounded slice so the flags are re-checked between slices.
            // Starting from -1, endIndex is 999 and the round covers entries 0 to 999.
            int endIndex = index + 1000;
            while (true)
            {
                // The round stops on a stop request, when the view's IdleFlag has been cleared, or
                // when DispThumbCreateComp is false.
                if (thumbnailCreatorComp || !IACView.IdleFlag || !IACView.DispThumbCreateComp)
                {
                    break;
                }

                // Trace with 2500 entries. The first round handles 0 to 999, the second 1000 to
                // 1999, and the third 2000 to 2499, after which the index wraps to -1.
                index++;
                if (index >= acFileInfoList.Count)
                {
                    // On reaching the end, the index wraps to -1 so the next round starts again
                    // from entry 0.
                    index = -1;
                    break;
                }
                if (index > endIndex)
                {
                    // The entry past the slice is left for the next round.
                    index--;
                    break;
                }

                try
                {
                    ACFileInfo tacFileInfo = acFileInfoList[index];
                    // Entries that already have a thumbnail of the current size are passed over.
                    if (!tacFileInfo.ThumbnailExists(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight))
                    {
                        tacFileInfo.CreateThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);

                        // The helper window is given the entry only if creation produced a
                        // thumbnail.
                        if (tacFileInfo.ThumbnailExists(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight))
                        {
                            thumbCreator.Location = new System.Drawing.Point(Location.X, Location.Y);                            
                            thumbCreator.SetACFileInfo(tacFileInfo);
                            // The thumbnail image is released from the entry once it has been
                            // handed to the helper window, so entries do not keep image data in
                            // memory.
                            tacFileInfo.ClearThumbnail();
                            // The helper window belongs to this thread, so DoEvents pumps its
                            // messages here.
                            System.Windows.Forms.Application.DoEvents();
                        }

                        // The 100 ms pause after each created thumbnail keeps this lowest-priority
                        // thread from flooding the disk and UI. Entries that already have a
                        // thumbnail are skipped without a pause.
                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    // A failure is logged and shown and ends the round. The index still points at
                    // the failing entry, so the next round begins with the entry after it.
                    ACFileIO.WriteException(ex, "");
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
                    break;
                }
            }
            thumbCreator.Close();
        }
        #endregion
        #region 登録情報変更処理
        /// <summary>
        /// Asks the user how to handle a file that matches a registered one, or returns the answer
        /// that wndChkReg remembers for that check type.
        /// </summary>
        private WndChkReg.RESULT getCheckRegResult(ACFileInfo newACFileInfo, ACFileInfo oldACFileInfo, 
                                                            WndChkReg.CHKTYPE checkType, IWin32Window owner)
        {
            WndChkReg.RESULT result;
            MethodInvoker mi = null;

            // The dialog is shown only when SetCheckType answers NODEFAULT. Any other value is
            // taken as the stored answer and returned as is, with no thumbnails built and no
            // dialog.
            result = wndChkReg.SetCheckType(checkType);
            if (WndChkReg.RESULT.NODEFAULT == result)
            {
                // The dialog gets both entries and the thumbnail size to show them at.
                wndChkReg.SetAcFileInfo(newACFileInfo, oldACFileInfo, ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                // The thumbnail thread is paused only when the main window owns the dialog. When
                // the notify window owns it, the caller is a background job that already stopped
                // the thread before starting.
                if (this.Equals(owner))
                {
                    thumbnailCreatorStop();
                }
                // The filter is removed for either owner, so keys typed in the dialog stay in it.
                Application.RemoveMessageFilter(this);
                // Both thumbnails are built just for the comparison dialog and cleared again right
                // after it closes.
                newACFileInfo.CreateThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                oldACFileInfo.CreateThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);

                // The owner must be a Form. When this runs on a worker thread, the dialog is
                // marshalled onto this form's UI thread with Invoke, and the call waits until it
                // closes.
                Form ownerForm = owner as Form;
                if (ownerForm.InvokeRequired)
                {
                    if (mi == null)
                    {
                        mi = delegate()
                        {
                            wndChkReg.ShowDialog(owner);
                        };
                    }
                    // Invoke is called on this main form rather than on the owner; both belong to
                    // the UI thread.
                    Invoke(mi);
                }
                else
                {
                    wndChkReg.ShowDialog(owner);
                }

                newACFileInfo.ClearThumbnail();
                oldACFileInfo.ClearThumbnail();

                Application.AddMessageFilter(this);
                if (this.Equals(owner))
                {
                    thumbnailCreatorRun();
                }
                // The answer is read from the dialog after it closes, so it reflects the user's
                // choice rather than the NODEFAULT marker.
                result = wndChkReg.result;
            }

            return result;
        }

        /// <summary>
        /// Returns true when registration may go on. With dual registration disallowed, a matching
        /// entry blocks the file, either silently or after the user answers NO when confirmation is
        /// enabled.
        /// </summary>
        private bool checkDualReg(ACFileInfo acFileInfo, IWin32Window owner)
        {
            if (!ResMgr.IsAllowedDualReg)
            {
                // A null result means no registered entry matches, and registration goes on.
                ACFileInfo otherACFileInfo = acFileInfoList.GetDualRegACFileInfo(acFileInfo);
                if (otherACFileInfo != null)
                {
                    if (ResMgr.IsCheckedDualReg)
                    {
                        // Only NO blocks the file here. YES and any other answer let registration
                        // continue.
                        WndChkReg.RESULT result = getCheckRegResult(acFileInfo, otherACFileInfo,
                                                                WndChkReg.CHKTYPE.DUAL_REG, owner);
                        if (result == WndChkReg.RESULT.NO)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the file should be added as a new entry. False covers three
        /// cases: an existing entry was moved to this path, the duplicate was rejected, or the new
        /// file was sent to the recycle bin.
        /// </summary>
        private bool checkSameBinary(ACFileInfo acFileInfo, IWin32Window owner)
        {
            // A null result means no registered entry has the same content, and the file is added.
            ACFileInfo otherACFileInfo = acFileInfoList.GetSameBinalyACFileInfo(acFileInfo);
            if (otherACFileInfo != null)
            {
                // A same-content match that also counts as a moved file updates the existing
                // entry's Path in place instead of adding a second entry.
                ACFileInfo movedACFileInfo = acFileInfoList.GetMoveFileACFileInfo(acFileInfo);
                // With no move candidate, or when the move is declined, control falls through to
                // the same-content rules below.
                if (movedACFileInfo != null)
                {
                    // NO is the default so that, with the move prompt turned off,
                    // IsAllowedMoveFile alone decides.
                    WndChkReg.RESULT r = WndChkReg.RESULT.NO;
                    if (ResMgr.IsCheckedMoveFile)
                    {
                        r = getCheckRegResult(acFileInfo, movedACFileInfo, WndChkReg.CHKTYPE.MOVE_FILE, owner);
                    }

                    // With the prompt turned on, a NO answer still moves the entry when
                    // IsAllowedMoveFile is set.
                    if ((r == WndChkReg.RESULT.YES) || ResMgr.IsAllowedMoveFile)
                    {
                        // The existing entry takes over the new path and keeps everything else, so
                        // no second entry is made.
                        movedACFileInfo.Path = acFileInfo.Path;
                        // Only the row of the updated entry is redrawn.
                        int idx = ACFileInfoBindingSource.IndexOf(movedACFileInfo);
                        IACView.Refresh(idx, idx);

                        return false;
                    }
                }

                // Same content but not a move: if such duplicates are not allowed, the file is
                // kept out unless the user answers YES. DELETE also sends the incoming file to the
                // recycle bin.
                if (!ResMgr.IsAllowedSameBinaryReg)
                {
                    if (ResMgr.IsCheckedSameBinaryReg)
                    {
                        WndChkReg.RESULT result = getCheckRegResult(acFileInfo, otherACFileInfo, 
                                                    WndChkReg.CHKTYPE.SAME_BINALY, owner);
                        if (result != WndChkReg.RESULT.YES)
                        {
                            if (result == WndChkReg.RESULT.DELETE)
                            {
                                // A failure here throws out to the caller's per-file catch, which
                                // logs it and moves on to the next file.
                                FileSystem.DeleteFile(acFileInfo.Path, UIOption.OnlyErrorDialogs,
                                                                       RecycleOption.SendToRecycleBin);
                            }
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Registers the given files one by one on the UI thread. It then selects the first added
        /// entry and reports how many entries were added.
        /// </summary>
        private void addFileInfo(string[] fileNames)
        {
            // A running job owns wndChkReg and the list, as in addManyACFileInfo. The message is
            // owned by the notify window, which stays on top while the job runs.
            if (generalWorker != null)
            {
                MessageBox.Show(wndNotify, "現在、他の処理が実行中です。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                // The cursor returns to the default at the end of the normal path.
                this.Cursor = Cursors.WaitCursor;

                // New entries are appended at the end, so the count before the loop is the index
                // of the first added entry.
                int beforeCount = acFileInfoList.Count;

                // One comparison dialog is reused for every file in the batch and disposed after
                // the loop.
                wndChkReg = new WndChkReg();

                foreach (string fileName in fileNames)
                {
                    try
                    {
                        // A null result means no entry could be made for this path, and nothing is
                        // disposed for it.
                        ACFileInfo tacFileInfo = ACFileIO.GetACFileInfo(fileName);

                        // Both checks get this form as owner, so each comparison dialog pauses the
                        // thumbnail thread while it is open.
                        if (tacFileInfo != null && checkDualReg(tacFileInfo, this))
                        {                            
                            // The CRC is computed only after the dual-registration check passes,
                            // because the same-binary check needs it.
                            tacFileInfo.CalcCrc32();
                            if (checkSameBinary(tacFileInfo, this))
                            {
                                if (ResMgr.IsEnabledThumbnailRG)
                                {
                                    // With thumbnails at registration turned on, the thumbnail is
                                    // created and then cleared from the entry, so the entry does
                                    // not hold it in memory.
                                    tacFileInfo.CreateThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                                    tacFileInfo.ClearThumbnail();
                                }

                                acFileInfoList.Add(tacFileInfo);
                                // Setting the reference to null marks that the list now owns the
                                // entry. Anything still referenced below was rejected and is
                                // disposed.
                                tacFileInfo = null;
                            }
                        }
                        if (tacFileInfo != null)
                        {
                            // Rejected entries are disposed here. Accepted ones were set to null
                            // above and now belong to the list.
                            tacFileInfo.Dispose(true);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failing file is logged and skipped so the rest of the batch still
                        // registers.
                        ACFileIO.WriteException(ex, fileName);
                    }
                }
                // The shared dialog and its remembered answers end with the batch.
                wndChkReg.Dispose();
                wndChkReg = null;

                // The views read the binding source again so the appended entries appear.
                IACView.ResetBindingSource();

                if (0 < acFileInfoList.Count - beforeCount)
                {
                    // Dropping to -1 first when nothing is current makes the next assignment
                    // register as a change, even if the index is the same, so the preview loads.
                    if (currentACFileInfo == null)
                    {
                        IACView.CurrentFileIndex = -1;
                    }
                    IACView.CurrentFileIndex = beforeCount;
                }

                // The message reports the net growth of the list, which is 0 when every file was
                // rejected.
                MessageBox.Show(this, (acFileInfoList.Count - beforeCount) + "件のファイルを登録しました。",
                                                    AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                this.Cursor = Cursors.Default;
            }
            catch(Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Starts the background job that moves the auto-registration folder's files into storage
        /// and registers them. The timer tick calls it.
        /// </summary>
        private void addACFileInfoWatchFolder()
        {
            // A non-null worker means another job is running. This path is timer-driven, so it
            // returns silently and the next tick retries.
            if (generalWorker != null)
            {
                return;
            }
            this.Cursor = Cursors.WaitCursor;

            // The thumbnail thread and message filter are suspended for the whole job. They are
            // restored by generalWorker_ClickOK when the user dismisses the notify window, or in
            // the catch below.
            thumbnailCreatorStop();
            Application.RemoveMessageFilter(this);

            try
            {
                // The job reads its folders from this struct rather than from the settings, so a
                // settings change during the run does not affect it.
                AddWatchFolderParam param = new AddWatchFolderParam();
                param.srcDirName = ResMgr.AutoRegFolder;
                param.destDirName = ResMgr.StorageFolder;

                // With an empty list there is no valid display position, so 0 is used for both.
                if (0 < IACView.FileCount)
                {
                    param.firstDisplyedIndex = IACView.FirstDisplayFileIndex;
                    param.currentIndex = IACView.CurrentFileIndex;
                }
                else
                {
                    param.firstDisplyedIndex = 0;
                    param.currentIndex = 0;                    
                }

                this.Cursor = Cursors.Default;

                if (wndNotify == null)
                {
                    wndNotify = new WndNotify();
                    // While a job runs, activating the main window hands focus to the notify
                    // window. The handler is attached once per notify window and removed in
                    // generalWorker_ClickOK.
                    Activated += wndMain_NoActivate;
                }

                // The notify window receives the cancel handler, which asks the worker to stop.
                wndNotify.startProcess("登録", generalWorker_ClickCancel);
                wndNotify.Show();

                generalWorker = new BackgroundWorker();
                generalWorker.WorkerReportsProgress = true;
                generalWorker.WorkerSupportsCancellation = true;                
                // DoWork runs on a pool thread. The worker was created on the UI thread, so its
                // completion and progress handlers run back on the UI thread.
                generalWorker.DoWork += generalWorker_AddFileInfoWatchFolder;
                generalWorker.RunWorkerCompleted += generalWorker_AddFileInfoWatchFolderCompleted;
                generalWorker.ProgressChanged += generalWorker_ProgressChanged;
                generalWorker.RunWorkerAsync(param);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);

                // generalWorker_ClickOK removes the notify window and the focus hook, as it would
                // at the end of a job.
                generalWorker_ClickOK(null, null);
                if (generalWorker != null)
                {
                    generalWorker.Dispose();
                    generalWorker = null;
                }

                // generalWorker_ClickOK adds the filter once it reaches the notify window, so it
                // is taken out first and added once.
                Application.RemoveMessageFilter(this);
                Application.AddMessageFilter(this);
                thumbnailCreatorRun();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Starts the background job that registers matching files from the given folders, after
        /// the user confirms the extension list.
        /// </summary>
        private void addManyACFileInfo(string[] dirNames)
        {
            if (generalWorker != null)
            {
                // Unlike addFileInfo, this warning is owned by the main form.
                MessageBox.Show(this, "現在、他の処理が実行中です。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The extension array is taken before the question, and the job keeps this reference
            // for its whole run.
            string[] regiExtensions = manualRegTargetExtension;
            // The question lists the extensions with ';' turned into ', ', so jpg;png reads as
            // jpg, png. Answering No leaves everything untouched.
            if (MessageBox.Show(this, ("以下のファイルの登録処理を実行します。" + "\n"
                                            + "よろしいですか。" + "\n" + "\n"
                                            + ResMgr.ManualRegTargetExtension.Replace(";", ", ")), AppName,
                                                                       MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            this.Cursor = Cursors.WaitCursor;

            // Pausing happens only after the user agrees. generalWorker_ClickOK restores both when
            // the notify window is dismissed.
            thumbnailCreatorStop();
            Application.RemoveMessageFilter(this);

            try
            {
                AddWorkerParam param = new AddWorkerParam();
                param.dirNames = dirNames;
                param.regiExtensions = regiExtensions;

                if (0 < IACView.FileCount)
                {
                    param.firstDisplyedIndex = IACView.FirstDisplayFileIndex;
                    param.currentIndex = IACView.CurrentFileIndex;
                }
                else
                {
                    param.firstDisplyedIndex = 0;
                    param.currentIndex = 0;
                }
                
                this.Cursor = Cursors.Default;
                if (wndNotify == null)
                {
                    wndNotify = new WndNotify();
                    Activated += wndMain_NoActivate;
                }
                wndNotify.startProcess("登録", generalWorker_ClickCancel);
                wndNotify.Show();

                generalWorker = new BackgroundWorker();
                generalWorker.WorkerReportsProgress = true;
                generalWorker.WorkerSupportsCancellation = true;
                generalWorker.DoWork += generalWorker_AddFileInfo;
                generalWorker.RunWorkerCompleted += generalWorker_AddFileInfoCompleted;
                generalWorker.ProgressChanged += generalWorker_ProgressChanged;
                generalWorker.RunWorkerAsync(param);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);

                generalWorker_ClickOK(null, null);
                if (generalWorker != null)
                {
                    generalWorker.Dispose();
                    generalWorker = null;
                }

                // generalWorker_ClickOK adds the filter once it reaches the notify window, so it
                // is taken out first and added once.
                Application.RemoveMessageFilter(this);
                Application.AddMessageFilter(this);
                thumbnailCreatorRun();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Whether the confirmation is shown depends on the current delete mode and on its own
        /// setting. Cancel leaves everything untouched.
        /// </summary>
        private void deleteACFileInfo()
        {
            // The delete mode chooses both the wording and the setting that decides whether to
            // ask.
            if (ResMgr.WndMainDeleteFile)
            {
                if (ResMgr.IsCheckedDeleteSingleFile)
                {
                    if (MessageBox.Show(this, "登録を削除してファイルをごみ箱に移動します。\nよろしいですか。",
                            AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            else
            {
                if (ResMgr.IsCheckedDeleteSingleReg)
                {
                    if (MessageBox.Show(this, "登録を削除します。\nよろしいですか。",
                            AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            // The preview is released before removal so it does not stay on an entry that is being
            // deleted.
            if (currentACFileInfo != null)
            {
                currentACFileInfo.RemovePreviewInstance();
                currentACFileInfo = null;
            }
            this.Cursor = Cursors.WaitCursor;
            // Thumbnail work stops during removal and restarts at the end, whether or not the
            // removal threw.
            thumbnailCreatorStop();

            try
            {
                // The scroll and row position are saved before removal and put back after, with -1
                // first so the restore counts as a change.
                int tmpFirstDisplayFileIndex = IACView.FirstDisplayFileIndex;
                int tmpCurrentIndex = IACView.CurrentFileIndex;
                // The current delete mode is passed to the view together with the selection.
                IACView.RemoveSelectedFiles(ResMgr.WndMainDeleteFile);
                IACView.CurrentFileIndex = -1;
                IACView.CurrentFileIndex = tmpCurrentIndex;
                IACView.FirstDisplayFileIndex = tmpFirstDisplayFileIndex;
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }

            thumbnailCreatorRun();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Same confirmation rule as for a single file but with the selected count. The work then
        /// runs on a background worker with the list detached from the view.
        /// </summary>
        private void deleteManyACFileInfo()
        {
            // A running job blocks a new one.
            if (generalWorker != null)
            {
                MessageBox.Show(this, "現在、他の処理が実行中です。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            if (ResMgr.WndMainDeleteFile)
            {
                if (ResMgr.IsCheckedDeleteMultiFile)
                {
                    // The count shown comes from the view's selection before anything changes.
                    if (MessageBox.Show(this, IACView.SelectedFileCount + "件の登録を削除してファイルをごみ箱に移動します。\nよろしいですか。",
                            AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            else
            {
                if (ResMgr.IsCheckedDeleteMultiReg)
                {
                    if (MessageBox.Show(this, IACView.SelectedFileCount + "件の登録を削除します。\nよろしいですか。",
                            AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                    {
                        return;
                    }
                }
            }
            if (currentACFileInfo != null)
            {
                currentACFileInfo.RemovePreviewInstance();
                currentACFileInfo = null;
            }
            // Thumbnails and the filter come back through generalWorker_ClickOK when the user
            // dismisses the notify window.
            thumbnailCreatorStop();
            Application.RemoveMessageFilter(this);

            if (wndNotify == null)
            {
                wndNotify = new WndNotify();
                Activated += wndMain_NoActivate;
            }
            wndNotify.startProcess("登録の削除", generalWorker_ClickCancel);
            wndNotify.Show();

            try
            {
                DeleteWorkerParam param = new DeleteWorkerParam();

                // The scroll position is saved so the completion handler can restore it.
                param.firstDisplyedIndex = IACView.FirstDisplayFileIndex;
                // The lowest selected index becomes the current row after deletion, so the
                // selection lands where the removed block began.
                param.currentIndex = IACView.SelectedMinFileIndex;
                // The selected entries are collected before the view is detached, and the worker
                // works through this list.
                param.delACFileInfoList = IACView.GetSelectedACFileInfoList();
                                               
                // The view is disconnected and the binding source emptied so the UI never reads
                // the list while the worker removes entries from it. Both are restored in the
                // completion handler.
                IACView.Inactivate();
                ACFileInfoBindingSource.DataSource = null;

                generalWorker = new BackgroundWorker();
                generalWorker.WorkerReportsProgress = true;
                generalWorker.WorkerSupportsCancellation = true;
                generalWorker.DoWork += generalWorker_DelFileInfo;
                generalWorker.RunWorkerCompleted += generalWorker_DelFileInfoCompleted;
                generalWorker.ProgressChanged += generalWorker_ProgressChanged;
                generalWorker.RunWorkerAsync(param);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);

                if (generalWorker != null)
                {
                    generalWorker.Dispose();
                    generalWorker = null;
                }

                // On failure, the filter and thumbnails are put back here.
                Application.AddMessageFilter(this);
                thumbnailCreatorRun();                
            }
        }

        /// <summary>
        /// Runs on a worker thread. It walks the selected entries in order, recycles each file when
        /// the delete mode asks for it, disposes and removes each entry, and reports progress in
        /// whole percent.
        /// </summary>
        private void generalWorker_DelFileInfo(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                DeleteWorkerParam param = (DeleteWorkerParam)e.Argument;

                int percent = 0;
                // retCount is both the loop index and, at the end, the number of entries handled.
                // On cancel the loop breaks before the increment.
                param.retCount = 0;
                while (param.retCount < param.delACFileInfoList.Count)
                {
                    try
                    {
                        // Files go to the recycle bin only in delete-file mode and only if they
                        // still exist. The registration is removed either way.
                        if (ResMgr.WndMainDeleteFile &&
                            File.Exists(param.delACFileInfoList[param.retCount].Path))
                        {
                            FileSystem.DeleteFile(param.delACFileInfoList[param.retCount].Path,
                                                    UIOption.OnlyErrorDialogs,
                                                    RecycleOption.SendToRecycleBin);
                        }
                        // The entry is disposed before being taken out of the list, and a failure
                        // on one entry is shown and the loop moves on.
                        param.delACFileInfoList[param.retCount].Dispose(true);
                        // The removal from the bound list happens while deleteManyACFileInfo has
                        // the view and binding source detached.
                        acFileInfoList.Remove(param.delACFileInfoList[param.retCount]);
                    }
                    catch (Exception exc)
                    {
                        ACFileIO.WriteException(exc, param.delACFileInfoList[param.retCount].Path);
                        MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK);
                    }
                    // Progress is reported only when the whole percentage changes. For example,
                    // with 7 entries the third gives 3*100/7 = 42.
                    int aPercent = ((param.retCount + 1) * 100 / param.delACFileInfoList.Count);
                    if (percent != aPercent)
                    {
                        percent = aPercent;
                        worker.ReportProgress(percent);
                        // A 1 ms sleep after each report briefly yields this thread.
                        Thread.Sleep(1);
                    }
                    // The check follows the finished entry, so a cancel does not leave an entry
                    // half handled.
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                    param.retCount++;
                }
                // The result is a boxed copy of the struct and carries the count to the completion
                // handler.
                e.Result = param;

                param.delACFileInfoList = null;
                // The list is saved from the worker thread before completion, so a cancelled job
                // still persists what was already removed.
                ACFileIO.WriteACFileInfoList(ref acFileInfoList);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Runs on the UI thread when the delete job ends. It frees the job slot, binds the list
        /// again, reactivates the view and lets the notify window show the outcome.
        /// </summary>
        private void generalWorker_DelFileInfoCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {                
                // Handlers are detached before disposal so this worker object cannot fire them
                // again. The field is cleared so new jobs may start.
                generalWorker.DoWork -= generalWorker_DelFileInfo;
                generalWorker.RunWorkerCompleted -= generalWorker_DelFileInfoCompleted;
                generalWorker.ProgressChanged -= generalWorker_ProgressChanged;
                generalWorker.Dispose();
                generalWorker = null;

                // Binding and activating here undo the detachment made before the job started.
                ACFileInfoBindingSource.DataSource = acFileInfoList;
                IACView.Activate();

                if (e.Cancelled)
                {
                    // After a cancel, the row and scroll position are left as they are.
                    wndNotify.endProcess("処理を中断しました。", generalWorker_ClickOK);
                }
                else
                {
                    DeleteWorkerParam param = (DeleteWorkerParam)e.Result;
                    // Example: deleting rows 4 to 6 of 10 makes row 4 current, and row 4 now holds
                    // the entry that used to be row 7.
                    IACView.CurrentFileIndex = param.currentIndex;
                    IACView.FirstDisplayFileIndex = param.firstDisplyedIndex;
                    // endProcess receives generalWorker_ClickOK, which undoes the job's pause of
                    // the UI.
                    wndNotify.endProcess(param.retCount + "件 削除しました。", generalWorker_ClickOK);
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
                
                if (generalWorker != null)
                {
                    generalWorker.Dispose();
                    generalWorker = null;
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. Folders are expanded first, then each folder's matching files
        /// go through the same dual and same-binary checks as single registration, with dialogs
        /// owned by the notify window.
        /// </summary>
        private void generalWorker_AddFileInfo(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                AddWorkerParam param = (AddWorkerParam)e.Argument;

                List<DirectoryInfo> targetDirs = new List<DirectoryInfo>();
                int percent = 0;
                // An initial report of 0 resets the progress bar.
                worker.ReportProgress(percent);
                foreach (string s in param.dirNames)
                {
                    try
                    {
                        // A folder that cannot be listed is logged and left out. The others are
                        // still scanned.
                        targetDirs.AddRange(ACFileIO.GetDirs(s));
                    }
                    catch (Exception exc)
                    {
                        ACFileIO.WriteException(exc, s);
                    }
                }

                // The comparison dialog lives for the whole job, so remembered answers apply
                // across all folders of the run.
                wndChkReg = new WndChkReg();
                // retCount first holds the list size before the job and is turned into the number
                // of added entries at the end.
                param.retCount = acFileInfoList.Count;
                for (int i = 0; i < targetDirs.Count; i++)
                {
                    try
                    {
                        // GetACFileInfos builds entries for the folder's files that match the
                        // extension list.
                        ACFileInfoList acFileInfoCollection = ACFileIO.GetACFileInfos(targetDirs[i], param.regiExtensions);

                        for (int j = 0; j < acFileInfoCollection.Count; j++)
                        {
                            ACFileInfo acFileInfo = acFileInfoCollection[j];
                            try
                            {
                                if (checkDualReg(acFileInfo, wndNotify))
                                {
                                    acFileInfo.CalcCrc32();
                                    if (checkSameBinary(acFileInfo, wndNotify))
                                    {
                                        if (ResMgr.IsEnabledThumbnailRG)
                                        {
                                            acFileInfo.CreateThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);                                        
                                            acFileInfo.ClearThumbnail();
                                        }

                                        // Accepted entries are added to the live list from this
                                        // worker thread.
                                        acFileInfoList.Add(acFileInfo);
                                        acFileInfo = null;
                                    }
                                }
                                if (acFileInfo != null)
                                {
                                    acFileInfo.Dispose(true);
                                }
                            }
                            catch (Exception exc)
                            {
                                // A file that cannot be read is logged and skipped, so the rest of the
                                // folder still registers.
                                ACFileIO.WriteException(exc, acFileInfo.Path);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // A folder that fails as a whole is logged with its name, and the next
                        // folder follows.
                        ACFileIO.WriteException(exc, targetDirs[i].Name);
                    }
                    // Progress here counts folders, not files. For example, with 4 folders each
                    // finished folder adds 25.
                    int aPercent = ((i + 1) * 100 / targetDirs.Count);
                    if (percent != aPercent)
                    {
                        percent = aPercent;
                        worker.ReportProgress(percent);
                        Thread.Sleep(1);
                    }
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                }

                wndChkReg.Dispose();
                wndChkReg = null;

                // Example: 120 entries before and 125 after gives retCount 5.
                param.retCount = acFileInfoList.Count - param.retCount;
                e.Result = param;

                // The list is saved from the worker thread, so even a cancelled job keeps what it
                // added.
                ACFileIO.WriteACFileInfoList(ref acFileInfoList);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Runs on the UI thread when the folder job ends. It frees the job slot, refreshes the
        /// views, and either moves the selection to the first added entry or restores the earlier
        /// row when nothing was added.
        /// </summary>
        private void generalWorker_AddFileInfoCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                generalWorker.DoWork -= generalWorker_AddFileInfo;
                generalWorker.RunWorkerCompleted -= generalWorker_AddFileInfoCompleted;
                generalWorker.ProgressChanged -= generalWorker_ProgressChanged;
                generalWorker.Dispose();
                generalWorker = null;

                // Entries were added from a worker thread, so the views read the binding source
                // again here.
                IACView.ResetBindingSource();

                if (e.Cancelled)
                {
                    wndNotify.endProcess("処理を中断しました。", generalWorker_ClickOK);
                }
                else
                {
                    AddWorkerParam param = (AddWorkerParam)e.Result;

                    if (currentACFileInfo == null)
                    {
                        IACView.CurrentFileIndex = -1;
                    }

                    if (0 < param.retCount)
                    {
                        // Added entries sit at the end, so FileCount - retCount is the first new
                        // one. For example, 125 - 5 = 120.
                        IACView.CurrentFileIndex = IACView.FileCount - param.retCount;
                    }
                    else
                    {
                        // If nothing was added, the row and scroll position saved before the job
                        // are restored.
                        IACView.CurrentFileIndex = param.currentIndex;
                        IACView.FirstDisplayFileIndex = param.firstDisplyedIndex;
                    }

                    // The notify window shows the added count, and its OK button leads to
                    // generalWorker_ClickOK.
                    wndNotify.endProcess(param.retCount + "件 追加しました。", generalWorker_ClickOK);
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
                
                if (generalWorker != null)
                {
                    generalWorker.Dispose();
                    generalWorker = null;
                }
            }
        }

        /// <summary>
        /// Runs on a worker thread. Every file in the auto-registration folder is copied into
        /// storage under year, month-day and extension folders. The copy is registered, then the
        /// source is sent to the recycle bin.
        /// </summary>
        private void generalWorker_AddFileInfoWatchFolder(object sender, DoWorkEventArgs e)
        {
            // Takes the files of the auto-registration folder, copies each into a dated storage
            // folder under a free name, registers the copy through the usual checks, and recycles
            // the source. Progress counts files.
            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;
                AddWatchFolderParam param = (AddWatchFolderParam)e.Argument;

                List<FileInfo> targetFiles = new List<FileInfo>();
                int percent = 0;
                worker.ReportProgress(percent);
                try
                {
                    // If the source folder cannot be read, the list stays empty and the job
                    // reports 100% and finishes with 0 added.
                    targetFiles = ACFileIO.GetFiles(param.srcDirName);
                }
                catch (Exception exc)
                {
                    ACFileIO.WriteException(exc, param.srcDirName);
                }

                wndChkReg = new WndChkReg();
                param.retCount = acFileInfoList.Count;
                if (0 < targetFiles.Count)
                {
                    // The date part is taken once per run, for example yyyy\MMdd, so files copied
                    // across midnight still share one folder.
                    string addPath = DateTime.Now.ToString("yyyy") + @"\" + DateTime.Now.ToString("MMdd");

                    for (int i = 0; i < targetFiles.Count; i++)
                    {
                        FileInfo fileinfo = targetFiles[i];
                        // IsDuringWrite is called with the same arguments as in
                        // webCacheWatcher_Changed.
                        try
                        {
                            // Files that appear to be still written are left untouched in the
                            // source folder, and a later tick picks them up.
                            if (!ACFileIO.IsDuringWrite(fileinfo.FullName, 100, 3))
                            {
                                // ".JPG" becomes "jpg". A file with no extension gets an empty
                                // part and lands directly in the date folder.
                                string extDir = Path.GetExtension(fileinfo.Name);
                                if (1 < extDir.Length)
                                {
                                    extDir = extDir.Substring(1).ToLower();
                                }
                                // Example: photo.JPG ends up under the storage root in
                                // yyyy\MMdd\jpg, still named photo.JPG.
                                string destDir = param.destDirName + "\\" + addPath + "\\" + extDir;
                                if (!Directory.Exists(destDir))
                                {
                                    Directory.CreateDirectory(destDir);
                                }

                                string destPath = destDir + "\\" + fileinfo.Name;

                                // If the target path would pass 250 characters, the source's short
                                // name is used with its original extension.
                                if (250 < destPath.Length)
                                {
                                    StringBuilder sb = new StringBuilder(Win32.MAX_PATH);
                                    // GetShortPathName writes the short form of the source path
                                    // into a buffer of MAX_PATH characters.
                                    Win32.GetShortPathName(fileinfo.FullName, sb, Win32.MAX_PATH);
                                    string shortName = sb.ToString();
                                    destPath = destDir + "\\" + Path.GetFileNameWithoutExtension(shortName) +
                                                                                           Path.GetExtension(fileinfo.Name);
                                }

                                // Existing targets are never overwritten. For example, a.txt
                                // becomes a[1].txt, then a[2].txt, and so on up to the first free
                                // name.
                                if (File.Exists(destPath))
                                {
                                    string aPath = destDir + @"\" + Path.GetFileNameWithoutExtension(fileinfo.Name);
                                    string aExt = Path.GetExtension(fileinfo.Name);
                                    int pos = 1;
                                    do
                                    {
                                        destPath = aPath + "[" + pos + "]" + aExt;
                                        pos++;

                                    } while (File.Exists(destPath));

                                }

                                // Copy does not overwrite. The name chosen above was free when it
                                // was checked.
                                File.Copy(fileinfo.FullName, destPath);
                                // Copying gives the new file a fresh creation time, so the
                                // source's creation time is put back.
                                File.SetCreationTime(destPath, fileinfo.CreationTime);

                                ACFileInfo acFileInfo = ACFileIO.GetACFileInfo(destPath);

                                if (acFileInfo != null && checkDualReg(acFileInfo, wndNotify))
                                {
                                    acFileInfo.CalcCrc32();
                                    if (checkSameBinary(acFileInfo, wndNotify))
                                    {
                                        if (ResMgr.IsEnabledThumbnailRG)
                                        {
                                            acFileInfo.CreateThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                                            acFileInfo.ClearThumbnail();
                                        }
                                        acFileInfoList.Add(acFileInfo);
                                        acFileInfo = null;
                                    }
                                }
                                if (acFileInfo != null)
                                {
                                    acFileInfo.Dispose(true);
                                }

                                // The source is recycled whether or not the copy was registered. A
                                // rejected copy stays in storage without a registration.
                                FileSystem.DeleteFile(fileinfo.FullName, UIOption.OnlyErrorDialogs,
                                                                         RecycleOption.SendToRecycleBin);
                            }

                            // Progress and cancellation are checked only after a file completes
                            // without an exception. A failing file is reported and the loop
                            // continues.
                            int aPercent = ((i + 1) * 100 / targetFiles.Count);
                            if (percent != aPercent)
                            {
                                percent = aPercent;
                                worker.ReportProgress(percent);
                                Thread.Sleep(1);
                            }
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                break;
                            }
                        }
                        catch (PathTooLongException exc_long)
                        {
                            // The message for an overlong path names only the file, not its full
                            // path.
                            ACFileIO.WriteException(exc_long, fileinfo.Name);
                            // Invoke shows the box on the UI thread with the notify window as
                            // owner, and this worker waits until the box is closed.
                            wndNotify.Invoke((MethodInvoker)delegate()
                            {
                                MessageBox.Show(wndNotify, exc_long.Message + "\n\n" + fileinfo.Name, AppName, MessageBoxButtons.OK);
                            });
                        }
                        catch (Exception exc)
                        {
                            ACFileIO.WriteException(exc, fileinfo.FullName);
                            wndNotify.Invoke((MethodInvoker)delegate()
                            {
                                MessageBox.Show(wndNotify, exc.Message + "\n\n" + fileinfo.FullName,
                                                    AppName, MessageBoxButtons.OK);
                            });
                        }
                    }
                }
                else
                {
                    // With no files to handle, the bar goes straight to 100.
                    worker.ReportProgress(100);
                }

                wndChkReg.Dispose();
                wndChkReg = null;

                // Emptied subfolders of the source are cleaned up once all files have been
                // handled.
                ACFileIO.DeleteSubDirectorys(param.srcDirName);

                param.retCount = acFileInfoList.Count - param.retCount;
                e.Result = param;

                // Saved from the worker thread, as in the other jobs.
                ACFileIO.WriteACFileInfoList(ref acFileInfoList);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Completion for the folder-move job. It follows the same steps and selection rules as
        /// generalWorker_AddFileInfoCompleted.
        /// </summary>
        private void generalWorker_AddFileInfoWatchFolderCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                generalWorker.DoWork -= generalWorker_AddFileInfoWatchFolder;
                generalWorker.RunWorkerCompleted -= generalWorker_AddFileInfoWatchFolderCompleted;
                generalWorker.ProgressChanged -= generalWorker_ProgressChanged;
                generalWorker.Dispose();
                generalWorker = null;

                IACView.ResetBindingSource();

                if (e.Cancelled)
                {
                    wndNotify.endProcess("処理を中断しました。", generalWorker_ClickOK);
                }
                else
                {
                    AddWatchFolderParam param = (AddWatchFolderParam)e.Result;

                    if (currentACFileInfo == null)
                    {
                        IACView.CurrentFileIndex = -1;
                    }

                    if (0 < param.retCount)
                    {
                        IACView.CurrentFileIndex = IACView.FileCount - param.retCount;
                    }
                    else
                    {
                        IACView.CurrentFileIndex = param.currentIndex;
                        IACView.FirstDisplayFileIndex = param.firstDisplyedIndex;
                    }

                    wndNotify.endProcess(param.retCount + "件 追加しました。", generalWorker_ClickOK);
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);

                if (generalWorker != null)
                {
                    generalWorker.Dispose();
                    generalWorker = null;
                }
            }
        }

        /// <summary>
        /// Progress is routed to the notify window if one is open.
        /// </summary>
        private void generalWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (wndNotify != null)
            {
                wndNotify.setProgressBarValue(e.ProgressPercentage);
            }
        }

        /// <summary>
        /// This is the single point where a background job's UI state is undone: the focus
        /// redirect, the notify window, the message filter and the thumbnail thread.
        /// </summary>
        private void generalWorker_ClickOK(object sender, EventArgs e)
        {
            try
            {
                // The activation hook is removed first, so closing the notify window and selecting
                // the main form do not send focus back to it.
                Activated -= wndMain_NoActivate;
                // The field is cleared after disposal, so the next job creates a new notify window
                // and hooks activation again.
                wndNotify.closeForm();
                wndNotify.Dispose();
                wndNotify = null;

                // The main window is selected before the filter is re-added, so redirected keys
                // reach the list again.
                Select();
                Application.AddMessageFilter(this);
                thumbnailCreatorRun();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Cancellation is cooperative. Each worker checks CancellationPending after the current
        /// item, so a dialog that is open finishes first.
        /// </summary>
        private void generalWorker_ClickCancel(object sender, EventArgs e)
        {
            try
            {
                // CancelAsync throws when the worker does not support cancellation. Every job here
                // turns that support on.
                generalWorker.CancelAsync();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Keeps the notify window in front while a job runs.
        /// </summary>
        private void wndMain_NoActivate(object sender, EventArgs e)
        {
            try
            {
                // Selecting the notify window moves activation to it each time the main form is
                // activated.
                wndNotify.Select();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// These parameter types are structs, so each worker unboxes its own copy from e.Argument.
        /// Counts filled in during the work reach the completion handler only through e.Result. The
        /// local variable the caller built is never updated.
        /// </summary>
        private struct AddWatchFolderParam
        {
            /// <summary>
            /// Source folder of the move job, which is the auto-registration folder at the start of
            /// the job.
            /// </summary>
            public string srcDirName;
            /// <summary>
            /// Storage root under which the dated folders are made.
            /// </summary>
            public string destDirName;
            /// <summary>
            /// Scroll position at the start, restored when nothing was added.
            /// </summary>
            public int firstDisplyedIndex;
            public int currentIndex;
            /// <summary>
            /// Holds the count before the job on input and the number added on output.
            /// </summary>
            public int retCount;
        }

        private struct AddWorkerParam
        {
            /// <summary>
            /// Extension filter for the folder scan.
            /// </summary>
            public string[] regiExtensions;
            /// <summary>
            /// Folders to scan, as chosen in the dialog or dropped.
            /// </summary>
            public string[] dirNames;
            public int firstDisplyedIndex;
            public int currentIndex;
            public int retCount;
        }

        private struct DeleteWorkerParam
        {
            /// <summary>
            /// Entries to delete. The worker indexes this list while it removes entries from
            /// acFileInfoList.
            /// </summary>
            public ACFileInfoList delACFileInfoList;
            public int firstDisplyedIndex;
            /// <summary>
            /// Lowest selected index, which becomes current after the job.
            /// </summary>
            public int currentIndex;
            /// <summary>
            /// Number of entries handled, reported in the completion message.
            /// </summary>
            public int retCount;
        }

        private struct DetectWorkerParam
        {
            /// <summary>
            /// Entries to check, taken from the selection before the view is detached.
            /// </summary>
            public ACFileInfoList SelACFileInfoList;
            public int firstDisplyedIndex;
            public int currentIndex;
            /// <summary>
            /// DETECT_DUAL_REG or DETECT_SAME_BINALY. It picks both the lookup and the dialog text.
            /// </summary>
            public WndChkReg.CHKTYPE chkType;
        }
        #endregion

        /// <summary>
        /// The thumbnail thread, auto-registration timer and message filter are paused while
        /// settings are open. The timer is restarted only if it was running, and an active folder
        /// watcher is rebuilt so a changed folder takes effect.
        /// </summary>
        private void btnSetting_Click(object sender, EventArgs e)
        {
            try
            {
                // autoRegStop clears the timer field, so whether the timer was running is noted
                // first.
                bool isAutoRefesh = false;
                thumbnailCreatorStop();
                if (watchedFolderTimer != null)
                {
                    autoRegStop();
                    isAutoRefesh = true;
                }
                Application.RemoveMessageFilter(this);

                // Once WndSetting closes, the lines below read the settings back from ResMgr.
                WndSetting wSetting = new WndSetting();
                wSetting.ShowDialog();
                wSetting.Dispose();

                txtWatchFolder.Text = ResMgr.WatchFolder;
                txtAutoRegFolder.Text = ResMgr.AutoRegFolder;
                txtStorageFolder.Text = ResMgr.StorageFolder;
                // Extension lists are split again because settings may have changed them.
                watchTargetExtension = Microsoft.VisualBasic.Strings.Split(ResMgr.WatchTargetExtension, ";", -1,
                                                                    Microsoft.VisualBasic.CompareMethod.Text);
                manualRegTargetExtension = Microsoft.VisualBasic.Strings.Split(ResMgr.ManualRegTargetExtension, ";", -1,
                                                                      Microsoft.VisualBasic.CompareMethod.Text);
                
                Application.AddMessageFilter(this);

                if (webCacheWatcher != null)
                {
                    webCacheWatcherStop();
                    webCacheWatcherStart();
                }
                if (isAutoRefesh)
                {
                    autoRegStart();
                }
                // Thumbnails resume last, with the settings that are now in force.
                thumbnailCreatorRun();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        #region 保存・監視処理
        
        #region 個別登録ボタン
        private void btnFileAdd_Click(object sender, EventArgs e)
        {
            try
            {
                // The dialog starts in Documents, or in the folder of the last add when that
                // folder still exists.
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Multiselect = true;
                openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                if (("" != ResMgr.FileAddInitialDirectory) && Directory.Exists(ResMgr.FileAddInitialDirectory))
                {
                    openFileDialog.InitialDirectory = ResMgr.FileAddInitialDirectory;
                }
                if (DialogResult.OK != openFileDialog.ShowDialog())
                {
                    openFileDialog.Dispose();
                    return;
                }
                // FileName is the first selected file, so its folder becomes the next starting
                // folder.
                ResMgr.FileAddInitialDirectory = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
                // addFileInfo may refuse while a job runs, but the folder is remembered either
                // way.
                addFileInfo(openFileDialog.FileNames);
                openFileDialog.Dispose();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion

        #region 一括登録ボタン
        private void btnFolderAdd_Click(object sender, EventArgs e)
        {
            try
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                folderBrowserDialog.Description = ("登録するファイルの格納フォルダを指定して下さい");
                folderBrowserDialog.ShowNewFolderButton = false;
                folderBrowserDialog.SelectedPath = ("");
                // The last used folder is preselected only if it still exists.
                if (("" != ResMgr.FolderAddInitialDirectory) && Directory.Exists(ResMgr.FolderAddInitialDirectory))
                {
                    folderBrowserDialog.SelectedPath = ResMgr.FolderAddInitialDirectory;                    
                }
                if (DialogResult.OK != folderBrowserDialog.ShowDialog())
                {
                    folderBrowserDialog.Dispose();
                    return;
                }
                ResMgr.FolderAddInitialDirectory = folderBrowserDialog.SelectedPath;
                // The chosen folder is remembered before addManyACFileInfo runs, even if that call
                // then refuses or the user declines its question.
                addManyACFileInfo(new string[] { folderBrowserDialog.SelectedPath });
                folderBrowserDialog.Dispose();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion

        #region 一覧コンテキスト操作
        /// <summary>
        /// A negative index means no row is current, and the preview is released. On a real change,
        /// the preview plugin instance is reused when the old and new files share a plugin, and is
        /// swapped otherwise.
        /// </summary>
        private void dgvFileInfo_CurrentFileChanged(object sender, ACViewEventArgs e)
        {
            try
            {
                if (0 > e.FileIndex)
                {
                    if (currentACFileInfo != null)
                    {
                        // For the negative index, the instance is removed only when the entry is
                        // supported.
                        if (currentACFileInfo.IsSupported())
                        {
                            currentACFileInfo.RemovePreviewInstance();
                        }
                        currentACFileInfo = null;
                        // The notice is hidden only when an entry had been current.
                        lblNoSupport.Visible = false;
                    }
                    return;
                }

                // Selecting the same entry again does nothing, which is why other code sets the
                // index to -1 before restoring it.
                if (!ReferenceEquals(currentACFileInfo, e.ACFileInfo))
                {
                    ACFileInfo beforeACFileInfo = currentACFileInfo;
                    currentACFileInfo = e.ACFileInfo;
                    // Example: index 2 of 120 shows 3/120.
                    lblCnt.Text = (e.FileIndex + 1).ToString() + "/" + IACView.FileCount.ToString();
                                        
                    bool ret;

                    try
                    {
                        // The old preview is touched only if its entry supported previews.
                        if ((beforeACFileInfo != null) && (beforeACFileInfo.IsPreviewSupported()))
                        {
                            // The same plugin only stops the old preview so its instance can be
                            // reused. A different plugin has its instance removed.
                            if (currentACFileInfo.IsEqualPlugin(beforeACFileInfo))
                            {
                                beforeACFileInfo.StopPreview();
                            }
                            else
                            {
                                beforeACFileInfo.RemovePreviewInstance();
                            }
                        }

                        // With preview disabled, the instance is released and only the notice is
                        // shown.
                        if (!ResMgr.IsEnabledPreview)
                        {
                            currentACFileInfo.RemovePreviewInstance();
                            lblNoSupport.Text = "プレビュー表示が無効に設定されています。";
                            lblNoSupport.Visible = true;
                            lblNoSupport.BringToFront();
                            return;
                        }

                        if (currentACFileInfo.IsPreviewSupported())
                        {
                            ret = true;
                            // A new instance is added only when the plugin differs. For the same
                            // plugin ret stays true and the kept instance is reused.
                            if (!currentACFileInfo.IsEqualPlugin(beforeACFileInfo))
                            {
                                ret = currentACFileInfo.AddPreviewInstance();
                            }
                            if (ret)
                            {
                                // The file is checked after the instance is ready, so a missing
                                // file shows its notice while the plugin stays loaded.
                                if (!File.Exists(currentACFileInfo.Path))
                                {
                                    lblNoSupport.Text = "ファイルが見つかりません。";
                                    lblNoSupport.Visible = true;
                                    lblNoSupport.BringToFront();
                                    return;
                                }
                                else
                                {
                                    // The preview starts and the notice is hidden.
                                    currentACFileInfo.BeginPreview();
                                    lblNoSupport.Visible = false;
                                    return;
                                }
                            }
                        }
                        // Reached when preview is unsupported or the instance could not be added.
                        lblNoSupport.Text = "サポート外のファイル形式です。";
                        lblNoSupport.Visible = true;
                        lblNoSupport.BringToFront();

                    }
                    catch (ArgumentException)
                    {
                        // Argument errors show the notice without logging, while other errors are
                        // also logged with the file path.
                        lblNoSupport.Text = "サポート外のファイル形式です。";
                        lblNoSupport.Visible = true;
                        lblNoSupport.BringToFront();
                    }
                    catch (Exception ex)
                    {
                        ACFileIO.WriteException(ex, currentACFileInfo.Path);
                        lblNoSupport.Text = "サポート外のファイル形式です。";
                        lblNoSupport.Visible = true;
                        lblNoSupport.BringToFront();
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        
        private void contextMenuFileOpe_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Opening and Closing bracket the menu. Closing fires however the menu closes,
            // including Escape and a click on an item.
            Application.RemoveMessageFilter(this);
        }

        private void contextMenuFileOpe_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            Application.AddMessageFilter(this);
        }
                
        /// <summary>
        /// Works only with preview enabled and a current file.
        /// </summary>
        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {            
            if (ResMgr.IsEnabledPreview && (currentACFileInfo != null))
            {
                this.Cursor = Cursors.WaitCursor;
                // The same call as the Enter key in dgvFileInfo_KeyDown, with a wait cursor around
                // it.
                currentACFileInfo.ClickEnterOnList();
                this.Cursor = Cursors.Default;
            }
        }

        private void ExtrOpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (currentACFileInfo != null)
                {
                    // After the file opens externally, its preview instance is released and
                    // nothing is current.
                    System.Diagnostics.Process.Start(currentACFileInfo.Path);
                    currentACFileInfo.RemovePreviewInstance();
                    currentACFileInfo = null;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void OpenFolderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (currentACFileInfo != null)
                {
                    // The folder that holds the current file is opened after a check that it
                    // exists.
                    string path = Path.GetDirectoryName(currentACFileInfo.Path);
                    if (!Directory.Exists(path))
                    {
                        MessageBox.Show(this, "フォルダが見つかりません。\n" + path, AppName,
                                                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // explorer.exe with /n opens a new window. The path is quoted so that
                        // spaces in it survive.
                        System.Diagnostics.Process.Start("explorer.exe", "/n,\"" + path + "\"");
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void CopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                StringCollection files = new StringCollection();
                // All selected entries are copied, not only the current one.
                ACFileInfoList acFileInfoCollection = IACView.GetSelectedACFileInfoList();
                foreach (ACFileInfo acFileInfo in acFileInfoCollection)
                {
                    files.Add(acFileInfo.Path);
                }
                // The selection goes to the clipboard as a file drop list, so it can be pasted in
                // the shell.
                Clipboard.SetFileDropList(files);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void EditToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (currentACFileInfo != null)
                {
                    // The preview is released before the dialog and not started again after it;
                    // the next selection change builds it anew.
                    currentACFileInfo.RemovePreviewInstance();
                    currentACFileInfo = null;
                }

                WndProperty wProp = new WndProperty();
                wProp.result = DialogResult.None;
                // The result is set to None first, so a dialog closed without a choice is not read
                // as OK.
                wProp.ACFileInfoList = acFileInfoList;
                wProp.SelectedACFileInfoList = IACView.GetSelectedACFileInfoList();
                // The dialog works on the live list. Thumbnails and the message filter are
                // suspended only while it is open.
                thumbnailCreatorStop();
                Application.RemoveMessageFilter(this);
                wProp.ShowDialog();
                Application.AddMessageFilter(this);
                thumbnailCreatorRun();

                if (wProp.result == DialogResult.OK)
                {
                    // On OK, every row between the lowest and highest selected index is redrawn.
                    IACView.Refresh(IACView.SelectedMinFileIndex, IACView.SelectedMaxFileIndex);
                }
                wProp.Dispose();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        
        /// <summary>
        /// Only a .zip current file is extracted. An encrypted archive asks for a password first.
        /// Extracting into the auto-registration folder makes the timer register the result.
        /// </summary>
        private void ZipxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    // The outer finally restarts thumbnails on every exit, including the early
                    // returns below.
                    thumbnailCreatorStop();

                    if (currentACFileInfo == null)
                    {
                        return;
                    }
                    // The extension check ignores case, so .ZIP also qualifies.
                    if (@".zip" != Path.GetExtension(currentACFileInfo.Path).ToLower())
                    {
                        return;
                    }

                    FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                    folderBrowserDialog.Description = ("ZIPファイルの解凍先を指定して下さい。" + "\n"
                                                    + "（自動登録フォルダを指定すると、解凍されたファイルが登録されます）");
                    folderBrowserDialog.SelectedPath = ResMgr.AutoRegFolder;
                    if (DialogResult.OK != folderBrowserDialog.ShowDialog())
                    {
                        folderBrowserDialog.Dispose();
                        return;
                    }
                    string destPath = folderBrowserDialog.SelectedPath;
                    folderBrowserDialog.Dispose();

                    if (SharpZipWrapper.Archiver.IsCrypted(currentACFileInfo.Path))
                    {
                        // A cancelled prompt gives an empty password, which is passed on as it is.
                        string s = ShowInputBox("ZIPファイルにパスワードが設定されています。" + "\n" + "パスワードを入力して下さい。", "パスワード入力", "");
                        this.Cursor = Cursors.WaitCursor;
                        SharpZipWrapper.Archiver.Decompress(currentACFileInfo.Path, destPath, s);
                        this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        this.Cursor = Cursors.WaitCursor;
                        SharpZipWrapper.Archiver.Decompress(currentACFileInfo.Path, destPath);
                        this.Cursor = Cursors.Default;
                    }

                    MessageBox.Show(this, "処理が完了しました。", AppName,
                                       MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    ACFileIO.WriteException(ex, "");
                    MessageBox.Show(this, "ZIPファイルの解凍に失敗しました。" + "\n" + currentACFileInfo.Path,
                                                  AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Cursor = Cursors.Default;
                }
            }
            finally
            {
                thumbnailCreatorRun();
            }
        }

        private void ZipcToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    thumbnailCreatorStop();

                    // A single missing file aborts the whole compression before any folder is
                    // asked for.
                    List<string> list = new List<string>();
                    ACFileInfoList acFileInfoCollection = IACView.GetSelectedACFileInfoList();
                    foreach (ACFileInfo acFileInfo in acFileInfoCollection)
                    {
                        if (!File.Exists(acFileInfo.Path))
                        {
                            MessageBox.Show(this,
                                "ファイルが見つかりません。" + "\n" + "\n" + acFileInfo.Path, AppName,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        list.Add(acFileInfo.Path);
                    }
                    // An empty selection ends here without asking for a folder.
                    if (0 >= list.Count)
                    {
                        return;
                    }

                    FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                    folderBrowserDialog.Description = ("ZIPファイルの格納先を指定して下さい。" + "\n"
                                                    + "（自動登録フォルダを指定すると、圧縮されたZIPファイルが登録されます）");
                    folderBrowserDialog.SelectedPath = ResMgr.AutoRegFolder;
                    if (DialogResult.OK != folderBrowserDialog.ShowDialog())
                    {
                        folderBrowserDialog.Dispose();
                        return;
                    }
                    // The archive is named after the first selected file, for example a.jpg gives
                    // a.zip in the chosen folder.
                    string destFileName = folderBrowserDialog.SelectedPath + "\\"
                                                    + Path.GetFileNameWithoutExtension(list[0]) + ".zip";
                    folderBrowserDialog.Dispose();

                    this.Cursor = Cursors.WaitCursor;
                    // Compress writes the archive at the chosen path from the collected file
                    // paths.
                    SharpZipWrapper.Archiver.Compress(destFileName, list.ToArray());
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(this, "処理が完了しました。", AppName,
                                   MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    ACFileIO.WriteException(ex, "");
                    MessageBox.Show(this, "ZIPファイルの圧縮に失敗しました。", AppName,
                                                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            finally
            {
                thumbnailCreatorRun();
            }
        }

        private void ZipcPassToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    thumbnailCreatorStop();

                    List<string> list = new List<string>();
                    ACFileInfoList acFileInfoCollection = IACView.GetSelectedACFileInfoList();
                    foreach (ACFileInfo acFileInfo in acFileInfoCollection)
                    {
                        if (!File.Exists(acFileInfo.Path))
                        {
                            MessageBox.Show(this,
                                "ファイルが見つかりません。" + "\n" + "\n" + acFileInfo.Path, AppName,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                        list.Add(acFileInfo.Path);
                    }
                    if (0 >= list.Count)
                    {
                        return;
                    }

                    // Cancel in the prompt also returns an empty string, which the check below
                    // refuses.
                    string password = ShowInputBox("ZIPファイルのパスワードを入力して下さい。", "パスワード入力", "");
                    // An empty password is refused rather than writing an archive with no
                    // password.
                    if (0 >= password.Length)
                    {
                        MessageBox.Show(this, "パスワードが未入力です。", AppName,
                                              MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                    folderBrowserDialog.Description = ("ZIPファイルの格納先を指定して下さい。" + "\n"
                                                    + "（自動登録フォルダを指定すると、圧縮されたZIPファイルが登録されます）");
                    folderBrowserDialog.SelectedPath = ResMgr.AutoRegFolder;
                    if (DialogResult.OK != folderBrowserDialog.ShowDialog())
                    {
                        folderBrowserDialog.Dispose();
                        return;
                    }
                    string destFileName = folderBrowserDialog.SelectedPath + "\\"
                                                    + Path.GetFileNameWithoutExtension(list[0]) + ".zip";
                    folderBrowserDialog.Dispose();

                    this.Cursor = Cursors.WaitCursor;
                    // Same archive naming as plain compression, with the password passed on.
                    SharpZipWrapper.Archiver.Compress(destFileName , list.ToArray(), password);
                    this.Cursor = Cursors.Default;
                    MessageBox.Show(this, "処理が完了しました。", AppName,
                                   MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    ACFileIO.WriteException(ex, "");
                    MessageBox.Show(this, "ZIPファイルの圧縮に失敗しました。", AppName,
                                                  MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Cursor = Cursors.Default;
                }
            }
            finally
            { 
                thumbnailCreatorRun();
            }
        }
        
        /// <summary>
        /// With fewer than 2 files selected, the check runs at once on the UI thread and matches
        /// are removed through the view. Larger selections go to a background job.
        /// </summary>
        private void DetectDualRegToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (2 > IACView.SelectedFileCount)
            {
                // A fresh dialog per run, so answers remembered with its checkbox last only for
                // this run.
                wndChkReg = new WndChkReg();
                WndChkReg.RESULT result;
                int bakTopIndex = IACView.FirstDisplayFileIndex;
                int bakCurrentIndex = IACView.CurrentFileIndex;

                this.Cursor = Cursors.WaitCursor;
                thumbnailCreatorStop();
                    
                try
                {
                    if (currentACFileInfo != null)
                    {
                        // The preview instance is released before entries may be removed.
                        currentACFileInfo.RemovePreviewInstance();
                    }

                    // With nothing selected, this path is taken too; the loop then does nothing
                    // and only the completion message appears.
                    ACFileInfoList acFileInfoCollection = IACView.GetSelectedACFileInfoList();
                    foreach (ACFileInfo acFileInfo in acFileInfoCollection)
                    {
                        // Each selected entry is looked up among all registered entries.
                        ACFileInfo otherACFileInfo = acFileInfoList.GetDualRegACFileInfo(acFileInfo);

                        if (otherACFileInfo != null)
                        {
                            result = getCheckRegResult(acFileInfo, otherACFileInfo,
                                                        WndChkReg.CHKTYPE.DETECT_DUAL_REG, this);

                            // YES removes only the registration of the selected entry. The other
                            // entry is left alone.
                            if (result == WndChkReg.RESULT.YES)
                            {
                                int idx = ACFileInfoBindingSource.IndexOf(acFileInfo);
                                IACView.RemoveFiles(idx, idx, false);
                            }
                        }
                    }

                    MessageBox.Show(this, "処理が完了しました。", AppName,
                                       MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    ACFileIO.WriteException(ex, "");
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
                }
                finally
                {
                    // The finally block restores the binding, the saved row and scroll position,
                    // the thumbnail thread, and releases the shared dialog even after an error.
                    IACView.ResetBindingSource();
                    // -1 first forces the restored index to count as a change.
                    IACView.CurrentFileIndex = -1;
                    IACView.CurrentFileIndex = bakCurrentIndex;
                    IACView.FirstDisplayFileIndex = bakTopIndex;
                    thumbnailCreatorRun();
                    this.Cursor = Cursors.Default;
                    wndChkReg.Dispose();
                    wndChkReg = null;
               }
            }
            else
            {
                // Two or more selected entries go to the background job with this check type.
                detectDualRegACFileInfo(WndChkReg.CHKTYPE.DETECT_DUAL_REG);
            }
        }

        private void DetectSameBinalyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same flow as the dual-registration check, but with the same-content lookup and a
            // dialog that also offers file deletion.
            if (2 > IACView.SelectedFileCount)
            {
                wndChkReg = new WndChkReg();
                WndChkReg.RESULT result;
                int bakTopIndex = IACView.FirstDisplayFileIndex;
                int bakCurrentIndex = IACView.CurrentFileIndex;
                
                this.Cursor = Cursors.WaitCursor;
                thumbnailCreatorStop();

                try
                {
                    if (currentACFileInfo != null)
                    {
                        currentACFileInfo.RemovePreviewInstance();
                    }

                    ACFileInfoList acFileInfoCollection = IACView.GetSelectedACFileInfoList();
                    foreach (ACFileInfo acFileInfo in acFileInfoCollection)
                    {
                        ACFileInfo otherACFileInfo = acFileInfoList.GetSameBinalyACFileInfo(acFileInfo);

                        if (otherACFileInfo != null)
                        {
                            result = getCheckRegResult(acFileInfo, otherACFileInfo,
                                                        WndChkReg.CHKTYPE.DETECT_SAME_BINALY, this);

                            // DELETE here also sends the selected file to the recycle bin through
                            // RemoveFiles.
                            if ((result == WndChkReg.RESULT.YES) || (result == WndChkReg.RESULT.DELETE))
                            {
                                bool delflag = (result == WndChkReg.RESULT.DELETE);
                                int idx = ACFileInfoBindingSource.IndexOf(acFileInfo);
                                IACView.RemoveFiles(idx, idx, delflag);
                            }
                        }
                    }

                    MessageBox.Show(this, "処理が完了しました。", AppName, 
                                       MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    ACFileIO.WriteException(ex, "");
                    MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
                }
                finally
                {
                    IACView.ResetBindingSource();
                    IACView.CurrentFileIndex = -1;
                    IACView.CurrentFileIndex = bakCurrentIndex;
                    IACView.FirstDisplayFileIndex = bakTopIndex;
                    thumbnailCreatorRun();
                    this.Cursor = Cursors.Default;
                    wndChkReg.Dispose();
                    wndChkReg = null;
                }
            }
            else
            {
                detectDualRegACFileInfo(WndChkReg.CHKTYPE.DETECT_SAME_BINALY);
            }
        }

        /// <summary>
        /// Same pattern as the bulk delete. The view is detached and the list released from binding
        /// while a worker compares each selected entry, and the UI is restored in
        /// generalWorker_DetectCompleted and generalWorker_ClickOK.
        /// </summary>
        private void detectDualRegACFileInfo(WndChkReg.CHKTYPE chkType)
        {          
            if (generalWorker != null)
            {
                MessageBox.Show(this, "現在、他の処理が実行中です。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The preview is released and cleared before the view is detached.
            if (currentACFileInfo != null)
            {
                currentACFileInfo.RemovePreviewInstance();
                currentACFileInfo = null;
            }
            thumbnailCreatorStop();
            Application.RemoveMessageFilter(this);

            if (wndNotify == null)
            {
                wndNotify = new WndNotify();
                Activated += wndMain_NoActivate;
            }
            // The notify window's title names which check is running.
            string stitle = (chkType == WndChkReg.CHKTYPE.DETECT_DUAL_REG) ? "二重登録の検出" : "同一内容ファイルの検出";
            wndNotify.startProcess(stitle, generalWorker_ClickCancel);
            wndNotify.Show();

            try
            {
                DetectWorkerParam param = new DetectWorkerParam();

                param.firstDisplyedIndex = IACView.FirstDisplayFileIndex;
                // Unlike the bulk delete, the current row itself is saved and restored.
                param.currentIndex = IACView.CurrentFileIndex;
                param.SelACFileInfoList = IACView.GetSelectedACFileInfoList();
                param.chkType = chkType;
                                
                IACView.Inactivate();
                ACFileInfoBindingSource.DataSource = null;
                
                generalWorker = new BackgroundWorker();
                generalWorker.WorkerReportsProgress = true;
                generalWorker.WorkerSupportsCancellation = true;
                generalWorker.DoWork += generalWorker_DetectACFileInfo;
                generalWorker.RunWorkerCompleted += generalWorker_DetectCompleted;
                generalWorker.ProgressChanged += generalWorker_ProgressChanged;
                generalWorker.RunWorkerAsync(param);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);

                if (generalWorker != null)
                {
                    generalWorker.Dispose();
                    generalWorker = null;
                }

                Application.AddMessageFilter(this);
                thumbnailCreatorRun();
            }
        }

        /// <summary>
        /// The comparison dialog is created and disposed inside the worker. Its questions are shown
        /// on the UI thread through getCheckRegResult, which uses the notify window as owner.
        /// </summary>
        private void generalWorker_DetectACFileInfo(object sender, DoWorkEventArgs e)
        {
            try
            {
                wndChkReg = new WndChkReg();
                BackgroundWorker worker = sender as BackgroundWorker;
                DetectWorkerParam param = (DetectWorkerParam)e.Argument;

                int percent = 0;
                for (int i = 0; i < param.SelACFileInfoList.Count; i++)
                {
                    try
                    {                        
                        ACFileInfo otherACFileInfo = null;
                        ACFileInfo acFileInfo = param.SelACFileInfoList[i];
                        // The check type picks which lookup finds the other entry.
                        if (param.chkType == WndChkReg.CHKTYPE.DETECT_DUAL_REG)
                        {
                            otherACFileInfo = acFileInfoList.GetDualRegACFileInfo(acFileInfo);
                        }
                        else
                        {
                            otherACFileInfo = acFileInfoList.GetSameBinalyACFileInfo(acFileInfo);
                        }

                        if (otherACFileInfo != null)
                        {
                            WndChkReg.RESULT result = getCheckRegResult(acFileInfo, otherACFileInfo,
                                                                        param.chkType, wndNotify);
                            // Any answer other than YES and DELETE keeps the entry.
                            if ((result == WndChkReg.RESULT.YES) || (result == WndChkReg.RESULT.DELETE))
                            {
                                if (result == WndChkReg.RESULT.DELETE)
                                {
                                    FileSystem.DeleteFile(acFileInfo.Path, UIOption.OnlyErrorDialogs,
                                                                           RecycleOption.SendToRecycleBin);
                                }
                                // Only the selected entry is dropped. With DELETE its file goes to
                                // the recycle bin first.
                                acFileInfo.Dispose();
                                acFileInfoList.Remove(acFileInfo);
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        ACFileIO.WriteException(exc, param.SelACFileInfoList[i].Path);
                        // A failing entry is logged and shown, and the loop goes on with the next
                        // one.
                        MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK);
                    }
                    // Progress counts entries. With 3 selected, the steps are 33, 66 and 100.
                    int aPercent = ((i + 1) * 100 / param.SelACFileInfoList.Count);
                    if (percent != aPercent)
                    {
                        percent = aPercent;
                        worker.ReportProgress(percent);
                        Thread.Sleep(1);
                    }
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                }

                e.Result = param;
                param.SelACFileInfoList = null;
                
                // The list is saved even after cancellation so removals already made are kept.
                ACFileIO.WriteACFileInfoList(ref acFileInfoList);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
            finally
            {
                // The finally disposes the dialog even when the job fails.
                wndChkReg.Dispose();
                wndChkReg = null;
            }
        }
        
        private void generalWorker_DetectCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                generalWorker.DoWork -= generalWorker_DetectACFileInfo;
                generalWorker.RunWorkerCompleted -= generalWorker_DetectCompleted;
                generalWorker.ProgressChanged -= generalWorker_ProgressChanged;
                generalWorker.Dispose();
                generalWorker = null;

                // The list is bound again and the view reactivated before the outcome is shown.
                ACFileInfoBindingSource.DataSource = acFileInfoList;
                IACView.Activate();

                if (e.Cancelled)
                {
                    wndNotify.endProcess("処理を中断しました。", generalWorker_ClickOK);
                }
                else
                {
                    DetectWorkerParam param = (DetectWorkerParam)e.Result;
                    // The saved row and scroll position come back only when the job was not
                    // cancelled.
                    IACView.CurrentFileIndex = param.currentIndex;
                    IACView.FirstDisplayFileIndex = param.firstDisplyedIndex;
                    wndNotify.endProcess("処理が完了しました。", generalWorker_ClickOK);
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);

                if (generalWorker != null)
                {
                    generalWorker.Dispose();
                    generalWorker = null;
                }
            }
        }
               
        private void DelRegToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Both delete items call the same methods. What happens to the file depends on
            // ResMgr.WndMainDeleteFile, not on which item was clicked.
            if (0 < IACView.SelectedFileCount)
            {
                // One selected entry is deleted at once, while two or more go to the background
                // job.
                if (2 > IACView.SelectedFileCount)
                {
                    deleteACFileInfo();
                }
                else
                {
                    deleteManyACFileInfo();
                }
            }
        }

        private void DelFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (0 < IACView.SelectedFileCount)
            {
                if (2 > IACView.SelectedFileCount)
                {
                    deleteACFileInfo();
                }
                else
                {
                    deleteManyACFileInfo();
                }
            }
        }

        /// <summary>
        /// Single-file actions are disabled for multi-selection. Extraction is enabled only for a
        /// .zip file. Exactly one delete item is enabled, chosen by the current delete mode.
        /// </summary>
        private void dgvFileInfo_ContextMenuStripNeeded(object sender, ACViewContextMenuStripNeededEventArgs e)
        {
            // With more than one entry selected, the single-file items are disabled.
            if (1 < e.SelectedFileCount)
            {
                contextMenuFileOpe.Items["OpenToolStripMenuItem"].Enabled = false;
                contextMenuFileOpe.Items["ExtrOpenToolStripMenuItem"].Enabled = false;
                contextMenuFileOpe.Items["OpenFolderToolStripMenuItem"].Enabled = false;
                contextMenuFileOpe.Items["ZipxToolStripMenuItem"].Enabled = false;
            }
            else
            {
                contextMenuFileOpe.Items["OpenToolStripMenuItem"].Enabled = true;
                contextMenuFileOpe.Items["ExtrOpenToolStripMenuItem"].Enabled = true;
                contextMenuFileOpe.Items["OpenFolderToolStripMenuItem"].Enabled = true;
                // ZIP extraction is enabled when the entry's extension is .zip in any case.
                contextMenuFileOpe.Items["ZipxToolStripMenuItem"].Enabled = (@".zip" == Path.GetExtension(e.ACFileInfo.Path).ToLower());
            }

            // With preview turned off, the preview item is disabled whatever the selection.
            if (!ResMgr.IsEnabledPreview)
            {
                contextMenuFileOpe.Items["OpenToolStripMenuItem"].Enabled = false;
            }

            if (ResMgr.WndMainDeleteFile)
            {
                contextMenuFileOpe.Items["DelRegToolStripMenuItem"].Enabled = false;
                contextMenuFileOpe.Items["DelFileToolStripMenuItem"].Enabled = true;
            }
            else
            {
                contextMenuFileOpe.Items["DelRegToolStripMenuItem"].Enabled = true;
                contextMenuFileOpe.Items["DelFileToolStripMenuItem"].Enabled = false;
            }
            // Handing the menu back through the event args lets the view show it.
            e.ContextMenuStrip = contextMenuFileOpe;
        }

        private void dgvFileInfo_FileDelete(object sender, ACViewEventArgs e)
        {
            // The grid's delete event takes the single-file path whatever the selection count.
            deleteACFileInfo();
        }

        private void dgvFileInfo_FileMouseDoubleClick(object sender, ACViewMouseEventArgs e)
        {
            try
            {
                // Only the left button triggers the configured action.
                if (MouseButtons.Left == e.Button)
                {
                    switch (ResMgr.ItemDoubleClick)
                    {
                        // Double-click action from settings: 0 maximizes the preview, 1 opens
                        // externally, 2 edits properties. Any other value does nothing.
                        case 0:
                            OpenToolStripMenuItem_Click(null, null);
                            break;
                        case 1:
                            ExtrOpenToolStripMenuItem_Click(null, null);
                            break;
                        case 2:
                            EditToolStripMenuItem_Click(null, null);
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void dgvFileInfo_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Key codes are compared as integers against the Win32 virtual-key constants.
                switch ((int)e.KeyCode)
                {
                    // A single selection is deleted synchronously. Two or more go to the
                    // background job.
                    case Win32.VK_DELETE:
                        if (0 < IACView.SelectedFileCount)
                        {
                            if (2 > IACView.SelectedFileCount)
                            {
                                deleteACFileInfo();
                            }
                            else
                            {
                                deleteManyACFileInfo();
                            }
                        }
                        break;
                    // Enter runs the same call as the preview menu item and marks the key handled
                    // only when a file is current.
                    case Win32.VK_RETURN:
                        if (currentACFileInfo != null)
                        {
                            this.Cursor = Cursors.WaitCursor;
                            currentACFileInfo.ClickEnterOnList();
                            this.Cursor = Cursors.Default;
                            e.Handled = true;
                        }
                        break;
                    case Win32.VK_A:
                        // Handled is set only when the view reports that it selected all.
                        if (e.Control && IACView.SelectAll())
                        {
                            e.Handled = true;
                        }
                        break;
                    // Ctrl+C copies the selected paths as a file drop list.
                    case Win32.VK_C:
                        if (e.Control)
                        {
                            CopyToolStripMenuItem_Click(null, null);
                            e.Handled = true;
                        }
                        break;
                    // Ctrl+D deletes the same way as the Delete key.
                    case Win32.VK_D:
                        if (e.Control && (0 < IACView.SelectedFileCount))
                        {
                            if (2 > IACView.SelectedFileCount)
                            {
                                deleteACFileInfo();
                            }
                            else
                            {
                                deleteManyACFileInfo();
                            }
                        }
                        break;
                    case Win32.VK_V:
                        if (e.Control)
                        {                            
                            // Ctrl+V takes files from the clipboard and registers them the same
                            // way as a drop.
                            StringCollection fileNames = Clipboard.GetFileDropList();
                            // GetFileDropList returns an empty collection when the clipboard holds
                            // no files, and the resulting empty array makes dropAddAcFileInfo do
                            // nothing.
                            if(fileNames != null)
                            {
                                string[] paths = new string[fileNames.Count];
                                for (int i = 0; i < fileNames.Count; i++)
                                {
                                    paths[i] = fileNames[i];
                                }
                                dropAddAcFileInfo(paths);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void WndMain_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                // Only file drops are handled. Anything else gets the None effect.
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // The drop data can come back null even when a file drop was announced, in
                    // which case a hint is shown instead.
                    string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop, false);
                    if (paths != null)
                    {
                        dropAddAcFileInfo(paths);
                        e.Effect = DragDropEffects.None;
                    }
                    else
                    {
                        MessageBox.Show(this, "実行された操作が失敗しました。" + "\n"
                                                    + "WebリンクのDropに失敗する場合はプラウザの保護モードを解除して下さい。",
                                              AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Folders and files cannot be mixed. Folders go to the background bulk registration with
        /// the manual extension list, and files are registered directly on the UI thread. Paths
        /// that do not exist as folders are treated as files.
        /// </summary>
        private void dropAddAcFileInfo(string[] fileNames)
        {
            // Each path counts as a folder or as a file. One folder with one file raises the
            // mixing error, and an empty array sets neither flag and does nothing.
            bool isExistDir = false;
            bool isExistFile = false;
            foreach (string path in fileNames)
            {
                if (Directory.Exists(path))
                {
                    isExistDir = true;
                }
                else
                {
                    isExistFile = true;
                }
            }

            if (isExistDir)
            {
                if (isExistFile)
                {
                    MessageBox.Show(this, "ファイルとフォルダを混在して指定できません。",
                                                  AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            if (isExistDir)
            {
                // Folders go to the background job, which asks for confirmation first.
                addManyACFileInfo(fileNames);
            }
            else if (isExistFile)
            {
                // Files are registered on the UI thread without a question.
                addFileInfo(fileNames);
            }
        }
        
        private void WndMain_DragEnter(object sender, DragEventArgs e)
        {
            try
            {
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    // Link is offered for file drops only, and everything else is refused.
                    e.Effect = DragDropEffects.Link;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion
        #region 監視フォルダ
        private void btnOpenWatchFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // The folder named in the text box is created if missing and then opened in a new
                // explorer window; the two handlers below do the same for their folders.
                if (!Directory.Exists(txtWatchFolder.Text))
                {
                    Directory.CreateDirectory(txtWatchFolder.Text);
                }
                System.Diagnostics.Process.Start("explorer.exe", "/n,\"" + txtWatchFolder.Text + "\"");
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion

        #region 自動登録フォルダ
        private void btnOpenAutoRegFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Directory.Exists(txtAutoRegFolder.Text))
                {
                    Directory.CreateDirectory(txtAutoRegFolder.Text);
                }
                System.Diagnostics.Process.Start("explorer.exe", "/n,\"" + txtAutoRegFolder.Text + "\"");
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion

        #region 保存フォルダ
        private void btnOpenStorageFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Directory.Exists(txtStorageFolder.Text))
                {
                    Directory.CreateDirectory(txtStorageFolder.Text);
                }
                System.Diagnostics.Process.Start("explorer.exe", "/n,\"" + txtStorageFolder.Text + "\"");
            }            
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion
        #region Web保存
        /// <summary>
        /// Starts or stops the folder watcher after confirmation. Refresh is usable only while
        /// watching.
        /// </summary>
        private void btnDown_Click(object sender, EventArgs e)
        {
            try
            {
                if (webCacheWatcher == null)
                {
                    DialogResult result =
                    MessageBox.Show(this, "監視フォルダの監視を開始します。" + "\n"
                                        + "フォルダ内に作成されたファイルは自動登録ファイルにコピーされます。" + "\n"
                                        + "よろしいですか。" + "\n"
                                        + "\n" + ResMgr.WatchTargetExtension.Replace(";", ", "),
                                        AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }
                    
                    // Starting the watcher turns the refresh button on, and stopping it turns the
                    // button off again.
                    webCacheWatcherStart();
                    btnDown.BackgroundImage = ResMgr.downImage;
                    btnRefresh.Enabled = true;
                }
                else
                {
                    webCacheWatcherStop();
                    btnDown.BackgroundImage = ResMgr.pauseImage;
                    btnRefresh.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, ResMgr.WatchFolder);
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Also called from the refresh worker with a synthesized event. Only files whose
        /// lowercased extension matches an entry of the watch list exactly are copied to the
        /// auto-registration folder, keeping their relative subfolder.
        /// </summary>
        private void webCacheWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {                
                // e.Name is relative to the watch folder and may include subfolders, such as
                // a\b.jpg.
                string ext = Path.GetExtension(e.Name);
                // An empty extension or a bare "." gives fewer than 2 characters and is ignored.
                if (2 > ext.Length)
                {
                    return;
                }
                // Example: .JPG becomes jpg for the comparison below.
                ext = ext.Substring(1).ToLower();
                foreach (string exts in watchTargetExtension)
                {
                    // Equals is an exact comparison, so the list entries must be lowercase and
                    // written without the dot to match.
                    if (exts.Equals(ext))
                    {
                        // The relative subfolder is rebuilt under the auto-registration folder, so
                        // a\b.jpg goes to a\b.jpg there.
                        string path = ResMgr.AutoRegFolder + @"\" + Path.GetDirectoryName(e.Name);
                        string targetFileName = ResMgr.AutoRegFolder + @"\" + e.Name;

                        try
                        {
                            // A file that is still being written is skipped, and a later change
                            // event for it gives it another chance.
                            if (!ACFileIO.IsDuringWrite(e.FullPath, 100, 3))
                            {                                
                                if (!Directory.Exists(path))
                                {
                                    Directory.CreateDirectory(path);
                                }

                                // Overwrite is on because one file can raise several LastWrite
                                // events, and each one copies the latest content over the earlier
                                // copy.
                                File.Copy(e.FullPath, targetFileName, true);
                            }
                            // A match ends the search even when the file was skipped as still
                            // being written.
                            break;
                        }
                        catch (PathTooLongException)
                        {
                            // A path too long for the copy is retried with the source's short name
                            // plus its original extension, in the same subfolder.
                            StringBuilder sb = new StringBuilder(Win32.MAX_PATH);
                            Win32.GetShortPathName(e.FullPath, sb, Win32.MAX_PATH);
                            string shortName = sb.ToString();

                            targetFileName = path + @"\" + Path.GetFileNameWithoutExtension(shortName) + Path.GetExtension(e.Name);

                            if (!Directory.Exists(path))
                            {
                                Directory.CreateDirectory(path);
                            }

                            // Overwrite is on here as well, for the same repeated events.
                            File.Copy(e.FullPath, targetFileName, true);
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged, with no message box, because this runs on watcher
                // or worker threads.
                ACFileIO.WriteException(ex, e.FullPath);
            }
        }
        #endregion
        #region 自動登録ボタン
        /// <summary>
        /// Starting registration asks first because every file in the folder is moved into storage.
        /// </summary>
        private void btnDown2_Click(object sender, EventArgs e)
        {
            try
            {
                // A null timer means auto-registration is off, so this click starts it after the
                // question.
                if (watchedFolderTimer == null)
                {
                    DialogResult result =
                    MessageBox.Show(this, "自動登録処理を開始します。" + "\n"
                                        + "自動登録フォルダ内に存在する全てのファイルは保存ファイルに移動され、登録処理が実行されます。" + "\n"
                                        + "よろしいですか。" + "\n"
                                        + "\n"
                                        + "実行間隔：" + ResMgr.AutoRegIntervalString + "秒",
                                        AppName, MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                    if (result == DialogResult.Cancel)
                    {
                        return;
                    }

                    // autoRegStart scans at once and then at each interval.
                    autoRegStart();
                    btnDown2.BackgroundImage = ResMgr.downImage;
                    picRight.Image = ResMgr.rightImage;
                }
                else
                {
                    autoRegStop();
                    btnDown2.BackgroundImage = ResMgr.pauseImage;
                    picRight.Image = ResMgr.pauseImage;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        private void watchedFolderTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is halted while a scan is being set up so ticks cannot pile up behind
                // a slow dialog, and it is restarted at the end. If an exception escapes before
                // Start, the timer stays stopped.
                watchedFolderTimer.Stop();
                // A scan starts only when no job is running and the folder has contents.
                if ((generalWorker == null) && ACFileIO.ExistsSubItem(ResMgr.AutoRegFolder))
                {
                    // The job runs in the background, so control comes back here and the timer
                    // restarts at once. Later ticks do nothing while generalWorker is set.
                    addACFileInfoWatchFolder();
                }
                watchedFolderTimer.Start();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion
        #region 一覧再表示
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            DialogResult result =
                MessageBox.Show(this, "監視フォルダの既存ファイルを新規作成ファイルと見なします。" + "\n"
                                    + "よろしいですか。" + "\n"
                                    + "\n" + ResMgr.WatchTargetExtension.Replace(";", ", "),
                                    AppName, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.No)
            {
                return;
            }

            // Both watch buttons stay disabled until the completion handler, so a refresh and a
            // watch toggle cannot overlap.
            btnRefresh.Enabled = false;
            btnDown.Enabled = false;

            try
            {
                if (webCacheWatcher != null)
                {
                    // Live events are paused during the refresh so the same files are not copied
                    // twice. They are re-enabled in the completion handler or in the catch below.
                    webCacheWatcher.EnableRaisingEvents = false;
                }

                // This worker is separate from generalWorker, so a registration job may run at the
                // same time.
                folderRefresher = new BackgroundWorker();
                folderRefresher.WorkerReportsProgress = false;
                folderRefresher.WorkerSupportsCancellation = false;
                folderRefresher.DoWork += watchFolderRefresh;
                folderRefresher.RunWorkerCompleted += watchFolderRefreshCompleted;
                folderRefresher.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
                btnRefresh.Enabled = true;
                btnDown.Enabled = true;

                if (webCacheWatcher != null)
                {
                    webCacheWatcher.EnableRaisingEvents = true;
                }
            }
        }

        private void watchFolderRefresh(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = sender as BackgroundWorker;

                // The existing files of the watch folder are listed, and each is passed to the
                // change handler as if it had just been written.
                List<FileInfo> targetFiles = ACFileIO.GetFiles(ResMgr.WatchFolder);

                for(int i = 0 ; i < targetFiles.Count; i++)
                {
                    FileInfo fileInfo = targetFiles[i];
                    // The name is made relative to the watch folder, the same shape a live event
                    // would carry. For example, C:\w\a\b.jpg gives \a\b.jpg.
                    FileSystemEventArgs param = new FileSystemEventArgs(WatcherChangeTypes.Changed, ResMgr.WatchFolder, 
                                                                            fileInfo.FullName.Substring(ResMgr.WatchFolder.Length));
                    // The handler runs on this worker thread and copies matching files to the
                    // auto-registration folder.
                    webCacheWatcher_Changed(sender, param);
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void watchFolderRefreshCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs on the UI thread. It frees the worker, enables the buttons again and
                // resumes watcher events if watching is still on.
                folderRefresher.Dispose();
                folderRefresher = null;
                btnRefresh.Enabled = true;
                btnDown.Enabled = true;
                if (webCacheWatcher != null)
                {
                    webCacheWatcher.EnableRaisingEvents = true;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }
        #endregion

        /// <summary>
        /// Shows a 1-based position over the total, for example "3/120", and 0 when there is no
        /// current item.
        /// </summary>
        private void ACFileInfoBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            int n = ACFileInfoBindingSource.Position + 1;
            lblCnt.Text = n.ToString() + "/" + ACFileInfoBindingSource.Count.ToString();
        }
        #endregion
        #region 削除切替ボタン
        /// <summary>
        /// Flips between removing only registrations and also recycling files. The grid is redrawn
        /// so it reflects the mode.
        /// </summary>
        private void btnDeleteType_Click(object sender, EventArgs e)
        {
            // Only the grid is redrawn; the thumbnail list is left as it is.
            if (!ResMgr.WndMainDeleteFile)
            {
                ResMgr.WndMainDeleteFile = true;
                btnDeleteType.BackgroundImage = ResMgr.dustBoxImage;
                dgvFileInfo.Refresh();

                // Whether the notice appears depends on IsCheckedChangeDeleteMode.
                if (ResMgr.IsCheckedChangeDeleteMode)
                {
                    MessageBox.Show(this, "削除モードを切り替えました。" + "\n" + "削除処理の実行により、登録は削除されファイルはごみ箱に移動されます。",
                                                    AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                ResMgr.WndMainDeleteFile = false;
                btnDeleteType.BackgroundImage = ResMgr.cancelImage;
                dgvFileInfo.Refresh();

                if (ResMgr.IsCheckedChangeDeleteMode)
                {
                    MessageBox.Show(this, "削除モードを切り替えました。" + "\n" + "削除処理の実行により、登録は削除されますがファイルには影響しません。",
                                                    AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        #endregion

        #region 表示切替ボタン
        /// <summary>
        /// Swaps which view IACView points at. The old one is deactivated before the new one is
        /// activated, with thumbnails paused during the swap.
        /// </summary>
        private void btnChangeView_Click(object sender, EventArgs e)
        {
            thumbnailCreatorStop();

            // A view state of 0 is the grid and 1 is the thumbnail list. ResMgr keeps the state
            // for the next start.
            if (ResMgr.WndMainViewStat == 0)
            {
                ResMgr.WndMainViewStat = 1;
                btnChangeView.BackgroundImage = ResMgr.listViewImage;
                IACView.Inactivate();
                // PreFilterMessage reads IACView on each message, so key redirection follows the
                // new view at once.
                IACView = lvFileInfo;
                IACView.Activate();
            }
            else
            {
                ResMgr.WndMainViewStat = 0;
                btnChangeView.BackgroundImage = ResMgr.dataGridViewImage;
                IACView.Inactivate();
                IACView = dgvFileInfo;
                IACView.Activate();
            }
            thumbnailCreatorRun();
        }
        #endregion

        /// <summary>
        /// After the splitter moves, the current row is scrolled to the top.
        /// </summary>
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            IACView.FirstDisplayFileIndex = IACView.CurrentFileIndex;
        }

        /// <summary>
        /// Creates and lays out the controls and wires the form's load, closing, drag and button
        /// events. The constructor calls it once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.btnOpenStorageFolder = new System.Windows.Forms.Button();
            this.btnOpenAutoRegFolder = new System.Windows.Forms.Button();
            this.btnOpenWatchFolder = new System.Windows.Forms.Button();
            this.txtAutoRegFolder = new System.Windows.Forms.TextBox();
            this.picRight = new System.Windows.Forms.PictureBox();
            this.txtStorageFolder = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.btnDown2 = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtWatchFolder = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.lblNoSupport = new System.Windows.Forms.Label();
            this.lblCnt = new System.Windows.Forms.Label();
            this.btnDeleteType = new System.Windows.Forms.Button();
            this.btnSetting = new System.Windows.Forms.Button();
            this.contextMenuFileOpe = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.OpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExtrOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.OpenFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.CopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.EditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.ZipxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ZipcToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ZipcPassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.DetectDualRegToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DetectSameBinalyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.DelRegToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DelFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnChangeView = new System.Windows.Forms.Button();
            this.btnFolderAdd = new System.Windows.Forms.Button();
            this.btnFileAdd = new System.Windows.Forms.Button();
            this.lblUseMemory = new System.Windows.Forms.Label();
            this.ACFileInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).BeginInit();
            this.contextMenuFileOpe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ACFileInfoBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(12, 48);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            this.splitContainer1.Panel1MinSize = 100;
            this.splitContainer1.Panel2MinSize = 100;
            this.splitContainer1.Size = new System.Drawing.Size(635, 419);
            this.splitContainer1.SplitterDistance = 211;
            this.splitContainer1.TabIndex = 6;
            this.splitContainer1.TabStop = false;
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // splitContainer2
            // 
            this.splitContainer2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer2.Panel1.Controls.Add(this.btnOpenStorageFolder);
            this.splitContainer2.Panel1.Controls.Add(this.btnOpenAutoRegFolder);
            this.splitContainer2.Panel1.Controls.Add(this.btnOpenWatchFolder);
            this.splitContainer2.Panel1.Controls.Add(this.txtAutoRegFolder);
            this.splitContainer2.Panel1.Controls.Add(this.picRight);
            this.splitContainer2.Panel1.Controls.Add(this.txtStorageFolder);
            this.splitContainer2.Panel1.Controls.Add(this.label4);
            this.splitContainer2.Panel1.Controls.Add(this.btnRefresh);
            this.splitContainer2.Panel1.Controls.Add(this.btnDown2);
            this.splitContainer2.Panel1.Controls.Add(this.btnDown);
            this.splitContainer2.Panel1.Controls.Add(this.label3);
            this.splitContainer2.Panel1.Controls.Add(this.txtWatchFolder);
            this.splitContainer2.Panel1.Controls.Add(this.label2);
            this.splitContainer2.Panel2.Controls.Add(this.previewPanel);
            this.splitContainer2.Panel2.Controls.Add(this.lblNoSupport);
            this.splitContainer2.Size = new System.Drawing.Size(211, 419);
            this.splitContainer2.SplitterDistance = 180;
            this.splitContainer2.TabIndex = 0;
            this.splitContainer2.TabStop = false;
            // 
            // btnOpenStorageFolder
            // 
            this.btnOpenStorageFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenStorageFolder.Location = new System.Drawing.Point(146, 153);
            this.btnOpenStorageFolder.Name = "btnOpenStorageFolder";
            this.btnOpenStorageFolder.Size = new System.Drawing.Size(17, 17);
            this.btnOpenStorageFolder.TabIndex = 16;
            this.btnOpenStorageFolder.UseVisualStyleBackColor = true;
            this.btnOpenStorageFolder.Click += new System.EventHandler(this.btnOpenStorageFolder_Click);
            // 
            // btnOpenAutoRegFolder
            // 
            this.btnOpenAutoRegFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenAutoRegFolder.Location = new System.Drawing.Point(144, 90);
            this.btnOpenAutoRegFolder.Name = "btnOpenAutoRegFolder";
            this.btnOpenAutoRegFolder.Size = new System.Drawing.Size(17, 17);
            this.btnOpenAutoRegFolder.TabIndex = 15;
            this.btnOpenAutoRegFolder.UseVisualStyleBackColor = true;
            this.btnOpenAutoRegFolder.Click += new System.EventHandler(this.btnOpenAutoRegFolder_Click);
            // 
            // btnOpenWatchFolder
            // 
            this.btnOpenWatchFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenWatchFolder.Location = new System.Drawing.Point(144, 27);
            this.btnOpenWatchFolder.Name = "btnOpenWatchFolder";
            this.btnOpenWatchFolder.Size = new System.Drawing.Size(17, 17);
            this.btnOpenWatchFolder.TabIndex = 14;
            this.btnOpenWatchFolder.UseVisualStyleBackColor = true;
            this.btnOpenWatchFolder.Click += new System.EventHandler(this.btnOpenWatchFolder_Click);
            // 
            // txtAutoRegFolder
            // 
            this.txtAutoRegFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAutoRegFolder.Location = new System.Drawing.Point(6, 89);
            this.txtAutoRegFolder.Name = "txtAutoRegFolder";
            this.txtAutoRegFolder.ReadOnly = true;
            this.txtAutoRegFolder.Size = new System.Drawing.Size(157, 19);
            this.txtAutoRegFolder.TabIndex = 22;
            // 
            // picRight
            // 
            this.picRight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picRight.Location = new System.Drawing.Point(167, 83);
            this.picRight.Name = "picRight";
            this.picRight.Size = new System.Drawing.Size(32, 32);
            this.picRight.TabIndex = 21;
            this.picRight.TabStop = false;
            // 
            // txtStorageFolder
            // 
            this.txtStorageFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStorageFolder.Location = new System.Drawing.Point(6, 152);
            this.txtStorageFolder.Name = "txtStorageFolder";
            this.txtStorageFolder.ReadOnly = true;
            this.txtStorageFolder.Size = new System.Drawing.Size(157, 19);
            this.txtStorageFolder.TabIndex = 20;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label4.Location = new System.Drawing.Point(3, 128);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(80, 18);
            this.label4.TabIndex = 19;
            this.label4.Text = "保存フォルダ";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnRefresh.Enabled = false;
            this.btnRefresh.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnRefresh.Location = new System.Drawing.Point(167, 19);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(32, 32);
            this.btnRefresh.TabIndex = 18;
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnDown2
            // 
            this.btnDown2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDown2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDown2.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDown2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDown2.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnDown2.Location = new System.Drawing.Point(111, 114);
            this.btnDown2.Name = "btnDown2";
            this.btnDown2.Size = new System.Drawing.Size(32, 32);
            this.btnDown2.TabIndex = 17;
            this.btnDown2.UseVisualStyleBackColor = true;
            this.btnDown2.Click += new System.EventHandler(this.btnDown2_Click);
            // 
            // btnDown
            // 
            this.btnDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDown.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnDown.Location = new System.Drawing.Point(111, 51);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(32, 32);
            this.btnDown.TabIndex = 16;
            this.btnDown.UseVisualStyleBackColor = true;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(3, 65);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 18);
            this.label3.TabIndex = 14;
            this.label3.Text = "自動登録フォルダ";
            // 
            // txtWatchFolder
            // 
            this.txtWatchFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtWatchFolder.Location = new System.Drawing.Point(6, 26);
            this.txtWatchFolder.Name = "txtWatchFolder";
            this.txtWatchFolder.ReadOnly = true;
            this.txtWatchFolder.Size = new System.Drawing.Size(157, 19);
            this.txtWatchFolder.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(3, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 18);
            this.label2.TabIndex = 11;
            this.label2.Text = "監視フォルダ";
            // 
            // previewPanel
            // 
            this.previewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewPanel.Location = new System.Drawing.Point(0, 0);
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.Size = new System.Drawing.Size(207, 231);
            this.previewPanel.TabIndex = 8;
            // 
            // lblNoSupport
            // 
            this.lblNoSupport.BackColor = System.Drawing.SystemColors.Control;
            this.lblNoSupport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNoSupport.Font = new System.Drawing.Font("メイリオ", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblNoSupport.ForeColor = System.Drawing.Color.Firebrick;
            this.lblNoSupport.Location = new System.Drawing.Point(0, 0);
            this.lblNoSupport.Name = "lblNoSupport";
            this.lblNoSupport.Size = new System.Drawing.Size(207, 231);
            this.lblNoSupport.TabIndex = 7;
            this.lblNoSupport.Text = "サポート外の拡張子です。";
            this.lblNoSupport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblCnt
            // 
            this.lblCnt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCnt.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblCnt.Location = new System.Drawing.Point(375, 20);
            this.lblCnt.Name = "lblCnt";
            this.lblCnt.Size = new System.Drawing.Size(103, 18);
            this.lblCnt.TabIndex = 9;
            this.lblCnt.Text = "000000/000000";
            this.lblCnt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnDeleteType
            // 
            this.btnDeleteType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDeleteType.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDeleteType.Location = new System.Drawing.Point(584, 6);
            this.btnDeleteType.Name = "btnDeleteType";
            this.btnDeleteType.Size = new System.Drawing.Size(32, 32);
            this.btnDeleteType.TabIndex = 12;
            this.btnDeleteType.UseVisualStyleBackColor = true;
            this.btnDeleteType.Click += new System.EventHandler(this.btnDeleteType_Click);
            // 
            // btnSetting
            // 
            this.btnSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSetting.Location = new System.Drawing.Point(615, 6);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(32, 32);
            this.btnSetting.TabIndex = 13;
            this.btnSetting.UseVisualStyleBackColor = true;
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // contextMenuFileOpe
            // 
            this.contextMenuFileOpe.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenToolStripMenuItem,
            this.ExtrOpenToolStripMenuItem,
            this.OpenFolderToolStripMenuItem,
            this.toolStripMenuItem1,
            this.CopyToolStripMenuItem,
            this.toolStripMenuItem2,
            this.EditToolStripMenuItem,
            this.toolStripMenuItem4,
            this.ZipxToolStripMenuItem,
            this.ZipcToolStripMenuItem,
            this.ZipcPassToolStripMenuItem,
            this.toolStripMenuItem3,
            this.DetectDualRegToolStripMenuItem,
            this.DetectSameBinalyToolStripMenuItem,
            this.toolStripMenuItem5,
            this.DelRegToolStripMenuItem,
            this.DelFileToolStripMenuItem});
            this.contextMenuFileOpe.Name = "contextMenuFileOpe";
            this.contextMenuFileOpe.ShowImageMargin = false;
            this.contextMenuFileOpe.Size = new System.Drawing.Size(184, 298);
            this.contextMenuFileOpe.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuFileOpe_Opening);
            this.contextMenuFileOpe.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuFileOpe_Closing);
            // 
            // OpenToolStripMenuItem
            // 
            this.OpenToolStripMenuItem.Name = "OpenToolStripMenuItem";
            this.OpenToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.OpenToolStripMenuItem.Text = "プレビュー最大化";
            this.OpenToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
            // 
            // ExtrOpenToolStripMenuItem
            // 
            this.ExtrOpenToolStripMenuItem.Name = "ExtrOpenToolStripMenuItem";
            this.ExtrOpenToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.ExtrOpenToolStripMenuItem.Text = "外部プログラムで開く";
            this.ExtrOpenToolStripMenuItem.Click += new System.EventHandler(this.ExtrOpenToolStripMenuItem_Click);
            // 
            // OpenFolderToolStripMenuItem
            // 
            this.OpenFolderToolStripMenuItem.Name = "OpenFolderToolStripMenuItem";
            this.OpenFolderToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.OpenFolderToolStripMenuItem.Text = "フォルダを開く";
            this.OpenFolderToolStripMenuItem.Click += new System.EventHandler(this.OpenFolderToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(180, 6);
            // 
            // CopyToolStripMenuItem
            // 
            this.CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
            this.CopyToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.CopyToolStripMenuItem.Text = "コピー";
            this.CopyToolStripMenuItem.Click += new System.EventHandler(this.CopyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(180, 6);
            // 
            // EditToolStripMenuItem
            // 
            this.EditToolStripMenuItem.Name = "EditToolStripMenuItem";
            this.EditToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.EditToolStripMenuItem.Text = "変更";
            this.EditToolStripMenuItem.Click += new System.EventHandler(this.EditToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(180, 6);
            // 
            // ZipxToolStripMenuItem
            // 
            this.ZipxToolStripMenuItem.Name = "ZipxToolStripMenuItem";
            this.ZipxToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.ZipxToolStripMenuItem.Text = "ZIP解凍";
            this.ZipxToolStripMenuItem.Click += new System.EventHandler(this.ZipxToolStripMenuItem_Click);
            // 
            // ZipcToolStripMenuItem
            // 
            this.ZipcToolStripMenuItem.Name = "ZipcToolStripMenuItem";
            this.ZipcToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.ZipcToolStripMenuItem.Text = "ZIP圧縮";
            this.ZipcToolStripMenuItem.Click += new System.EventHandler(this.ZipcToolStripMenuItem_Click);
            // 
            // ZipcPassToolStripMenuItem
            // 
            this.ZipcPassToolStripMenuItem.Name = "ZipcPassToolStripMenuItem";
            this.ZipcPassToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.ZipcPassToolStripMenuItem.Text = "ZIP圧縮（PassWord)";
            this.ZipcPassToolStripMenuItem.Click += new System.EventHandler(this.ZipcPassToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(180, 6);
            // 
            // DetectDualRegToolStripMenuItem
            // 
            this.DetectDualRegToolStripMenuItem.Name = "DetectDualRegToolStripMenuItem";
            this.DetectDualRegToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.DetectDualRegToolStripMenuItem.Text = "二重登録の検出";
            this.DetectDualRegToolStripMenuItem.Click += new System.EventHandler(this.DetectDualRegToolStripMenuItem_Click);
            // 
            // DetectSameBinalyToolStripMenuItem
            // 
            this.DetectSameBinalyToolStripMenuItem.Name = "DetectSameBinalyToolStripMenuItem";
            this.DetectSameBinalyToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.DetectSameBinalyToolStripMenuItem.Text = "同一内容ファイルの検出";
            this.DetectSameBinalyToolStripMenuItem.Click += new System.EventHandler(this.DetectSameBinalyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(180, 6);
            // 
            // DelRegToolStripMenuItem
            // 
            this.DelRegToolStripMenuItem.Name = "DelRegToolStripMenuItem";
            this.DelRegToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.DelRegToolStripMenuItem.Text = "登録削除";
            this.DelRegToolStripMenuItem.Click += new System.EventHandler(this.DelRegToolStripMenuItem_Click);
            // 
            // DelFileToolStripMenuItem
            // 
            this.DelFileToolStripMenuItem.Name = "DelFileToolStripMenuItem";
            this.DelFileToolStripMenuItem.Size = new System.Drawing.Size(183, 22);
            this.DelFileToolStripMenuItem.Text = "ファイル削除";
            this.DelFileToolStripMenuItem.Click += new System.EventHandler(this.DelFileToolStripMenuItem_Click);
            // 
            // btnChangeView
            // 
            this.btnChangeView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnChangeView.Location = new System.Drawing.Point(553, 6);
            this.btnChangeView.Name = "btnChangeView";
            this.btnChangeView.Size = new System.Drawing.Size(32, 32);
            this.btnChangeView.TabIndex = 14;
            this.btnChangeView.UseVisualStyleBackColor = true;
            this.btnChangeView.Click += new System.EventHandler(this.btnChangeView_Click);
            // 
            // btnFolderAdd
            // 
            this.btnFolderAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFolderAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnFolderAdd.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnFolderAdd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnFolderAdd.Location = new System.Drawing.Point(515, 6);
            this.btnFolderAdd.Name = "btnFolderAdd";
            this.btnFolderAdd.Size = new System.Drawing.Size(32, 32);
            this.btnFolderAdd.TabIndex = 16;
            this.btnFolderAdd.Text = "+";
            this.btnFolderAdd.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnFolderAdd.UseVisualStyleBackColor = true;
            this.btnFolderAdd.Click += new System.EventHandler(this.btnFolderAdd_Click);
            // 
            // btnFileAdd
            // 
            this.btnFileAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFileAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnFileAdd.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnFileAdd.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnFileAdd.Location = new System.Drawing.Point(484, 6);
            this.btnFileAdd.Name = "btnFileAdd";
            this.btnFileAdd.Size = new System.Drawing.Size(32, 32);
            this.btnFileAdd.TabIndex = 15;
            this.btnFileAdd.Text = "+";
            this.btnFileAdd.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnFileAdd.UseVisualStyleBackColor = true;
            this.btnFileAdd.Click += new System.EventHandler(this.btnFileAdd_Click);
            // 
            // lblUseMemory
            // 
            this.lblUseMemory.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUseMemory.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblUseMemory.Location = new System.Drawing.Point(225, 20);
            this.lblUseMemory.Name = "lblUseMemory";
            this.lblUseMemory.Size = new System.Drawing.Size(144, 18);
            this.lblUseMemory.TabIndex = 17;
            this.lblUseMemory.Text = " ";
            this.lblUseMemory.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ACFileInfoBindingSource
            // 
            this.ACFileInfoBindingSource.DataSource = typeof(ACFileInfo);
            this.ACFileInfoBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.ACFileInfoBindingSource_ListChanged);
            // 
            // WndMain
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(659, 479);
            this.Controls.Add(this.lblUseMemory);
            this.Controls.Add(this.btnFolderAdd);
            this.Controls.Add(this.btnFileAdd);
            this.Controls.Add(this.btnChangeView);
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.lblCnt);
            this.Controls.Add(this.btnDeleteType);
            this.Controls.Add(this.splitContainer1);
            this.Location = new System.Drawing.Point(100, 100);
            this.Name = "WndMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "AssistCollector";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.wndMain_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.WndMain_DragDrop);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WndMain_FormClosed);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.WndMain_DragEnter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.wndMain_FormClosing);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picRight)).EndInit();
            this.contextMenuFileOpe.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ACFileInfoBindingSource)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
