/*
 * Mouse event data for the views. It copies button, clicks, position and wheel delta from the
 * original event and resolves the index against the binding source, storing -1 when the index is
 * out of range.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AssistCollector {
    /// <summary>
    /// ACViewで発生する MouseDown,MouseEnterイベントの引数用クラス
    /// </summary>
    public class ACViewMouseEventArgs : MouseEventArgs {
        private int fileIndex;
        private ACFileInfo acFileInfo;

        public ACViewMouseEventArgs(int index, BindingSource ACFileInfoBindingSource, MouseEventArgs args)
            : base(args.Button, args.Clicks, args.X, args.Y, args.Delta) {
            if (index < 0 || ACFileInfoBindingSource.List.Count <= index) {
                fileIndex = -1;
                return;
            }
            fileIndex = index;
            acFileInfo = ACFileInfoBindingSource.List[fileIndex] as ACFileInfo;
        }
    }
}
