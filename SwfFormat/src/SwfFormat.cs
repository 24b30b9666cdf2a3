/*
 * Handles ".swf" files for the host: it matches the extension, draws thumbnails by capturing a
 * short-lived Flash player, and runs a live preview in the host's preview panel. The btnSizeChange
 * field doubles as the "preview instance exists" flag. BeginPreview, StopPreview and
 * RemovePreviewInstance do nothing unless AddPreviewInstance has created the buttons first.
 * savePath keeps the last previewed file so the reload button can restart it, and Dispose tears
 * everything down through RemovePreviewInstance.
 */
using System;
using System.Windows.Forms;
using ACPlugin;
using System.Drawing;

namespace SwfFormat
{
	public class SwfFormat : IACPlugin, IDisposable
	{
		// formatTypeExtension ***
		static string[] supportExtension = { ".swf" };
		AxShockwaveFlashObjects.AxShockwaveFlash axShockwaveFlash = null;
		Button btnSizeChange = null;
		Button btnReload = null;
		/// <summary>
		/// Path given to the last BeginPreview call, replayed by btnReload_Click.
		/// </summary>
		string savePath;

		private IACPluginMainWindow mainWindow;

		#region IDisposable メンバ

		/// <summary>
		/// Errors are logged through the main window rather than rethrown, so disposal never throws
		/// to the host.
		/// </summary>
		public void Dispose()
		{
			try
			{
				RemovePreviewInstance();
				if (axShockwaveFlash != null)
				{
					axShockwaveFlash.Dispose();
					axShockwaveFlash = null;
				}
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
					mainWindow.WriteException(ex, "");
			}
		}

		#endregion

		#region IACPlugin メンバ

		public IACPluginMainWindow MainWindow
		{
			get { return mainWindow; }
			set { mainWindow = value; }
		}

		public bool IsSupported(string extension)
		{
			for (int ii = 0; ii < supportExtension.Length; ii++)
			{
				if (String.Equals(supportExtension[ii].ToLower(), extension.ToLower()))
					return true;
			}
			return false;
		}

		public bool IsThumbnailSupported(string extension)
		{
			return true;
		}

		public bool IsThumbnailGeneratedAsync(string extension)
		{
			return false;
		}

		/// <summary>
		/// Builds a temporary player and panel sized to the cell, both at (0,0) and sent to the
		/// back so the live preview stays on top. It loads the movie, captures it, and then
		/// discards both controls.
		/// </summary>
		public Bitmap GetThumbnail(string path, string extension, int cellWidth, int cellHeight)
		{
			Bitmap bitmap = null;

			// Off the UI thread no control is touched and the method returns null.
			if (mainWindow.PreviewPanel.InvokeRequired == false)
			{
				Panel panel = new Panel();
				AxShockwaveFlashObjects.AxShockwaveFlash swf = new AxShockwaveFlashObjects.AxShockwaveFlash();
				((System.ComponentModel.ISupportInitialize)(swf)).BeginInit();
				mainWindow.PreviewPanel.Controls.Add(swf);
				mainWindow.PreviewPanel.Controls.Add(panel);

				panel.Width = cellWidth;
				panel.Height = cellHeight;
				panel.Location = new Point(0, 0);
				panel.SendToBack();

				swf.Width = cellWidth;
				swf.Height = cellHeight;
				swf.Location = new Point(0, 0);
				swf.SendToBack();
				((System.ComponentModel.ISupportInitialize)(swf)).EndInit();

				try
				{
					swf.EmbedMovie = true;
					swf.Quality2 = "High";

					swf.LoadMovie(0, path);

					// Jumps to frame 10 and halts so the capture sees a fixed frame.
					swf.FrameNum = 10;
					swf.StopPlay();

					// 画像が正確に取れない場合があるため・・・。
					System.Threading.Thread.Sleep(1);

					bitmap = Win32Wrappers.Win32.CaptureControl(swf);
				}
				finally
				{
					// Cleanup mirrors setup: stop, detach from the panel, then dispose, so the live
					// preview is left as it was, also when loading or capturing throws.
					swf.Stop();
					mainWindow.PreviewPanel.Controls.Remove(swf);
					mainWindow.PreviewPanel.Controls.Remove(panel);
					swf.Dispose();
					panel.Dispose();
				}
			}

			return bitmap;
		}

		/// <summary>
		/// Pressing Enter on a list item makes the same size-change call as the size button.
		/// </summary>
		public void ClickEnterOnList(string path, string extension)
		{
			mainWindow.Preview_SizeChange(mainWindow.PreviewPanel);
		}

		public bool IsPreviewSupported(string extension)
		{
			return true;
		}

