/*
 * Form whose constructor fills the designer-built controls: the window and the picture box get
 * ResMgr.ACIcon, and the label shows the running executable's name without its extension.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// 起動中（登録ファイル一覧の読込中）に表示するウィンドウです
    /// </summary>
    public partial class WndStartUp : Form
    {
        public WndStartUp()
        {
            InitializeComponent();

            this.Icon = ResMgr.ACIcon;
            this.picIcon.Image = ResMgr.ACIcon.ToBitmap();
            this.lblAppName.Text = Path.GetFileNameWithoutExtension(Application.ExecutablePath);
        }
    }
}
