/*
 * Lets the user rename the selected registered files in a grid and moves each file on disk to
 * match. The caller fills SelectedACFileInfoList and ACFileInfoList before showing the form, since
 * Load lists the selection at once. Grid row i always stands for list entry i. RenameFiles first
 * checks every changed name and only then moves files, and result becomes OK only after a full
 * success.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 変更画面です。選択されたファイルの名前を変更し、登録のパスも合わせて変更します
    /// </summary>
    public partial class WndProperty : Form
    {
        /// <summary>
        /// OKで名前の変更を終えた時だけ DialogResult.OK になります
        /// </summary>
        public DialogResult result = DialogResult.None;

        /// <summary>
        /// 登録されている全ファイル（変更後のパスが登録済みかどうかの確認に使う）
        /// </summary>
        public ACFileInfoList ACFileInfoList = null;

        /// <summary>
        /// 変更するファイル
        /// </summary>
        public ACFileInfoList SelectedACFileInfoList = null;

        public WndProperty()
        {
            InitializeComponent();
        }

        private void WndProperty_Load(object sender, EventArgs e)
        {
            this.Icon = ResMgr.ACIcon;
            ShowFiles();
        }

        /// <summary>
        /// 選択されたファイルの現在の名前、フォルダ、サイズ、登録日時を一覧に表示します
        /// </summary>
        internal void ShowFiles()
        {
            // Cleared first so a redraw after a failed rename does not duplicate rows.
            dgvFiles.Rows.Clear();
            foreach (ACFileInfo acFileInfo in SelectedACFileInfoList)
            {
                dgvFiles.Rows.Add(Path.GetFileName(acFileInfo.Path), Path.GetDirectoryName(acFileInfo.Path),
                                  acFileInfo.Size, acFileInfo.RegDate);
            }
        }

        /// <summary>
        /// 名前が変更されたファイルの名前を変更し、登録のパスを新しいパスにします。
        /// 変更できない名前があれば何も変更せず、そのメッセージを返します
        /// </summary>
        internal string RenameFiles()
        {
            // A null slot means that file keeps its name and is skipped when moving.
            string[] newPaths = new string[SelectedACFileInfoList.Count];
            for (int i = 0; i < SelectedACFileInfoList.Count; ++i)
            {
                ACFileInfo acFileInfo = SelectedACFileInfoList[i];
                // Convert.ToString turns an empty cell's null into an empty string, which stays
                // empty after the trim.
                string newName = Convert.ToString(dgvFiles.Rows[i].Cells["clmName"].Value).Trim();
                if (newName == Path.GetFileName(acFileInfo.Path))
                {
                    continue;
                }
                if (newName == "")
                {
                    return Path.GetFileName(acFileInfo.Path) + "\n名前を入力して下さい。";
                }
                // The file stays in its folder: dir\a.jpg renamed to b.jpg gives dir\b.jpg.
                string newPath = Path.Combine(Path.GetDirectoryName(acFileInfo.Path), newName);
                if (File.Exists(newPath) || Directory.Exists(newPath))
                {
                    return newName + "\n同じ名前のファイルがフォルダにあります。";
                }
                foreach (ACFileInfo p in ACFileInfoList)
                {
                    // Registered paths are compared ignoring case, unlike the unchanged-name test
                    // above, which is exact.
                    if (String.Equals(p.Path, newPath, StringComparison.OrdinalIgnoreCase))
                    {
                        return newName + "\n同じパスのファイルが登録されています。";
                    }
                }
                newPaths[i] = newPath;
            }

            for (int i = 0; i < newPaths.Length; ++i)
            {
                if (newPaths[i] != null)
                {
                    // A failing move throws out of the loop, leaving earlier files moved and their
                    // entries already updated.
                    File.Move(SelectedACFileInfoList[i].Path, newPaths[i]);
                    SelectedACFileInfoList[i].Path = newPaths[i];
                }
            }
            return null;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Commits a cell still being edited, or RenameFiles would read the old value.
                dgvFiles.EndEdit();
                string message = RenameFiles();
                if (message != null)
                {
                    MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Set only here, so closing by cancel or the close box leaves it None.
                result = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, "");
                MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
                // 途中まで変更した名前を一覧に反映します
                ShowFiles();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
