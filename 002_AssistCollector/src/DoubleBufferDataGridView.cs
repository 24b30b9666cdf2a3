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
    }
}
/*
 * DataGridViewにて、DoubleBuffered=trueを可能にする
 */
