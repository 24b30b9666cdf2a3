/*
 * Shows a list of files in a form with a preview pane and a file list. The constructor turns the
 * given paths into ACFileInfo objects and binds them through one BindingSource to two list
 * controls: a grid and a list view. Only one of them is active at a time, and all list work goes
 * through the IACView field. A change of selection drives the preview lifecycle in previewPanel. A
 * low-priority background thread creates thumbnails in batches while the view is idle; it is
 * coordinated by an auto-reset event and a volatile stop flag. Each modal action first stops that
 * thread and removes the key-forwarding message filter, then restores both. The constructor also
 * swaps the global ACFileInfo.Plugins, and FormClosed swaps it back.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Threading;
using Win32Wrappers;

//=========================================================================
// 
// ファイル閲覧動作                                     ACViewを使用
// 
//=========================================================================
namespace AssistCollector
{
    public partial class WndView : Form,ACPlugin.IACPluginMainWindow,IMessageFilter
    {
        // 転送対象のウィンドウメッセージ
        private const int WM_KEYDOWN    = 0x0100;
        private const int WM_MOUSEWHEEL = 0x020A;

        IWin32Window    owner           = null;

        // ファイル閲覧動作のタイトルバー表示情報
        public          string          AppName             = "";
        
        /// <summary>
        /// Set only when ACFileInfo.Plugins was non-null at construction. FormClosed uses a
        /// non-null value to dispose the plugin created here and reinstate this one. When it is
        /// null, the new plugin stays in place after close.
        /// </summary>
        private ACPlugin.Plugin     prevPlugin          = null;     // このWndViewを呼び出した側のPlugin情報
        /// <summary>
        /// Built once in the constructor and bound to ACFileInfoBindingSource. The thumbnail thread
        /// reads it by index, and Dispose walks it to release each file.
        /// </summary>
        private ACFileInfoList      acFileInfoList      = null;     // 表示中のファイルリスト
        /// <summary>
        /// The file whose preview is shown, or null when none is. CurrentFileChanged replaces it;
        /// opening the file externally and closing the form clear it.
        /// </summary>
        private ACFileInfo          currentACFileInfo   = null;     // 表示中のファイル情報
        /// <summary>
        /// Null whenever no worker is running. thumbnailCreatorRun starts a thread only while this
        /// is null, and thumbnailCreatorStop joins the thread and nulls it again.
        /// </summary>
        private Thread              thumbnailCreator    = null;             // サムネイル生成スレッド
        /// <summary>
        /// Auto-reset, so each Set releases one wait of the worker. thumbnailCreatorStop signals it
        /// to cut the worker's 3-second wait short.
        /// </summary>
        private EventWaitHandle     thumbnailCreateStatrEvent   = null;     // サムネイル生成開始イベント
        /// <summary>
        /// Written on the UI thread and read in the worker's loops; volatile makes each read see
        /// the latest write. It is reset to false only just before a new thread starts.
        /// </summary>
        private volatile bool       thumbnailCreatorComp = false;           // スレッド終了フラグ

        /// <summary>
        /// Captured on the UI thread in WndView_Load. The worker passes this copy to
        /// WndThumbCreator instead of reading Handle itself.
        /// </summary>
        private IntPtr              handle  = IntPtr.Zero;                  // 自ウィンドウのハンドル

        // ファイル閲覧動作の表示方法管理
        private ThumbnailListView           lvFileInfo;           // ACFileListの一覧表示（リストビュー）
        private ThumbnailDGViewWndView      dgvFileInfo;          // ACFileListの一覧表示（データグリッドビュー）
        /// <summary>
        /// Points at either dgvFileInfo or lvFileInfo; only btnChangeView_Click reassigns it.
        /// Message forwarding, the thumbnail thread, selection and the counter all use whichever
        /// control it holds.
        /// </summary>
        private IACView                     IACView;              // ACFileListの一覧表示中コントロールへのアクセスインターフェース

        
        //=========================================================================
        // ファイル閲覧画面表示
        // パラメータ string title         　　：ウィンドウタイトル
        // パラメータ string[] viewFileList    ：閲覧するファイルパスのリスト
        //=========================================================================
        public WndView(string title,string[] viewFileList)
        {
            // Must run first: the steps below use designer-created members such as
            // ACFileInfoBindingSource, splitContainer1, the buttons and lblNoSupport.
            InitializeComponent();

            // ウィンドウタイトル設定
            this.Text = title;

            //デフォルトのダイアログ表示の親ウィンドウとしてこのウィンドウを指定
            owner = this;

            // アプリケーション名取得
            AppName = Path.GetFileNameWithoutExtension(Application.ExecutablePath);

            // サムネイル生成実行イベント生成
            thumbnailCreateStatrEvent = new EventWaitHandle(false , EventResetMode.AutoReset);

            // プラグイン入れ替え
            if (null != ACFileInfo.Plugins)
            {
                // 呼び出し前に構成されているプラグインを退避
                prevPlugin=ACFileInfo.Plugins;
            }
            // 新たなプラグインを作る
            ACFileInfo.Plugins=new ACPlugin.Plugin();
            // 新たなプラグインにメインウィンドウ設定
            ACFileInfo.Plugins.SetMainWindow(this);
            
            // 与えられるリストからACFileInfoListを構成
            createAcFileList(viewFileList);

            // DataBingしてリスト構成
            ACFileInfoBindingSource.DataSource = acFileInfoList;
            // ThumbnailListViewの構成
            lvFileInfo = new ThumbnailListView(ACFileInfoBindingSource);
            // Both views share the one BindingSource, so they show the same list and position. Its
            // ListChanged event keeps lblCnt up to date.
            dgvFileInfo = new ThumbnailDGViewWndView(ACFileInfoBindingSource);
            // 初期表示コントロールを設定
            IACView = dgvFileInfo;
            // SplitContainerへ登録（コントロールの重ね合わせにすると親コントロールからもイベント発生してしまうので）
            splitContainer1.Panel2.Controls.Add(dgvFileInfo);
            // Both live in Panel2, and the Visible flags below keep only one of them shown.
            splitContainer1.Panel2.Controls.Add(lvFileInfo);
            dgvFileInfo.Dock = DockStyle.Fill;
            // ACViewイベントハンドラの設定
            // ▼右クリックメニューのイベント
            dgvFileInfo.ContextMenuStripNeeded += dgvFileInfo_ContextMenuStripNeeded;
            // ▼ファイルのダブルクリックイベント
            dgvFileInfo.FileMouseDoubleClick += dgvFileInfo_FileMouseDoubleClick;
            // ▼表示状態の変ったファイルの切り替えイベント
            dgvFileInfo.CurrentFileChanged += dgvFileInfo_CurrentFileChanged;
            // ▼キー入力発生イべント
            dgvFileInfo.KeyDown += dgvFileInfo_KeyDown;
            dgvFileInfo.Visible = true;
            // ListViewも同様に設定
            lvFileInfo.ContextMenuStripNeeded += dgvFileInfo_ContextMenuStripNeeded;
            lvFileInfo.FileMouseDoubleClick += dgvFileInfo_FileMouseDoubleClick;
            lvFileInfo.CurrentFileChanged += dgvFileInfo_CurrentFileChanged;
            lvFileInfo.KeyDown += dgvFileInfo_KeyDown;
            // Hidden to match IACView starting on the grid. WndView_Load switches to this view
            // when the saved state is 1.
            lvFileInfo.Visible = false;

            // 位置とサイズをセット
            Location = ResMgr.WndViewLocation;
            // Window state and size come from ResMgr; FormClosed writes the same four values back
            // and saves them.
            WindowState = ResMgr.WndViewWindowState;
            Width = ResMgr.WndViewSize.Width;
            Height = ResMgr.WndViewSize.Height;
            splitContainer1.SplitterDistance = ResMgr.WndViewSplitterDistance;
            // ボタン背景に画像を適用
            btnSetting.BackgroundImage = ResMgr.settingImage;
            // The button starts with the grid image because the grid is the first view;
            // btnChangeView_Click swaps the image on each toggle.
            btnChangeView.BackgroundImage = ResMgr.dataGridViewImage;
            // 非サポート表示の設定
            lblNoSupport.Visible = false;
        }

        //=========================================================================
        // ファイル閲覧画面破棄
        //=========================================================================
        public new void Dispose()
        {
            // プレビュー生成のインスタンスが存在するなら削除
            foreach(ACFileInfo p in acFileInfoList)
            {
                // acFileInfoList is assigned at the top of createAcFileList, so this loop also
                // runs after a partial build. ShowFileList calls this method after ShowDialog
                // returns. By then FormClosed has stopped the worker, so closing the event below
                // happens while nothing waits on it.
                p.Dispose(true);
            }
            // サムネイル生成開始イベントを破棄
            thumbnailCreateStatrEvent.Close();
            // 親クラスのDispose呼出
            base.Dispose();
        }
        
        //=========================================================================
        // ファイル閲覧ウィンドウの表示直後
        //=========================================================================
        private void WndView_Load(object sender , EventArgs e)
        {
            // Errors here are logged and shown, and the form stays open.
            try
            {
                // 自ウィンドウのハンドル取得
                handle = Handle;

                // 呼び出し時指定の表示コントロールをアクティベート
                IACView.Activate();
                // 表示中ファイルのインデックスを設定
                IACView.CurrentFileIndex = -1;
                // The index passes through -1 before 0, so assigning 0 is a change even when the
                // view already stood at 0. A negative index makes CurrentFileChanged clear any
                // preview.
                IACView.CurrentFileIndex = 0;

                // キー入力取得用にメッセージフィルタを設定
                Application.AddMessageFilter(this);
                // サムネイル生成
                thumbnailCreatorRun();

                // 表示コントロールの切り替え設定
                if(1 == ResMgr.WndMainViewStat)
                {
                    ResMgr.WndMainViewStat = 0;
                    // btnChangeView_Click toggles on the current value. Setting it to 0 first
                    // makes the call switch to the list view and store 1 again: the saved state 1
                    // becomes 0, then goes back to 1 with the list view active.
                    btnChangeView_Click(null , null);
                }
            }
            catch (Exception ex)
            {
                // Errors here are only logged and shown; the remaining steps of the load are
                // skipped.
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }

        //=========================================================================
        // ファイル閲覧ウィンドウの終了直後
        //=========================================================================
        private void WndView_FormClosed(object sender , FormClosedEventArgs e)
        {
            // The worker is stopped first because it reads IACView and acFileInfoList, and both
            // views are disposed further down.
            try
            {
                // サムネイル処理中ならば停止
                thumbnailCreatorStop();

                // プレビュー生成のインスタンスが存在するなら削除
                if (null != currentACFileInfo)
                {
                    // Releases the preview instance of the shown file before the reference is
                    // dropped.
                    currentACFileInfo.RemovePreviewInstance();
                    currentACFileInfo = null;
                }

                // Appでのキー入力取得用イベント取得解除
                // Applicationのイベント取得解除
                Application.RemoveMessageFilter(this);
            
                // プラグイン差し替えて使用しているならば戻す
                if (null != prevPlugin)
                {
                    // Disposes the plugin made in the constructor, then reinstates the one that
                    // was active when this window opened.
                    ACFileInfo.Plugins.Dispose();
                    ACFileInfo.Plugins = prevPlugin;
                }
                
                // ListViewの破棄
                lvFileInfo.Dispose();
                // Only the two views are disposed here; the file objects are released later in
                // Dispose.
                dgvFileInfo.Dispose();

                // WndViewの情報を退避
                ResMgr.WndViewLocation = Location;
                ResMgr.WndViewWindowState = WindowState;
                ResMgr.WndViewSize = new Size(Width, Height);
                // SaveProperties below persists these values; the constructor reads them on the
                // next open.
                ResMgr.WndViewSplitterDistance = splitContainer1.SplitterDistance;

                ResMgr.SaveProperties();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }

        //=========================================================================
        // ファイル閲覧動作呼出
        // パラメータ　string title 　　：タイトル文字列に設定するタイトル文字列
        // パラメータ　string[] pathNames：閲覧するファイルパスのリスト
        //=========================================================================
        public void ShowFileList(string title,string[] pathNames)
        {
            // Opens a nested viewer modally. While it is open, this window's worker and filter are
            // suspended. The nested constructor finds this window's plugin in ACFileInfo.Plugins,
            // keeps it in prevPlugin, and restores it when the nested window closes.
            try
            {
                // サムネイル処理中ならば停止
                thumbnailCreatorStop();

                // Appでのキー入力取得用イベント取得解除
                // Applicationのイベント取得解除
                Application.RemoveMessageFilter(this);
                // 新たなファイル閲覧画面を生成して表示
                WndView wndFileView = new WndView(title , pathNames);
                // Blocks until the nested window closes; its FormClosed has run by the time this
                // returns.
                wndFileView.ShowDialog();
                // The variable is typed WndView, so this calls the hiding Dispose above, which
                // releases the nested window's files and event.
                wndFileView.Dispose();
                // Appでのキー入力取得用でイベント取得設定しなおし
                Application.AddMessageFilter(this);
                // サムネイル生成
                thumbnailCreatorRun();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }
        
        //=========================================================================
        // ユーザーにテキスト入力を促すダイアログボックスを表示する
        // パラメータ　　string msg : 入力を促すメッセージ
        // パラメータ　　string title : 入力を促すメッセージのタイトル
        // パラメータ　　string  defaultString : テキスト ボックスに初期表示する文字列。
        // 戻り値string  ユーザーがテキスト入力ボックスに入力した文字列。
        //               キャンセルボタンが押された場合は "" が返る。
        //=========================================================================
        public string ShowInputBox(string msg, string title, string defaultString)
        {
            Point screenPoint;
            string strRet;

            // 入力ボックス位置の算出(画面中央付近から、ちょっと左上にする）
            screenPoint = PointToScreen(new Point(ClientRectangle.Width / 3, ClientRectangle.Height / 2));

            // Appでのキー入力取得用イベント取得解除
            // Applicationのイベント取得解除
            Application.RemoveMessageFilter(this);

            // 入力ボックス表示
            strRet = Microsoft.VisualBasic.Interaction.InputBox(msg, title, defaultString, screenPoint.X - 60, screenPoint.Y - 60);

            // Appでのキー入力取得用イベント取得設定しなおし
            Application.AddMessageFilter(this);

            return strRet;
        }

        //=========================================================================
        // プレビューパネルを返す
        // 戻り値Panel：プレビューウィンドウの親となっているパネル
        //=========================================================================
        public Panel PreviewPanel
        {
            // The designer panel docked in splitContainer1.Panel1; it also holds lblNoSupport.
            get {return previewPanel;}
        }

        //=========================================================================
        // 例外の内容をログファイルに出力する
        // パラメータ　 Exception ex ：ログ出力する例外
        // パラメータ　 string msg ：うまく行かなかったファイルのパス
        //=========================================================================
        public void WriteException(Exception ex,string msg)
        {
            // Passes the exception and the path through to ACFileIO unchanged.
            ACFileIO.WriteException(ex , msg);
        }

        //=========================================================================
        // 表示サイズ変更のためにプレビューウインドウを付け替える
        // パラメータ　 Control control ：付け替えるプレビュー用オブジェクト
        //=========================================================================
        public void Preview_SizeChange(Control control)
        {
            try
            {
                if (null != control)
                {
                    // Toggles the parent. A control parented by the form moves back into Panel1;
                    // any other control is removed from Panel1 and added to the form itself. In
                    // both branches BringToFront puts it above its siblings, such as previewPanel
                    // or the split container.
                    if (this.Equals(control.Parent))
                    {
                        // リストペインにプレビューウィンドウを登録
                        this.Controls.Remove(control);
                        splitContainer1.Panel1.Controls.Add(control);
                        control.BringToFront();
                    }
                    else
                    {
                        // フォームにプレビューウィンドウを登録
                        splitContainer1.Panel1.Controls.Remove(control);
                        this.Controls.Add(control);
                        control.BringToFront();
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }
        
        //=========================================================================
        // プレビューウィンドウがフォームに登録されていればリストペインへ戻す
        // パラメータ　 Control control ：再セットするプレビュー用オブジェクト
        //=========================================================================
        public void Preview_ResetSize(Control control)
        {
            // Acts only when the control sits on the form, so a call for a control already in
            // Panel1 does nothing. The control must not be null, because Parent is read directly.
            if (this.Equals(control.Parent))
            {
                Preview_SizeChange(control);
            }
        }

        // キー入力とホイール操作を表示中のビューへ転送
        public bool PreFilterMessage(ref Message m)
        {
            // Runs for messages from this thread's queue. A key-down or wheel message aimed at
            // some other window while focus is inside this form is re-posted to the active view
            // and swallowed. The re-posted copy comes back with HWnd equal to the view's handle,
            // fails the test, and passes through.
            IntPtr prcHandle = IACView.Handle;
            switch (m.Msg)
            {
                // 通常文字
                case WM_KEYDOWN:
                    // Under Mono dialogs and message boxes are managed forms too: their keys and
                    // wheel turns stay with them.
                    if (!m.HWnd.Equals(prcHandle) && ContainsFocus)
                    {
                        IACView.Select();
                        Win32.PostMessage(prcHandle, m.Msg ,m.WParam ,m.LParam);
                        return true;
                    }
                    break;
                // マウスホイール
                case WM_MOUSEWHEEL:
                    // Same redirection for the mouse wheel as for key-down above.
                    if (!m.HWnd.Equals(prcHandle) && ContainsFocus)
                    {
                        IACView.Select();
                        Win32.PostMessage(prcHandle, m.Msg ,m.WParam ,m.LParam);
                        return true;
                    }
                    break;
            }
            // All other messages, and redirected copies arriving at the view, go on to normal
            // dispatch.
            return false;
        }

        //=========================================================================
        // 与えられるリスト(viewFileList)からACFileInfoListを作成
        //=========================================================================
        private void createAcFileList(string[] viewFileList)
        {
            // Paths for which GetACFileInfo returns null are skipped, so the list can be shorter
            // than the input; order is kept. If an exception occurs, the items added so far stay.
            // A null array throws inside this try, is shown, and leaves an empty list.
            try
            {
                // ACFileInfoリスト作成
                acFileInfoList = new ACFileInfoList();
                ACFileInfo acFileInfo;
                foreach (string filePath in viewFileList)
                {
                    acFileInfo = ACFileIO.GetACFileInfo(filePath);
                    if (null != acFileInfo)
                    {
                        acFileInfoList.Add(acFileInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }
        
        // ---- サムネイル生成イベント処理群
        //=========================================================================
        // サムネイル生成処理実行
        //=========================================================================
        private void thumbnailCreatorRun()
        {
            // サムネイル生成機能が有効ならば、サムネイル生成スレッドを起動する
            if (ResMgr.IsEnabledThumbnail)
            {
                // Runs only when thumbnails are enabled in ResMgr. The view is told to begin on
                // every call, but a second thread is never started while one is recorded in
                // thumbnailCreator.
                try
                {
                    // Viewへ実行を通知
                    IACView.BeginCreateThumbnail();

                    if (null == thumbnailCreator)
                    {
                        // ▼通知物の初期化
                        thumbnailCreatorComp = false;

                        // ▼thumbnailCreatorスレッドを起動
                        thumbnailCreator = new Thread(thumbnailCreator_CreateThumbnail);
                        // The apartment state has to be set before Start; it cannot be changed
                        // once the thread is running.
                        thumbnailCreator.SetApartmentState(ApartmentState.STA);
                        thumbnailCreator.Priority = ThreadPriority.Lowest;
                        thumbnailCreator.Start();
                    }
                }
                catch(Exception ex)
                {
                    ACFileIO.WriteException(ex,"");
                    MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
                    // Dropping the reference lets a later thumbnailCreatorRun try to start the
                    // thread again.
                    if(null != thumbnailCreator)
                    {
                        thumbnailCreator = null;
                    }
                }
            }
        }

        //=========================================================================
        // サムネイル生成処理停止
        //=========================================================================
        private void thumbnailCreatorStop()
        {
            // The view is told first. The flag is then set before the event is signalled, so the
            // woken thread sees true and leaves. Join blocks the UI thread until the worker
            // returns, which happens after at most the file it is working on. With thumbnails
            // disabled no thread exists, and only EndCreateThumbnail runs.
            try
            {
                // Viewへ停止を通知
                IACView.EndCreateThumbnail();

                // ▼thumbnailCreatorイベントを強行シグナル状態にさせる
                if (null != thumbnailCreator)
                {
                    thumbnailCreatorComp = true; // 終了を通知
                    thumbnailCreateStatrEvent.Set(); // 待機中のスレッドを起こす
                    thumbnailCreator.Join();// スレッドの終了を待つ
                    thumbnailCreator = null;
                }
            }
            catch(Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }
        
        //=========================================================================
        // サムネイル生成スレッドの動作定義
        //=========================================================================
        private void thumbnailCreator_CreateThumbnail()
        {
            // The next position minus one, kept across passes; -1 means start from the first file.
            int currentIndex = -1;

            try
            {
                // Each round marks the view idle, then waits up to 3000 ms or until the event is
                // set. A pass starts only if the stop flag is still false and background
                // generation is enabled in ResMgr.
                while (true)
                {
                    // ビューをアイドル状態にする
                    IACView.IdleFlag = true;

                    // 指定秒数待つ、または生成開始イベントの発行を待つ
                    thumbnailCreateStatrEvent.WaitOne(3000);
                    // スレッド終了ならば抜ける
                    if (thumbnailCreatorComp)
                    {
                        // Returning from this method ends the thread, which lets the Join in
                        // thumbnailCreatorStop finish.
                        break;
                    }

                    // バックグラウンドでのサムネイル生成処理
                    if (ResMgr.IsEnabledThumbnailBG)
                    {
                        // Passed by ref so the next pass resumes where this one stopped.
                        createThumbnailBackGround(ref currentIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the thread, but thumbnailCreator stays non-null. Run then
                // starts nothing new until Stop joins the finished thread and clears the field.
                ACFileIO.WriteException(ex,"");
                MessageBox.Show("サムネイル表示機能が停止しました。",ex.Source , MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }

        //=========================================================================
        // バックグラウンドでサムネイルの生成を行う
        //=========================================================================
        private void createThumbnailBackGround(ref int index)
        {
            // One WndThumbCreator is created per pass and closed at the end of it. It receives the
            // window handle captured on the UI thread in WndView_Load.
            WndThumbCreator wndThumb = new WndThumbCreator(handle);

            // 一度に処理するファイル数の上限
            int stopIndex = index + 1000;
            // Each item first checks the stop flag, whether the view is still idle, and whether
            // the view reports its displayed thumbnails as done; any of these ends the pass.
            while (true)
            {
                // スレッド終了ならば抜ける
                if (thumbnailCreatorComp)
                {
                    break;
                }
                // 現在、Viewがアイドル状態でないならば抜ける
                if (!IACView.IdleFlag)
                {
                    break;
                }
                if (!IACView.DispThumbCreateComp)
                {
                    break;
                }

                // Advances before the bounds checks, so index always names the file being looked
                // at.
                index++;

                if (acFileInfoList.Count <= index)
                {
                    index = -1;
                    // Wraps around. With 5 files, index 4 becomes 5, which is reset to -1, so the
                    // next pass starts again at file 0.
                    break;
                }

                // 一定以上のファイルのサムネイルは停止
                if (index > stopIndex)
                {
                    // 上限を超えたファイルは次回に処理する
                    index--;
                    // Pass size example: starting at -1, stopIndex is 999, and positions 0 through
                    // 999 are examined. At 1000 the index steps back to 999, and the next pass,
                    // with stopIndex 1999, resumes at 1000. Positions whose thumbnails already
                    // exist count toward the 1000.
                    break;
                }

                try
                {
                    // The list is not changed after the constructor, so reading it here by index
                    // needs no lock.
                    ACFileInfo acFileInfo = acFileInfoList[index];
                    // 対象ファイルのサムネイルがなければ、生成して表示
                    if (!acFileInfo.ThumbnailExists(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight))
                    {
                        acFileInfo.CreateThumbnail(ResMgr.ThumbnailWidth,ResMgr.ThumbnailHeight);
                        // The result is handed to the thumbnail window only if creation succeeded;
                        // the in-memory copy is then cleared.
                        if (acFileInfo.ThumbnailExists(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight))
                        {
                            // サムネイル表示場面の位置設定
                            wndThumb.Location = new Point(Location.X,Location.Y);
                            // サムネイル情報を渡す
                            wndThumb.SetACFileInfo(acFileInfo);

                            // 渡したサムネイルをメモリから破棄
                            acFileInfo.ClearThumbnail();
                            // Processes pending messages on this worker thread's own queue, which
                            // is the thread that created wndThumb.
                            Application.DoEvents();
                        }

                        // メモリ使用量軽減のためにスレッドを止めて、GCが走るのを待つ
                        Thread.Sleep(100);
                    }
                }
                catch (Exception ex)
                {
                    // A failure ends only this pass, with index left on the failing file. The next
                    // pass increments past it, so that file is skipped until the list wraps
                    // around.
                    ACFileIO.WriteException(ex,"");
                    MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
                    break;
                }
            }
            // サムネイル表示場面破棄
            wndThumb.Close();
        }

        //=========================================================================
        // 設定ボタン押下
        //=========================================================================
        private void btnSetting_Click(object sender , EventArgs e)
        {
            // The worker and filter are suspended while settings are open. thumbnailCreatorRun
            // then re-reads IsEnabledThumbnail, so a changed setting takes effect at once;
            // IsEnabledThumbnailBG is read on every worker round.
            try
            {
                // サムネイル処理中ならば停止
                thumbnailCreatorStop();

                // Appでのキー入力取得用イベント取得解除
                // Applicationのイベント取得解除
                Application.RemoveMessageFilter(this);
                // 設定実行
                WndSetting wndSetting = new WndSetting();
                wndSetting.ShowDialog();
                wndSetting.Dispose();
                // Appでのキー入力取得用イベント取得設定しなおし
                Application.AddMessageFilter(this);
                // サムネイル生成
                thumbnailCreatorRun();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// A negative index closes the preview. For a different file, the counter is updated, the
        /// old preview is stopped or removed, and the new one is started. Selecting the same file
        /// again does nothing, not even a counter update.
        /// </summary>
        private void dgvFileInfo_CurrentFileChanged(object sender, ACViewEventArgs e)
        {
            try
            {
                // -1：(多重選択時に発生するので)リストフォーカスがはずれたからプレビューウィンドウは閉じる
                if (0 > e.FileIndex)
                {
                    // プレビューウインドウが参照中のストリームを閉じるまで次が開けないのでインスタンスごと作り直す
                    if (null != currentACFileInfo)
                    {
                        if (currentACFileInfo.IsSupported())
                        {
                            currentACFileInfo.RemovePreviewInstance();
                        }
                        currentACFileInfo = null;
                        lblNoSupport.Visible = false;
                    }
                }
                else
                {
                    // 前回と異なるファイルが選択されたならば、新ファイルの表示
                    if (currentACFileInfo != e.ACFileInfo)
                    {
                        // 前の選択ファイルのプレビューを中止させてから表示を変える
                        ACFileInfo backACFileInfo = currentACFileInfo;
                        // Updated before any preview work, so after an exception below
                        // currentACFileInfo still names the newly selected file.
                        currentACFileInfo = e.ACFileInfo;

                        // カウンタと全件数の更新
                        lblCnt.Text = (e.FileIndex + 1).ToString() + "/" + IACView.FileCount.ToString();

                        // プレビュー表示対象が指定されたならば新規にプレビュー表示を開始
                        Boolean rtnVal;

                        try
                        {
                            // 前の選択ファイルのプレビューを停止、またはインスタンスを破棄
                            if (null != backACFileInfo)
                            {
                                if (backACFileInfo.IsPreviewSupported())
                                {
                                    // When both files use the same plugin, the old instance is
                                    // only stopped and is reused below, because AddPreviewInstance
                                    // is skipped. With different plugins, the old instance is
                                    // removed and a new one is added.
                                    if (currentACFileInfo.IsEqualPlugin(backACFileInfo))
                                    {
                                        backACFileInfo.StopPreview();
                                    }
                                    else
                                    {
                                        backACFileInfo.RemovePreviewInstance();
                                    }
                                }
                            }

                            // 現在選択されているファイルをプレビューするためのインスタンスを作る
                            if (false == ResMgr.IsEnabledPreview)
                            {
                                // With preview disabled, any instance for the new file is removed
                                // and only the label is shown.
                                currentACFileInfo.RemovePreviewInstance();
                                lblNoSupport.Text = "プレビュー表示が無効に設定されています。";
                                lblNoSupport.Visible = true;
                                lblNoSupport.BringToFront();
                            }
                            else
                            {
                                if (currentACFileInfo.IsPreviewSupported())
                                {
                                    rtnVal = true;
                                    // 現在選択されているファイルとプレビューを行うプラグインが異なっていたらプレビューのインスタンスの再生成
                                    if (false == currentACFileInfo.IsEqualPlugin(backACFileInfo))
                                    {
                                        rtnVal = currentACFileInfo.AddPreviewInstance();
                                    }
                                    if (true == rtnVal)
                                    {
                                        // 対象ファイルが消失してしまっているか？
                                        if (false == File.Exists(currentACFileInfo.Path))
                                        {
                                            // ファイル消失
                                            lblNoSupport.Text = "ファイルが見つかりません。";
                                            lblNoSupport.Visible = true;
                                            lblNoSupport.BringToFront();
                                        }
                                        else
                                        {
                                            // ファイルが存在する場合プレビュー開始
                                            currentACFileInfo.BeginPreview();
                                            lblNoSupport.Visible = false;
                                        }
                                    }
                                    else
                                    {
                                        lblNoSupport.Text = "サポート外のファイル形式です。";
                                        lblNoSupport.Visible = true;
                                        lblNoSupport.BringToFront();
                                    }
                                }
                                else
                                {
                                    // プレビュー非対応の形式
                                    lblNoSupport.Text = "サポート外のファイル形式です。";
                                    lblNoSupport.Visible = true;
                                    lblNoSupport.BringToFront();
                                }
                            }
                        }
                        catch (ArgumentException)
                        {
                            // An ArgumentException is treated as an unsupported format and is not
                            // logged; any other exception is logged with the file path before
                            // showing the same label.
                            lblNoSupport.Text = "サポート外のファイル形式です。";
                            lblNoSupport.Visible = true;
                            lblNoSupport.BringToFront();
                        }
                        catch (Exception ex)
                        {
                            ACFileIO.WriteException(ex , currentACFileInfo.Path);
                            lblNoSupport.Text = "サポート外のファイル形式です。";
                            lblNoSupport.Visible = true;
                            lblNoSupport.BringToFront();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only errors outside the per-preview try reach here; they are logged and shown in
                // a message box.
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }

        //=========================================================================
        // ファイル一覧右クリックメニュー変更
        //=========================================================================
        private void contextMenuFileOpe_Opening(object sender, CancelEventArgs e)
        {
            // Appでのキー入力取得用イベント取得解除
            // Applicationのイベント取得解除
            Application.RemoveMessageFilter(this);
        }

        private void contextMenuFileOpe_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // Paired with Opening: the filter is off only while the menu is shown.
            Application.AddMessageFilter(this);
        }

        private void OpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // プレビュー表示させる場合
            if (ResMgr.IsEnabledPreview && null != currentACFileInfo)
            {
                // Runs only with preview enabled and a file selected; the wait cursor is shown
                // around the call.
                this.Cursor = Cursors.WaitCursor;
                
                currentACFileInfo.ClickEnterOnList();
                
                this.Cursor = Cursors.Default;
            }
        }

        private void ExtrOpenToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Process.Start on a path opens it with the program associated to its type.
                // Afterwards the preview is dropped and currentACFileInfo is cleared, so the next
                // selection change counts as a new file.
                if (null != currentACFileInfo)
                {
                    // 外部プログラムで開いた後、プレビューを破棄する
                    Process.Start(currentACFileInfo.Path);
                    currentACFileInfo.RemovePreviewInstance();
                    currentACFileInfo = null;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }

        private void CopyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Collects the paths of every file selected in the active view and puts them on
                // the clipboard as a file-drop list.
                System.Collections.Specialized.StringCollection strColl = new System.Collections.Specialized.StringCollection();
                ACFileInfoList files = IACView.GetSelectedACFileInfoList();
                foreach (ACFileInfo file in files)
                {
                    strColl.Add(file.Path);
                }
                Clipboard.SetFileDropList(strColl);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }

        private void ZipxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Every early return below still passes through finally, which restarts the
                // worker.
                thumbnailCreatorStop();

                if (null == currentACFileInfo)
                {
                    return;
                }
                // Compared in lower case, so a file named A.ZIP also passes.
                if (Path.GetExtension(currentACFileInfo.Path).ToLower() != ".zip")
                {
                    return;
                }

                // 解凍先を指定する
                FolderBrowserDialog fdlg = new FolderBrowserDialog();
                fdlg.Description = "ZIPファイルの解凍先を指定して下さい。\n（自動登録フォルダを指定すると、解凍されたファイルが登録されます）";
                fdlg.SelectedPath = ResMgr.AutoRegFolder;
                if (fdlg.ShowDialog() == DialogResult.OK)
                {
                    string unZipFolder = fdlg.SelectedPath;
                    fdlg.Dispose();
                    // ZIPにPasswordがかかっているかどうかで手順が異なる
                    if (SharpZipWrapper.Archiver.IsCrypted(currentACFileInfo.Path))
                    {
                        // A cancelled prompt returns an empty string, which is passed on as the
                        // password.
                        string pass = ShowInputBox("ZIPファイルにパスワードが設定されています。\nパスワードを入力して下さい", "パスワード入力", "");

                        this.Cursor = Cursors.WaitCursor;
                        SharpZipWrapper.Archiver.Decompress(currentACFileInfo.Path, unZipFolder, pass);
                        this.Cursor = Cursors.Default;
                    }
                    else
                    {
                        this.Cursor = Cursors.WaitCursor;
                        SharpZipWrapper.Archiver.Decompress(currentACFileInfo.Path, unZipFolder);
                        this.Cursor = Cursors.Default;
                    }
                    MessageBox.Show(this, "処理が完了しました。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    fdlg.Dispose();
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                // The error message includes the archive path; the cursor is reset because the
                // failure may happen while it shows the wait cursor.
                MessageBox.Show(this, "ZIPファイルの解凍に失敗しました。\n" + currentACFileInfo.Path, AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Cursor = Cursors.Default;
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
                thumbnailCreatorStop();

                List<string> files = new List<string>();

                // A single missing file aborts the whole operation. An empty selection returns
                // before any dialog is shown.
                ACFileInfoList zipFiles = IACView.GetSelectedACFileInfoList();
                foreach (ACFileInfo file in zipFiles)
                {
                    if (false == File.Exists(file.Path))
                    {
                        MessageBox.Show(this, "ファイルが見つかりません。\n\n" + file.Path, AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    files.Add(file.Path);
                }
                if (0 >= files.Count)
                {
                    return;
                }

                // 圧縮先を指定する
                FolderBrowserDialog fdlg = new FolderBrowserDialog();
                fdlg.Description = "ZIPファイルの格納先を指定して下さい。\n（自動登録フォルダを指定すると、圧縮されたZIPファイルが登録されます）";
                fdlg.SelectedPath = ResMgr.AutoRegFolder;
                if (fdlg.ShowDialog() != DialogResult.OK)
                {
                    fdlg.Dispose();
                    return;
                }
                // 先頭のファイル名にして保存
                string pressZip = fdlg.SelectedPath + "\\" + Path.GetFileNameWithoutExtension(files[0]) + ".zip";
                fdlg.Dispose();

                this.Cursor = Cursors.WaitCursor;
                SharpZipWrapper.Archiver.Compress(pressZip, files.ToArray());
                this.Cursor = Cursors.Default;
                MessageBox.Show(this, "処理が完了しました。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(this, "ZIPファイルの圧縮に失敗しました。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Cursor = Cursors.Default;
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
                thumbnailCreatorStop();

                List<string> files = new List<string>();

                // Same file checks as plain compression; the password is asked before the target
                // folder.
                ACFileInfoList zipFiles = IACView.GetSelectedACFileInfoList();
                foreach (ACFileInfo file in zipFiles)
                {
                    if (false == File.Exists(file.Path))
                    {
                        MessageBox.Show(this, "ファイルが見つかりません。\n\n" + file.Path, AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    files.Add(file.Path);
                }
                if (0 >= files.Count)
                {
                    return;
                }

                // パスワードを入力させる
                string password = ShowInputBox("ZIPファイルのパスワードを入力して下さい。", "パスワード入力", "");

                // パスワードを入力しない場合の考慮
                if (0 >= password.Length)
                {
                    MessageBox.Show(this, "パスワードが未入力です。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                // 圧縮先を指定する
                FolderBrowserDialog fdlg = new FolderBrowserDialog();
                fdlg.Description = "ZIPファイルの格納先を指定して下さい。\n（自動登録フォルダを指定すると、圧縮されたZIPファイルが登録されます）";
                fdlg.SelectedPath = ResMgr.AutoRegFolder;
                if (fdlg.ShowDialog() != DialogResult.OK)
                {
                    fdlg.Dispose();
                    return;
                }
                // 先頭のファイル名にして保存
                string pressZip = fdlg.SelectedPath + "\\" + Path.GetFileNameWithoutExtension(files[0]) + ".zip";
                fdlg.Dispose();

                this.Cursor = Cursors.WaitCursor;
                SharpZipWrapper.Archiver.Compress(pressZip, files.ToArray(), password);
                this.Cursor = Cursors.Default;
                MessageBox.Show(this, "処理が完了しました。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(this, "ZIPファイルの圧縮に失敗しました。", AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.Cursor = Cursors.Default;
            }
            finally
            {
                thumbnailCreatorRun();
            }
        }

        //=========================================================================
        // クリックメニューの状態表示
        //=========================================================================
        private void dgvFileInfo_ContextMenuStripNeeded(object sender, ACViewContextMenuStripNeededEventArgs e)
        {
            // With more than one file selected, the open, external-open and unzip items are
            // disabled. Otherwise the unzip item depends on the extension of e.ACFileInfo. The
            // copy and compress items are never disabled here.
            if (1 < e.SelectedFileCount)
            {
                // 単一ファイル用操作項目を非活性
                contextMenuFileOpe.Items["OpenToolStripMenuItem"].Enabled = false;
                contextMenuFileOpe.Items["ExtrOpenToolStripMenuItem"].Enabled = false;
                contextMenuFileOpe.Items["ZipxToolStripMenuItem"].Enabled = false;
            }
            else
            {
                contextMenuFileOpe.Items["OpenToolStripMenuItem"].Enabled = true;
                contextMenuFileOpe.Items["ExtrOpenToolStripMenuItem"].Enabled = true;

                // zip解凍メニューの表示状態判断（ファイル選択時）
                contextMenuFileOpe.Items["ZipxToolStripMenuItem"].Enabled = (Path.GetExtension(e.ACFileInfo.Path).ToLower() == ".zip");
            }

            // 表示するコンテキストメニューを設定
            e.ContextMenuStrip = contextMenuFileOpe;
        }

        private void dgvFileInfo_FileMouseDoubleClick(object sender, ACViewMouseEventArgs e)
        {
            try
            {
                // Only the left button acts. ItemDoubleClick 0 maximizes the preview, 1 opens the
                // file externally, and any other value does nothing.
                if (MouseButtons.Left == e.Button)
                {
                    switch (ResMgr.ItemDoubleClick)
                    {
                        case 0:     // プレビュー最大化
                            OpenToolStripMenuItem_Click(null, null);
                            break;
                        case 1:     // 外部プログラムで開く
                            ExtrOpenToolStripMenuItem_Click(null, null);
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }

        //=========================================================================
        // ファイル一覧でのキー入力操作
        //=========================================================================
        private void dgvFileInfo_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Enterキー
                if (Keys.Enter == e.KeyCode)
                {
                    // Unlike the menu item, Enter does not check IsEnabledPreview; it only needs a
                    // current file.
                    if (null != currentACFileInfo)
                    {
                        this.Cursor = Cursors.WaitCursor;

                        // プレビューを開くようなファイルなら開く
                        currentACFileInfo.ClickEnterOnList(); 

                        this.Cursor = Cursors.Default;
                        e.Handled = true;
                    }
                }
                // Ctrl + a 全選択
                else if (Keys.A == e.KeyCode)
                {
                    if (e.Control)
                    {
                        // Ctrl+A is marked handled only when the view reports that it selected
                        // everything.
                        if (IACView.SelectAll())
                        {
                            e.Handled = true;
                        }
                    }
                }
                // Ctrl + c クリップボードにコピー
                else if (Keys.C == e.KeyCode)
                {
                    if (e.Control)
                    {
                        CopyToolStripMenuItem_Click(null, null);
                        e.Handled = true;
                    }
                }
                // Escキー
                else if (Keys.Escape == e.KeyCode)
                {
                    // Closing runs WndView_FormClosed, which stops the worker and saves the window
                    // layout.
                    Close();
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex,"");
                MessageBox.Show(ex.Message , ex.Source,MessageBoxButtons.OK);
            }
        }

        private void ACFileInfoBindingSource_ListChanged(object sender, ListChangedEventArgs e)
        {
            // カウンタと全件数の更新
            int newIndex = ACFileInfoBindingSource.Position + 1;
            // Position is zero-based: position 4 of 20 shows 5/20, and an empty list with position
            // -1 shows 0/0.
            lblCnt.Text = newIndex.ToString() + "/" + ACFileInfoBindingSource.Count.ToString();
        }

        private void btnChangeView_Click(object sender, EventArgs e)
        {
            // サムネイル作成停止
            thumbnailCreatorStop();

            // 表示方法切り替え
            if (ResMgr.WndMainViewStat == 0)
            {
                ResMgr.WndMainViewStat = 1;

                // ボタン背景に画像を適用
                btnChangeView.BackgroundImage                   = ResMgr.listViewImage ;

                // 表示している対象を移動
                IACView.Inactivate();
                IACView = lvFileInfo;
                IACView.Activate();
            }
            else
            {
                ResMgr.WndMainViewStat = 0;

                // ボタン背景に画像を適用
                btnChangeView.BackgroundImage                   = ResMgr.dataGridViewImage ;

                // 表示している対象を移動
                IACView.Inactivate();
                IACView = dgvFileInfo;
                IACView.Activate();
            }

            // サムネイル作成再開
            thumbnailCreatorRun();
        }

        //=========================================================================
        // プラグインからの非同期呼出
        //=========================================================================
        IAsyncResult ACPlugin.IACPluginMainWindow.BeginInvoke(Delegate method)
        {
            // Forwards to Control.BeginInvoke, so a plugin's delegate runs later on this form's UI
            // thread.
            return this.BeginInvoke(method);
        }
    }
}
