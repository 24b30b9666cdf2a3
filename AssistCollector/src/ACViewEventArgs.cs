/*
 * Event data that turns a row index into its bound entry, taken either from a grid row or from a
 * binding source's list.
 */
using System;
using System.Collections.Generic;

namespace AssistCollector {
    /// <summary>
    /// ACViewで発生するイベントの引数用クラス
    /// </summary>
    public class ACViewEventArgs : EventArgs {
        private int fileIndex;
        private ACFileInfo acFileInfo;

        public ACViewEventArgs(int index, System.Windows.Forms.DataGridView dtv) {
            // An index out of range gives FileIndex -1 and a null ACFileInfo. The as cast also
            // gives null when the item is not an ACFileInfo.
            if (index < 0 || dtv.Rows.Count <= index) {
                fileIndex = -1;
                return;
            }
            fileIndex = index;
            acFileInfo = dtv.Rows[fileIndex].DataBoundItem as ACFileInfo;
        }
        public ACViewEventArgs(int index, System.Windows.Forms.BindingSource ACFileInfoBindingSource) {
            if (index < 0 || ACFileInfoBindingSource.List.Count <= index) {
                fileIndex = -1;
                return;
            }
            fileIndex = index;
            acFileInfo = ACFileInfoBindingSource.List[fileIndex] as ACFileInfo;
        }
        public int FileIndex { get { return fileIndex; } }
        public ACFileInfo ACFileInfo { get { return acFileInfo; } }
    }
}
