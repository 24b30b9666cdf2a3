/*
 * Event data for a context-menu request from either view. The base class resolves the clicked
 * entry, this class counts the current selection, and a handler returns the menu to show through
 * ContextMenuStrip.
 */
using System.Windows.Forms;

namespace AssistCollector {
    /// <summary>
    /// ACViewで発生する ContextMenuStripNededイベントの引数用クラス
    /// </summary>
    public class ACViewContextMenuStripNeededEventArgs : ACViewEventArgs {
        private int selectedFileCount;
        private ContextMenuStrip contextMenuStrip;

        public ACViewContextMenuStripNeededEventArgs(int index, DataGridView dtv) : base(index, dtv) {
            if (dtv.SelectedRows == null) {
                selectedFileCount = 0;
                return;
            }
            // The grid counts selected rows and the list view counts selected file indexes; a null
            // collection counts as zero.
            selectedFileCount = dtv.SelectedRows.Count;
        }
        public ACViewContextMenuStripNeededEventArgs(int index, BindingSource ACFileInfoBindingSource, DoubleBufferListView lv)
            : base(index, ACFileInfoBindingSource) {
            if (lv.SelectedFileIndex == null) {
                selectedFileCount = 0;
                return;
            }
            selectedFileCount = lv.SelectedFileIndex.Count;
        }
        public int SelectedFileCount { get { return selectedFileCount; } }
        public ContextMenuStrip ContextMenuStrip {
            get { return contextMenuStrip; }
            set { contextMenuStrip = value; }
        }
    }
}
