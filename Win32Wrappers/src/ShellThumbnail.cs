/*
 * Produces a Bitmap thumbnail of a file through the Windows Shell COM interfaces. The public
 * methods turn the file's folder into a PIDL from the desktop IShellFolder, bind to that folder
 * and find the file's child PIDL. getThumbnail then asks the folder for an IExtractImage, and
 * extract renders it into a Bitmap at DesiredSize. GetThumbnail2 instead creates an extractor from
 * a given CLSID and loads the file through IPersistFile. GetThumbnail tries it after the folder
 * route, then again at 100x100. Every step swallows exceptions and yields null; finally blocks
 * free PIDLs with CoTaskMemFree and release COM objects.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Text;

namespace Win32Wrappers
{
	/// <summary>
	/// ShellThumbnail
	/// </summary>
	public class ShellThumbnail
	{
		/// <summary>
		/// Read by extract on every call, so a new value applies to all later extractions;
		/// GetThumbnail overwrites it briefly during its last fallback.
		/// </summary>
		private System.Drawing.Size _desiredSize = new System.Drawing.Size( 100, 100 );
		public System.Drawing.Size DesiredSize
		{
			get { return _desiredSize; }
			set { _desiredSize = value; }
		}

		/// <summary>
		/// ShellThumbnail
		/// </summary>
		public ShellThumbnail()
		{
		}

		/// <summary>
		/// このメソッドではFindFirstFileを使用してファイルを検索するため
		/// 開き文字列が含まれる場合、見つからなくなる不具合がある
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public System.Drawing.Bitmap GetThumbnail_old1( string fileName )
		{
			// Passed for both the chars-eaten and the attributes outputs of ParseDisplayName; its
			// value is never read afterwards.
			int iBool = 0;

			Win32.IShellFolder iFolderDesktop = null;
			Bitmap image = null;

			IntPtr desktopPIDL = IntPtr.Zero;
			Win32.IShellFolder iFolderTarget = null;
			Win32.IEnumIDList iEnumIDList = null;
			IntPtr pidlThumb = IntPtr.Zero;
			try
			{
				//Get the desktop folder
				Win32.SHGetDesktopFolder( ref iFolderDesktop );

				if ( iFolderDesktop == null )
					throw new System.ArgumentException( "SHGetDesktopFolder error" );

				//Get the target folder
				string folderPath = Path.GetDirectoryName( fileName );
				// Yields the folder's absolute PIDL relative to the desktop, which the finally
				// block frees.
				iFolderDesktop.ParseDisplayName( IntPtr.Zero, IntPtr.Zero, folderPath, ref iBool, ref desktopPIDL, ref iBool );

				if ( desktopPIDL == IntPtr.Zero )
					throw new System.ArgumentException( "ParseDisplayName error" );

				Guid iidIShellFolder = typeof( Win32.IShellFolder ).GUID;
				iFolderDesktop.BindToObject( desktopPIDL, IntPtr.Zero, ref iidIShellFolder, ref iFolderTarget );

				if ( iFolderTarget == null )
					throw new System.ArgumentException( "BindToObject error" );

				// Lists both folders and files, so a subfolder with the target's name could also
				// match.
				iFolderTarget.EnumObjects( IntPtr.Zero, Win32.ESHCONTF.SHCONTF_FOLDERS | Win32.ESHCONTF.SHCONTF_NONFOLDERS, ref iEnumIDList );

				if ( iEnumIDList == null )
					throw new System.ArgumentException( "EnumObjects error" );

				int fetched=0;
				// Next returns 0 while it hands back an item, fetching one child PIDL per call.
				while ( iEnumIDList.Next( 1, ref pidlThumb, ref fetched ) == 0 )
				{
					string path = PathFromPidl( pidlThumb );

					// Matches names case-insensitively, e.g. target "C:\Pics\A.JPG" matches a
					// child named "a.jpg". On a match the loop stops and leaves pidlThumb set for
					// the finally block to free.
					if ( Path.GetFileName(path).ToLower().Equals( Path.GetFileName( fileName ).ToLower() ) )
					{
						image = getThumbnail( fileName, pidlThumb, iFolderTarget );
						break;
					}
					else
					{
						// Non-matching PIDLs are freed at once and zeroed so the finally block
						// cannot free them a second time.
						Win32.CoTaskMemFree( pidlThumb );
						pidlThumb = System.IntPtr.Zero;
					}
				}
			}
			catch( System.Exception )
			{
			}
			finally
			{
				if ( System.IntPtr.Zero != pidlThumb )
				{
					Win32.CoTaskMemFree( pidlThumb );
				}

				if ( iEnumIDList != null )
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject( iEnumIDList );
				}

				if ( iFolderTarget != null )
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject( iFolderTarget );
				}

				if ( System.IntPtr.Zero != desktopPIDL )
				{
					Win32.CoTaskMemFree( desktopPIDL );
				}

				if ( iFolderDesktop != null )
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject( iFolderDesktop );
				}
			}
			// Null if any step threw, no child matched or extraction gave no bitmap.
			return image;
		}

		/// <summary>
		/// WindowsXPでは32x32のほか48x48しか取得できない
		/// WindowsVistaでは32x32のほか48x48、256x256が取れるが
		/// 大きなイメージを指定するとおかしくなる→なっていない
		/// 推奨サイズを指定できる
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public System.Drawing.Bitmap GetThumbnail( string fileName, System.Guid defaultClsId )
		{
			int iBool = 0;

			Win32.IShellFolder iFolderDesktop = null;
			Bitmap image = null;

			IntPtr pidlDesktop = IntPtr.Zero;
			Win32.IShellFolder iFolderTarget = null;
			IntPtr pidlThumb = IntPtr.Zero;
			try
			{
				//Get the desktop folder
				Win32.SHGetDesktopFolder( ref iFolderDesktop );

				if ( iFolderDesktop == null )
					throw new System.ArgumentException( "SHGetDesktopFolder error" );

				//Get the target folder
				string folderPath = Path.GetDirectoryName( fileName );
				iFolderDesktop.ParseDisplayName( IntPtr.Zero, IntPtr.Zero, folderPath, ref iBool, ref pidlDesktop, ref iBool );

				if ( pidlDesktop == IntPtr.Zero )
					throw new System.ArgumentException( "ParseDisplayName error" );

				Guid iidIShellFolder = typeof( Win32.IShellFolder ).GUID;
				iFolderDesktop.BindToObject( pidlDesktop, IntPtr.Zero, ref iidIShellFolder, ref iFolderTarget );

				if ( iFolderTarget == null )
					throw new System.ArgumentException( "BindToObject error" );

				// Parses just the file name against the bound folder to get its child PIDL
				// directly, without enumerating the folder.
				iFolderTarget.ParseDisplayName( IntPtr.Zero, IntPtr.Zero, Path.GetFileName( fileName ), ref iBool, ref pidlThumb, ref iBool );
				image = getThumbnail( fileName, pidlThumb, iFolderTarget );
				// Fallback order: folder extractor, then the CLSID extractor at DesiredSize, then
				// the CLSID extractor at 100x100.
				if ( image == null )
				{
					image = GetThumbnail2( fileName, defaultClsId );
				}

				if ( image == null )
				{
					// The last try asks for 100x100, and the caller's size is put back after it.
					Size desiredSize = DesiredSize;
					DesiredSize = new Size( 100, 100 );
					image = GetThumbnail2( fileName, defaultClsId );
					DesiredSize = desiredSize;
				}
			}
			catch( System.Exception )
			{
			}
			finally
			{
				// Releases run in reverse order of acquisition.
				if ( System.IntPtr.Zero != pidlThumb )
				{
					Win32.CoTaskMemFree( pidlThumb );
				}

				if ( iFolderTarget != null )
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject( iFolderTarget );
				}

				if ( System.IntPtr.Zero != pidlDesktop )
				{
					Win32.CoTaskMemFree( pidlDesktop );
				}

				if ( iFolderDesktop != null )
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject( iFolderDesktop );
				}
			}
			return image;
		}

		private System.Drawing.Bitmap getThumbnail( string file, IntPtr pidl, Win32.IShellFolder item )
		{
			Bitmap image = null;

			int pchEaten = 0;

			Win32.IUnknown unk = null;

			Win32.IExtractImage extractImg=null;
			try
			{
				Guid refId = typeof( Win32.IExtractImage ).GUID;
				// Requests the IExtractImage for a single child (count 1); pchEaten fills the
				// reserved argument.
				item.GetUIObjectOf( IntPtr.Zero, 1, ref pidl, ref refId, ref pchEaten, ref unk );

				// The cast queries the object for IExtractImage. A null unk gives null, and an
				// unsupported interface throws, which the catch turns into a null result.
				extractImg = (Win32.IExtractImage)unk;
				if ( extractImg != null )
				{
					image = extract( extractImg );
				}
			}
			catch( System.Exception )
			{
			}
			finally
			{
				if ( unk != null )
				{
					// unk and extractImg refer to the same object, so this one release covers
					// both.
					System.Runtime.InteropServices.Marshal.ReleaseComObject( unk );
				}
			}
			return image;
		}

		private Bitmap extract( Win32.IExtractImage extractImage )
		{
			Bitmap image = null;

			int priority = 0;
			IntPtr hbitmap = IntPtr.Zero;
			try
			{
				Win32.SIZE size = new Win32.SIZE();
				size.cx = DesiredSize.Width;
				size.cy = DesiredSize.Height;

				StringBuilder location = new StringBuilder( Win32.MsvcrtConstants._MAX_PATH, Win32.MsvcrtConstants._MAX_PATH );
				// The flags go in by reference, and GetLocation may change them.
				int flags = Win32.EIEIFLAG.IEIFLAG_SCREEN | Win32.EIEIFLAG.IEIFLAG_ASPECT;

				// GetLocation is called before Extract so that the size, 32-bit colour depth and
				// flags set up the extraction; location can take up to _MAX_PATH characters.
				extractImage.GetLocation( location, location.Capacity, ref priority, ref size, 32, ref flags );

				extractImage.Extract( ref hbitmap );
				if ( hbitmap != IntPtr.Zero )
				{
					// FromHbitmap copies the pixels into a GDI+ bitmap, so the HBITMAP can be
					// deleted in the finally block.
					image = Image.FromHbitmap( hbitmap );
				}
			}
			catch( System.Exception )
			{
			}
			finally
			{
				if ( hbitmap != IntPtr.Zero )
				{
					Win32.DeleteObject( hbitmap );
				}
			}
			return image;
		}

		/// <summary>
		/// Get path from a PIDL (as string)
		/// </summary>
		/// <param name="pidl">The PIDL</param>
		/// <returns></returns>
		private string PathFromPidl( IntPtr pidl )
		{
			StringBuilder path = new StringBuilder( Win32.MsvcrtConstants._MAX_PATH, Win32.MsvcrtConstants._MAX_PATH );
			// Nonzero means success. On failure the empty string returned cannot match any
			// non-empty target name.
			int oksofar = Win32.SHGetPathFromIDList( pidl, path );

			if ( oksofar == 0 )
				return string.Empty;
			else
				return path.ToString();
		}

		/// <summary>
		/// メソッドのパラメータとして指定したファイル形式のクラスオブジェクトを作成して、
		/// CLSIDに基づいて、抽出ハンドラを取得する。
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="clsId"></param>
		/// <returns></returns>
		public System.Drawing.Bitmap GetThumbnail2( string fileName, System.Guid clsId )
		{
			Bitmap image = null;

			object obj = null;
			try
			{
				// With throwOnError true an unknown CLSID throws, the catch swallows it and null
				// comes back.
				System.Type type = System.Type.GetTypeFromCLSID( clsId, true );

				obj = System.Activator.CreateInstance( type );

				Win32.IPersistFile iPersistFile = (Win32.IPersistFile)obj;

				// The file has to be loaded before extraction so the extractor knows which file to
				// render.
				iPersistFile.Load( fileName, 32 );

				// Casts the same object again; it is released once, through obj.
				Win32.IExtractImage extractImg = (Win32.IExtractImage)obj;
				if ( extractImg != null )
				{
					image = extract( extractImg );
				}
			}
			catch( System.Exception )
			{
			}
			finally
			{
				if ( obj != null )
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject( obj );
				}
			}

			return image;
		}

	}
}
