/*
 * Borderless, topmost popup showing a status label, an icon-sized thumbnail and a file path while
 * thumbnails are made. Given a parent handle, it posts key and wheel messages on to that parent.
 * SetACFileInfo shows the form on first use, and the image is disposed when the form is hidden or
 * closed.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;

using System.ComponentModel;
using System.Drawing;


namespace AssistCollector
{
	public class WndThumbCreator : System.Windows.Forms.Form
	{
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.PictureBox picThumbnail;
        private System.Windows.Forms.Label label2;

        // 親ウインドウのハンドル
        private IntPtr mainHandle = IntPtr.Zero;

		// コンストラクタ
		public WndThumbCreator()
		{
			InitializeComponent();
		}

        public WndThumbCreator(IntPtr handle)
        {
            InitializeComponent();
            mainHandle = handle;
        }

        // メッセージを受け取って
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Messages are forwarded only when a parent handle was supplied.
            if (IntPtr.Zero != mainHandle)
            {
                switch (m.Msg)
                {
                    case Win32Wrappers.Win32.WM_KEYDOWN:
                        // Messages whose target is not the parent are posted to it and skip this
                        // form's processing, so keystrokes reaching the popup act on the parent.
                        if (!m.HWnd.Equals(mainHandle))
                        {
                            Win32Wrappers.Win32.PostMessage(mainHandle, m.Msg, m.WParam, m.LParam);
                            return;
                        }
                        break;

                    case Win32Wrappers.Win32.WM_MOUSEWHEEL:
                        // 親ウィンドウ以外へのWM_MOUSEWHEELは親ウインドウへポストする.
                        if (!m.HWnd.Equals(mainHandle))
                        {
                            Win32Wrappers.Win32.PostMessage(mainHandle, m.Msg, m.WParam, m.LParam);
                            return;
                        }
                        break;
                }
            }
            base.WndProc(ref m);
        }

        public void SetACFileInfo(ACFileInfo acFileInfo)
        {
			// Does nothing while the thumbnail background display setting is off.
			if (ResMgr.IsEnabledThumbnailBGDisp)
			{
				// An existing image means the form is already showing. With none, this is first
				// use, so the form is shown and kept on top.
				if (picThumbnail.BackgroundImage != null)
				{
					picThumbnail.BackgroundImage.Dispose();
					picThumbnail.BackgroundImage = null;
				}
				else
				{
					this.Show(); this.TopMost = true;
				}
				label2.Text = "サムネイル作成中...";
				// Copied because GetThumbnail returns the ACFileInfo's own bitmap, which it may
				// dispose later. The copy is owned and disposed by this form.
				picThumbnail.BackgroundImage = new Bitmap(acFileInfo.GetThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight));
				lblPath.Text = acFileInfo.Path;
			}
        }

        /// <summary>
        /// Same as SetACFileInfo except for a longer run of trailing dots in the status text.
        /// </summary>
        public void SetACFileInfo2(ACFileInfo acFileInfo)
        {
			if (ResMgr.IsEnabledThumbnailBGDisp)
			{
				if (picThumbnail.BackgroundImage != null)
				{
					picThumbnail.BackgroundImage.Dispose();
					picThumbnail.BackgroundImage = null;
				}
				else
				{
					this.Show(); this.TopMost = true;
				}
				label2.Text = "サムネイル作成中......";
				picThumbnail.BackgroundImage = new Bitmap(acFileInfo.GetThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight));
				lblPath.Text = acFileInfo.Path;
			}
        }


		private void WndThumbCreator_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			if (picThumbnail.BackgroundImage != null)
			{
				picThumbnail.BackgroundImage.Dispose();
				picThumbnail.BackgroundImage = null;
			}
		}

		/// <summary>
		/// Hiding frees the image, so the next SetACFileInfo finds none and shows the form again.
		/// </summary>
		private void WndThumbCreator_VisibleChanged(object sender, EventArgs e)
		{
			if (!this.Visible && picThumbnail.BackgroundImage != null)
			{
				picThumbnail.BackgroundImage.Dispose();
				picThumbnail.BackgroundImage = null;
			}
		}


        /// <summary>
        /// 使用しているリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード 
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
			this.panel1 = new System.Windows.Forms.Panel();
			this.lblPath = new System.Windows.Forms.Label();
			this.picThumbnail = new System.Windows.Forms.PictureBox();
			this.label2 = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picThumbnail)).BeginInit();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.lblPath);
			this.panel1.Controls.Add(this.picThumbnail);
			this.panel1.Controls.Add(this.label2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(301, 76);
			this.panel1.TabIndex = 3;
			// 
			// lblPath
			// 
			this.lblPath.Location = new System.Drawing.Point(50, 35);
			this.lblPath.Name = "lblPath";
			this.lblPath.Size = new System.Drawing.Size(239, 32);
			this.lblPath.TabIndex = 5;
			this.lblPath.Text = "label1";
			// 
			// picThumbnail
			// 
			this.picThumbnail.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.picThumbnail.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.picThumbnail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.picThumbnail.Location = new System.Drawing.Point(12, 32);
			this.picThumbnail.Name = "picThumbnail";
			this.picThumbnail.Size = new System.Drawing.Size(32, 32);
			this.picThumbnail.TabIndex = 4;
			this.picThumbnail.TabStop = false;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.label2.Location = new System.Drawing.Point(12, 9);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(20, 12);
			this.label2.TabIndex = 3;
			this.label2.Text = "lbl";
			// 
			// WndThumbCreator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(301, 76);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "WndThumbCreator";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "AssistCollector";
			this.TopMost = true;
			this.VisibleChanged += new System.EventHandler(this.WndThumbCreator_VisibleChanged);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WndThumbCreator_FormClosed);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picThumbnail)).EndInit();
			this.ResumeLayout(false);

		}
        #endregion
    }
}
