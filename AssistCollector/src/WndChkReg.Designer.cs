namespace AssistCollector
{
    partial class WndChkReg
    {
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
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

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblDetail = new System.Windows.Forms.Label();
            this.picNew = new System.Windows.Forms.PictureBox();
            this.lblPathNew = new System.Windows.Forms.Label();
            this.lblPathOld = new System.Windows.Forms.Label();
            this.picOld = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.chkDefaultSelect = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.picNew)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOld)).BeginInit();
            this.SuspendLayout();
            // 
            // lblDetail
            // 
            this.lblDetail.AutoSize = true;
            this.lblDetail.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblDetail.Location = new System.Drawing.Point(23, 18);
            this.lblDetail.Name = "lblDetail";
            this.lblDetail.Size = new System.Drawing.Size(42, 18);
            this.lblDetail.TabIndex = 1;
            this.lblDetail.Text = "label1";
            // 
            // picNew
            // 
            this.picNew.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picNew.Location = new System.Drawing.Point(24, 65);
            this.picNew.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picNew.Name = "picNew";
            this.picNew.Size = new System.Drawing.Size(144, 108);
            this.picNew.TabIndex = 0;
            this.picNew.TabStop = false;
            // 
            // lblPathNew
            // 
            this.lblPathNew.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblPathNew.Location = new System.Drawing.Point(186, 96);
            this.lblPathNew.Name = "lblPathNew";
            this.lblPathNew.Size = new System.Drawing.Size(297, 77);
            this.lblPathNew.TabIndex = 2;
            this.lblPathNew.Text = "label1";
            // 
            // lblPathOld
            // 
            this.lblPathOld.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.lblPathOld.Location = new System.Drawing.Point(186, 219);
            this.lblPathOld.Name = "lblPathOld";
            this.lblPathOld.Size = new System.Drawing.Size(297, 79);
            this.lblPathOld.TabIndex = 4;
            this.lblPathOld.Text = "label1";
            // 
            // picOld
            // 
            this.picOld.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picOld.Location = new System.Drawing.Point(26, 190);
            this.picOld.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.picOld.Name = "picOld";
            this.picOld.Size = new System.Drawing.Size(144, 108);
            this.picOld.TabIndex = 3;
            this.picOld.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("メイリオ", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label2.Location = new System.Drawing.Point(185, 65);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "処理対象ファイル：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("メイリオ", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label3.Location = new System.Drawing.Point(185, 190);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 23);
            this.label3.TabIndex = 6;
            this.label3.Text = "比較ファイル：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnOK.Location = new System.Drawing.Point(277, 345);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(104, 32);
            this.btnOK.TabIndex = 44;
            this.btnOK.Text = "はい";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnCancel.Location = new System.Drawing.Point(387, 345);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 32);
            this.btnCancel.TabIndex = 43;
            this.btnCancel.Text = "いいえ";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDelete.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.btnDelete.Location = new System.Drawing.Point(12, 345);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(156, 32);
            this.btnDelete.TabIndex = 45;
            this.btnDelete.Text = "いいえ（ファイル削除）";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // chkDefaultSelect
            // 
            this.chkDefaultSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDefaultSelect.AutoSize = true;
            this.chkDefaultSelect.Location = new System.Drawing.Point(12, 317);
            this.chkDefaultSelect.Name = "chkDefaultSelect";
            this.chkDefaultSelect.Size = new System.Drawing.Size(231, 22);
            this.chkDefaultSelect.TabIndex = 46;
            this.chkDefaultSelect.Text = "同じ選択を以降の登録確認に適用する";
            this.chkDefaultSelect.UseVisualStyleBackColor = true;
            // 
            // WndChkReg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(503, 389);
            this.ControlBox = false;
            this.Controls.Add(this.chkDefaultSelect);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblPathOld);
            this.Controls.Add(this.picOld);
            this.Controls.Add(this.lblPathNew);
            this.Controls.Add(this.lblDetail);
            this.Controls.Add(this.picNew);
            this.Font = new System.Drawing.Font("メイリオ", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "WndChkReg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "確認";
            this.Load += new System.EventHandler(this.WndChkReg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picNew)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOld)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblDetail;
        private System.Windows.Forms.Label lblPathNew;
        private System.Windows.Forms.Label lblPathOld;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.PictureBox picNew;
        private System.Windows.Forms.PictureBox picOld;
        private System.Windows.Forms.CheckBox chkDefaultSelect;
    }
}
