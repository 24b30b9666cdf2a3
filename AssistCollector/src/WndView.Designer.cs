using System;
using System.Windows.Forms;

namespace AssistCollector
{
    partial class WndView
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.BindingSource ACFileInfoBindingSource;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label lblCnt;
        private System.Windows.Forms.ContextMenuStrip contextMenuFileOpe;
        private System.Windows.Forms.ToolStripMenuItem OpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExtrOpenToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem CopyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem ZipxToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ZipcToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ZipcPassToolStripMenuItem;
        private Button btnSetting;
        private Button btnChangeView;
        private Panel previewPanel;
        private Label lblNoSupport;

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.previewPanel = new System.Windows.Forms.Panel();
            this.lblNoSupport = new System.Windows.Forms.Label();
            this.ACFileInfoBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblCnt = new System.Windows.Forms.Label();
            this.contextMenuFileOpe = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.OpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExtrOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.CopyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.ZipxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ZipcToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ZipcPassToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnSetting = new System.Windows.Forms.Button();
            this.btnChangeView = new System.Windows.Forms.Button();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.previewPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ACFileInfoBindingSource)).BeginInit();
            this.contextMenuFileOpe.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(12, 48);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.previewPanel);
            this.splitContainer1.Panel1MinSize = 100;
            this.splitContainer1.Panel2MinSize = 100;
            this.splitContainer1.Size = new System.Drawing.Size(564, 285);
            this.splitContainer1.SplitterDistance = 300;
            this.splitContainer1.TabIndex = 6;
            this.splitContainer1.TabStop = false;
            // 
            // previewPanel
            // 
            this.previewPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.previewPanel.Controls.Add(this.lblNoSupport);
            this.previewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewPanel.Location = new System.Drawing.Point(0, 0);
            this.previewPanel.Name = "previewPanel";
            this.previewPanel.Size = new System.Drawing.Size(300, 285);
            this.previewPanel.TabIndex = 13;
            // 
            // lblNoSupport
            // 
            this.lblNoSupport.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblNoSupport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNoSupport.Font = new System.Drawing.Font("メイリオ", 12F, System.Drawing.FontStyle.Bold);
            this.lblNoSupport.ForeColor = System.Drawing.Color.Firebrick;
            this.lblNoSupport.Location = new System.Drawing.Point(0, 0);
            this.lblNoSupport.Name = "lblNoSupport";
            this.lblNoSupport.Size = new System.Drawing.Size(296, 281);
            this.lblNoSupport.TabIndex = 0;
            this.lblNoSupport.Text = "サポート外のファイル形式です。";
            this.lblNoSupport.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ACFileInfoBindingSource
            // 
            this.ACFileInfoBindingSource.DataSource = typeof(AssistCollector.ACFileInfo);
            this.ACFileInfoBindingSource.ListChanged += new System.ComponentModel.ListChangedEventHandler(this.ACFileInfoBindingSource_ListChanged);
            // 
            // lblCnt
            // 
            this.lblCnt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.lblCnt.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblCnt.Location = new System.Drawing.Point(404, 20);
            this.lblCnt.Name = "lblCnt";
            this.lblCnt.Size = new System.Drawing.Size(103, 18);
            this.lblCnt.TabIndex = 9;
            this.lblCnt.Text = "000000/000000";
            this.lblCnt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // contextMenuFileOpe
            // 
            this.contextMenuFileOpe.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.OpenToolStripMenuItem,
            this.ExtrOpenToolStripMenuItem,
            this.toolStripMenuItem1,
            this.CopyToolStripMenuItem,
            this.toolStripMenuItem2,
            this.ZipxToolStripMenuItem,
            this.ZipcToolStripMenuItem,
            this.ZipcPassToolStripMenuItem});
            this.contextMenuFileOpe.Name = "contextMenuFileOpe";
            this.contextMenuFileOpe.Size = new System.Drawing.Size(197, 148);
            this.contextMenuFileOpe.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuFileOpe_Opening);
            this.contextMenuFileOpe.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.contextMenuFileOpe_Closing);
            // 
            // OpenToolStripMenuItem
            // 
            this.OpenToolStripMenuItem.Name = "OpenToolStripMenuItem";
            this.OpenToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.OpenToolStripMenuItem.Text = "プレビュー最大化";
            this.OpenToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItem_Click);
            // 
            // ExtrOpenToolStripMenuItem
            // 
            this.ExtrOpenToolStripMenuItem.Name = "ExtrOpenToolStripMenuItem";
            this.ExtrOpenToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.ExtrOpenToolStripMenuItem.Text = "外部プログラムで開く";
            this.ExtrOpenToolStripMenuItem.Click += new System.EventHandler(this.ExtrOpenToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(193, 6);
            // 
            // CopyToolStripMenuItem
            // 
            this.CopyToolStripMenuItem.Name = "CopyToolStripMenuItem";
            this.CopyToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.CopyToolStripMenuItem.Text = "コピー";
            this.CopyToolStripMenuItem.Click += new System.EventHandler(this.CopyToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(193, 6);
            // 
            // ZipxToolStripMenuItem
            // 
            this.ZipxToolStripMenuItem.Name = "ZipxToolStripMenuItem";
            this.ZipxToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.ZipxToolStripMenuItem.Text = "ZIP解凍";
            this.ZipxToolStripMenuItem.Click += new System.EventHandler(this.ZipxToolStripMenuItem_Click);
            // 
            // ZipcToolStripMenuItem
            // 
            this.ZipcToolStripMenuItem.Name = "ZipcToolStripMenuItem";
            this.ZipcToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.ZipcToolStripMenuItem.Text = "ZIP圧縮";
            this.ZipcToolStripMenuItem.Click += new System.EventHandler(this.ZipcToolStripMenuItem_Click);
            // 
            // ZipcPassToolStripMenuItem
            // 
            this.ZipcPassToolStripMenuItem.Name = "ZipcPassToolStripMenuItem";
            this.ZipcPassToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.ZipcPassToolStripMenuItem.Text = "ZIP圧縮（PassWord)";
            this.ZipcPassToolStripMenuItem.Click += new System.EventHandler(this.ZipcPassToolStripMenuItem_Click);
            // 
            // btnSetting
            // 
            this.btnSetting.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSetting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSetting.Location = new System.Drawing.Point(544, 6);
            this.btnSetting.Name = "btnSetting";
            this.btnSetting.Size = new System.Drawing.Size(32,32);
            this.btnSetting.TabIndex = 15;
            this.btnSetting.UseVisualStyleBackColor = true;
            this.btnSetting.Click += new System.EventHandler(this.btnSetting_Click);
            // 
            // btnChangeView
            // 
            this.btnChangeView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnChangeView.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnChangeView.Location = new System.Drawing.Point(513, 6);
            this.btnChangeView.Name = "btnChangeView";
            this.btnChangeView.Size = new System.Drawing.Size(32,32);
            this.btnChangeView.TabIndex = 14;
            this.btnChangeView.UseVisualStyleBackColor = true;
            this.btnChangeView.Click += new System.EventHandler(this.btnChangeView_Click);
            // 
            // WndView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(588, 345);
            this.Controls.Add(this.btnSetting);
            this.Controls.Add(this.btnChangeView);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.lblCnt);
            this.Name = "WndView";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "ファイル閲覧";
            this.Load += new System.EventHandler(this.WndView_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.WndView_FormClosed);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.previewPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ACFileInfoBindingSource)).EndInit();
            this.contextMenuFileOpe.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
