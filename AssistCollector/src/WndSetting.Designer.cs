namespace AssistCollector
{
    partial class WndSetting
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
            this.lblWatchFolder = new System.Windows.Forms.Label();
            this.txtWatchFolder = new System.Windows.Forms.TextBox();
            this.btnWatchFolder = new System.Windows.Forms.Button();
            this.lblAutoRegFolder = new System.Windows.Forms.Label();
            this.txtAutoRegFolder = new System.Windows.Forms.TextBox();
            this.btnAutoRegFolder = new System.Windows.Forms.Button();
            this.lblStorageFolder = new System.Windows.Forms.Label();
            this.txtStorageFolder = new System.Windows.Forms.TextBox();
            this.btnStorageFolder = new System.Windows.Forms.Button();
            this.lblThumbnailFolder = new System.Windows.Forms.Label();
            this.txtThumbnailFolder = new System.Windows.Forms.TextBox();
            this.btnThumbnailFolder = new System.Windows.Forms.Button();
            this.lblWatchTargetExtension = new System.Windows.Forms.Label();
            this.txtWatchTargetExtension = new System.Windows.Forms.TextBox();
            this.lblManualRegTargetExtension = new System.Windows.Forms.Label();
            this.txtManualRegTargetExtension = new System.Windows.Forms.TextBox();
            this.lblManualRegExcptionFolder = new System.Windows.Forms.Label();
            this.txtManualRegExcptionFolder = new System.Windows.Forms.TextBox();
            this.lblAutoRegInterval = new System.Windows.Forms.Label();
            this.txtAutoRegInterval = new System.Windows.Forms.TextBox();
            this.lblThumbnailWidth = new System.Windows.Forms.Label();
            this.txtThumbnailWidth = new System.Windows.Forms.TextBox();
            this.lblThumbnailHeight = new System.Windows.Forms.Label();
            this.txtThumbnailHeight = new System.Windows.Forms.TextBox();
            this.chkIsAllowedDualReg = new System.Windows.Forms.CheckBox();
            this.chkIsCheckedDualReg = new System.Windows.Forms.CheckBox();
            this.chkIsAllowedSameBinaryReg = new System.Windows.Forms.CheckBox();
            this.chkIsCheckedSameBinaryReg = new System.Windows.Forms.CheckBox();
            this.chkIsAllowedMoveFile = new System.Windows.Forms.CheckBox();
            this.chkIsCheckedMoveFile = new System.Windows.Forms.CheckBox();
            this.chkIsEnabledPreview = new System.Windows.Forms.CheckBox();
            this.chkIsEnabledThumbnail = new System.Windows.Forms.CheckBox();
            this.chkIsEnabledThumbnailBG = new System.Windows.Forms.CheckBox();
            this.chkIsEnabledThumbnailBGDisp = new System.Windows.Forms.CheckBox();
            this.chkIsEnabledThumbnailRG = new System.Windows.Forms.CheckBox();
            this.chkIsCheckedChangeDeleteMode = new System.Windows.Forms.CheckBox();
            this.chkIsCheckedDeleteSingleReg = new System.Windows.Forms.CheckBox();
            this.chkIsCheckedDeleteMultiReg = new System.Windows.Forms.CheckBox();
            this.chkIsCheckedDeleteSingleFile = new System.Windows.Forms.CheckBox();
            this.chkIsCheckedDeleteMultiFile = new System.Windows.Forms.CheckBox();
            this.lblItemDoubleClick = new System.Windows.Forms.Label();
            this.cmbItemDoubleClick = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblWatchFolder
            // 
            this.lblWatchFolder.AutoSize = true;
            this.lblWatchFolder.Location = new System.Drawing.Point(12, 14);
            this.lblWatchFolder.Name = "lblWatchFolder";
            this.lblWatchFolder.Size = new System.Drawing.Size(120, 18);
            this.lblWatchFolder.TabIndex = 0;
            this.lblWatchFolder.Text = "監視フォルダ";
            // 
            // txtWatchFolder
            // 
            this.txtWatchFolder.Location = new System.Drawing.Point(140, 12);
            this.txtWatchFolder.Name = "txtWatchFolder";
            this.txtWatchFolder.Size = new System.Drawing.Size(380, 19);
            this.txtWatchFolder.TabIndex = 1;
            // 
            // btnWatchFolder
            // 
            this.btnWatchFolder.Location = new System.Drawing.Point(526, 11);
            this.btnWatchFolder.Name = "btnWatchFolder";
            this.btnWatchFolder.Size = new System.Drawing.Size(30, 21);
            this.btnWatchFolder.TabIndex = 2;
            this.btnWatchFolder.Text = "...";
            this.btnWatchFolder.UseVisualStyleBackColor = true;
            this.btnWatchFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // lblAutoRegFolder
            // 
            this.lblAutoRegFolder.AutoSize = true;
            this.lblAutoRegFolder.Location = new System.Drawing.Point(12, 40);
            this.lblAutoRegFolder.Name = "lblAutoRegFolder";
            this.lblAutoRegFolder.Size = new System.Drawing.Size(120, 18);
            this.lblAutoRegFolder.TabIndex = 3;
            this.lblAutoRegFolder.Text = "自動登録フォルダ";
            // 
            // txtAutoRegFolder
            // 
            this.txtAutoRegFolder.Location = new System.Drawing.Point(140, 38);
            this.txtAutoRegFolder.Name = "txtAutoRegFolder";
            this.txtAutoRegFolder.Size = new System.Drawing.Size(380, 19);
            this.txtAutoRegFolder.TabIndex = 4;
            // 
            // btnAutoRegFolder
            // 
            this.btnAutoRegFolder.Location = new System.Drawing.Point(526, 37);
            this.btnAutoRegFolder.Name = "btnAutoRegFolder";
            this.btnAutoRegFolder.Size = new System.Drawing.Size(30, 21);
            this.btnAutoRegFolder.TabIndex = 5;
            this.btnAutoRegFolder.Text = "...";
            this.btnAutoRegFolder.UseVisualStyleBackColor = true;
            this.btnAutoRegFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // lblStorageFolder
            // 
            this.lblStorageFolder.AutoSize = true;
            this.lblStorageFolder.Location = new System.Drawing.Point(12, 66);
            this.lblStorageFolder.Name = "lblStorageFolder";
            this.lblStorageFolder.Size = new System.Drawing.Size(120, 18);
            this.lblStorageFolder.TabIndex = 6;
            this.lblStorageFolder.Text = "保存フォルダ";
            // 
            // txtStorageFolder
            // 
            this.txtStorageFolder.Location = new System.Drawing.Point(140, 64);
            this.txtStorageFolder.Name = "txtStorageFolder";
            this.txtStorageFolder.Size = new System.Drawing.Size(380, 19);
            this.txtStorageFolder.TabIndex = 7;
            // 
            // btnStorageFolder
            // 
            this.btnStorageFolder.Location = new System.Drawing.Point(526, 63);
            this.btnStorageFolder.Name = "btnStorageFolder";
            this.btnStorageFolder.Size = new System.Drawing.Size(30, 21);
            this.btnStorageFolder.TabIndex = 8;
            this.btnStorageFolder.Text = "...";
            this.btnStorageFolder.UseVisualStyleBackColor = true;
            this.btnStorageFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // lblThumbnailFolder
            // 
            this.lblThumbnailFolder.AutoSize = true;
            this.lblThumbnailFolder.Location = new System.Drawing.Point(12, 92);
            this.lblThumbnailFolder.Name = "lblThumbnailFolder";
            this.lblThumbnailFolder.Size = new System.Drawing.Size(120, 18);
            this.lblThumbnailFolder.TabIndex = 9;
            this.lblThumbnailFolder.Text = "サムネイルフォルダ";
            // 
            // txtThumbnailFolder
            // 
            this.txtThumbnailFolder.Location = new System.Drawing.Point(140, 90);
            this.txtThumbnailFolder.Name = "txtThumbnailFolder";
            this.txtThumbnailFolder.Size = new System.Drawing.Size(380, 19);
            this.txtThumbnailFolder.TabIndex = 10;
            // 
            // btnThumbnailFolder
            // 
            this.btnThumbnailFolder.Location = new System.Drawing.Point(526, 89);
            this.btnThumbnailFolder.Name = "btnThumbnailFolder";
            this.btnThumbnailFolder.Size = new System.Drawing.Size(30, 21);
            this.btnThumbnailFolder.TabIndex = 11;
            this.btnThumbnailFolder.Text = "...";
            this.btnThumbnailFolder.UseVisualStyleBackColor = true;
            this.btnThumbnailFolder.Click += new System.EventHandler(this.btnFolder_Click);
            // 
            // lblWatchTargetExtension
            // 
            this.lblWatchTargetExtension.AutoSize = true;
            this.lblWatchTargetExtension.Location = new System.Drawing.Point(12, 118);
            this.lblWatchTargetExtension.Name = "lblWatchTargetExtension";
            this.lblWatchTargetExtension.Size = new System.Drawing.Size(120, 18);
            this.lblWatchTargetExtension.TabIndex = 12;
            this.lblWatchTargetExtension.Text = "監視対象拡張子";
            // 
            // txtWatchTargetExtension
            // 
            this.txtWatchTargetExtension.Location = new System.Drawing.Point(140, 116);
            this.txtWatchTargetExtension.Name = "txtWatchTargetExtension";
            this.txtWatchTargetExtension.Size = new System.Drawing.Size(416, 19);
            this.txtWatchTargetExtension.TabIndex = 13;
            // 
            // lblManualRegTargetExtension
            // 
            this.lblManualRegTargetExtension.AutoSize = true;
            this.lblManualRegTargetExtension.Location = new System.Drawing.Point(12, 144);
            this.lblManualRegTargetExtension.Name = "lblManualRegTargetExtension";
            this.lblManualRegTargetExtension.Size = new System.Drawing.Size(120, 18);
            this.lblManualRegTargetExtension.TabIndex = 14;
            this.lblManualRegTargetExtension.Text = "手動登録対象拡張子";
            // 
            // txtManualRegTargetExtension
            // 
            this.txtManualRegTargetExtension.Location = new System.Drawing.Point(140, 142);
            this.txtManualRegTargetExtension.Name = "txtManualRegTargetExtension";
            this.txtManualRegTargetExtension.Size = new System.Drawing.Size(416, 19);
            this.txtManualRegTargetExtension.TabIndex = 15;
            // 
            // lblManualRegExcptionFolder
            // 
            this.lblManualRegExcptionFolder.AutoSize = true;
            this.lblManualRegExcptionFolder.Location = new System.Drawing.Point(12, 170);
            this.lblManualRegExcptionFolder.Name = "lblManualRegExcptionFolder";
            this.lblManualRegExcptionFolder.Size = new System.Drawing.Size(120, 18);
            this.lblManualRegExcptionFolder.TabIndex = 16;
            this.lblManualRegExcptionFolder.Text = "手動登録除外フォルダ";
            // 
            // txtManualRegExcptionFolder
            // 
            this.txtManualRegExcptionFolder.Location = new System.Drawing.Point(140, 168);
            this.txtManualRegExcptionFolder.Name = "txtManualRegExcptionFolder";
            this.txtManualRegExcptionFolder.Size = new System.Drawing.Size(416, 19);
            this.txtManualRegExcptionFolder.TabIndex = 17;
            // 
            // lblAutoRegInterval
            // 
            this.lblAutoRegInterval.AutoSize = true;
            this.lblAutoRegInterval.Location = new System.Drawing.Point(12, 196);
            this.lblAutoRegInterval.Name = "lblAutoRegInterval";
            this.lblAutoRegInterval.Size = new System.Drawing.Size(120, 18);
            this.lblAutoRegInterval.TabIndex = 18;
            this.lblAutoRegInterval.Text = "自動登録間隔（秒）";
            // 
            // txtAutoRegInterval
            // 
            this.txtAutoRegInterval.Location = new System.Drawing.Point(140, 194);
            this.txtAutoRegInterval.Name = "txtAutoRegInterval";
            this.txtAutoRegInterval.Size = new System.Drawing.Size(60, 19);
            this.txtAutoRegInterval.TabIndex = 19;
            // 
            // lblThumbnailWidth
            // 
            this.lblThumbnailWidth.AutoSize = true;
            this.lblThumbnailWidth.Location = new System.Drawing.Point(220, 196);
            this.lblThumbnailWidth.Name = "lblThumbnailWidth";
            this.lblThumbnailWidth.Size = new System.Drawing.Size(80, 18);
            this.lblThumbnailWidth.TabIndex = 20;
            this.lblThumbnailWidth.Text = "サムネイル幅";
            // 
            // txtThumbnailWidth
            // 
            this.txtThumbnailWidth.Location = new System.Drawing.Point(300, 194);
            this.txtThumbnailWidth.Name = "txtThumbnailWidth";
            this.txtThumbnailWidth.Size = new System.Drawing.Size(50, 19);
            this.txtThumbnailWidth.TabIndex = 21;
            // 
            // lblThumbnailHeight
            // 
            this.lblThumbnailHeight.AutoSize = true;
            this.lblThumbnailHeight.Location = new System.Drawing.Point(370, 196);
            this.lblThumbnailHeight.Name = "lblThumbnailHeight";
            this.lblThumbnailHeight.Size = new System.Drawing.Size(90, 18);
            this.lblThumbnailHeight.TabIndex = 22;
            this.lblThumbnailHeight.Text = "サムネイル高さ";
            // 
            // txtThumbnailHeight
            // 
            this.txtThumbnailHeight.Location = new System.Drawing.Point(460, 194);
            this.txtThumbnailHeight.Name = "txtThumbnailHeight";
            this.txtThumbnailHeight.Size = new System.Drawing.Size(50, 19);
            this.txtThumbnailHeight.TabIndex = 23;
            // 
            // chkIsAllowedDualReg
            // 
            this.chkIsAllowedDualReg.AutoSize = true;
            this.chkIsAllowedDualReg.Location = new System.Drawing.Point(12, 226);
            this.chkIsAllowedDualReg.Name = "chkIsAllowedDualReg";
            this.chkIsAllowedDualReg.Size = new System.Drawing.Size(260, 18);
            this.chkIsAllowedDualReg.TabIndex = 24;
            this.chkIsAllowedDualReg.Text = "二重登録を許可する";
            this.chkIsAllowedDualReg.UseVisualStyleBackColor = true;
            // 
            // chkIsCheckedDualReg
            // 
            this.chkIsCheckedDualReg.AutoSize = true;
            this.chkIsCheckedDualReg.Location = new System.Drawing.Point(12, 248);
            this.chkIsCheckedDualReg.Name = "chkIsCheckedDualReg";
            this.chkIsCheckedDualReg.Size = new System.Drawing.Size(260, 18);
            this.chkIsCheckedDualReg.TabIndex = 25;
            this.chkIsCheckedDualReg.Text = "二重登録時に確認する";
            this.chkIsCheckedDualReg.UseVisualStyleBackColor = true;
            // 
            // chkIsAllowedSameBinaryReg
            // 
            this.chkIsAllowedSameBinaryReg.AutoSize = true;
            this.chkIsAllowedSameBinaryReg.Location = new System.Drawing.Point(12, 270);
            this.chkIsAllowedSameBinaryReg.Name = "chkIsAllowedSameBinaryReg";
            this.chkIsAllowedSameBinaryReg.Size = new System.Drawing.Size(260, 18);
            this.chkIsAllowedSameBinaryReg.TabIndex = 26;
            this.chkIsAllowedSameBinaryReg.Text = "同一内容ファイルの登録を許可する";
            this.chkIsAllowedSameBinaryReg.UseVisualStyleBackColor = true;
            // 
            // chkIsCheckedSameBinaryReg
            // 
            this.chkIsCheckedSameBinaryReg.AutoSize = true;
            this.chkIsCheckedSameBinaryReg.Location = new System.Drawing.Point(12, 292);
            this.chkIsCheckedSameBinaryReg.Name = "chkIsCheckedSameBinaryReg";
            this.chkIsCheckedSameBinaryReg.Size = new System.Drawing.Size(260, 18);
            this.chkIsCheckedSameBinaryReg.TabIndex = 27;
            this.chkIsCheckedSameBinaryReg.Text = "同一内容ファイルの登録時に確認する";
            this.chkIsCheckedSameBinaryReg.UseVisualStyleBackColor = true;
            // 
            // chkIsAllowedMoveFile
            // 
            this.chkIsAllowedMoveFile.AutoSize = true;
            this.chkIsAllowedMoveFile.Location = new System.Drawing.Point(12, 314);
            this.chkIsAllowedMoveFile.Name = "chkIsAllowedMoveFile";
            this.chkIsAllowedMoveFile.Size = new System.Drawing.Size(260, 18);
            this.chkIsAllowedMoveFile.TabIndex = 28;
            this.chkIsAllowedMoveFile.Text = "ファイル移動と見なす";
            this.chkIsAllowedMoveFile.UseVisualStyleBackColor = true;
            // 
            // chkIsCheckedMoveFile
            // 
            this.chkIsCheckedMoveFile.AutoSize = true;
            this.chkIsCheckedMoveFile.Location = new System.Drawing.Point(12, 336);
            this.chkIsCheckedMoveFile.Name = "chkIsCheckedMoveFile";
            this.chkIsCheckedMoveFile.Size = new System.Drawing.Size(260, 18);
            this.chkIsCheckedMoveFile.TabIndex = 29;
            this.chkIsCheckedMoveFile.Text = "ファイル移動時に確認する";
            this.chkIsCheckedMoveFile.UseVisualStyleBackColor = true;
            // 
            // chkIsEnabledPreview
            // 
            this.chkIsEnabledPreview.AutoSize = true;
            this.chkIsEnabledPreview.Location = new System.Drawing.Point(12, 358);
            this.chkIsEnabledPreview.Name = "chkIsEnabledPreview";
            this.chkIsEnabledPreview.Size = new System.Drawing.Size(260, 18);
            this.chkIsEnabledPreview.TabIndex = 30;
            this.chkIsEnabledPreview.Text = "プレビューを表示する";
            this.chkIsEnabledPreview.UseVisualStyleBackColor = true;
            // 
            // chkIsEnabledThumbnail
            // 
            this.chkIsEnabledThumbnail.AutoSize = true;
            this.chkIsEnabledThumbnail.Location = new System.Drawing.Point(290, 226);
            this.chkIsEnabledThumbnail.Name = "chkIsEnabledThumbnail";
            this.chkIsEnabledThumbnail.Size = new System.Drawing.Size(270, 18);
            this.chkIsEnabledThumbnail.TabIndex = 31;
            this.chkIsEnabledThumbnail.Text = "サムネイルを表示する";
            this.chkIsEnabledThumbnail.UseVisualStyleBackColor = true;
            // 
            // chkIsEnabledThumbnailBG
            // 
            this.chkIsEnabledThumbnailBG.AutoSize = true;
            this.chkIsEnabledThumbnailBG.Location = new System.Drawing.Point(290, 248);
            this.chkIsEnabledThumbnailBG.Name = "chkIsEnabledThumbnailBG";
            this.chkIsEnabledThumbnailBG.Size = new System.Drawing.Size(270, 18);
            this.chkIsEnabledThumbnailBG.TabIndex = 32;
            this.chkIsEnabledThumbnailBG.Text = "サムネイルをバックグラウンドで作成する";
            this.chkIsEnabledThumbnailBG.UseVisualStyleBackColor = true;
            // 
            // chkIsEnabledThumbnailBGDisp
            // 
            this.chkIsEnabledThumbnailBGDisp.AutoSize = true;
            this.chkIsEnabledThumbnailBGDisp.Location = new System.Drawing.Point(290, 270);
            this.chkIsEnabledThumbnailBGDisp.Name = "chkIsEnabledThumbnailBGDisp";
            this.chkIsEnabledThumbnailBGDisp.Size = new System.Drawing.Size(270, 18);
            this.chkIsEnabledThumbnailBGDisp.TabIndex = 33;
            this.chkIsEnabledThumbnailBGDisp.Text = "バックグラウンド作成の状況を表示する";
            this.chkIsEnabledThumbnailBGDisp.UseVisualStyleBackColor = true;
            // 
            // chkIsEnabledThumbnailRG
            // 
            this.chkIsEnabledThumbnailRG.AutoSize = true;
            this.chkIsEnabledThumbnailRG.Location = new System.Drawing.Point(290, 292);
            this.chkIsEnabledThumbnailRG.Name = "chkIsEnabledThumbnailRG";
            this.chkIsEnabledThumbnailRG.Size = new System.Drawing.Size(270, 18);
            this.chkIsEnabledThumbnailRG.TabIndex = 34;
            this.chkIsEnabledThumbnailRG.Text = "登録時にサムネイルを作成する";
            this.chkIsEnabledThumbnailRG.UseVisualStyleBackColor = true;
            // 
            // chkIsCheckedChangeDeleteMode
            // 
            this.chkIsCheckedChangeDeleteMode.AutoSize = true;
            this.chkIsCheckedChangeDeleteMode.Location = new System.Drawing.Point(290, 314);
            this.chkIsCheckedChangeDeleteMode.Name = "chkIsCheckedChangeDeleteMode";
            this.chkIsCheckedChangeDeleteMode.Size = new System.Drawing.Size(270, 18);
            this.chkIsCheckedChangeDeleteMode.TabIndex = 35;
            this.chkIsCheckedChangeDeleteMode.Text = "削除モード切替時に確認する";
            this.chkIsCheckedChangeDeleteMode.UseVisualStyleBackColor = true;
            // 
            // chkIsCheckedDeleteSingleReg
            // 
            this.chkIsCheckedDeleteSingleReg.AutoSize = true;
            this.chkIsCheckedDeleteSingleReg.Location = new System.Drawing.Point(290, 336);
            this.chkIsCheckedDeleteSingleReg.Name = "chkIsCheckedDeleteSingleReg";
            this.chkIsCheckedDeleteSingleReg.Size = new System.Drawing.Size(270, 18);
            this.chkIsCheckedDeleteSingleReg.TabIndex = 36;
            this.chkIsCheckedDeleteSingleReg.Text = "登録削除（1件）時に確認する";
            this.chkIsCheckedDeleteSingleReg.UseVisualStyleBackColor = true;
            // 
            // chkIsCheckedDeleteMultiReg
            // 
            this.chkIsCheckedDeleteMultiReg.AutoSize = true;
            this.chkIsCheckedDeleteMultiReg.Location = new System.Drawing.Point(290, 358);
            this.chkIsCheckedDeleteMultiReg.Name = "chkIsCheckedDeleteMultiReg";
            this.chkIsCheckedDeleteMultiReg.Size = new System.Drawing.Size(270, 18);
            this.chkIsCheckedDeleteMultiReg.TabIndex = 37;
            this.chkIsCheckedDeleteMultiReg.Text = "登録削除（複数）時に確認する";
            this.chkIsCheckedDeleteMultiReg.UseVisualStyleBackColor = true;
            // 
            // chkIsCheckedDeleteSingleFile
            // 
            this.chkIsCheckedDeleteSingleFile.AutoSize = true;
            this.chkIsCheckedDeleteSingleFile.Location = new System.Drawing.Point(290, 380);
            this.chkIsCheckedDeleteSingleFile.Name = "chkIsCheckedDeleteSingleFile";
            this.chkIsCheckedDeleteSingleFile.Size = new System.Drawing.Size(270, 18);
            this.chkIsCheckedDeleteSingleFile.TabIndex = 38;
            this.chkIsCheckedDeleteSingleFile.Text = "ファイル削除（1件）時に確認する";
            this.chkIsCheckedDeleteSingleFile.UseVisualStyleBackColor = true;
            // 
            // chkIsCheckedDeleteMultiFile
            // 
            this.chkIsCheckedDeleteMultiFile.AutoSize = true;
            this.chkIsCheckedDeleteMultiFile.Location = new System.Drawing.Point(290, 402);
            this.chkIsCheckedDeleteMultiFile.Name = "chkIsCheckedDeleteMultiFile";
            this.chkIsCheckedDeleteMultiFile.Size = new System.Drawing.Size(270, 18);
            this.chkIsCheckedDeleteMultiFile.TabIndex = 39;
            this.chkIsCheckedDeleteMultiFile.Text = "ファイル削除（複数）時に確認する";
            this.chkIsCheckedDeleteMultiFile.UseVisualStyleBackColor = true;
            // 
            // lblItemDoubleClick
            // 
            this.lblItemDoubleClick.AutoSize = true;
            this.lblItemDoubleClick.Location = new System.Drawing.Point(12, 432);
            this.lblItemDoubleClick.Name = "lblItemDoubleClick";
            this.lblItemDoubleClick.Size = new System.Drawing.Size(120, 18);
            this.lblItemDoubleClick.TabIndex = 40;
            this.lblItemDoubleClick.Text = "ダブルクリック時の動作";
            // 
            // cmbItemDoubleClick
            // 
            this.cmbItemDoubleClick.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbItemDoubleClick.FormattingEnabled = true;
            this.cmbItemDoubleClick.Items.AddRange(new object[] {
            "プレビューを最大化する",
            "外部プログラムで開く",
            "変更画面を開く"});
            this.cmbItemDoubleClick.Location = new System.Drawing.Point(140, 430);
            this.cmbItemDoubleClick.Name = "cmbItemDoubleClick";
            this.cmbItemDoubleClick.Size = new System.Drawing.Size(180, 20);
            this.cmbItemDoubleClick.TabIndex = 41;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(380, 464);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(85, 27);
            this.btnOK.TabIndex = 42;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(471, 464);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(85, 27);
            this.btnCancel.TabIndex = 43;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // WndSetting
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(568, 503);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cmbItemDoubleClick);
            this.Controls.Add(this.lblItemDoubleClick);
            this.Controls.Add(this.chkIsCheckedDeleteMultiFile);
            this.Controls.Add(this.chkIsCheckedDeleteSingleFile);
            this.Controls.Add(this.chkIsCheckedDeleteMultiReg);
            this.Controls.Add(this.chkIsCheckedDeleteSingleReg);
            this.Controls.Add(this.chkIsCheckedChangeDeleteMode);
            this.Controls.Add(this.chkIsEnabledThumbnailRG);
            this.Controls.Add(this.chkIsEnabledThumbnailBGDisp);
            this.Controls.Add(this.chkIsEnabledThumbnailBG);
            this.Controls.Add(this.chkIsEnabledThumbnail);
            this.Controls.Add(this.chkIsEnabledPreview);
            this.Controls.Add(this.chkIsCheckedMoveFile);
            this.Controls.Add(this.chkIsAllowedMoveFile);
            this.Controls.Add(this.chkIsCheckedSameBinaryReg);
            this.Controls.Add(this.chkIsAllowedSameBinaryReg);
            this.Controls.Add(this.chkIsCheckedDualReg);
            this.Controls.Add(this.chkIsAllowedDualReg);
            this.Controls.Add(this.txtThumbnailHeight);
            this.Controls.Add(this.lblThumbnailHeight);
            this.Controls.Add(this.txtThumbnailWidth);
            this.Controls.Add(this.lblThumbnailWidth);
            this.Controls.Add(this.txtAutoRegInterval);
            this.Controls.Add(this.lblAutoRegInterval);
            this.Controls.Add(this.txtManualRegExcptionFolder);
            this.Controls.Add(this.lblManualRegExcptionFolder);
            this.Controls.Add(this.txtManualRegTargetExtension);
            this.Controls.Add(this.lblManualRegTargetExtension);
            this.Controls.Add(this.txtWatchTargetExtension);
            this.Controls.Add(this.lblWatchTargetExtension);
            this.Controls.Add(this.btnThumbnailFolder);
            this.Controls.Add(this.txtThumbnailFolder);
            this.Controls.Add(this.lblThumbnailFolder);
            this.Controls.Add(this.btnStorageFolder);
            this.Controls.Add(this.txtStorageFolder);
            this.Controls.Add(this.lblStorageFolder);
            this.Controls.Add(this.btnAutoRegFolder);
            this.Controls.Add(this.txtAutoRegFolder);
            this.Controls.Add(this.lblAutoRegFolder);
            this.Controls.Add(this.btnWatchFolder);
            this.Controls.Add(this.txtWatchFolder);
            this.Controls.Add(this.lblWatchFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WndSetting";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "設定";
            this.Load += new System.EventHandler(this.WndSetting_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblWatchFolder;
        private System.Windows.Forms.TextBox txtWatchFolder;
        private System.Windows.Forms.Button btnWatchFolder;
        private System.Windows.Forms.Label lblAutoRegFolder;
        private System.Windows.Forms.TextBox txtAutoRegFolder;
        private System.Windows.Forms.Button btnAutoRegFolder;
        private System.Windows.Forms.Label lblStorageFolder;
        private System.Windows.Forms.TextBox txtStorageFolder;
        private System.Windows.Forms.Button btnStorageFolder;
        private System.Windows.Forms.Label lblThumbnailFolder;
        private System.Windows.Forms.TextBox txtThumbnailFolder;
        private System.Windows.Forms.Button btnThumbnailFolder;
        private System.Windows.Forms.Label lblWatchTargetExtension;
        private System.Windows.Forms.TextBox txtWatchTargetExtension;
        private System.Windows.Forms.Label lblManualRegTargetExtension;
        private System.Windows.Forms.TextBox txtManualRegTargetExtension;
        private System.Windows.Forms.Label lblManualRegExcptionFolder;
        private System.Windows.Forms.TextBox txtManualRegExcptionFolder;
        private System.Windows.Forms.Label lblAutoRegInterval;
        private System.Windows.Forms.TextBox txtAutoRegInterval;
        private System.Windows.Forms.Label lblThumbnailWidth;
        private System.Windows.Forms.TextBox txtThumbnailWidth;
        private System.Windows.Forms.Label lblThumbnailHeight;
        private System.Windows.Forms.TextBox txtThumbnailHeight;
        private System.Windows.Forms.CheckBox chkIsAllowedDualReg;
        private System.Windows.Forms.CheckBox chkIsCheckedDualReg;
        private System.Windows.Forms.CheckBox chkIsAllowedSameBinaryReg;
        private System.Windows.Forms.CheckBox chkIsCheckedSameBinaryReg;
        private System.Windows.Forms.CheckBox chkIsAllowedMoveFile;
        private System.Windows.Forms.CheckBox chkIsCheckedMoveFile;
        private System.Windows.Forms.CheckBox chkIsEnabledPreview;
        private System.Windows.Forms.CheckBox chkIsEnabledThumbnail;
        private System.Windows.Forms.CheckBox chkIsEnabledThumbnailBG;
        private System.Windows.Forms.CheckBox chkIsEnabledThumbnailBGDisp;
        private System.Windows.Forms.CheckBox chkIsEnabledThumbnailRG;
        private System.Windows.Forms.CheckBox chkIsCheckedChangeDeleteMode;
        private System.Windows.Forms.CheckBox chkIsCheckedDeleteSingleReg;
        private System.Windows.Forms.CheckBox chkIsCheckedDeleteMultiReg;
        private System.Windows.Forms.CheckBox chkIsCheckedDeleteSingleFile;
        private System.Windows.Forms.CheckBox chkIsCheckedDeleteMultiFile;
        private System.Windows.Forms.Label lblItemDoubleClick;
        private System.Windows.Forms.ComboBox cmbItemDoubleClick;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
