/*
 * Settings dialog that copies the current values from ResMgr into its text boxes, check boxes and
 * combo box when it loads, and writes them back only when OK is pressed. On OK, StoreSettings
 * first checks that the three numeric fields parse as integers and only then assigns every value,
 * with extension lists normalized by toExtensionList. Folder buttons open a folder picker and
 * write the chosen path into the text box whose name matches the button. Cancel closes without
 * touching ResMgr. Exceptions from the button handlers are logged through ACFileIO.WriteException
 * and shown to the user, leaving the dialog open.
 */
using System;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 設定画面です。OKで ResMgr の各設定に格納します
    /// </summary>
    public partial class WndSetting : Form
    {
        /// <summary>
        /// 初期値（拡張子は ; 区切り、小文字、ドットなし。フォルダはマイドキュメント\実行ファイル名 からの相対）
        /// </summary>
        public const string defaultWatchTargetExtension = "jpg;jpeg;png;gif;bmp;tif;tiff;zip;swf;flv;mp4;wmv;avi;mpg;mpeg;mp3";
        public const string defaultManualRegTargetExtension = "jpg;jpeg;png;gif;bmp;tif;tiff;zip;swf;flv;mp4;wmv;avi;mpg;mpeg;mp3";
        public const string defaultAutoRegFolder = "AutoReg";
        public const string defaultStorageFolder = "Storage";
        public const string defaultThumbnailFolder = "Thumbnail";

        public WndSetting()
        {
            // Controls are only created here; WndSetting_Load fills them from ResMgr afterwards,
            // so any value set between construction and showing is overwritten.
            InitializeComponent();
        }

        private void WndSetting_Load(object sender, EventArgs e)
        {
            this.Icon = ResMgr.ACIcon;

            // Numeric settings are loaded through their String properties, so each box shows
            // exactly the text that was last stored.
            txtWatchFolder.Text = ResMgr.WatchFolder;
            txtAutoRegFolder.Text = ResMgr.AutoRegFolder;
            txtStorageFolder.Text = ResMgr.StorageFolder;
            txtThumbnailFolder.Text = ResMgr.ThumbnailFolder;
            txtWatchTargetExtension.Text = ResMgr.WatchTargetExtension;
            txtManualRegTargetExtension.Text = ResMgr.ManualRegTargetExtension;
            txtManualRegExcptionFolder.Text = ResMgr.ManualRegExcptionFolder;
            txtAutoRegInterval.Text = ResMgr.AutoRegIntervalString;
            txtThumbnailWidth.Text = ResMgr.ThumbnailWidthString;
            txtThumbnailHeight.Text = ResMgr.ThumbnailHeightString;

            chkIsAllowedDualReg.Checked = ResMgr.IsAllowedDualReg;
            chkIsCheckedDualReg.Checked = ResMgr.IsCheckedDualReg;
            chkIsAllowedSameBinaryReg.Checked = ResMgr.IsAllowedSameBinaryReg;
            chkIsCheckedSameBinaryReg.Checked = ResMgr.IsCheckedSameBinaryReg;
            chkIsAllowedMoveFile.Checked = ResMgr.IsAllowedMoveFile;
            chkIsCheckedMoveFile.Checked = ResMgr.IsCheckedMoveFile;
            chkIsEnabledThumbnail.Checked = ResMgr.IsEnabledThumbnail;
            chkIsEnabledThumbnailBG.Checked = ResMgr.IsEnabledThumbnailBG;
            chkIsEnabledThumbnailBGDisp.Checked = ResMgr.IsEnabledThumbnailBGDisp;
            chkIsEnabledThumbnailRG.Checked = ResMgr.IsEnabledThumbnailRG;
            chkIsCheckedChangeDeleteMode.Checked = ResMgr.IsCheckedChangeDeleteMode;
            chkIsCheckedDeleteSingleReg.Checked = ResMgr.IsCheckedDeleteSingleReg;
            chkIsCheckedDeleteMultiReg.Checked = ResMgr.IsCheckedDeleteMultiReg;
            chkIsCheckedDeleteSingleFile.Checked = ResMgr.IsCheckedDeleteSingleFile;
            chkIsCheckedDeleteMultiFile.Checked = ResMgr.IsCheckedDeleteMultiFile;
            chkIsEnabledPreview.Checked = ResMgr.IsEnabledPreview;
            // The stored index must be -1 or a valid item index of the combo box, otherwise
            // ComboBox throws ArgumentOutOfRangeException.
            cmbItemDoubleClick.SelectedIndex = ResMgr.ItemDoubleClick;
        }

        /// <summary>
        /// 入力値を ResMgr に格納します。数値でない欄があれば何も格納せず、そのメッセージを返します
        /// </summary>
        internal string StoreSettings()
        {
            // The two arrays are parallel: index i of numberLabels names the field at index i of
            // numberTexts, so the message can name the failing field.
            Label[] numberLabels = { lblAutoRegInterval, lblThumbnailWidth, lblThumbnailHeight };
            TextBox[] numberTexts = { txtAutoRegInterval, txtThumbnailWidth, txtThumbnailHeight };
            for (int i = 0; i < numberTexts.Length; ++i)
            {
                int value;
                // Trim allows surrounding spaces; TryParse rejects empty text, decimals such as
                // "1.5" and values outside int range such as "3000000000". The parsed value is
                // discarded, and the box text itself is what gets stored below.
                if (!int.TryParse(numberTexts[i].Text.Trim(), out value))
                {
                    // Only the first failing field is reported, and since no assignment has
                    // happened yet, ResMgr is left completely unchanged.
                    return numberLabels[i].Text + "には数値を入力して下さい。";
                }
            }

            ResMgr.WatchFolder = txtWatchFolder.Text;
            ResMgr.AutoRegFolder = txtAutoRegFolder.Text;
            ResMgr.StorageFolder = txtStorageFolder.Text;
            ResMgr.ThumbnailFolder = txtThumbnailFolder.Text;
            ResMgr.WatchTargetExtension = toExtensionList(txtWatchTargetExtension.Text);
            ResMgr.ManualRegTargetExtension = toExtensionList(txtManualRegTargetExtension.Text);
            ResMgr.ManualRegExcptionFolder = txtManualRegExcptionFolder.Text;
            ResMgr.AutoRegIntervalString = txtAutoRegInterval.Text;
            ResMgr.ThumbnailWidthString = txtThumbnailWidth.Text;
            ResMgr.ThumbnailHeightString = txtThumbnailHeight.Text;

            ResMgr.IsAllowedDualReg = chkIsAllowedDualReg.Checked;
            ResMgr.IsCheckedDualReg = chkIsCheckedDualReg.Checked;
            ResMgr.IsAllowedSameBinaryReg = chkIsAllowedSameBinaryReg.Checked;
            ResMgr.IsCheckedSameBinaryReg = chkIsCheckedSameBinaryReg.Checked;
            ResMgr.IsAllowedMoveFile = chkIsAllowedMoveFile.Checked;
            ResMgr.IsCheckedMoveFile = chkIsCheckedMoveFile.Checked;
            ResMgr.IsEnabledThumbnail = chkIsEnabledThumbnail.Checked;
            ResMgr.IsEnabledThumbnailBG = chkIsEnabledThumbnailBG.Checked;
            ResMgr.IsEnabledThumbnailBGDisp = chkIsEnabledThumbnailBGDisp.Checked;
            ResMgr.IsEnabledThumbnailRG = chkIsEnabledThumbnailRG.Checked;
            ResMgr.IsCheckedChangeDeleteMode = chkIsCheckedChangeDeleteMode.Checked;
            ResMgr.IsCheckedDeleteSingleReg = chkIsCheckedDeleteSingleReg.Checked;
            ResMgr.IsCheckedDeleteMultiReg = chkIsCheckedDeleteMultiReg.Checked;
            ResMgr.IsCheckedDeleteSingleFile = chkIsCheckedDeleteSingleFile.Checked;
            ResMgr.IsCheckedDeleteMultiFile = chkIsCheckedDeleteMultiFile.Checked;
            ResMgr.IsEnabledPreview = chkIsEnabledPreview.Checked;
            ResMgr.ItemDoubleClick = cmbItemDoubleClick.SelectedIndex;
            // Null signals success; btnOK_Click closes the dialog only on null.
            return null;
        }

        /// <summary>
        /// 拡張子の一覧を ; 区切り、ドットなしの形にそろえます。例えば ".JPG; png" は "JPG;png"（小文字化は ResMgr が行う）
        /// </summary>
        private static string toExtensionList(string text)
        {
            // Worked example: " .jpg ; png;;" splits into " .jpg ", " png", "", "" and becomes
            // "jpg;png;;", so empty entries are kept. Empty input gives a single empty entry and
            // returns "".
            string[] extensions = text.Split(';');
            for (int i = 0; i < extensions.Length; ++i)
            {
                // Trim must run before TrimStart, otherwise a leading space would hide the dot.
                // TrimStart removes every leading dot, so "..gif" becomes "gif".
                extensions[i] = extensions[i].Trim().TrimStart('.');
            }
            return String.Join(";", extensions);
        }

        private void btnFolder_Click(object sender, EventArgs e)
        {
            // Substring(3) drops the "btn" prefix, so btnWatchFolder fills txtWatchFolder.
            // Controls only searches the form's direct children; if no match is found the lookup
            // yields null, and the resulting exception lands in the catch below.
            try
            {
                // btnXxx のフォルダは txtXxx に入る
                TextBox txt = (TextBox)Controls["txt" + ((Button)sender).Name.Substring(3)];
                using (FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog())
                {
                    // The picker opens at the folder already typed, and the box is overwritten
                    // only when the user confirms with OK.
                    folderBrowserDialog.SelectedPath = txt.Text;
                    if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        txt.Text = folderBrowserDialog.SelectedPath;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown, and the dialog stays open.
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // On a validation message the handler returns before setting DialogResult, so the
                // form stays open for correction.
                string message = StoreSettings();
                if (message != null)
                {
                    MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // DialogResult.OK tells the caller of ShowDialog that ResMgr now holds the new
                // values.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // ResMgr keeps its previous values because StoreSettings is reached only through the
            // OK button.
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