		/// <summary>
		/// Returns false if the buttons already exist, so repeated calls add no duplicates.
		/// Placement example for a 300-pixel-wide panel: the size button sits at x = 300-25-2 = 273
		/// and reload at x = 300-25-70-2 = 203. The right anchor keeps both pinned when the panel
		/// is resized.
		/// </summary>
		public bool AddPreviewInstance()
		{
			if (btnSizeChange != null)
				return false;

			try
			{
				btnSizeChange = new Button();
				mainWindow.PreviewPanel.Controls.Add(btnSizeChange);
				btnSizeChange.Click += new System.EventHandler(btnSizeChange_Click);
				btnSizeChange.Size = new Size(25, 21);
				btnSizeChange.FlatStyle = FlatStyle.Flat;
				btnSizeChange.Text = "□";
				btnSizeChange.TextAlign = ContentAlignment.MiddleCenter;
				btnSizeChange.Location = new Point(mainWindow.PreviewPanel.Width - btnSizeChange.Size.Width - 2, 0);
				btnSizeChange.Anchor = AnchorStyles.Top | AnchorStyles.Right;

				btnReload = new Button();
				mainWindow.PreviewPanel.Controls.Add(btnReload);
				btnReload.Click += new System.EventHandler(btnReload_Click);
				btnReload.Size = new Size(70, 21);
				btnReload.FlatStyle = FlatStyle.Flat;
				btnReload.Text = "リロード";
				btnReload.TextAlign = ContentAlignment.MiddleCenter;
				btnReload.Location = new Point(mainWindow.PreviewPanel.Width - btnSizeChange.Size.Width - btnReload.Size.Width - 2, 0);
				btnReload.Anchor = AnchorStyles.Top | AnchorStyles.Right;

				return true;
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
					mainWindow.WriteException(ex, "");
				return false;
			}
		}

		/// <summary>
		/// Stops and recreates the player on savePath. The empty extension is unused by
		/// BeginPreview.
		/// </summary>
		void btnReload_Click(object sender, System.EventArgs e)
		{
			try
			{
				StopPreview();
				BeginPreview(savePath, "");
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
					mainWindow.WriteException(ex, "");
			}
		}

		void btnSizeChange_Click(object sender, System.EventArgs e)
		{
			mainWindow.Preview_SizeChange(mainWindow.PreviewPanel);
		}

		/// <summary>
		/// Creates a new looping player docked to fill the panel and starts it. On failure the
		/// exception is logged and false is returned.
		/// </summary>
		public bool BeginPreview(string path, string extension)
		{
			if (btnSizeChange == null)
				return false;
			try
			{
				savePath = path;
				axShockwaveFlash = new AxShockwaveFlashObjects.AxShockwaveFlash();
				((System.ComponentModel.ISupportInitialize)(axShockwaveFlash)).BeginInit();
				mainWindow.PreviewPanel.Controls.Add(axShockwaveFlash);
				axShockwaveFlash.Dock = DockStyle.Fill;
				((System.ComponentModel.ISupportInitialize)(axShockwaveFlash)).EndInit();

				axShockwaveFlash.EmbedMovie = true;
				axShockwaveFlash.Quality2 = "High";
				axShockwaveFlash.Loop = true;

				axShockwaveFlash.LoadMovie(0, path);
				axShockwaveFlash.Play();

				return true;
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
					mainWindow.WriteException(ex, "");
				return false;
			}
		}

		/// <summary>
		/// Clearing the field afterwards lets RemovePreviewInstance tell that no player remains.
		/// </summary>
		public void StopPreview()
		{
			if (btnSizeChange == null)
				return;
			try
			{
				axShockwaveFlash.Stop();
				mainWindow.PreviewPanel.Controls.Remove(axShockwaveFlash);
				axShockwaveFlash.Dispose();
				axShockwaveFlash = null;
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
					mainWindow.WriteException(ex, "");
			}
		}


		/// <summary>
		/// Undoes AddPreviewInstance: it stops any running player, removes and disposes both
		/// buttons, and nulls them so AddPreviewInstance can run again. It then asks the main
		/// window to reset the preview size.
		/// </summary>
		public void RemovePreviewInstance()
		{
			if (btnSizeChange == null)
				return;
			try
			{
				if( axShockwaveFlash != null )
					this.StopPreview();

				mainWindow.PreviewPanel.Controls.Remove(btnReload);
				btnReload.Dispose();
				btnReload = null;

				mainWindow.PreviewPanel.Controls.Remove(btnSizeChange);
				btnSizeChange.Dispose();
				btnSizeChange = null;

				mainWindow.Preview_ResetSize(mainWindow.PreviewPanel);
			}
			catch (Exception ex)
			{
				if (mainWindow != null)
					mainWindow.WriteException(ex, "");
			}
		}

		#endregion

	}
}
