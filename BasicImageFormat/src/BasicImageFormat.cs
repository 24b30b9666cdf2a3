/*
 * Adds image thumbnails and a preview pane to a host main window for the file extensions listed in
 * the SupportFormat setting. GetThumbnail loads the file, scales it to fit the list cell and
 * centres it on a window-coloured cell. AddPreviewInstance puts three buttons and a picture box on
 * the host's preview panel. BeginPreview then loads a file into it, and StopPreview releases that
 * image. Animated images are handed to AnimatedImage, which draws each frame itself in the picture
 * box's Paint event instead of setting Image. RemovePreviewInstance, also run from Dispose,
 * releases the image, removes the controls and asks the host to reset the panel size.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace BasicImageFormat
{
    public class BasicImageFormat : ACPlugin.IACPlugin, IDisposable
    {
        /// <summary>
        /// Static, so every instance shares one list, and each new instance splits the setting
        /// again into it; entries keep their leading dot, as in ".jpg".
        /// </summary>
        static string[] supportExtension;
        private PictureBox pictureBox = null;
        /// <summary>
        /// Non-null only while an animated image is previewed; StopPreview and
        /// RemovePreviewInstance use it to choose which release path to take.
        /// </summary>
        private AnimatedImage animatedImage = null;
        private Button btnLeftTurn;
        private Button btnRigthTurn;
        private Button btnSizeChange;

        /// <summary>
        /// Set by the host through MainWindow; AddPreviewInstance, ClickEnterOnList and the button
        /// handlers call into it without a null check.
        /// </summary>
        ACPlugin.IACPluginMainWindow mainWindow;

        public BasicImageFormat()
        {
            // Splits on ";" with no limit (-1), so the default setting gives seven extensions.
            supportExtension = Microsoft.VisualBasic.Strings.Split(basicImageFormat.Properties.Settings.Default.SupportFormat, ";", -1, Microsoft.VisualBasic.CompareMethod.Text);
        }

        #region IDispose メンバー

        public void Dispose()
        {
            // Releasing the preview first removes the controls from the host panel before the
            // settings are saved.
            RemovePreviewInstance();

            basicImageFormat.Properties.Settings.Default.SupportFormat = basicImageFormat.Properties.Settings.Default.SupportFormat;
            basicImageFormat.Properties.Settings.Default.Save();
        }

        #endregion

        #region プロパティ
        public ACPlugin.IACPluginMainWindow MainWindow
        {
            get
            {
                return mainWindow;
            }
            set
            {
                mainWindow = value;
            }
        }
        #endregion

        #region IACPlugin メンバー
        /// <summary>
        /// サムネイル生成可能拡張子かどうか
        /// </summary>
        /// <param name="extension"></param>
        /// <returns></returns>
        public bool IsThumbnailSupported(string extension)
        {
            return true;
        }
        /// <summary>
        /// サムネイルを表示するために非同期かどうか
        /// trueの場合一覧表示した直後に一旦空欄としてからGetThumnnailで取得したサムネイルを再描画する。
        /// </summary>
        /// <returns>常にfalse</returns>
        public bool IsThumbnailGeneratedAsync(string extension)
        {
            return false;
        }

        public Bitmap GetThumbnail(string path, string extension, int cellWidth, int cellHeight)
        {
            try
            {
                // The path is made absolute before loading; a missing or unreadable file throws
                // and is handled in the catch below.
                Bitmap bmp = new Bitmap(System.IO.Path.GetFullPath(path));

                //セルにあわせてビットマップのサイズを計算する
                int stretchW = cellWidth * 1000 / bmp.Width;
                int stretchH = cellHeight * 1000 / bmp.Height;
                // The smaller ratio is used so the whole image fits in the cell, in thousandths
                // with integer maths: a 400x200 image in a 100x80 cell gives 250 and 400, so 250
                // is used.
                int stretch = (stretchW < stretchH) ? stretchW : stretchH;

                // With the example ratio of 250 the size is 100x50, which is later drawn at (0,
                // 15) to centre it vertically.
                Size thumbnailSize = new Size(bmp.Width * stretch / 1000, bmp.Height * stretch / 1000);

                // This only makes a canvas of the cell size; the scaled copy of the image in it is
                // covered by the fill on the next lines.
                Bitmap thumbnail = new Bitmap(bmp, cellWidth, cellHeight);
                Graphics g = Graphics.FromImage(thumbnail);
                g.FillRectangle(System.Drawing.SystemBrushes.Window, 0, 0, thumbnail.Width, thumbnail.Height);
                g.DrawImage(bmp, (thumbnail.Width - thumbnailSize.Width)/2, (thumbnail.Height - thumbnailSize.Height)/2, thumbnailSize.Width, thumbnailSize.Height);
                // Width and height are reduced by one because DrawRectangle covers one pixel more
                // than its size, which keeps the border inside the bitmap.
                g.DrawRectangle(System.Drawing.SystemPens.WindowFrame, 0, 0, thumbnail.Width - 1, thumbnail.Height - 1);
                g.Dispose();

                bmp.Dispose();

                return thumbnail;
            }
            catch (Exception e)
            {
                if (mainWindow != null)
                {
                    mainWindow.WriteException(e, "");
                }
                // The error is logged to the host first and then thrown again wrapped, so the
                // caller still sees the failure.
                throw new Exception(e.Message, e);
            }
        }

        public void ClickEnterOnList(string path, string extension)
        {
            mainWindow.Preview_SizeChange(mainWindow.PreviewPanel);
        }

        public bool IsPreviewSupported(string extension)
        {
            return true;
        }
        public bool AddPreviewInstance()
        {
            // A second call while the controls exist adds nothing and returns false.
            if (this.pictureBox != null)
            {
                return false;
            }

            try
            {
                this.btnSizeChange = new Button();
                this.mainWindow.PreviewPanel.Controls.Add(this.btnSizeChange);
                this.btnSizeChange.Click += new EventHandler(btnSizeChange_Click);
                this.btnSizeChange.Size = new Size(25, 21);
                this.btnSizeChange.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                this.btnSizeChange.Text = "□";
                this.btnSizeChange.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                // Buttons are laid out right to left from the panel's right edge with a 2-pixel
                // margin; for a 300-pixel panel the size button sits at x 273, right turn at 213
                // and left turn at 153.
                this.btnSizeChange.Location = new System.Drawing.Point(mainWindow.PreviewPanel.Width - this.btnSizeChange.Size.Width - 2, 0);
                // Anchoring to top and right keeps the buttons at the right edge when the panel is
                // resized.
                this.btnSizeChange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));

                this.btnRigthTurn = new Button();
                this.mainWindow.PreviewPanel.Controls.Add(this.btnRigthTurn);
                this.btnRigthTurn.Click += new EventHandler(btnRigthTurn_Click);
                this.btnRigthTurn.Size = new Size(60, 21);
                this.btnRigthTurn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                this.btnRigthTurn.Text = "右回転";
                this.btnRigthTurn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.btnRigthTurn.Location = new System.Drawing.Point(mainWindow.PreviewPanel.Width - this.btnSizeChange.Size.Width - this.btnRigthTurn.Size.Width - 2, 0);
                this.btnRigthTurn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));

                this.btnLeftTurn = new Button();
                this.mainWindow.PreviewPanel.Controls.Add(this.btnLeftTurn);
                this.btnLeftTurn.Click += new EventHandler(btnLeftTurn_Click);
                this.btnLeftTurn.Size = new Size(60, 21);
                this.btnLeftTurn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
                this.btnLeftTurn.Text = "左回転";
                this.btnLeftTurn.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
                this.btnLeftTurn.Location = new System.Drawing.Point(mainWindow.PreviewPanel.Width - this.btnSizeChange.Size.Width - this.btnRigthTurn.Size.Width - this.btnLeftTurn.Size.Width - 2, 0);
                this.btnLeftTurn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));

                // The picture box is added after the buttons, so in the WinForms z-order it lies
                // behind them while it fills the panel.
                this.pictureBox = new PictureBox();
                this.mainWindow.PreviewPanel.Controls.Add(this.pictureBox);
                // Double-clicking the image does the same as the size button.
                this.pictureBox.DoubleClick += new EventHandler(btnSizeChange_Click);
                this.pictureBox.Dock = DockStyle.Fill;
                this.pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
                this.pictureBox.BackColor = System.Drawing.Color.Black;
                this.pictureBox.Visible = true;

                return true;
            }
            catch (Exception e)
            {
                if (this.mainWindow != null)
                {
                    this.mainWindow.WriteException(e, "");
                }
                return false;
            }
        }
        
        void btnLeftTurn_Click(object sender, EventArgs e)
        {
            try
            {
                // A copy of the shown bitmap is rotated, because libgdiplus fails on rotating the
                // one being shown. For an animated preview the frames are drawn in Paint and Image
                // is not set, so this path ends in the catch and is only logged.
                Bitmap shown = (Bitmap)pictureBox.Image;
                Bitmap img = new Bitmap(shown);
                img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                // The picture box is handed the rotated copy and the old bitmap is released.
                this.pictureBox.Image = img;
                shown.Dispose();
            }
            catch (Exception ex)
            {
                if (this.mainWindow != null)
                {
                    this.mainWindow.WriteException(ex, "");
                }
            }
            return;
        }
        void btnRigthTurn_Click(object sender, EventArgs e)
        {
            try
            {
                // Same steps as the left turn, rotating by 90 degrees instead of 270.
                Bitmap shown = (Bitmap)pictureBox.Image;
                Bitmap img = new Bitmap(shown);
                img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                this.pictureBox.Image = img;
                shown.Dispose();
            }
            catch (Exception ex)
            {
                if (this.mainWindow != null)
                {
                    this.mainWindow.WriteException(ex, "");
                }
            }
            return;
        }

        void btnSizeChange_Click(object sender, EventArgs e)
        {
            this.mainWindow.Preview_SizeChange(this.mainWindow.PreviewPanel);
        }
        public bool BeginPreview(string path, string extension)
        {
            // Without AddPreviewInstance having run there is nowhere to show the image, so nothing
            // is loaded.
            if (this.pictureBox == null)
            {
                return false;
            }

            try
            {
                Bitmap bmp = new Bitmap(System.IO.Path.GetFullPath(path));

                // Animated images are not set as Image; AnimatedImage owns the bitmap and paints
                // its frames onto the picture box.
                if (ImageAnimator.CanAnimate(bmp))
                {
                    this.animatedImage = new AnimatedImage(bmp);
                    this.animatedImage.Animate(this.pictureBox);
                }
                else
                {
                    // The picture box now holds the only reference to the bitmap; StopPreview or
                    // RemovePreviewInstance disposes it.
                    this.pictureBox.Image = bmp;
                }

                return true;
            }
            catch (Exception e)
            {
                if (this.mainWindow != null)
                {
                    this.mainWindow.WriteException(e, "");
                }
                return false;
            }
        }

        public void StopPreview()
        {
            try
            {
                if (this.pictureBox != null)
                {
                    // AnimatedImage.Dispose stops the animation, unhooks Paint and disposes its
                    // bitmap, so Image needs no separate release on that path.
                    if (this.animatedImage != null)
                    {
                        this.animatedImage.Dispose();
                        this.animatedImage = null;
                    }
                    else if (this.pictureBox.Image != null)
                    {
                        this.pictureBox.Image.Dispose();
                        this.pictureBox.Image = null;
                    }
                }
            }
            catch (Exception e)
            {
                if (this.mainWindow != null)
                {
                    this.mainWindow.WriteException(e, "");
                }
            }
        }


        public void RemovePreviewInstance()
        {
            try
            {
                if (this.pictureBox != null)
                {
                    if (this.animatedImage != null)
                    {
                        this.animatedImage.Dispose();
                        this.animatedImage = null;
                    }
                    else if (this.pictureBox.Image != null)
                    {
                        this.pictureBox.Image.Dispose();
                        this.pictureBox.Image = null;
                    }
                    // Each control is removed from the host panel before it is disposed, and its
                    // field is cleared so a later AddPreviewInstance can add it again.
                    this.mainWindow.PreviewPanel.Controls.Remove(this.pictureBox);
                    this.pictureBox.Dispose();
                    this.pictureBox = null;

                    this.mainWindow.PreviewPanel.Controls.Remove(this.btnSizeChange);
                    this.btnSizeChange.Dispose();
                    this.btnSizeChange = null;

                    this.mainWindow.PreviewPanel.Controls.Remove(this.btnRigthTurn);
                    this.btnRigthTurn.Dispose();
                    this.btnRigthTurn = null;

                    this.mainWindow.PreviewPanel.Controls.Remove(this.btnLeftTurn);
                    this.btnLeftTurn.Dispose();
                    this.btnLeftTurn = null;

                    // Called only when controls were present, so a second call does nothing at
                    // all.
                    this.mainWindow.Preview_ResetSize(this.mainWindow.PreviewPanel);
                }
            }
            catch (Exception e)
            {
                if (this.mainWindow != null)
                {
                    this.mainWindow.WriteException(e, "");
                }
            }
        }
        public bool IsSupported(string extension)
        {
            // A linear, case-insensitive scan: ".JPG" matches the ".jpg" entry, but "jpg" without
            // the dot matches no default entry; a null extension throws.
            for (int i = 0; i < supportExtension.Length; i++)
            {
                if (string.Equals(supportExtension[i].ToLower(), extension.ToLower()))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

    }

    /// <summary>
    /// Plays an animated bitmap inside a PictureBox by redrawing the current frame, scaled to fit,
    /// whenever ImageAnimator reports a new frame.
    /// </summary>
    public class AnimatedImage
    {
        Bitmap bmp;
        PictureBox ctr;

        public AnimatedImage(Bitmap bitmap)
        {
            bmp = bitmap;
            ctr = null;
        }

        public void Animate(PictureBox control)
        {
            try
            {
                ctr = control;
                // Subscribing to Paint before starting the animator ensures the first frame change
                // has a handler that draws it; any failure here is silently ignored.
                ctr.Paint += new PaintEventHandler(this.OnFramePaint);
                ImageAnimator.Animate(bmp, new EventHandler(this.OnFrameChanged));
            }
            catch (Exception)
            {
            }
        }

        private void OnFrameChanged(object o, EventArgs e)
        {
            // ImageAnimator calls this when the next frame is due; invalidating makes the control
            // repaint, which runs OnFramePaint.
            ctr.Invalidate();
        }

        private void OnFramePaint(object sender, PaintEventArgs e)
        {
            try
            {
                // Advances the bitmap's active frame to the one that is due; on failure the
                // animation is unregistered and started again.
                ImageAnimator.UpdateFrames(bmp);
            }
            catch
            {
                ImageAnimator.StopAnimate(bmp, new EventHandler(this.OnFrameChanged));
                ImageAnimator.Animate(bmp, new EventHandler(this.OnFrameChanged));
            }

            int w, h;
            int horiStretch, vertiStretch, stretch;
            Size thumbnailSize;
            try
            {
                // The size comes from the control, so the frame is scaled and centred in the whole
                // picture box even when only part of it is repainted.
                w = ctr.ClientSize.Width;
                h = ctr.ClientSize.Height;

                //セルにあわせてビットマップのサイズを計算する
                horiStretch = w * 1000 / bmp.Width;
                vertiStretch = h * 1000 / bmp.Height;
                // A 100x50 frame in a 300x300 client gives 3000 and 6000, so 3000 is used, the
                // frame is drawn at 300x150 and placed at (0, 75).
                stretch = (horiStretch < vertiStretch) ? horiStretch : vertiStretch;

                thumbnailSize = new Size(bmp.Width * stretch / 1000, bmp.Height * stretch / 1000);

                // This copies only the current frame at the scaled size; a client area of zero
                // width or height gives a zero size, which makes the constructor throw and the
                // frame is skipped by the empty catch.
                Bitmap thumbnail = new Bitmap(bmp, thumbnailSize);
                e.Graphics.DrawImage(thumbnail, (w - thumbnail.Width) / 2, (h - thumbnail.Height) / 2);
                thumbnail.Dispose();
                thumbnail = null;
            }
            catch (Exception)
            {
                
            }
        }

        public void Dispose()
        {
            try
            {
                if (ctr != null)
                {
                    // A new delegate on the same object and method compares equal, so this removes
                    // the handler that Animate registered; the Paint handler is removed in the
                    // same way.
                    ImageAnimator.StopAnimate(bmp, new EventHandler(this.OnFrameChanged));
                    ctr.Paint -= new PaintEventHandler(this.OnFramePaint);
                    if (ctr.Image != null)
                    {
                        // Any Image set on the control is released too, because the control is
                        // being handed back empty.
                        ctr.Image.Dispose();
                        ctr.Image = null;
                    }
                    ctr = null;
                }
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
