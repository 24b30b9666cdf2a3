/*
 * Shows a file list as a virtual, owner-drawn thumbnail grid bound to a BindingSource of
 * ACFileInfo items, and builds missing thumbnails in the background. Activate hooks the list view
 * events, sizes the grid from ResMgr and shows the control; Inactivate reverses this. While
 * active, RetrieveVirtualItem serves items from an LvItemCache, and DrawItem paints each cell into
 * an offscreen bitmap. Drawing outside the cached range makes the cache reallocate. A WinForms
 * timer calls FillCache to create one thumbnail per tick and redraws the cell when it is on
 * screen. Selection and current index are kept in step with the binding source's CurrencyManager,
 * so another view can pick up the same position.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;

namespace AssistCollector
{
    public class ThumbnailListView : UserControl, IACMainView
    {
        /// <summary>
        /// Executable file name without extension, set in the constructor.
        /// </summary>
        public string AppName;
        
        /// <summary>
        /// The view starts hidden with its list view already sized to the bound list; only Activate
        /// makes it visible. wndThumbCreator is created by its field initializer before this body
        /// runs, so it can be handed to the cache here.
        /// </summary>
        public ThumbnailListView(BindingSource bindingSource)
        {
            InitializeComponent();

            AppName = System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
            Dock = DockStyle.Fill;
            lv.Visible = true;
            this.Visible = false;

            // エフェクトで使用するブラシとペンの生成
            brushTrans = new SolidBrush(Color.Transparent);
            // Alpha 100 of 255 gives a translucent blue that is laid over the thumbnail of a
            // selected item.
            brushSelItem = new SolidBrush(Color.FromArgb(100, Color.DeepSkyBlue));
            brushSelRect = new SolidBrush(Color.FromArgb(10, Color.CornflowerBlue));
            penSelRect = new Pen(Color.CornflowerBlue);

            // データの初期設定
            ACFileInfoBindingSource = bindingSource;
            // Refreshes the binding before reading List.Count, so the virtual size matches the
            // current data.
            ACFileInfoBindingSource.ResetBindings(false);
            lv.VirtualListSize = ACFileInfoBindingSource.List.Count;

            lvItemCache = new LvItemCache(bindingSource, wndThumbCreator);
        }

        #region デザイナ

        private System.ComponentModel.IContainer components;
        private DoubleBufferListView lv;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lv = new DoubleBufferListView();
            this.SuspendLayout();
            // 
            // lv
            // 
            this.lv.Activation = System.Windows.Forms.ItemActivation.TwoClick;
            this.lv.BackColor = System.Drawing.SystemColors.Control;
            this.lv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lv.Location = new System.Drawing.Point(0, 0);
            this.lv.Name = "lv";
            this.lv.OwnerDraw = true;
            this.lv.Size = new System.Drawing.Size(150, 150);
            this.lv.TabIndex = 2;
            this.lv.UseCompatibleStateImageBehavior = false;
            this.lv.VirtualMode = true;
            // 
            // ThumbnailListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lv);
            this.Name = "ThumbnailListView";
            this.ResumeLayout(false);
        }

        #endregion

        // 自分のインポートイメージリストの生成。
        // サイズ変更中は２箇所で要求されるため、２回イメージリストの再生成が行われる。
        // このため、サイズ変更中のその他の処理は制限する可能性あり
        private ImageList GetThumbnailSize(int width, int height)
        {
            // サイズが違う場合はディスポーズしてnull
            if (imageListThumbnail != null) {
                // A list of another size is disposed and rebuilt rather than resized; a list of
                // the same size is reused unchanged.
                if (imageListThumbnail.ImageSize.Width != width ||
                    imageListThumbnail.ImageSize.Height != height) {
                    imageListThumbnail.Dispose();
                    imageListThumbnail = null;
                }
            }

            if (imageListThumbnail == null) {
                imageListThumbnail = new System.Windows.Forms.ImageList();
                imageListThumbnail.ImageSize = new Size(width, height);
                imageListThumbnail.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            }
            return imageListThumbnail;
        }

        /// <summary>
        /// Inactivate runs first so the timer is gone and the list view handlers are detached
        /// before the cache and drawing resources they use are disposed.
        /// </summary>
        public void Dispose()
        {
            Inactivate();

            if (lvItemCache != null) {
                lvItemCache.Dispose();
                lvItemCache = null;
            }
            // The cache only borrowed the creator window; it is released here.
            wndThumbCreator.Dispose();

            if (imageListThumbnail != null) {
                imageListThumbnail.Dispose();
                imageListThumbnail = null;
            }

            brushTrans.Dispose();
            brushSelItem.Dispose();
            brushSelRect.Dispose();
            penSelRect.Dispose();

            base.Dispose();
        }

        // -----------------------

        // 表示先頭表示ファイルインデックスの取得／設定
        public int FirstDisplayFileIndex
        {
            get {
                // Index of the first item shown, read from the list view.
                return lv.DisplayTopIndex;
            }

            // Negative values and an empty list are ignored. Values past the end are clamped to
            // the last item, so 50 with 20 files shows index 19.
            set {
                // ファイルがなければ何もしない
                if (lv.VirtualListSize == 0 || value < 0) { return; }

                // 指定のインデックスが大きい場合は最後を表示させる
                int index = value < lv.VirtualListSize ? value : lv.VirtualListSize - 1;

                lv.EnsureVisible(index);
            }
        }

        // 現在ファイルインデックスの取得／設定
        public int CurrentFileIndex
        {
            // Current index as the list view reports it.
            get {
                return lv.CurrentFileIndex;
            }

            // The value is read back from lv after setting it, so the binding and the cache get
            // whatever index the list view accepted. -1 means there is no current file, and then
            // neither is touched.
            set {
                lv.CurrentFileIndex = value;

                // 現在ファイルインデックスをバインドに連動（これを入れないと表示モード切替時に選択位置が先頭に移動してしまう）
                // うまい解決方法が見つからないため暫定措置
                int idx = lv.CurrentFileIndex;
                if (idx != -1) {
                    ACFileInfoBindingSource.CurrencyManager.Position = idx;
                    // Allocates a one-item cache range at the new current index.
                    lvItemCache.AllocateCache(idx, idx);
                }
            }
        }

        // 選択ファイル数（表示されている個数）
        public int SelectedFileCount
        {
            // Number of selected indexes held by the list view.
            get => lv.SelectedFileIndex.Count;
        }

        // ファイル数（表示対象数）
        public int FileCount
        {
            // Number of items in the virtual list; 0 while the view is inactive.
            get => lv.VirtualListSize;
        }

        // 選択中ファイルのインデックス数値の最小の位置を返す
        public int SelectedMinFileIndex
        {
            // Linear scan of the selected indexes. With nothing selected it returns int.MaxValue,
            // which callers must treat as "none".
            get {
                int selectedMinFileIndex = int.MaxValue;
                foreach (int selectedIndex in lv.SelectedFileIndex) {
                    if (selectedMinFileIndex > selectedIndex) {
                        selectedMinFileIndex = selectedIndex;
                    }
                }
                return selectedMinFileIndex;
            }
        }

        // 選択中ファイルのインデックス数値の最大の位置を返す
        public int SelectedMaxFileIndex
        {
            // Mirror of SelectedMinFileIndex; an empty selection yields int.MinValue.
            get {
                int selectedMaxFileIndex = int.MinValue;
                foreach (int selectedIndex in lv.SelectedFileIndex) {
                    if (selectedMaxFileIndex < selectedIndex) {
                        selectedMaxFileIndex = selectedIndex;
                    }
                }
                return selectedMaxFileIndex;
            }
        }

        // サムネイル作成完了フラグの取得
        public bool DispThumbCreateComp
        {
            // True once a timer tick finds nothing left to create; set false when a drawn cell has
            // no thumbnail or when BeginCreateThumbnail runs.
            get { return dispThumbCreateComp; }
        }

        // サムネイル作成フラグの設定／取得
        public bool IdleFlag 
        { 
            // Set false by lv_DrawItem; timer_Tick does not read it and checks idleFlagInner
            // instead.
            get { return idleFlag; }
            set { idleFlag = value; }
        }


        // Viewのハンドル位置の取得
        public IntPtr Handle
        {
            // Returns the inner list view's handle, not the user control's, so messages sent
            // through this handle reach the grid.
            get { return lv.Handle; }
        }

        // -----------------------

        #region イベント処理
        // コンテキストメニューの要求
        public event DelegateACViewContextMenuStripNeeded ContextMenuStripNeeded;

        // ファイルがマウスでダブルクリックされたイベント
        public event DelegetaACViewFileMouseDoubleClick FileMouseDoubleClick;

        // 現在ファイルインデックスが変更された
        public event DelegetaACViewCurrentFileChanged CurrentFileChanged;

        // キーが押された
        public event DelegateACViewKeydown KeyDown;

        #endregion

        // -----------------------

        // UserContrilのアクティブ化
        public void Activate()
        {
            // Each handler added here is removed in Inactivate, so activating twice in a row
            // without an Inactivate in between would attach handlers twice.
            lv.ItemDoubleClick += new MouseEventHandler(lv_ItemDoubleClick);
            lv.DrawItem += new DrawListViewItemEventHandler(lv_DrawItem);
            lv.SearchForVirtualItem += new SearchForVirtualItemEventHandler(lv_SearchForVirtualItem);
            lv.ContextMenuStripNeeded += new MouseEventHandler(lv_ContextMenuStripNeeded);
            lv.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(lv_RetrieveVirtualItem);
            lv.CurrentFileChanged += new EventHandler(lv_CurrentFileChanged);
            lv.CacheVirtualItems += new CacheVirtualItemsEventHandler(lv_CacheVirtualItems);
            lv.KeyDown += new KeyEventHandler(lv_KeyDown);

            // バインディングソースのリゾルブを実行し、最新状態にする
            ResetBindingSource();

            // 横幅をサムネイルの場合の横幅に設定することで、横幅改修への対応とした
            lv.ItemWidth = ResMgr.ThumbnailWidth + 10;
            // The extra 30 pixels below the thumbnail hold the file name label drawn in
            // lv_DrawItem; the extra 10 in width leave a margin on each side.
            lv.ItemHeight = ResMgr.ThumbnailHeight + 30;
            // LVM_SETICONSPACING takes the height in the high word and the width in the low word,
            // each masked to 15 bits. For example, a 120x90 thumbnail gives ItemWidth 130 and
            // ItemHeight 120, so the packed value is (120 << 16) | 130.
            Win32Wrappers.Win32.SendMessage(lv.Handle, Win32Wrappers.Win32.CommonControlMessages.LVM_SETICONSPACING, IntPtr.Zero, (IntPtr)(((lv.ItemHeight & 0x7FFF) << 16)|(lv.ItemWidth & 0x7FFF)));


            lv.LargeImageList = GetThumbnailSize(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);

            // The size is set again after the image list and spacing are in place.
            lv.VirtualListSize = ACFileInfoBindingSource.List.Count;

            this.Visible = true;
            BringToFront();

            // Restores the position held by the binding source; the CurrentFileIndex setter also
            // writes it back and primes the cache.
            CurrentFileIndex = ACFileInfoBindingSource.IndexOf(ACFileInfoBindingSource.Current);
            // The timer is created but not started here; BeginCreateThumbnail starts it.
            timer = new Timer();
            timer.Tick += new EventHandler(timer_Tick);
        }

        // UserContrilの非アクティブ化
        public void Inactivate()
        {
            // Stopping the timer first keeps a tick from running FillCache against a view that is
            // being hidden.
            if (timer != null) {
                timer.Dispose();
                timer = null;
            }

            // A virtual size of zero makes the hidden list stop asking for items and drawing.
            lv.VirtualListSize = 0;
            this.Visible = false;

            // Removing with a new delegate instance works because delegate equality compares
            // target and method.
            lv.ItemDoubleClick -= new MouseEventHandler(lv_ItemDoubleClick);
            lv.DrawItem -= new DrawListViewItemEventHandler(lv_DrawItem);
            lv.SearchForVirtualItem -= new SearchForVirtualItemEventHandler(lv_SearchForVirtualItem);
            lv.ContextMenuStripNeeded -= new MouseEventHandler(lv_ContextMenuStripNeeded);
            lv.RetrieveVirtualItem -= new RetrieveVirtualItemEventHandler(lv_RetrieveVirtualItem);
            lv.CurrentFileChanged -= new EventHandler(lv_CurrentFileChanged);
            lv.CacheVirtualItems -= new CacheVirtualItemsEventHandler(lv_CacheVirtualItems);
            lv.KeyDown -= new KeyEventHandler(lv_KeyDown);
        }

        /// <summary>
        /// Arms the timer for a first tick after 10 ms; each tick then sets its own next interval.
        /// Nothing happens when called off the UI thread.
        /// </summary>
        public void BeginCreateThumbnail()
        {
            if (!wndThumbCreator.InvokeRequired) {
                timer.Stop();
                dispThumbCreateComp = false;
                timer.Interval = 10;
                timer.Start();
            }
        }

        /// <summary>
        /// Stops thumbnail creation and hides the progress window, again only on the UI thread.
        /// </summary>
        public void EndCreateThumbnail()
        {
            if (!wndThumbCreator.InvokeRequired) {
                timer.Stop();
                wndThumbCreator.Visible = false;
            }
        }

        public void Select()
        {
            lv.Select();
        }

        /// <summary>
        /// prevRtrvItemIndex is reset so the next retrieve request goes to the cache instead of
        /// returning the last item served. The list view is touched only from its own thread.
        /// </summary>
        public void Refresh(int startIndex, int endIndex)
        {
            prevRtrvItemIndex = -1;
            lvItemCache.RefreshItems(startIndex, endIndex);
            if (!lv.InvokeRequired) {
                // Setting the current index to its own value makes the list view reapply it after
                // the items change.
                lv.SetCurrentFileIndex(lv.CurrentFileIndex);
                lv.Invalidate();
            }

        }
        
        // バインディングソースのリゾルブを実行し、最新状態にする
        public void ResetBindingSource()
        {
            // Same sequence as the constructor, followed by dropping the cached list view items,
            // so every item is rebuilt from the new data.
            ACFileInfoBindingSource.ResetBindings(false);
            lv.VirtualListSize = ACFileInfoBindingSource.List.Count;
            prevRtrvItemIndex = -1;
            lvItemCache.ResetListViewItem();
        }

        // すべて選択
        public bool SelectAll()
        {
            lv.SelectAll();
            // True tells the caller that the action was handled here and focus may move to this
            // view.
            return true;   // 処理を行うのでフォーカスを移すためにはtrue
        }

        // 選択されているファイル情報リストを取得
        public ACFileInfoList GetSelectedACFileInfoList()
        {
            // Items come out in the order held by SelectedFileIndex, which need not be ascending.
            ACFileInfoList result = new ACFileInfoList();
            foreach (int index in lv.SelectedFileIndex) {
                result.Add(ACFileInfoBindingSource.List[index] as ACFileInfo);
            }
            return result;
        }



        // -----------------------

        #region IACMainView のメンバ

        public void RemoveFiles(int beginIndex, int endIndex, bool deleteFile)
        {
            // Replaces the selection with the given inclusive range, clipped to the list. Begin 3
            // and end 7 with 5 files selects 3 and 4; a range with begin greater than end selects
            // nothing.
            lv.SelectedFileIndex.Clear();
            for (int idx = beginIndex; idx <= endIndex; idx++)
            {
                if (0 <= idx && idx < lv.VirtualListSize)
                {
                    lv.SelectedFileIndex.Add(idx);
                }
            }

            RemoveSelectedFiles(deleteFile);
        }

        /// <summary>
        /// Uses the current selection. Files are sent to the recycle bin only when deleteFile is
        /// true and the file still exists; the thumbnail data is disposed in either case.
        /// </summary>
        public void RemoveSelectedFiles(bool deleteFile)
        {
            // ファイルを削除
            ACFileInfoList aCFileInfoList = new ACFileInfoList();
            ACFileInfo deleteFileInfo;
            foreach (int selectedIndex in lv.SelectedFileIndex) {
                deleteFileInfo = ACFileInfoBindingSource.List[selectedIndex] as ACFileInfo;
                if (deleteFile && System.IO.File.Exists(deleteFileInfo.Path)) {
                    FileSystem.DeleteFile(deleteFileInfo.Path, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                }
                // サムネイルファイルの削除
                deleteFileInfo.Dispose(true);
                // Items are gathered here and removed in a second loop, because removing one
                // during the first loop would shift the positions that later selected indexes
                // point to.
                aCFileInfoList.Add(deleteFileInfo);
            }

            // リストに登録されている情報を削除
            foreach (ACFileInfo fileInfo in aCFileInfoList) {
                ACFileInfoBindingSource.Remove(fileInfo);
            }

            // バインディングソースのリゾルブを実行し、最新状態にする
            ResetBindingSource();

            // The old indexes refer to positions that no longer exist, so the selection is
            // emptied.
            lv.SelectedFileIndex.Clear();
        }

        #endregion

        // -----------------------

        #region イベント ハンドラ

        // マウスの右ボタンクリック  
        private void lv_ContextMenuStripNeeded(object sender, MouseEventArgs e)
        {
            // Errors are logged and shown rather than passed on to the message loop.
            try {
                if (ContextMenuStripNeeded != null) {
                    // コンテキストメニュー作成イベントを通知
                    ACViewContextMenuStripNeededEventArgs args = new ACViewContextMenuStripNeededEventArgs(lv.CurrentFileIndex, ACFileInfoBindingSource, lv);
                    ContextMenuStripNeeded.Invoke(sender, args);
                    // Subscribers may leave ContextMenuStrip null to show no menu; otherwise it
                    // opens at the mouse position within lv.
                    if (args.ContextMenuStrip != null) {
                        args.ContextMenuStrip.Show(lv, e.X, e.Y);
                    }
                }
            }
            catch (Exception ex) {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        // マウスでダブルクリック
        private void lv_ItemDoubleClick(object sender, MouseEventArgs e)
        {
            // Raised only when exactly one file is selected, and reports the current index.
            if (lv.SelectedFileIndex.Count == 1 && FileMouseDoubleClick != null) {
                FileMouseDoubleClick.Invoke(sender, new ACViewMouseEventArgs(lv.CurrentFileIndex, ACFileInfoBindingSource, e));
            }

        }

        // 表示ファイル番号が変更された
        private void lv_CurrentFileChanged(object sender, EventArgs e)
        {
            // 現在ファイルインデックスをバインドに連動（これを入れないと表示モード切替時に選択位置が先頭に移動してしまう）
            // うまい解決方法が見つからないため暫定措置
            ACFileInfoBindingSource.CurrencyManager.Position = lv.CurrentFileIndex;

            // The CurrencyManager position above is updated whether or not anyone subscribes.
            if (CurrentFileChanged != null) {
                ACViewEventArgs args = new ACViewEventArgs(lv.CurrentFileIndex, ACFileInfoBindingSource);
                CurrentFileChanged.Invoke(sender, args);
            }
        }

        // キーダウン
        // 同じキーが短時間に連続して押された場合は無視し、二重のキー処理を防ぐ
        private DateTime prevKeyDownTime = new DateTime();
        /// <summary>
        /// Together with prevKeyDownTime, marks the last key passed on.
        /// </summary>
        private int prevKeyDownValue = 0;
        private void lv_KeyDown(object sender, KeyEventArgs e)
        {
            DateTime dtn = DateTime.Now;
            // DateTime ticks are 100 ns, so 1,000,000 ticks is 0.1 s. The same key again within
            // that time is marked handled and not forwarded; a different key always goes through.
            if (prevKeyDownValue == e.KeyValue && dtn.Ticks < prevKeyDownTime.Ticks + 1000000) {
                e.Handled = true;
                return;
            }
            prevKeyDownValue = e.KeyValue;
            prevKeyDownTime = dtn;

            // The event is raised with this control, not lv, as sender.
            if (KeyDown != null) { KeyDown.Invoke(this, e); }
        }


        // ## 描画イベント
        private void lv_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            try {
                // 選択されているか
                if (0 <= lv.SelectedFileIndex.IndexOf(e.ItemIndex)) {
                    // 選択状態を設定
                    // Under Mono the state is set only when it changes: setting it redraws the
                    // item, which would draw again without end, and deselecting an item that is
                    // not selected throws.
                    if (!e.Item.Selected) e.Item.Selected = true;
                }
                else if (e.Item.Selected) {
                    // Keeps the item's own Selected flag in step with lv.SelectedFileIndex, which
                    // is the selection the rest of the class reads.
                    e.Item.Selected = false;
                }

                // 表示サムネイルキャッシュの確認
                if (lv.DisplayEndIndex > lvItemCache.DisplayEndIndex || lv.DisplayTopIndex < lvItemCache.DisplayTopIndex) {
                    // Drawing outside the cached range stops the idle work. With idleFlagInner
                    // false, the next tick only sets it back to true and hides the creator window,
                    // so thumbnail creation restarts one tick later.
                    idleFlagInner = false;
                    // Reallocating the cache to the visible range means the items just scrolled
                    // into view get cached.
                    idleFlag = false;           // アイドル処理を止める
                    lvItemCache.AllocateCache(lv.DisplayTopIndex, lv.DisplayEndIndex);
                }

                // 描画イメージの作成
                ACFileInfo fi = ACFileInfoBindingSource.List[e.ItemIndex] as ACFileInfo;
                // Each cell is drawn into an offscreen bitmap of the item bounds and then copied
                // onto the screen in one call.
                Image img = new Bitmap(e.Bounds.Width, e.Bounds.Height, e.Graphics);
                Graphics g = Graphics.FromImage(img);

                // イメージを透明で指定
                g.FillRectangle(brushTrans, 0, 0, img.Width, img.Height);

                // Stays null when there is no thumbnail yet; then only the file name is drawn.
                Bitmap iconBmp = null;

                // サムネイルイメージの取得
                if (ResMgr.IsEnabledThumbnail) {
                    // サムネイルイメージの取得が成功しているかリストタグに情報があるか
                    // タグにnullが設定されていない場合（つまりＯＫな場合）は再作成を試みない。
                    // 広域ディレクトリで重要なサムネイル作成ラグ対策である
                    if (e.Item.Tag != null || fi.ThumbnailExists(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight, false)) {
                        // Reached when the item is tagged or a thumbnail already exists for the
                        // current size.
                        iconBmp = fi.GetThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                    }

                    if (iconBmp == null) {
                        // A missing thumbnail tells timer_Tick that creation work remains.
                        dispThumbCreateComp = false;
                    }
                }
                else {
                    // With thumbnails off, the file's icon is drawn at thumbnail size.
                    iconBmp = ACFileIO.GetIconBitmap(fi.Path, ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                }

                // サムネイルの描画
                if (iconBmp != null) {
                    // センタリングとサムネイル位置の確定
                    Rectangle destRect = new Rectangle((img.Width - iconBmp.Width) / 2, 0, iconBmp.Width, iconBmp.Height);
                    // Centered horizontally, top aligned. A 120 pixel wide thumbnail in a 130
                    // pixel cell starts at x = 5.
                    g.DrawImage(iconBmp, destRect);

                    // 選択されている場合サムネイルを強調
                    if (e.Item.Selected) {
                        g.FillRectangle(brushSelItem, destRect);
                    }

                    // Only the icon from ACFileIO.GetIconBitmap is disposed here; the bitmap from
                    // GetThumbnail is not.
                    if (!ResMgr.IsEnabledThumbnail) {
                        // サムネイルを無効にしている場合は、取得したアイコンを消去する
                        iconBmp.Dispose();
                    }
                }

                // ファイル名の描画
                Rectangle txtRect = new Rectangle((img.Width - ResMgr.ThumbnailWidth) / 2, 0, ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                StringFormat sf = new StringFormat();
                sf.Alignment= StringAlignment.Center;

                // 選択時の描画モード
                if (e.Item.Selected) {
                    // The label area runs from the bottom of the thumbnail area to the bottom of
                    // the cell, which is 30 pixels with the height set in Activate. The full name
                    // may wrap there.
                    Rectangle rct = new Rectangle(0, txtRect.Height, img.Width, img.Height - txtRect.Height);
                    SizeF sfTxt = g.MeasureString(e.Item.Text, e.Item.Font, rct.Width, sf);
                    // The blue backing is sized to the measured text and capped at the label
                    // area's height, so it hugs the name instead of filling the row.
                    g.FillRectangle(Brushes.DodgerBlue, rct.X + (rct.Width - sfTxt.Width) / 2, rct.Y, sfTxt.Width, ((sfTxt.Height > rct.Height) ? rct.Height : sfTxt.Height));
                    g.DrawString(e.Item.Text, e.Item.Font, Brushes.White, rct, sf);
                }

                // 未選択時の描画モード
                else {
                    // ファイル名は１行のみ描画、溢れは省略
                    sf.LineAlignment = StringAlignment.Center;
                    sf.Trimming = StringTrimming.EllipsisCharacter;

                    // Unselected names get a single row one font height tall; the ellipsis shows
                    // that text was cut.
                    Rectangle rct = new Rectangle(0, txtRect.Height, img.Width, e.Item.Font.Height);
                    g.DrawString(e.Item.Text, e.Item.Font, Brushes.Black, rct, sf);
                }

                sf.Dispose();
                g.Dispose();
                e.Graphics.DrawImage(img, e.Bounds.X, e.Bounds.Y, img.Width, img.Height);
                img.Dispose();
                // The default drawing is turned off so only the composed bitmap shows.
                e.DrawDefault = false;
            }
            catch (Exception ex) {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        // ## アイドル中サムネイル作成処理
        private void timer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped while a tick works and restarted in finally, so ticks never
            // overlap during FillCache and the timer keeps running after an exception.
            try {
                timer.Stop();
                // The default wait is 1 s; it drops to 10 ms only while FillCache keeps producing
                // thumbnails.
                timer.Interval = 1000;

                // 表示中の画像ファイルが変更されていないかのチェック
                if (idleFlagInner) {
                    if (!dispThumbCreateComp) {
                        // The progress window is placed at the location of the control three
                        // parents up.
                        wndThumbCreator.Location = new Point(this.Parent.Parent.Parent.Location.X, this.Parent.Parent.Parent.Location.Y);

                        // A value of zero or more is the index of a thumbnail just created; a
                        // negative value means the cache has nothing left to create.
                        int updateDisplay = lvItemCache.FillCache();
                        if (0 <= updateDisplay) {
                            // 表示対象のサムネイルが作成された時は対象項目の再登録
                            if (updateDisplay >= lv.DisplayTopIndex && updateDisplay <= lv.DisplayEndIndex) {
                                // Only an item on screen is redrawn, after the virtual size is
                                // refreshed from the list.
                                lv.VirtualListSize = ACFileInfoBindingSource.List.Count;
                                lv.RedrawItems(updateDisplay, updateDisplay, true);
                            }
                            timer.Interval = 10;
                        }
                        else {
                            // Nothing is left, so the window is hidden and the completed flag
                            // stops further FillCache calls until a draw or BeginCreateThumbnail
                            // clears it.
                            wndThumbCreator.Visible = false;
                            dispThumbCreateComp = true;
                        }
                    }
                }
                else {
                    // Set after lv_DrawItem cleared it. This tick does no work, so creation
                    // resumes on the next tick.
                    idleFlagInner = true;
                    wndThumbCreator.Visible = false;
                }
            }
            catch (Exception ex) {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            } finally {
                timer.Start();
            }
        }

        // ## アイテムの取得
        static ListViewItem prevRtrvItem = null;
        /// <summary>
        /// Static, so all instances share this one-item memo. It lets repeated requests for the
        /// same index skip the cache, but only when the remembered item has a Tag.
        /// </summary>
        static int prevRtrvItemIndex = -1;
        private void lv_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e)
        {
            try {
                // キャッシュがあればそれを利用。ない場合はキャッシュの再設定処理を実行
                // つづけて同じItemが問い合わせられたときに高速化処理を行う
                if (e.ItemIndex == prevRtrvItemIndex && prevRtrvItem.Tag != null) {
                    // Returns the same ListViewItem instance as the previous request.
                    e.Item = prevRtrvItem;
                }
                else {
                    e.Item = lvItemCache.GetListViewItem(e.ItemIndex);
                    prevRtrvItemIndex = e.ItemIndex;
                    prevRtrvItem = e.Item;
                }
            }
            catch (Exception ex) {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        // ##表示内容のキャッシュが必要か
        private void lv_CacheVirtualItems(object sender, CacheVirtualItemsEventArgs e)
        {
        }

        // ##先頭文字一致検索
        private void lv_SearchForVirtualItem(object sender, SearchForVirtualItemEventArgs e)
        {
            // The found index also becomes the current file, which moves the binding position as
            // well.
            e.Index = lvItemCache.FindItemWithText(e.StartIndex, e.Text);
            this.CurrentFileIndex = e.Index;
        }

        #endregion

        // -----------------------
        #region メンバ変数定義

        // サムネイル用イメージリスト
        private ImageList imageListThumbnail;

        // リストビューのアイテムデータのキャッシュ
        private LvItemCache lvItemCache;

        // バインディングソース
        protected BindingSource ACFileInfoBindingSource;

        // 検索ウィンドウのサムネイル作成で時間のかかるアプリの起動時の一時表示コントローラー
        private WndThumbCreator wndThumbCreator = new WndThumbCreator();    // サムネイル作成開始メッセージ＆作成中の一時表示ウィンドウ作成


        // 連続処理みなし判定用変数
        private bool dispThumbCreateComp = true;
        /// <summary>
        /// Starts true, so the first tick can do creation work without a prior wait.
        /// </summary>
        private bool idleFlag = true;
        /// <summary>
        /// Read and reset only by timer_Tick and lv_DrawItem; false means the next tick skips
        /// creation.
        /// </summary>
        private bool idleFlagInner = true;
        /// <summary>
        /// Null while the view is inactive; created in Activate and disposed in Inactivate.
        /// </summary>
        private Timer timer;

        // エフェクト＆選択アイテム表示用のブラシとペン
        private Brush brushTrans;
        /// <summary>
        /// Translucent overlay for selected thumbnails.
        /// </summary>
        private Brush brushSelItem;
        /// <summary>
        /// Created and disposed here along with penSelRect, but not used in drawing in this class.
        /// </summary>
        private Brush brushSelRect;
        private Pen penSelRect;

        #endregion
    }
}
