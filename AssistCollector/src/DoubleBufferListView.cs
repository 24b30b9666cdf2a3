/*
 * Draws a virtual ListView as a grid of fixed-size thumbnails and keeps its own selection in
 * SelectedFileIndex and currentFileIndex. OnDrawItem takes the item drawn at the left edge and
 * records from it the column count itemNumX, the first visible index and the pixel offset of the
 * top row. The hit-test helpers use those values to turn mouse positions into item indices or grid
 * cells, so they depend on a draw having happened. WndProc catches key and button messages and
 * sends clicks to LButtonDown or RButtonDown and arrow keys to keyDown, and these end in
 * applyNewFileIndex. A press on empty space starts a 100 ms timer that grows a rectangular drag
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Win32Wrappers;

namespace AssistCollector
{
    /// <summary>
    /// ダブルバッファで表示するサムネイルビュー
    /// </summary>
    public class DoubleBufferListView : System.Windows.Forms.ListView
    {
        /// <summary>現在選択されているファイルのインデックス</summary>
        private int currentFileIndex = -1;
        /// <summary>最上行に表示されているファイルのインデックス</summary>
        private int displayTopIndex = -1;
        /// <summary>最下行に表示されているファイルのインデックス</summary>
        private int displayEndIndex = -1;
        /// <summary>最上行の描画開始y座標</summary>
        private int displayTopPoint;
        /// <summary>１行に表示するファイル数（アイテム描画前も最低１つ）</summary>
        private int itemNumX = 1;

        /// <summary>マウス制御 マウスダウン座標</summary>
        private Point mouseDownPoint = new Point(-1, -1);
        /// <summary>マウス制御 現在のマウス座標</summary>
        private Point mouseNowPoint = new Point(-1, -1);
        /// <summary>マウス選択矩形</summary>
        public Rectangle MouseSelRect = new Rectangle(-1, -1, -1, -1);

        /// <summary>１つのファイル情報の横幅</summary>
        public int ItemWidth;
        /// <summary>１つのファイル情報の縦幅</summary>
        public int ItemHeight;
        /// <summary>ダブルクリック時に呼ばれるイベントの定義</summary>
        public event System.Windows.Forms.MouseEventHandler ItemDoubleClick;
        /// <summary>選択ファイル変更時に呼ばれるイベントの定義</summary>
        public event EventHandler CurrentFileChanged;
        /// <summary>右クリックの時ContextMenuStripの発生要因が終了した時に呼ばれるイベントの定義</summary>
        public event MouseEventHandler ContextMenuStripNeeded;
        /// <summary>マウス選択を制御するタイマー</summary>
        private System.Windows.Forms.Timer mouseMoveTimer = new System.Windows.Forms.Timer();
        /// <summary>マウス選択中 or 通常の選択 の判断するフラグ</summary>
        public bool IsMouseSelecting = false;

        /// <summary>選択しているファイルのインデックス</summary>
        public List<int> SelectedFileIndex = new List<int>();

        /// <summary>
        /// ダブルバッファの設定を行う
        /// </summary>
        public DoubleBufferListView()
            : base()
        {
            this.DoubleBuffered = true;
            // The drag is followed by polling the cursor position every 100 ms, not by mouse-move
            // messages, and the timer runs only from OnMouseDown2 until OnMouseUp2 stops it.
            this.mouseMoveTimer.Interval = 100;
            this.mouseMoveTimer.Tick += new EventHandler(mouseMoveTimer_Tick);
        }

        /// <summary>
        /// マウス選択中に0.1秒毎に呼ばれる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mouseMoveTimer_Tick(object sender, EventArgs e)
        {
            // When the left button is no longer held, this is treated as a release at the current
            // cursor position. That also ends a drag whose button-up never reached OnMouseUp2,
            // such as a release with Shift held, which WndProc returns on early.
            if ((Control.MouseButtons & MouseButtons.Left) != MouseButtons.Left)
            {
                Point mousePos = this.PointToClient(Cursor.Position);
                this.OnMouseUp2(new MouseEventArgs(MouseButtons.Left, 0, mousePos.X, mousePos.Y, 0));
            }
            else
            {
                if (this.IsMouseSelecting == true)
                {
                    Point mouseBackPoint = this.mouseNowPoint;
                    // The cursor becomes a grid cell (column, absolute row), and the selection is
                    // rebuilt and repainted only when that cell changes, so holding still costs
                    // nothing.
                    this.mouseNowPoint = this.getMousePosItemPt(this.PointToClient(Cursor.Position));
                    if (this.mouseNowPoint.X != mouseBackPoint.X || this.mouseNowPoint.Y != mouseBackPoint.Y)
                    {
                        this.dragSelectItem(this.mouseDownPoint, this.mouseNowPoint);
                        this.BeginUpdate();
                        this.Refresh();
                        this.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// マウスアップ時呼ばれる
        /// </summary>
        /// <param name="e"></param>
        protected void OnMouseUp2(MouseEventArgs e)
        {
            // Stopping the timer first means no later tick runs a second release for the same
            // drag.
            this.mouseMoveTimer.Stop();

            if (this.IsMouseSelecting == true)
            {
                // The final cell comes from the release point, so the selection matches where the
                // button came up even if the last tick saw an earlier cell.
                this.mouseNowPoint = getMousePosItemPt(new Point(e.X, e.Y));
                this.dragSelectItem(this.mouseDownPoint, this.mouseNowPoint);

                // The list is empty here only when the dragged rectangle covered no real item, and
                // then the current file is selected again.
                if (this.SelectedFileIndex.Count == 0)
                {
                    this.SelectedFileIndex.Add(this.currentFileIndex);
                }

                this.IsMouseSelecting = false;
            }
        }


        /// <summary>
        /// マウスダウン時呼ばれる
        /// </summary>
        /// <param name="e"></param>
        protected void OnMouseDown2(MouseEventArgs e)
        {
            // Only a press outside every item starts a drag; a press on an item was already
            // handled by LButtonDown or RButtonDown. The start is stored as a grid cell, not in
            // pixels.
            if (-1 == getMousePosItemIndex(new Point(e.X, e.Y)))
            {
                this.mouseDownPoint = getMousePosItemPt(new Point(e.X, e.Y));
                this.mouseMoveTimer.Start();
                this.IsMouseSelecting = true;
            }
        }

        /// <summary>
        /// 上記OnMouseDown2,OnMouseUp2から呼ばれる
        /// 　選択範囲を設定する
        /// </summary>
        /// <param name="downPoint"></param>
        /// <param name="nowPoint"></param>
        private void dragSelectItem(Point downPoint, Point nowPoint)
        {
            // When start and end are the same cell the selection is left as it is, so a click
            // without movement keeps what the button-down handler chose.
            if (downPoint.X != nowPoint.X || downPoint.Y != nowPoint.Y)
            {
                // Each axis steps toward the current cell, and the loops stop one past it, so both
                // ends are inclusive. Example: itemNumX 4, down (1,0), now (2,1): x runs 1,2 and y
                // runs 0,1, which selects 1, 5, 2, 6.
                int xDir = downPoint.X < nowPoint.X ? 1 : -1;
                int yDir = downPoint.Y < nowPoint.Y ? 1 : -1;

                this.SelectedFileIndex.Clear();

                for (int x = downPoint.X; x != nowPoint.X + xDir; x += xDir)
                {
                    // Columns left of the first or beyond the row width are skipped, and indices
                    // before the first or past the last item are dropped, so dragging into empty
                    // space or past the top or left edge selects only real items.
                    if (0 <= x && x < this.itemNumX)
                    {
                        for (int y = downPoint.Y; y != nowPoint.Y + yDir; y += yDir)
                        {
                            // Rows are absolute rows of the whole list, not rows relative to the
                            // top visible row, so the index is simply row * itemNumX + column.
                            int selectPoint = y * this.itemNumX + x;
                            if (0 <= selectPoint && selectPoint < this.VirtualListSize) this.SelectedFileIndex.Add(selectPoint);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ダブルクリック時呼ばれる
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            // Only a left double-click on an actual item raises ItemDoubleClick; the base handler
            // runs in every case.
            if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
            {
                int clickIndex = this.getMousePosItemIndex(new Point(e.X, e.Y));
                if (0 <= clickIndex)
                {
                    if (this.ItemDoubleClick != null)
                    {
                        this.ItemDoubleClick(this, e);
                    }
                }
            }

            base.OnMouseDoubleClick(e);
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public int CurrentFileIndex
        {
            get { return this.currentFileIndex; }
            set
            {
                int backupFileIndex = this.currentFileIndex;
                // Values above the range are clamped to the last item; a negative value or an
                // empty list sets -1 and leaves the selection list alone. Example: VirtualListSize
                // 10 and value 15 give index 9 and selection [9]. CurrentFileChanged fires only if
                // the index changed.
                if (0 != this.VirtualListSize && 0 <= value)
                {
                    int newindex = value < this.VirtualListSize ? value : this.VirtualListSize - 1;
                    this.currentFileIndex = newindex;
                    this.SelectedFileIndex.Clear();
                    this.SelectedFileIndex.Add(newindex);
                    this.EnsureVisible(newindex);
                }
                else
                {
                    this.currentFileIndex = -1;
                }

                if (backupFileIndex != this.currentFileIndex)
                {
                    if (this.CurrentFileChanged != null)
                        this.CurrentFileChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Unlike the CurrentFileIndex setter, this neither clamps nor touches SelectedFileIndex
        /// and always raises CurrentFileChanged; the callers here pass an index already checked
        /// against the list size.
        /// </summary>
        public void SetCurrentFileIndex(int index)
        {
            this.currentFileIndex = index;
            this.EnsureVisible(index);
            if (this.CurrentFileChanged != null) this.CurrentFileChanged(this, new EventArgs());
        }

        /// <summary>
        /// This value and DisplayEndIndex stay -1 until the first item is drawn at the left edge,
        /// and each such draw recomputes them.
        /// </summary>
        public int DisplayTopIndex
        {
            get { return this.displayTopIndex; }
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        public int DisplayEndIndex
        {
            get { return this.displayEndIndex; }
        }

        /// <summary>
        /// ファイルをすべて選択
        /// </summary>
        public void SelectAll()
        {
            // Every index from 0 to VirtualListSize - 1 is selected; the current file is not
            // changed.
            this.SelectedFileIndex.Clear();
            for (int i = 0; i < this.VirtualListSize; ++i)
            {
                this.SelectedFileIndex.Add(i);
            }
            this.Refresh();
        }

        /// <summary>
        /// 各アイテム描画時表示開始点を計測し再設定する
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDrawItem(DrawListViewItemEventArgs e)
        {
            // Only an item drawn at the left edge is used, which happens once per visible row, to
            // work out the grid layout again from its position.
            if (e.Bounds.X == 0)
            {
                // linecnt is the number of rows above this item, rounded up so a partly hidden top
                // row counts. The top row's y is then zero or negative. Example: ItemHeight 100,
                // Bounds.Y 250: linecnt = 349/100 = 3, displayTopPoint = -50.
                int linecnt = (e.Bounds.Y + this.ItemHeight - 1) / this.ItemHeight;
                this.displayTopPoint = e.Bounds.Y - (linecnt * this.ItemHeight);
                // Columns are how many item widths fit in the client width.
                this.itemNumX = this.ClientRectangle.Width / e.Bounds.Width;
                this.itemNumX = this.itemNumX == 0 ? 1 : this.itemNumX;//最低１つ表示する
                // The first visible index is this item's index minus linecnt full rows. Continuing
                // the example with itemNumX 4 and ItemIndex 12: 12 - 3*4 = 0.
                this.displayTopIndex = e.ItemIndex - (this.itemNumX * linecnt);

                int posY = e.Bounds.Y - (this.ItemHeight * linecnt);
                // Visible rows are those covering the client height from the top row's y, rounded
                // up. With height 300 and posY -50: (300+50+99)/100 = 4, so displayEndIndex = 0 +
                // 16 - 1 = 15, which can lie past the last item.
                int displayLineCnt = (this.ClientRectangle.Height - posY + this.ItemHeight - 1) / this.ItemHeight;
                this.displayEndIndex = this.displayTopIndex + ((this.itemNumX * displayLineCnt) - 1);
            }

            base.OnDrawItem(e);
        }

        /// <summary>
        /// プロパティ
        /// </summary>
        protected override bool DoubleBuffered
        {
            get;
            set;
        }

        /// <summary>
        /// WindowsProc[override]
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Returning without base.WndProc swallows the message. The base ListView then never
            // sees arrow keys that keyDown consumed, nor any key or button message while Shift is
            // held.
            switch (m.Msg)
            {
                case Win32Wrappers.Win32.WM_KEYDOWN:
                    if (this.keyDown(m)) return;
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) return;
                    break;
                case Win32Wrappers.Win32.WM_KEYUP:
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) return;
                    break;

                case Win32Wrappers.Win32.WM_LBUTTONDOWN:
                    this.LButtonDown(m);
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) return;
                    // LButtonDown updates the selection for a press on an item first. Then, unless
                    // Shift is held, OnMouseDown2 may start a drag. lParam carries x in its low
                    // word and y in its high word.
                    this.OnMouseDown2(new MouseEventArgs(MouseButtons.Left, 1, (int)m.LParam & 0xFFFF, ((int)m.LParam >> 16) & 0xFFFF, 0));
                    break;

                case Win32Wrappers.Win32.WM_LBUTTONUP:
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) return;
                    this.OnMouseUp2(new MouseEventArgs(MouseButtons.Left, 1, (int)m.LParam & 0xFFFF, ((int)m.LParam >> 16) & 0xFFFF, 0));
                    break;

                case Win32Wrappers.Win32.WM_RBUTTONDOWN:
                    this.RButtonDown(m);
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) return;
                    // A right press goes through the same drag start as a left one; the timer sees
                    // the left button up on its first tick and ends that selection.
                    this.OnMouseDown2(new MouseEventArgs(MouseButtons.Right, 1, (int)m.LParam & 0xFFFF, ((int)m.LParam >> 16) & 0xFFFF, 0));
                    break;

                case Win32Wrappers.Win32.WM_RBUTTONUP:
                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) return;
                    this.OnMouseUp2(new MouseEventArgs(MouseButtons.Right, 1, (int)m.LParam & 0xFFFF, ((int)m.LParam >> 16) & 0xFFFF, 0));
                    break;

                case 0x0203: // WM_LBUTTONDBLCLK
                    break;

                default: break;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Mono's ListView takes the mouse in an inner window of its own and only hands the events
        /// on, so the button messages never reach WndProc; there the same handling runs from the
        /// events.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (null == Type.GetType("Mono.Runtime")) return;
            // Client coordinates are packed into lParam the same way a button message carries
            // them, so LButtonDown and RButtonDown decode them unchanged.
            Message m = Message.Create(this.Handle, 0, IntPtr.Zero, (IntPtr)((e.Y << 16) | (e.X & 0xFFFF)));
            if (MouseButtons.Left == e.Button) this.LButtonDown(m);
            else if (MouseButtons.Right == e.Button) this.RButtonDown(m);
            else return;
            // As in WndProc, a press with Shift held does not start a drag.
            if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift) this.OnMouseDown2(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (null != Type.GetType("Mono.Runtime") && (Control.ModifierKeys & Keys.Shift) != Keys.Shift) this.OnMouseUp2(e);
        }

        /// <summary>
        /// 右クリック時呼ばれる
        /// </summary>
        /// <param name="m"></param>
        private void RButtonDown(Message m)
        {
            if (1 > this.VirtualListSize) return;
            Point p = new Point((int)m.LParam & 0xFFFF, ((int)m.LParam >> 16) & 0xFFFF);

            int posIndex = this.getMousePosItemIndex(p);
            if (0 <= posIndex)
            {
                // A right click on an item already selected keeps the multi-selection, moves that
                // index to the end of the list and makes it current. On an unselected item it
                // becomes the only selection. ContextMenuStripNeeded is raised only for clicks on
                // an item.
                if (this.SelectedFileIndex.Remove(posIndex))
                {
                    this.SelectedFileIndex.Add(posIndex);
                    this.SetCurrentFileIndex(posIndex);
                }
                else this.applyNewFileIndex(posIndex, Keys.None);

                if (this.ContextMenuStripNeeded != null)
                {
                    MouseEventArgs e = new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0);
                    this.ContextMenuStripNeeded(this, e);
                }
            }
            else
            {
                // A right click on empty space collapses the selection to the current file without
                // changing which file is current.
                this.SelectedFileIndex.Clear();
                this.SelectedFileIndex.Add(this.currentFileIndex);
                this.Refresh();
            }
        }

        /// <summary>
        /// 左クリック時呼ばれる
        /// </summary>
        /// <param name="m"></param>
        private void LButtonDown(Message m)
        {
            // With fewer than two items a left click changes nothing here.
            if (2 > this.VirtualListSize) return;
            Point p = new Point((int)m.LParam & 0xFFFF, ((int)m.LParam >> 16) & 0xFFFF);
            int posIndex = this.getMousePosItemIndex(p);
            if (0 <= posIndex)
            {
                Keys modifier = Keys.None;
                // When Shift and Control are both held, Shift wins.
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) modifier = Keys.Shift;
                else if ((Control.ModifierKeys & Keys.Control) == Keys.Control) modifier = Keys.Control;
                this.applyNewFileIndex(posIndex, modifier);
            }
            else
            {
                this.SelectedFileIndex.Clear();
                this.SelectedFileIndex.Add(this.currentFileIndex);
                this.Refresh();
            }
        }

        /// <summary>
        /// Returns a grid cell. The column comes from x alone and is not limited to itemNumX, and
        /// the row is an absolute row. Example: ItemWidth 80, ItemHeight 100, displayTopPoint -50,
        /// displayTopIndex 8, itemNumX 4, point (170,120): column 2, row 8/4 + (120+50)/100 = 3.
        /// </summary>
        private Point getMousePosItemPt(Point mousePos)
        {
            Point retPt = new Point();
            retPt.X = mousePos.X / this.ItemWidth;
            //Point端数切り捨て
            int y = (mousePos.Y - this.displayTopPoint) / this.ItemHeight;
            retPt.Y = (this.displayTopIndex / this.itemNumX) + y;

            return retPt;
        }

        /// <summary>
        /// マウス座標より現在マウスの座標にフォーカスしているファイルのインデックスを返します
        /// </summary>
        /// <param name="mousePos"></param>
        /// <returns></returns>
        private int getMousePosItemIndex(Point mousePos)
        {
            // Points right of the last column or past the last item give -1. With the same example
            // as getMousePosItemPt: 8 + 1*4 + 2 = 14.
            int posX = mousePos.X / this.ItemWidth;
            if (posX >= this.itemNumX) return -1;
            //Point端数切り捨て
            int posY = (mousePos.Y - this.displayTopPoint) / this.ItemHeight;

            int index = this.displayTopIndex + (posY * this.itemNumX) + posX;
            if (index >= this.VirtualListSize) return -1;

            return index;
        }

        /// <summary>
        /// キー入力時呼ばれる
        /// </summary>
        /// <param name="m"></param>
        private bool keyDown(Message m)
        {
            // For WM_KEYDOWN, wParam holds the virtual-key code.
            Keys keyCode = (Keys)m.WParam.ToInt32();
            // Only the arrow keys are consumed. Any other key returns false and goes on to the base
            // control.
            if (Keys.Left != keyCode && Keys.Up != keyCode && Keys.Right != keyCode && Keys.Down != keyCode) return false;
            // Arrow keys are still consumed when there are fewer than two items, so the base
            // control does not move a selection of its own.
            if (2 > this.VirtualListSize) return true;

            int newIndex = -1;
            switch (keyCode)
            {
                // Left and Right step one index and wrap across row ends; Up and Down move a whole
                // row. Targets outside the list are ignored by applyNewFileIndex.
                case Keys.Left: newIndex = this.currentFileIndex - 1; break;
                case Keys.Up: newIndex = this.currentFileIndex - this.itemNumX; break;
                case Keys.Right: newIndex = this.currentFileIndex + 1; break;
                case Keys.Down: newIndex = this.currentFileIndex + this.itemNumX; break;
            }

            Keys modifier = Keys.None;
            // Only Shift is passed on, so Control with an arrow key acts as a plain move.
            if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) modifier = Keys.Shift;
            this.applyNewFileIndex(newIndex, modifier);
            return true;
        }

        /// <summary>
        /// Applies a click or key move to the selection and makes newFileIndex current; an index
        /// outside 0..VirtualListSize-1 does nothing.
        /// </summary>
        private void applyNewFileIndex(int newFileIndex, Keys ModifierKeys)
        {
            if (0 <= newFileIndex && newFileIndex < this.VirtualListSize)
            {
                if (ModifierKeys == Keys.Shift)
                {
                    // Shift anchors the range at the selected index farthest from the current
                    // file, or the current file itself if none is farther, then selects the whole
                    // run from the anchor to the new index. Example: current 5, selection [3,4,5],
                    // new 8: the anchor is 3 and the selection becomes 3..8.
                    int firstIndex = this.CurrentFileIndex;
                    int diff = 0;
                    foreach (int index in this.SelectedFileIndex)
                    {
                        int currentDiff = Math.Abs(index - this.CurrentFileIndex);
                        if (diff < currentDiff)
                        {
                            diff = currentDiff;
                            firstIndex = index;
                        }
                    }

                    int dir = firstIndex < newFileIndex ? 1 : -1;
                    this.SelectedFileIndex.Clear();
                    for (int i = firstIndex; i != newFileIndex + dir; i += dir)
                    {
                        this.SelectedFileIndex.Add(i);
                    }
                }
                else if (ModifierKeys == Keys.Control)
                {
                    // Control toggles the index in or out of the selection; it still becomes
                    // current even when it was just removed.
                    if (this.SelectedFileIndex.Remove(newFileIndex) == false) this.SelectedFileIndex.Add(newFileIndex);
                }
                else
                {
                    this.SelectedFileIndex.Clear();
                    this.SelectedFileIndex.Add(newFileIndex);
                }

                // The repaint comes before SetCurrentFileIndex, which then scrolls the new index
                // into view and raises CurrentFileChanged.
                this.Refresh();
                this.SetCurrentFileIndex(newFileIndex);
            }
        }

    }
}
