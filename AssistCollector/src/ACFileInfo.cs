/*
 * Keeps one registered file's record: path, size, CRC-32, creation and registration times, and the
 * name of a JPEG thumbnail saved in ResMgr.ThumbnailFolder. Only the fields not marked
 * NonSerialized persist, so a deserialized instance has no plugin and an id of 0 until
 * SetPluginFunction and SetFileId are called. The FileInfo constructor fills the record, binds the
 * first plugin in the static Plugins list that accepts the extension, and assigns a process-wide
 * id. GetThumbnail tries the in-memory bitmap, then the saved file, then plugin generation through
 * CreateThumbnail, then a shell icon. One static mutex, shared by every instance, serializes all
 * thumbnail access.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;


using ACPlugin;

namespace AssistCollector
{
	[Serializable]
	public class ACFileInfo : IDisposable
	{
        [NonSerializedAttribute]
        private static object fileIdLock = new object();
        [NonSerializedAttribute]
        private static long fileIdCounter = 1;

		[NonSerializedAttribute]
		private IACPlugin plugin = null;

		[NonSerializedAttribute]
        public static ACPlugin.Plugin Plugins = null;

		[NonSerializedAttribute]
		private long fileId = 0;
		private string path;
		private long size;
		private long crc32;

		/// <summary>
		/// Cell size the current thumbnail was made for. -1 marks the exclamation placeholder for a
		/// missing file.
		/// </summary>
		private int thumbnailWidth;
		private int thumbnailHeight;
		/// <summary>
		/// Random file name inside ResMgr.ThumbnailFolder, or null when no thumbnail is saved.
		/// </summary>
		private string thumbnailName;

		private DateTime createDate;
		private DateTime regDate;

		[NonSerializedAttribute]
		private bool isThumbnailSupported = false;
		[NonSerializedAttribute]
		private bool isThumbnailGeneratedAsync = false;
        [NonSerializedAttribute]
        private volatile Bitmap thumbnail = null;
		[NonSerializedAttribute]
		private bool thumbnailError = false;
        [NonSerializedAttribute]
        private static Mutex thumbnailMutex = new Mutex();

		[NonSerializedAttribute]
		private bool isPreviewSupported = false;

		//===================================================================================
		
		// デシリアライズはコンストラクタ使わず直接フィールドに設定することに注意.
		public ACFileInfo()
		{
		}

		public ACFileInfo(FileInfo fileInfo)
		{
			Path = fileInfo.FullName;
			Size = fileInfo.Length;
			// Stays -1 until CalcCrc32 runs.
			crc32 = -1;
			thumbnailWidth = 0;
			thumbnailHeight = 0;
			thumbnailName = null;
			CreateDate = fileInfo.CreationTime;
			RegDate = DateTime.Now;
			// Path must already be set, because SetPluginFunction reads its extension.
			SetPluginFunction();
            SetFileId();
		}

		public void CalcCrc32()
		{
			// Reads the whole file, so Crc32 stays -1 until this is called explicitly.
			crc32 = SharpZipWrapper.Archiver.GetCrc32(Path);
		}

        public void SetFileId()
        {
            lock (fileIdLock)
            {
                FileId = fileIdCounter++;
            }
        }

		public void SetPluginFunction()
		{
			try
			{
				// Resets everything first, so a rerun with no matching plugin leaves the file
				// unsupported rather than keeping an old binding.
				plugin = null;
				isThumbnailSupported = false;
				isThumbnailGeneratedAsync = false;
				isPreviewSupported = false;

				// The first plugin that accepts the extension wins, so the order of
				// Plugins.Instances decides ties.
				foreach (IACPlugin p in Plugins.Instances)
				{
					// The extension includes the dot, e.g. ".png" from "C:\a\b.png".
					string ext = System.IO.Path.GetExtension(Path);
					if (p.IsSupported(ext))
					{
						plugin = p;
						isThumbnailSupported = p.IsThumbnailSupported(ext);
						isThumbnailGeneratedAsync = p.IsThumbnailGeneratedAsync(ext);
						isPreviewSupported = p.IsPreviewSupported(ext);
						break;
					}
				}
			}
			catch (Exception ex)
			{
				ACFileIO.WriteException(ex, path);
				MessageBox.Show(ex.Message, ex.Source, MessageBoxButtons.OK);
			}
		}


        /// <summary>
        /// Writes the current bitmap as a JPEG under a new name and deletes the previous file. It
        /// is called from CreateThumbnail while the mutex is held.
        /// </summary>
        private void saveThumbnailFile()
        {
            try
            {
                if (!Directory.Exists(ResMgr.ThumbnailFolder))
                {
                    Directory.CreateDirectory(ResMgr.ThumbnailFolder);
                }
              
                string name;
                string thumbnailPath;
               	// Draws random names until one is unused, so another file's thumbnail is never
               	// overwritten.
               	do
                {
					name = System.IO.Path.GetRandomFileName();
					thumbnailPath = ResMgr.ThumbnailFolder + "\\" + name;
				} while (File.Exists(thumbnailPath));

				// The old file is removed before saving. If Save then throws, thumbnailName stays
				// null instead of naming a deleted file.
				if (thumbnailName != null)
				{
					string oldPath = ResMgr.ThumbnailFolder + "\\" + thumbnailName;
					if (File.Exists(oldPath))
					{
						File.Delete(oldPath);
					}
					thumbnailName = null;
				}

                thumbnail.Save(System.IO.Path.GetFullPath(thumbnailPath), ImageFormat.Jpeg);

				// The name is recorded only after Save succeeds.
				thumbnailName = name;
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, path);
            }
        }

        // 失敗時nullを返す.
        private Bitmap loadThumbnailFile()
        {
            try
            {
                if (thumbnailName == null)
                {
                    return null;
                }

                string thumbnailPath = ResMgr.ThumbnailFolder + "\\" + thumbnailName;
                if (!File.Exists(thumbnailPath))
                {
					// Clears the dangling name, so later checks treat the thumbnail as absent.
					thumbnailName = null;
					return null;
                }

				// A Bitmap built from a path keeps that file locked until it is disposed.
				return new Bitmap(System.IO.Path.GetFullPath(thumbnailPath));
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, path);
                return null;
            }
        }

        // 存在時true, 没時false
        private bool isExistsThumbnailFile()
        {
            try
            {
				// Failed or unsupported files report true, so ThumbnailExists counts them as done
				// rather than missing.
				if (thumbnailError || !isThumbnailSupported)
				{
					return true;
				}

                if (thumbnailName == null)
                {
					return false;
                }
                string thumbnailPath = ResMgr.ThumbnailFolder + "\\" + thumbnailName;
                if (!File.Exists(thumbnailPath))
                {
					thumbnailName = null;
					return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                ACFileIO.WriteException(ex, path);
                return false;
            }
        }

		/// <summary>
		/// Frees the bitmap if Dispose was never called.
		/// </summary>
		~ACFileInfo()
		{
			if (thumbnail != null)
			{
				thumbnail.Dispose();
				thumbnail = null;
			}
		}

		/// <summary>
		/// With delete true, also removes the saved JPEG. thumbnailName itself is left unchanged.
		/// </summary>
		public void Dispose(bool delete)
		{
			Dispose();

			if (delete && thumbnailName != null)
			{
				string thumbnailPath = ResMgr.ThumbnailFolder + "\\" + thumbnailName;
				if (File.Exists(thumbnailPath))
				{
					try
					{
						File.Delete(thumbnailPath);
					}
					catch (Exception ex)
					{
						ACFileIO.WriteException(ex, path);
					}
				}
			}
		}

		/// <summary>
		/// Frees only memory. The saved file and its name remain, so GetThumbnail can reload it.
		/// </summary>
		public void Dispose()
		{
			if (thumbnail != null)
			{
				thumbnail.Dispose();
				thumbnail = null;
			}
		}

		//===================================================================================

		public long FileId
		{
			get { return fileId; }
			set { fileId = value; }
		}

		public string Path
		{
			get { return path; }
			set { path = value; }
		}

		public long Size
		{
			get {return size; }
			set { size = value; }
		}


		public long Crc32
		{
			get { return crc32; }
			set { crc32 = value; }
		}

		public int ThumbnailWidth
		{
			get { return thumbnailWidth; }
			set { thumbnailWidth = value; }
		}

		public int ThumbnailHeight
		{
			get { return thumbnailHeight; }
			set { thumbnailHeight = value; }
		}

		public string ThumbnailName
		{
			get { return thumbnailName; }
			set { thumbnailName = value; }
		}

		public DateTime CreateDate
		{
			get { return createDate; }
			set { createDate = value; }
		}

		public DateTime RegDate
		{
			get { return regDate; }
			set { regDate = value; }
		}

		/// <summary>
		/// Compares plugin references, so two unsupported files (both null) count as equal.
		/// </summary>
		public bool IsEqualPlugin(ACFileInfo acFileInfo)
		{
			if (acFileInfo != null && plugin == acFileInfo.plugin)
			{
				return true;
			}
			return false;
		}

		public bool IsSupported()
		{
			if (plugin != null)
			{
				return true;
			}
			return false;
		}

		public bool IsThumbnailSupported()
		{
			return isThumbnailSupported;
		}

		public bool IsThumbnailGeneratedAsync()
		{
			return isThumbnailGeneratedAsync;
		}

		// サムネイルが作成されたらtrueが返る
		// サポートされていない場合やエラー時falseが返る
		public bool CreateThumbnail(int cellWidth, int cellHeight)
		{
			bool result = false;

			// Generation needs a bound plugin, no earlier failure, an existing file and thumbnail
			// support. Otherwise the method returns false without touching anything.
			if (plugin != null && !thumbnailError && File.Exists(path) && isThumbnailSupported)
			{
				try
				{
					thumbnailMutex.WaitOne();

					// Disposes the previous bitmap before generating a new one.
					if (thumbnail != null)
					{
						thumbnail.Dispose();
						thumbnail = null;
						thumbnailError = false;
					}

					try
					{
						// The plugin may return null without throwing. The result is then false
						// but thumbnailError stays false, so a later call retries.
						thumbnail = plugin.GetThumbnail(path, System.IO.Path.GetExtension(path) ,cellWidth, cellHeight);
					}
					catch (Exception)
					{
						thumbnailError = true;
					}

					if (thumbnail != null)
					{
						result = true;
						// Recording the cell size, e.g. 96x96, lets later requests at that size be
						// served from memory or disk.
						thumbnailWidth = cellWidth;
						thumbnailHeight = cellHeight;
						saveThumbnailFile();
					}
				}
				catch (Exception ex)
				{
					ACFileIO.WriteException(ex, path);
					thumbnailError = true;
				}
				finally
				{
					thumbnailMutex.ReleaseMutex();
				}
			}
			return result;
		}

		/// <summary>
		/// Returns this instance's own bitmap, which later calls may dispose, so callers that keep
		/// it should copy it.
		/// </summary>
		public Bitmap GetThumbnail(int cellWidth, int cellHeight)
		{
			Bitmap result = null;

			thumbnailMutex.WaitOne();

			try
			{
				// For a missing file, an exclamation icon with size -1 is used. No real cell size
				// matches -1, so the next call checks again.
				if (!File.Exists(path)) // 存在しないとき
				{
					if (thumbnail != null)
					{
						thumbnail.Dispose();
					}
					thumbnail = ACFileIO.IconToBitmap(System.Drawing.SystemIcons.Exclamation, cellWidth, cellHeight);
					thumbnailWidth = -1;
					thumbnailHeight = -1;
					result = thumbnail;
				}
				else if (cellWidth == thumbnailWidth && cellHeight == thumbnailHeight) // サイズがサムネイルと一致している
				{			
					if (thumbnail == null)// メモリ上になければ
					{
						thumbnail = loadThumbnailFile();
					}
					result = thumbnail;
				}
				
				// Reached when the size differs or nothing could be loaded.
				if (result == null)
				{
					// Only synchronous plugins generate here. For asynchronous ones the result can
					// stay null.
					if (!isThumbnailGeneratedAsync)
					{
						// The mutex is released around CreateThumbnail, which takes it itself, and
						// retaken so the ReleaseMutex in finally stays balanced.
						thumbnailMutex.ReleaseMutex();

						bool ret;
						ret = CreateThumbnail(cellWidth, cellHeight);
				
						thumbnailMutex.WaitOne();
					
						if (ret)
						{
							result = thumbnail;
						}
					}
				
					// Falls back to the file's shell icon, stored with this cell size, so later
					// same-size requests reuse it from memory.
					if (thumbnailError || !isThumbnailSupported)
					{
						if (thumbnail != null)
						{
							thumbnail.Dispose();
						}
						thumbnail = ACFileIO.GetIconBitmap(path, cellWidth, cellHeight);
						thumbnailWidth = cellWidth;
						thumbnailHeight = cellHeight;
						result = thumbnail;								
					}
				}				
			}
			catch (Exception ex)
			{
				ACFileIO.WriteException(ex, path);
			}
			finally
			{				
				thumbnailMutex.ReleaseMutex();
			}
			
			return result;
		}

		// サムネイル不要なメモリを開放する
		public void ClearThumbnail()
		{
			thumbnailMutex.WaitOne();
			if (thumbnail != null)
			{
				thumbnail.Dispose();
				thumbnail = null;
			}
			thumbnailMutex.ReleaseMutex();
		}

		// サムネイルがあるときtrue
		public bool ThumbnailExists(int cellWidth, int cellHeight)
		{
            return ThumbnailExists(cellWidth, cellHeight, false);
        }

        /// <summary>
        /// A size mismatch always gives false. With flag true, only the in-memory bitmap counts.
        /// With flag false, the saved file is checked too.
        /// </summary>
        public bool ThumbnailExists(int cellWidth, int cellHeight, bool flag)
        {
			bool result = false;
            thumbnailMutex.WaitOne();
			// サポートされていないもの等も含んだチェック(遅い)
			if (cellWidth == thumbnailWidth && cellHeight == thumbnailHeight)
			{
				if (thumbnail == null)
				{
					if (flag)
					{
						result = false;
					}
					else
					{						
						result = isExistsThumbnailFile();
					}
				}
				else
				{
					result = true;
				}
			}
			thumbnailMutex.ReleaseMutex();
            return result;
        }

		//========================================================================================
		// IACPlugin system
		//========================================================================================

		public void ClickEnterOnList()
		{
			// Forwards path and extension to the plugin, or does nothing when none is bound.
			if (plugin != null)
			{
				plugin.ClickEnterOnList(Path, System.IO.Path.GetExtension(path));
			}
		}

		public bool IsPreviewSupported()
		{
			return isPreviewSupported;
		}

		public bool AddPreviewInstance()
		{
			// Gives false when no plugin is bound.
			return plugin != null && plugin.AddPreviewInstance();
		}

		public bool BeginPreview()
		{
			return plugin != null && plugin.BeginPreview(path, System.IO.Path.GetExtension(path));
		}

		public void StopPreview()
		{
			if (plugin != null)
			{
				plugin.StopPreview();
			}
		}

		public void RemovePreviewInstance()
		{
			if (plugin != null)
			{
				plugin.RemovePreviewInstance();
			}
		}
	}
}
