using System.Windows.Forms;

namespace AssistCollector {
    public class DoubleBufferDataGridView : DataGridView {
        /// <summary>
        /// DoubleBuffered is protected on Control. Overriding it here lets the constructor turn it
        /// on to reduce flicker.
        /// </summary>
        protected override bool DoubleBuffered { get; set; }
        public DoubleBufferDataGridView() {
            this.DoubleBuffered = true;
        }
        /// <summary>
        /// A thumbnail can be disposed while its cell shows it (the entry made it anew); Mono's
        /// grid then fails to paint and crosses itself out for good. Such cells are emptied, so
        /// that they are filled again, and the grid is painted anew.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            try {
                base.OnPaint(e);
            } catch (System.ArgumentException) {
                foreach (DataGridViewRow row in Rows) {
                    foreach (DataGridViewCell cell in row.Cells) {
                        System.Drawing.Image image = cell.Value as System.Drawing.Image;
                        if (image == null) {
                            continue;
                        }
                        try {
                            // A disposed image has no size any more.
                            int width = image.Width;
                        } catch (System.ArgumentException) {
                            cell.Value = null;
                        }
                    }
                }
                Invalidate();
            }
        }
        /// <summary>
        /// Mono's grid handles the key after KeyDown even when a handler took it (Enter would move
        /// to the next row after enlarging the preview), so a handled key is left to its handler.
        /// </summary>
        protected override bool ProcessDataGridViewKey(KeyEventArgs e) {
            return e.Handled || base.ProcessDataGridViewKey(e);
        }
        /// <summary>
        /// Mono's DataGridView never raises CellContextMenuStripNeeded, so there a right click on a
        /// cell asks for its menu as .NET does and shows it.
        /// </summary>
        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e) {
            base.OnCellMouseClick(e);
            if (System.Type.GetType("Mono.Runtime") != null && MouseButtons.Right == e.Button && 0 <= e.RowIndex && 0 <= e.ColumnIndex) {
                DataGridViewCellContextMenuStripNeededEventArgs args = new DataGridViewCellContextMenuStripNeededEventArgs(e.ColumnIndex, e.RowIndex);
                OnCellContextMenuStripNeeded(args);
                if (args.ContextMenuStrip != null) {
                    args.ContextMenuStrip.Show(this, PointToClient(Cursor.Position));
                }
            }
        }
    }
}
/*
 * DataGridViewにて、DoubleBuffered=trueを可能にする
 */
