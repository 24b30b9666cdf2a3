/*
 * Shows a background task's progress with one button whose role changes with the task's state,
 * which is held in buttonHandler. startProcess arms the button as cancel, and setProgressBarValue
 * moves the bar. endProcess turns the button into OK with a new handler, and closeForm clears the
 * handler and closes. While a handler is set, a user close is turned into a button press, so
 * closeForm is the way to actually close the window.
 */
using System;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// バックグラウンド処理の進捗を表示するウィンドウです
    /// </summary>
    public partial class WndNotify : Form
    {
        /// <summary>
        /// ボタンを押した時に呼ぶハンドラ（処理中はキャンセル、終了後はOK）
        /// </summary>
        private EventHandler buttonHandler = null;

        public WndNotify()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 処理の開始を表示します。ボタンはキャンセルとなり、押すと cancelHandler を呼びます
        /// </summary>
        public void startProcess(string title, EventHandler cancelHandler)
        {
            this.Text = title;
            this.lblMessage.Text = title + "中...";
            this.progressBar.Value = 0;
            this.btnAction.Text = "キャンセル";
            this.btnAction.Enabled = true;
            this.buttonHandler = cancelHandler;
        }

        public void setProgressBarValue(int value)
        {
            // Clamps the value into the bar's range: with the default 0 to 100, 150 shows as 100
            // and -5 as 0, since an out-of-range Value would throw.
            this.progressBar.Value = Math.Max(this.progressBar.Minimum, Math.Min(this.progressBar.Maximum, value));
        }

        /// <summary>
        /// 処理の結果を表示します。ボタンはOKとなり、押すと okHandler を呼びます
        /// </summary>
        public void endProcess(string message, EventHandler okHandler)
        {
            this.lblMessage.Text = message;
            this.btnAction.Text = "OK";
            this.btnAction.Enabled = true;
            this.buttonHandler = okHandler;
            this.btnAction.Select();
        }

        public void closeForm()
        {
            // Cleared before Close so the FormClosing handler does not cancel this close.
            this.buttonHandler = null;
            this.Close();
        }

        private void btnAction_Click(object sender, EventArgs e)
        {
            EventHandler handler = this.buttonHandler;
            if (handler != null)
            {
                // キャンセルは一度だけ受け付けます
                if (this.btnAction.Text != "OK")
                {
                    this.btnAction.Enabled = false;
                }
                handler(this, e);
            }
        }

        /// <summary>
        /// ×ボタンではボタンと同じ処理を行い、ウィンドウは closeForm で閉じます
        /// </summary>
        private void WndNotify_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing && this.buttonHandler != null)
            {
                e.Cancel = true;
                btnAction_Click(this.btnAction, EventArgs.Empty);
            }
        }
    }
}
