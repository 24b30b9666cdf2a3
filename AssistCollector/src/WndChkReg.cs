/*
 * Asks the user about a file that matches an existing registration, showing both files' paths and
 * thumbnails and storing the choice in result before closing. SetCheckType and SetAcFileInfo must
 * be called before the form loads, because Load reads both. When the checkbox is ticked, the
 * pressed button's answer is stored for that check type in defaultSelect. Later SetCheckType calls
 * on the same instance return it, or NODEFAULT if none has been stored.
 */
using System;
using System.Windows.Forms;

namespace AssistCollector
{
    public partial class WndChkReg : Form
    {
        /// <summary>
        /// Windowsのチェック画面の制御に利用するフラグです
        /// </summary>
        public enum CHKTYPE
        {
            /// <summary>
            /// Each value's position is its slot in defaultSelect, which has one slot per value, so
            /// a new value also needs a new slot there.
            /// </summary>
            DUAL_REG,                   // 同じファイルが重複登録されている場合
            SAME_BINALY,                // 同じバイナリデータのファイルが別の場所に登録されている
            MOVE_FILE,                  // 同じバイナリデータのファイルが登録されているがパスが異なっている
            DETECT_DUAL_REG,            // 重複登録されているものを認識した場合
            DETECT_SAME_BINALY,         // 別のパスに登録されている同じバイナリデータのファイルを認識した場合
        }

        /// <summary>
        /// ユーザ選択の結果です
        /// </summary>
        public enum RESULT
        {
            YES,                 // はい
            NO,                  // いいえ
            DELETE,              // 削除
            /// <summary>
            /// result is never set to NODEFAULT; the value only marks a check type with no stored
            /// answer.
            /// </summary>
            NODEFAULT,
        }

        private CHKTYPE type = CHKTYPE.DUAL_REG;
        private ACFileInfo newFile = null;
        private ACFileInfo oldFile = null;
        private int thumbnailWidth = 0;
        private int thumbnailHeight = 0;

        /// <summary>
        /// The array is held per instance, so stored answers last only as long as this form object
        /// is reused.
        /// </summary>
        private RESULT[] defaultSelect = { RESULT.NODEFAULT, RESULT.NODEFAULT, RESULT.NODEFAULT,
                                           RESULT.NODEFAULT, RESULT.NODEFAULT };

        /// <summary>
        /// ユーザの選択結果を所得します
        /// </summary>
        public RESULT result = RESULT.YES;

        public WndChkReg()
        {
            InitializeComponent();
        }

        public RESULT SetCheckType(CHKTYPE checkType)
        {
            this.type = checkType;
            return this.defaultSelect[(int)checkType];
        }

        public void SetAcFileInfo(ACFileInfo newACFileInfo, ACFileInfo oldACFileInfo, int width, int height)
        {
            this.newFile = newACFileInfo;
            this.oldFile = oldACFileInfo;
            this.thumbnailWidth = width;
            this.thumbnailHeight = height;
        }

        private void WndChkReg_Load(object sender, EventArgs e)
        {
            // Only SAME_BINALY and DETECT_SAME_BINALY show the delete button, labelled as a No or
            // Yes with file deletion; both report RESULT.DELETE.
            switch (type)
            {
                case CHKTYPE.DUAL_REG:
                    this.lblDetail.Text = "同一ファイルの登録が見つかりました。二重登録を行いますか。";
                    this.btnDelete.Visible = false;
                    break;

                case CHKTYPE.SAME_BINALY:
                    this.lblDetail.Text = "同一内容ファイルの登録が見つかりました。登録を行いますか。";
                    this.btnDelete.Visible = true;
                    this.btnDelete.Text = "いいえ（ファイル削除）";
                    break;

                case CHKTYPE.MOVE_FILE:
                    this.lblDetail.Text = "同一内容のファイルの登録が見つかりましたが元ファイルが存在しません。\nファイル移動と見なしますか。";
                    this.btnDelete.Visible = false;
                    break;

                case CHKTYPE.DETECT_DUAL_REG:
                    this.lblDetail.Text = "同一ファイルの登録が見つかりました。処理対象ファイルの登録を削除しますか。";
                    this.btnDelete.Visible = false;
                    break;

                case CHKTYPE.DETECT_SAME_BINALY:
                    this.lblDetail.Text = "同一内容ファイルの登録が見つかりました。処理対象ファイルの登録を削除しますか。";
                    this.btnDelete.Visible = true;
                    this.btnDelete.Text = "はい（ファイル削除）";
                    break;
            }

            // Both files must have been set through SetAcFileInfo, and the thumbnails are fetched
            // at the size given there.
            this.lblPathNew.Text = this.newFile.Path;
            this.lblPathOld.Text = this.oldFile.Path;

            this.picNew.BackgroundImage = this.newFile.GetThumbnail(this.thumbnailWidth, this.thumbnailHeight);
            this.picOld.BackgroundImage = this.oldFile.GetThumbnail(this.thumbnailWidth, this.thumbnailHeight);

            // The checkbox is cleared on every load, so each stored answer needs its own tick.
            this.chkDefaultSelect.Checked = false;
        }

        /// <summary>
        /// Each button stores its result for the current type when the box is ticked, then sets
        /// result and closes.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (this.chkDefaultSelect.Checked == true)
            {
                this.defaultSelect[(int)this.type] = RESULT.DELETE;
            }

            this.result = RESULT.DELETE;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (this.chkDefaultSelect.Checked == true)
            {
                this.defaultSelect[(int)this.type] = RESULT.NO;
            }

            this.result = RESULT.NO;
            this.Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (this.chkDefaultSelect.Checked == true)
            {
                this.defaultSelect[(int)this.type] = RESULT.YES;
            }

            this.result = RESULT.YES;
            this.Close();
        }
    }
}
