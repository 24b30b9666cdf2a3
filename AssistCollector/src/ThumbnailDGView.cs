/*
 * Shows files in a double-buffered grid bound to a BindingSource, fills a thumbnail column lazily,
 * and relays grid events (context menu, current-row change, key presses) through its own events.
 * When a row is painted with an empty thumbnail cell, dgv_RowPrePaint fills it from the file's
 * cached thumbnail or, with thumbnails off, from an icon; rows leaving the screen have their
 * images released. A timer created in Activate drives creation: BeginCreateThumbnail clears
 * dispThumbCreateComp and starts it, and each tick creates at most one missing thumbnail among
 * displayed rows. Scrolling clears the idle flags so the next tick skips work. Activate must
 * precede BeginCreateThumbnail and EndCreateThumbnail, since both use its timer.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ACPlugin;
using Microsoft.VisualBasic.FileIO;

namespace AssistCollector
{
    public class ThumbnailDGView : UserControl, IACView, IDisposable
    {
        private IContainer components;
        protected DoubleBufferDataGridView dgv;
        protected BindingSource ACFileInfoBindingSource;
        /// <summary>
        /// Set true by a tick that finds no empty thumbnail cell on screen; cleared by
        /// BeginCreateThumbnail or by painting a row whose thumbnail is not yet created. Ticks do
        /// work only while it is false.
        /// </summary>
        private Boolean dispThumbCreateComp = true;
        /// <summary>
        /// Public idle flag; this class only sets it false, when a row scrolls into view, and
        /// callers reset it through the setter.
        /// </summary>
        private Boolean idleFlag = true;
        /// <summary>
        /// Cleared when a row scrolls into view; a tick that sees it false only resets it, so
        /// creation waits for one full tick with no scrolling.
        /// </summary>
        private Boolean idleFlagInner = true;
        private WndThumbCreator wndThumbCreator = new WndThumbCreator();
        private Timer timer;
        /// <summary>
        /// Column whose header carries the sort glyph, or -1 before the first sort.
        /// </summary>
        private Int32 sortedColmnIdx = -1;

        /// <summary>
        /// The control starts hidden; Activate shows it.
        /// </summary>
        public ThumbnailDGView(BindingSource bindingSource)
        {
            InitializeComponent();
            this.dgv.Visible = true;
            this.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgv = new AssistCollector.DoubleBufferDataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv
            // 
            this.dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv.Location = new System.Drawing.Point(0, 0);
            this.dgv.Name = "dgv";
            this.dgv.RowTemplate.Height = 21;
            this.dgv.Size = new System.Drawing.Size(150, 150);
            this.dgv.TabIndex = 0;
            // 
            // ThumbnailDGView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgv);
            this.Name = "ThumbnailDGView";
            ((System.ComponentModel.ISupportInitialize)(this.dgv)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        #region IDisposable メンバ

        /// <summary>
        /// Stops and disposes the timer through Inactivate and disposes the creator window before
        /// base disposal.
        /// </summary>
        public void Dispose()
        {
            Inactivate();
            wndThumbCreator.Dispose();
            base.Dispose();
        }

        #endregion


        #region Public

        public Int32 FirstDisplayFileIndex
        {
            get
            {
                // -1 is returned when no row is on screen.
                if (0 > this.dgv.Rows.GetFirstRow(DataGridViewElementStates.Displayed))
                {
                    return -1;
                }
                return dgv.FirstDisplayedScrollingRowIndex;
            }
            set
            {
                // Out-of-range values are clamped: 50 with 10 rows scrolls to row 9; a negative
                // value or an empty grid is ignored.
                if (0 != dgv.Rows.Count && 0 <= value)
                {
                    Int32 idx = value < dgv.Rows.Count ? value : dgv.Rows.Count - 1;
                    dgv.FirstDisplayedScrollingRowIndex = idx;
                }
            }
        }

        public Int32 CurrentFileIndex
        {
            get
            {
                if (this.dgv.CurrentRow == null)
                {
                    return -1;
                }
                return dgv.CurrentRow.Index;
            }
            set
            {
                // Scrolls the row to the top, makes it current and leaves it the only selected
                // row; assigning CurrentCell raises the grid's CurrentCellChanged.
                if (0 != dgv.Rows.Count && 0 <= value)
                {
                    Int32 index = value < dgv.Rows.Count ? value : dgv.Rows.Count - 1;
                    dgv.FirstDisplayedScrollingRowIndex = index;
                    dgv.CurrentCell = dgv.Rows[index].Cells[0];
                    dgv.ClearSelection();
                    dgv.Rows[index].Selected = true;
                }
                else
                {
                    // A negative value or an empty grid leaves no current row.
                    dgv.CurrentCell = null;
                }
            }
        }

        public Int32 SelectedFileCount { get { return this.dgv.SelectedRows.Count; } }
        public Int32 FileCount { get { return this.dgv.Rows.Count; } }

        public Int32 SelectedMinFileIndex
        {
            get
            {
                // With nothing selected the result stays Int32.MaxValue.
                Int32 index = Int32.MaxValue;
                foreach (DataGridViewRow row in dgv.SelectedRows)
                {
                    if (index > row.Index)
                    {
                        index = row.Index;
                    }
                }
                return index;
            }
        }
        public Int32 SelectedMaxFileIndex
        {
            get
            {
                // With nothing selected the result stays Int32.MinValue.
                Int32 index = Int32.MinValue;
                foreach (DataGridViewRow row in dgv.SelectedRows)
                {
                    if (index < row.Index)
                    {
                        index = row.Index;
                    }
                }
                return index;
            }
        }

        public Boolean DispThumbCreateComp { get { return dispThumbCreateComp; } }
        public Boolean IdleFlag
        {
            get { return idleFlag; }
            set { idleFlag = value; }
        }
        /// <summary>
        /// The grid's handle, not this control's own.
        /// </summary>
        public IntPtr Handle { get { return dgv.Handle; } }

        #endregion

        #region イベント

        public event DelegateACViewContextMenuStripNeeded ContextMenuStripNeeded = null;
        public event DelegetaACViewCurrentFileChanged CurrentFileChanged = null;
        public event DelegateACViewKeydown KeyDown = null;

        #endregion

        #region イベント追加・解除

        /// <summary>
        /// Removal in removeEvent works because delegates compare equal by target and method, so
        /// the same handler methods must be used in both.
        /// </summary>
        protected void addEvent()
        {
            dgv.CellContextMenuStripNeeded += new DataGridViewCellContextMenuStripNeededEventHandler(dgv_CellContextMenuStripNeeded);
            dgv.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(dgv_ColumnHeaderMouseClick);
            dgv.CurrentCellChanged += new EventHandler(dgv_CurrentCellChanged);
            dgv.DataError += new DataGridViewDataErrorEventHandler(dgv_DataError);
            dgv.KeyDown += new KeyEventHandler(dgv_KeyDown);
            dgv.RowPrePaint += new DataGridViewRowPrePaintEventHandler(dgv_RowPrePaint);
            dgv.RowStateChanged += new DataGridViewRowStateChangedEventHandler(dgv_RowStateChanged);
        }

        protected void removeEvent()
        {
            dgv.CellContextMenuStripNeeded -= new DataGridViewCellContextMenuStripNeededEventHandler(dgv_CellContextMenuStripNeeded);
            dgv.ColumnHeaderMouseClick -= new DataGridViewCellMouseEventHandler(dgv_ColumnHeaderMouseClick);
            dgv.CurrentCellChanged -= new EventHandler(dgv_CurrentCellChanged);
            dgv.DataError -= new DataGridViewDataErrorEventHandler(dgv_DataError);
            dgv.KeyDown -= new KeyEventHandler(dgv_KeyDown);
            dgv.RowPrePaint -= new DataGridViewRowPrePaintEventHandler(dgv_RowPrePaint);
            dgv.RowStateChanged -= new DataGridViewRowStateChangedEventHandler(dgv_RowStateChanged);
        }

        #endregion

        #region 表示になるときの処理

        /// <summary>
        /// Rebinds with CurrentFileChanged muted, then restores the current position. The new timer
        /// starts disabled until BeginCreateThumbnail.
        /// </summary>
        public void Activate()
        {
            ResetBindingSource();
            CurrentFileIndex = ACFileInfoBindingSource.IndexOf(ACFileInfoBindingSource.Current);
            this.Visible = true;
            this.BringToFront();

            timer = new Timer();
            timer.Tick += new EventHandler(timer_Tick);
        }

        #endregion

        #region 非表示になるときの処理

        /// <summary>
        /// Disposing the timer ends background creation; Activate builds a new one.
        /// </summary>
        public void Inactivate()
        {
            if (null != timer)
            {
                timer.Dispose();
                timer = null;
            }
            this.Visible = false;
        }

        #endregion

        #region サムネイル作成のバックグラウンド処理

        public void BeginCreateThumbnail()
        {
            // Calls off the UI thread are ignored.
            if (wndThumbCreator.InvokeRequired) return;
            // Restarting with a 1 s interval puts the first tick a second after the most recent
            // call.
            timer.Stop();
            dispThumbCreateComp = false;
            timer.Interval = 1000;
            timer.Start();
        }

        public void EndCreateThumbnail()
        {
            // dispThumbCreateComp is left unchanged, so a later BeginCreateThumbnail resumes.
            if (wndThumbCreator.InvokeRequired) return;
            timer.Stop();
            wndThumbCreator.Visible = false;
        }

        #endregion

        public void Select()
        {
            dgv.Select();
        }

        /// <summary>
        /// The range is ignored; the whole grid is repainted.
        /// </summary>
        public void Refresh(Int32 startIndex, Int32 endIndex)
        {
            Refresh();
        }

        private void Refresh()
        {
            if (this.dgv.InvokeRequired) return;
            dgv.Invalidate();
            // Re-raises CurrentFileChanged for the current row so subscribers refresh too.
            dgv_CurrentCellChanged(this, new EventArgs());
        }

        public void ResetBindingSource()
        {
            // Detaching subscribers keeps the rebinding from raising CurrentFileChanged through
            // dgv_CurrentCellChanged; the same delegate list is restored afterwards.
            DelegetaACViewCurrentFileChanged bak = CurrentFileChanged;
            CurrentFileChanged = null;
            ACFileInfoBindingSource.ResetBindings(false);
            CurrentFileChanged = bak;
        }

        /// <summary>
        /// Leaves the selection unchanged and reports false.
        /// </summary>
        public Boolean SelectAll() { return false; }

        public ACFileInfoList GetSelectedACFileInfoList()
        {
            ACFileInfoList list = new ACFileInfoList();
            foreach (DataGridViewRow row in dgv.SelectedRows)
            {
                // Grid row indexes match BindingSource.List indexes; items follow SelectedRows
                // order, not row order.
                list.Add(ACFileInfoBindingSource.List[row.Index] as ACFileInfo);
            }
            return list;
        }

        private void dgv_CellContextMenuStripNeeded(object sender, DataGridViewCellContextMenuStripNeededEventArgs e)
        {
            try
            {
                // Header cells report row -1 and are skipped.
                if (0 <= e.RowIndex && 0 < dgv.SelectedRows.Count)
                {
                    // Right-clicking an unselected row moves the current cell there, so the menu
                    // applies to that row.
                    if (!dgv.Rows[e.RowIndex].Selected)
                    {
                        dgv.CurrentCell = dgv.Rows[e.RowIndex].Cells[0];
                    }
                    if (null != ACFileInfoBindingSource && null != ContextMenuStripNeeded)
                    {
                        ACViewContextMenuStripNeededEventArgs arg = new ACViewContextMenuStripNeededEventArgs(e.RowIndex, dgv);
                        // Subscribers receive the grid's proposed menu and may replace it.
                        arg.ContextMenuStrip = e.ContextMenuStrip;
                        ContextMenuStripNeeded(this, arg);
                        e.ContextMenuStrip = arg.ContextMenuStrip;
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void dgv_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (System.Windows.Forms.MouseButtons.Left != e.Button) return;
            try
            {
                ListSortDirection sortDirection = ListSortDirection.Ascending;
                // Only columns with Programmatic sort mode are sorted, and only when rows exist.
                if (0 < dgv.Rows.Count && DataGridViewColumnSortMode.Programmatic == dgv.Columns[e.ColumnIndex].SortMode)
                {
                    this.Cursor = Cursors.WaitCursor;
                    if (-1 != sortedColmnIdx)
                    {
                        // Clicking the column that shows an ascending glyph sorts descending; any
                        // other click sorts ascending. Example: three clicks on one column give
                        // ascending, descending, ascending.
                        if (sortedColmnIdx == e.ColumnIndex && SortOrder.Ascending == dgv.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection)
                            sortDirection = ListSortDirection.Descending;
                        dgv.Columns[sortedColmnIdx].HeaderCell.SortGlyphDirection = SortOrder.None;
                    }
                    ACFileInfo cur = ACFileInfoBindingSource.Current as ACFileInfo;
                    ACCompare ac = new ACCompare(dgv.Columns[e.ColumnIndex].DataPropertyName, sortDirection);
                    (ACFileInfoBindingSource.DataSource as ACFileInfoList).Sort(ac);
                    ACFileInfoBindingSource.ResetBindings(false);
                    dgv.CurrentCell = dgv.Rows[ACFileInfoBindingSource.IndexOf(cur)].Cells[0];
                    sortedColmnIdx = e.ColumnIndex;
                    dgv.Columns[e.ColumnIndex].HeaderCell.SortGlyphDirection = (sortDirection == ListSortDirection.Ascending) ? SortOrder.Ascending : SortOrder.Descending;
                    this.Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void dgv_CurrentCellChanged(object sender, EventArgs e)
        {
            if (CurrentFileChanged != null)
            {
                // With no current row, subscribers get -1 and a null grid.
                ACViewEventArgs arg = dgv.CurrentRow != null ? new ACViewEventArgs(dgv.CurrentRow.Index, dgv) : new ACViewEventArgs(-1, (DataGridView)null);
                CurrentFileChanged(this, arg);
            }
        }

        private void dgv_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Logs the cell position and context with the exception, then shows its message.
            String msg = "DataError Event : row=" + e.RowIndex + ", col=" + e.ColumnIndex + ", contexst" + e.Context;
            ACFileIO.WriteException(e.Exception, msg);
            MessageBox.Show(e.Exception.Message, e.Exception.Source, MessageBoxButtons.OK);
        }

        private DateTime prevKeyDownTime;
        private Int32 prevKeyDownValue;
        private void dgv_KeyDown(object sender, KeyEventArgs e)
        {
            DateTime now = DateTime.Now;
            // A repeat of the same key within 1,000,000 ticks (100 ms, at 100 ns per tick) is
            // swallowed. The stored time is not updated on a swallowed press, so a held key gets
            // through about once per 100 ms; a different key passes immediately.
            if (prevKeyDownValue == e.KeyValue && now.Ticks < prevKeyDownTime.Ticks + 1000000)
            {
                e.Handled = true;
                return;
            }
            prevKeyDownValue = e.KeyValue;
            prevKeyDownTime = now;
            if (null != KeyDown)
            {
                KeyDown(this, e);
            }
        }

        private void dgv_RowPrePaint(object sender, DataGridViewRowPrePaintEventArgs e)
        {
            try
            {
                // Only empty cells are filled, so each displayed row loads once until
                // clearThumbnail empties it.
                if (0 <= e.RowIndex && e.RowIndex < ACFileInfoBindingSource.List.Count)
                {
                    DataGridViewImageCell cell = dgv.Rows[e.RowIndex].Cells["clmThumbnail"] as DataGridViewImageCell;
                    if (null == cell.Value)
                    {
                        ACFileInfo file = ACFileInfoBindingSource.List[e.RowIndex] as ACFileInfo;
                        try
                        {
                            if (ResMgr.IsEnabledThumbnail)
                            {
                                cell.ValueIsIcon = false;
                                cell.ImageLayout = DataGridViewImageCellLayout.Normal;
                                cell.Value = file.GetThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                                // A null thumbnail means it is not created yet; clearing the flag
                                // lets the timer create it.
                                if (cell.Value == null)
                                    dispThumbCreateComp = false;
                            }
                            else
                            {
                                if (!File.Exists(file.Path))
                                {
                                    // A missing file gets a warning bitmap instead of an icon.
                                    cell.Value = ACFileIO.IconToBitmap(SystemIcons.Exclamation, ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                                }
                                else
                                {
                                    cell.ValueIsIcon = true;
                                    cell.ImageLayout = DataGridViewImageCellLayout.Normal;
                                    cell.Value = Icon.ExtractAssociatedIcon(file.Path);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Per-file failures are only logged, so a bad file does not raise a
                            // dialog on every repaint.
                            ACFileIO.WriteException(ex, file.Path);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void dgv_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            try
            {
                // Only changes of the Displayed state matter.
                if (0 <= e.Row.Index && e.Row.Index < ACFileInfoBindingSource.List.Count && e.StateChanged == DataGridViewElementStates.Displayed)
                {
                    if (!e.Row.Displayed)
                    {
                        // A row leaving the screen releases both the cell image and the file's
                        // cached thumbnail; it is rebuilt when the row is painted again.
                        ACFileInfo file = ACFileInfoBindingSource.List[e.Row.Index] as ACFileInfo;
                        clearThumbnail(e.Row.Cells["clmThumbnail"] as DataGridViewImageCell);
                        file.ClearThumbnail();
                    }
                    else
                    {
                        idleFlagInner = false;
                        idleFlag = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        protected void clearThumbnail(DataGridViewImageCell cell)
        {
            try
            {
                // Bitmaps are only detached; icons, created with ExtractAssociatedIcon in
                // dgv_RowPrePaint, are detached first and then disposed.
                if (null != cell.Value)
                {
                    if (typeof(System.Drawing.Bitmap) == cell.Value.GetType())
                    {
                        cell.Value = null;
                    }
                    else if (typeof(System.Drawing.Icon) == cell.Value.GetType())
                    {
                        Icon icon = (Icon)cell.Value;
                        cell.Value = null;
                        icon.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stopping first keeps a slow thumbnail creation from overlapping the next tick;
                // the finally block always restarts the timer.
                timer.Stop();
                timer.Interval = 1000;
                if (idleFlagInner)
                {
                    if (!dispThumbCreateComp)
                    {
                        if (0 < dgv.DisplayedRowCount(true) && 0 <= dgv.Rows.GetFirstRow(DataGridViewElementStates.Displayed))
                        {
                            // Mono keeps FirstDisplayedScrollingRowIndex only as the value last
                            // set, so the first row on screen is read from the row states.
                            Int32 startrow = dgv.Rows.GetFirstRow(DataGridViewElementStates.Displayed);
                            // The end row is exclusive; DisplayedRowCount(true) counts partly
                            // visible rows too, and under Mono rows past the last one as well.
                            Int32 endrow = Math.Min(startrow + dgv.DisplayedRowCount(true), dgv.Rows.Count);
                            // Example: rows 20 to 27 displayed and row 22 empty: row 22 is created
                            // and invalidated, so its repaint picks up the thumbnail through
                            // dgv_RowPrePaint, and the next tick, 10 ms later, looks for the next
                            // empty row.
                            for (Int32 i = startrow; i < endrow; i++)
                            {
                                DataGridViewImageCell cell = dgv.Rows[i].Cells["clmThumbnail"] as DataGridViewImageCell;
                                if (null == cell.Value)
                                {
                                    ACFileInfo file = ACFileInfoBindingSource.List[i] as ACFileInfo;
                                    file.CreateThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
                                    dgv.InvalidateRow(i);
                                    // The creator window is placed at the location of the control
                                    // three parents up.
                                    wndThumbCreator.Location = new Point(this.Parent.Parent.Parent.Location.X, this.Parent.Parent.Parent.Location.Y);
                                    wndThumbCreator.SetACFileInfo2(file);
                                    timer.Interval = 10;
                                    return;
                                }
                            }
                        }
                        // Reached with no empty cell on screen, or no displayed rows: creation is
                        // marked complete and ticks idle at 1 s.
                        wndThumbCreator.Visible = false;
                        dispThumbCreateComp = true;
                    }
                }
                else
                {
                    // Rows scrolled in since the last tick; this round is skipped.
                    idleFlagInner = true;
                    wndThumbCreator.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
            finally
            {
                timer.Start();
            }
        }
    }
}
