/*
 * Renders thumbnails and a preview pane for ZIP archives inside a host window. GetThumbnail walks
 * the archive entries and extracts the first one that one of the nested plugin handlers claims. It
 * draws that image centred in the cell, adds a folder badge, and adds a lock badge when it reaches
 * an encrypted entry. The preview methods share the fields previewFilePath, previewTempDir and
 * previewPathNames. MainWindow must be set before AddPreviewInstance runs, and AddPreviewInstance
 * must run before BeginPreview. Clicking the preview extracts the whole archive to a temporary
 * folder and passes the file list to the main window.
 */
using System;
using System.Collections.Generic;
using ACPlugin;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ZipFormat
{
	public class ZipFormat : IACPlugin , IDisposable
	{
		Bitmap lockImage;
		Bitmap folderImage;
		/// <summary>
		/// Releases the scaled badge bitmaps and the nested plugin host, and nulls each one so a
		/// second call does nothing. The preview controls and timer are released in
		/// RemovePreviewInstance, not here.
		/// </summary>
		public void Dispose()
		{
			if (lockImage != null)
			{
				lockImage.Dispose();
				lockImage = null;
			}
			if (folderImage != null)
			{
				folderImage.Dispose();
				folderImage = null;
			}
			if (plugin != null)
			{
				plugin.Dispose();
				plugin = null;
			}
		}
		private IACPluginMainWindow mainWindow;
		public IACPluginMainWindow MainWindow
		{
			get { return this.mainWindow; }
			set { mainWindow = value; }
		}
		/// <summary>
		/// Compared after lowercasing both sides, so ".ZIP" also matches.
		/// </summary>
		static string[] supportExtension = new string[]
		{
			".zip"
		};
		public ZipFormat()
		{
			// Each resource image is copied and scaled to 24x24, so the later fields become 48
			// (double) and 12 (half).
			lockImage = new Bitmap(Properties.Resources.LockImage, 24, 24);
			folderImage = new Bitmap(Properties.Resources.FolderImage, 24, 24);
			iconDoubleWidth = folderImage.Width * 2;
			iconDoubleHeight = folderImage.Height * 2;
			iconHarfWidth = folderImage.Width / 2;
			iconHarfHeight = folderImage.Height / 2;
			tempBaseDir = Path.GetTempPath();
			// Passes this assembly's file name to Plugin; its Instances are the handlers asked to
			// render archive entries.
			this.plugin = new Plugin(new string[] { Path.GetFileName(System.Reflection.Assembly.GetExecutingAssembly().EscapedCodeBase) });
		}

		public bool IsSupported(string extension)
		{
			for (int i = 0; i < supportExtension.Length; i++)
			{
				if (string.Equals(supportExtension[i].ToLower(), extension.ToLower()))
				{
					return true;
				}
			}
			return false;
		}
		public bool IsThumbnailSupported(string extension)
		{
			return true;
		}
		public bool IsThumbnailGeneratedAsync(string extension)
		{
			return true;
		}
		/// <summary>
		/// Scanning stops at the first encrypted entry or at the first entry that yields a bitmap.
		/// If neither gives an image, the archive's own associated icon is used. The temporary
		/// folder is deleted on success and on failure.
		/// </summary>
		public Bitmap GetThumbnail(string path, string extension, int cellWidth, int cellHeight)
		{
			Bitmap thumbnail = null;
			string tempDir = null;
			Bitmap bmp = null;
			bool isCrypted = false;
			try
			{
				tempDir = CreateTempDirectory();
				using (SharpZipWrapper.ZipFile zf = new SharpZipWrapper.ZipFile(path))
                {
					while (true)
					{
						SharpZipWrapper.IZipEntryFile entry = zf.GetZipEntry();//エントリ一つずつ取得するループ
						if (entry == null)
						{
							break;
						}
						if (entry.IsCrypted == true)
						{
							isCrypted = true;
							break;
						}
						foreach (IACPlugin iap in this.plugin.Instances)
						{
							if (iap.IsSupported(entry.Extension) == true)
							{
								// Extraction happens only when a handler claims the extension.
								// Only the first claiming handler is tried for each entry, and the
								// extracted file is deleted straight away.
								string filepath = zf.unZipCurrentEntry(tempDir);
								if (iap.IsThumbnailSupported(entry.Extension) == true)
								{
									bmp = iap.GetThumbnail(filepath, entry.Extension, cellWidth, cellHeight);
								}
								if (bmp == null)
								{
									Icon icon = Icon.ExtractAssociatedIcon(filepath);
									bmp = icon.ToBitmap();
									icon.Dispose();
								}
								File.Delete(filepath);
								break;
							}
						}
						// With no bitmap yet, the loop moves on to the next entry.
						if (bmp != null)
						{
							break;
						}
					}
					if (bmp == null)
					{
						Icon icon = Icon.ExtractAssociatedIcon(path);
						bmp = icon.ToBitmap();
						icon.Dispose();
					}
					if (bmp != null)
					{
						Graphics bmpGraphics = Graphics.FromImage(bmp);
						thumbnail = new Bitmap(cellWidth, cellHeight, bmpGraphics);
						bmpGraphics.Dispose();
						Graphics g = Graphics.FromImage(thumbnail);
						g.FillRectangle(SystemBrushes.Window, 0, 0, thumbnail.Width, thumbnail.Height);
						// Centres the image; an image larger than the cell gets a negative offset
						// and is cropped on both sides.
						g.DrawImage(bmp, (thumbnail.Width - bmp.Width) / 2, (thumbnail.Height - bmp.Height) / 2, bmp.Width, bmp.Height);
						int drawImageWidth;
						int drawImageHeight;
						// Example: a 100x40 cell has 40 < 48, so both badges are drawn at 12x12
						// with y = 26; the lock sits at x = 14.
						if (thumbnail.Width < iconDoubleWidth || thumbnail.Height < iconDoubleHeight)
						{
							drawImageWidth = iconHarfWidth;
							drawImageHeight = iconHarfHeight;
						}
						else
						{
							drawImageWidth = folderImage.Width;
							drawImageHeight = folderImage.Height;
						}
						g.DrawImage(folderImage, 2, thumbnail.Height - drawImageHeight - 2, drawImageWidth, drawImageHeight);
						if (isCrypted == true)
						{
							g.DrawImage(lockImage, drawImageWidth + 2, thumbnail.Height - drawImageHeight - 2, drawImageWidth, drawImageHeight);
						}
						g.DrawRectangle(SystemPens.WindowFrame, 0, 0, thumbnail.Width - 1, thumbnail.Height - 1);
						g.Dispose();
						bmp.Dispose();
					}
				}
				// A failed delete is retried once after 100 ms; a second failure reaches the outer
				// catch, which logs it and rethrows.
				try//念のため
				{
					Directory.Delete(tempDir, true);
				}
				catch (Exception)
				{
					System.Threading.Thread.Sleep(100);
					Directory.Delete(tempDir, true);
				}
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
				{
					mainWindow.WriteException(ex, "");
				}
				// 展開したファイルを残さない
				if (tempDir != null)
				{
					Directory.Delete(tempDir, true);
				}
				// Wraps and rethrows, so the caller still sees the failure after logging and
				// cleanup.
				throw new Exception(ex.Message, ex);
			}
			return thumbnail;
		}

		/// <summary>
		/// Ignores its arguments and acts on the archive recorded by BeginPreview.
		/// </summary>
		public void ClickEnterOnList(String path, String extension)
		{
			label_Click(null, null);
		}

		public bool IsPreviewSupported(string extension)
		{
			return true;
		}
		private Label label;
		private Button btnSizeChange;
		private Timer timer;
		/// <summary>
		/// Creates the controls only once and returns false if they already exist. The 500 ms timer
		/// is created here but starts only in BeginPreview.
		/// </summary>
		public bool AddPreviewInstance()
		{
			if (label != null)
			{
				return false;
			}
			btnSizeChange = new Button();
			mainWindow.PreviewPanel.Controls.Add(btnSizeChange);
			btnSizeChange.Click += new EventHandler(label_Click);
			btnSizeChange.Size = new Size(25, 25);
			btnSizeChange.FlatStyle = FlatStyle.Flat;
			btnSizeChange.Text = "□";
			btnSizeChange.TextAlign = ContentAlignment.MiddleCenter;
			btnSizeChange.Location = new Point(mainWindow.PreviewPanel.Width - btnSizeChange.Size.Width - 2, 0);
			btnSizeChange.Anchor = AnchorStyles.Right | AnchorStyles.Top;
			label = new Label();
			mainWindow.PreviewPanel.Controls.Add(label);
			label.DoubleClick += new EventHandler(label_Click);
			label.Dock = DockStyle.Fill;
			label.Text = "圧縮ファイル";
			label.TextAlign = ContentAlignment.MiddleCenter;
			label.Font = new System.Drawing.Font("メイリオ", 12, FontStyle.Bold);
			label.ForeColor = Color.Black;
			label.Visible = true;
			timer = new Timer();
			timer.Interval = 500;
			timer.Tick += new EventHandler(timer_Tick);
			return true;
		}
		/// <summary>
		/// Extracts the whole archive once per previewed file. previewPathNames caches the result,
		/// so later clicks only reopen the list. The first encrypted entry prompts for a password,
		/// which is then reused for every later entry.
		/// </summary>
		private void label_Click(object sender, EventArgs e)
		{
			try
			{
				label.Cursor = Cursors.WaitCursor;
				if (previewPathNames == null)
				{
					previewTempDir = CreateTempDirectory();
					using (SharpZipWrapper.ZipFile zf = new SharpZipWrapper.ZipFile(previewFilePath))
					{
						while (true)
						{
							SharpZipWrapper.IZipEntryFile entry = zf.GetZipEntry();//エントリ一つずつ取得するループ
							if (entry == null)
							{
								break;
							}
							if (entry.IsCrypted == true && zf.PassWord == null)
							{
								System.Media.SystemSounds.Question.Play();
								zf.PassWord = MainWindow.ShowInputBox("ZIPファイルにパスワードが設定されています。\nパスワードを入力して下さい", "パスワード入力", "");
							}
							zf.unZipCurrentEntry(previewTempDir);
						}
					}
					// Lists every extracted file, including files in nested folders.
					previewPathNames = Directory.GetFiles(previewTempDir, "*", SearchOption.AllDirectories);
				}
				label.Cursor = Cursors.Default;
				MainWindow.ShowFileList(Path.GetFileName(previewFilePath), previewPathNames);
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
				{
					mainWindow.WriteException(ex, "");
				}
				MessageBox.Show("ZIPファイルの解凍に失敗しました。\n" + previewFilePath, Path.GetFileNameWithoutExtension(Application.ExecutablePath), MessageBoxButtons.OK, MessageBoxIcon.Error);
				label.Cursor = Cursors.Default;
			}
		}
		string previewTempDir = null;
		string previewFilePath = null;
		string previewExtension = null;
		string[] previewPathNames = null;
		/// <summary>
		/// Records the target and restarts the one-shot timer, so the thumbnail is drawn 500 ms
		/// later rather than on every quick selection change. Returns false only when no preview
		/// instance exists; any other exception is swallowed and true is returned.
		/// </summary>
		public bool BeginPreview(string path, string extension)
		{
			try
			{
				if (label == null)
				{
					return false;
				}
				previewFilePath = path;
				previewExtension = extension;
				timer.Start();
			}
			catch (Exception)
			{
			}
			return true;
		}
		/// <summary>
		/// Stops itself first so it fires once per BeginPreview; the thumbnail is sized to the
		/// label.
		/// </summary>
		void timer_Tick(object sender, EventArgs e)
		{
			try
			{
				timer.Stop();
				label.Image = GetThumbnail(previewFilePath, previewExtension, label.Width, label.Height);
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
				{
					mainWindow.WriteException(ex, "");
				}
			}
		}
		/// <summary>
		/// Clearing previewPathNames forces the next click to extract the archive again.
		/// </summary>
		public void StopPreview()
		{
			if (label != null)
			{
				timer.Stop();
				try
				{
					if (label.Image != null)
					{
						label.Image.Dispose();
						label.Image = null;
					}
					previewFilePath = null;
					previewExtension = null;
					previewPathNames = null;
					// The directory is deleted last, so a failure leaves no file list behind.
					if (previewTempDir != null)
					{
						Directory.Delete(previewTempDir, true);
						previewTempDir = null;
					}
				}
				catch (Exception ex)
				{
					if (mainWindow != null)
					{
						mainWindow.WriteException(ex, previewTempDir);
					}
				}
			}
		}
		/// <summary>
		/// Does the same cleanup as StopPreview, but only while a preview is active. It then
		/// unhooks and disposes the timer and both controls. The label's font is disposed
		/// separately because it was created in AddPreviewInstance.
		/// </summary>
		public void RemovePreviewInstance()
		{
			if (label != null)
			{
				try
				{
					if (previewFilePath != null)
					{
						timer.Stop();
						if (label.Image != null)
						{
							label.Image.Dispose();
							label.Image = null;
						}
						previewFilePath = null;
						previewExtension = null;
						previewPathNames = null;
						if (previewTempDir != null)
						{
							Directory.Delete(previewTempDir, true);
							previewTempDir = null;
						}
					}
					timer.Tick -= new EventHandler(timer_Tick);
					timer.Dispose();
					timer = null;
					mainWindow.PreviewPanel.Controls.Remove(label);
					label.Font.Dispose();
					label.Dispose();
					label = null;
					mainWindow.PreviewPanel.Controls.Remove(btnSizeChange);
					btnSizeChange.Dispose();
					btnSizeChange = null;
				}
				catch (Exception ex)
				{
					if (mainWindow != null)
					{
						mainWindow.WriteException(ex, previewFilePath);
					}
				}
			}
		}

		#region ユーティリティ
		ACPlugin.Plugin plugin;
		int iconDoubleWidth;
		int iconDoubleHeight;
		int iconHarfWidth;
		int iconHarfHeight;
		string tempBaseDir;
		/// <summary>
		/// Tries random names under the system temp path until it finds one that does not exist.
		/// Path.GetTempPath ends with a separator, so plain concatenation forms a valid path. On
		/// failure it logs the error and returns null.
		/// </summary>
		string CreateTempDirectory()
		{
			string tempDir = null;
			try
			{
				do
				{
					tempDir = tempBaseDir + System.IO.Path.GetRandomFileName();
				} while (Directory.Exists(tempDir));
				Directory.CreateDirectory(tempDir);
				return tempDir;
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
				{
					mainWindow.WriteException(ex, tempDir);
				}
				return null;
			}
		}
		#endregion
	}
}
