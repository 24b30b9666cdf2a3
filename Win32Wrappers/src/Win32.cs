/*
 * Declares the Win32 pieces the wrappers call: message and key constants, user32 message sending,
 * kernel32 short-path lookup, and the shell COM interfaces and helpers used to walk shell folders
 * and extract thumbnails. A caller typically gets the desktop IShellFolder from
 * SHGetDesktopFolder, turns a path into a PIDL with ParseDisplayName or enumerates children
 * through IEnumIDList, asks GetUIObjectOf for an IExtractImage, and then calls GetLocation
 * followed by Extract. PIDLs handed out by the shell are freed with CoTaskMemFree. The HBITMAP
 * from Extract belongs to the caller and is released with DeleteObject. CaptureControl is a
 * separate managed helper that snapshots a WinForms control.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Win32Wrappers
{
	/// <summary>
	/// Win32 API の宣言
	/// </summary>
	public class Win32
	{
		#region 定数
		public const int WM_KEYDOWN = 0x0100;
		public const int WM_KEYUP = 0x0101;
		public const int WM_LBUTTONDOWN = 0x0201;
		public const int WM_LBUTTONUP = 0x0202;
		public const int WM_RBUTTONDOWN = 0x0204;
		public const int WM_RBUTTONUP = 0x0205;
		public const int WM_MOUSEWHEEL = 0x020A;

		public const int VK_RETURN = 0x0D;
		public const int VK_DELETE = 0x2E;
		public const int VK_A = 0x41;
		public const int VK_C = 0x43;
		public const int VK_D = 0x44;
		public const int VK_V = 0x56;

		/// <summary>
		/// Buffer length in characters for GetShortPathName and SHGetPathFromIDList, whose output
		/// buffers must hold this many characters.
		/// </summary>
		public const int MAX_PATH = 260;

		public class MsvcrtConstants
		{
			public const int _MAX_PATH = 260;
		}

		public class CommonControlMessages
		{
			public const int LVM_FIRST = 0x1000;
			/// <summary>
			/// LVM_FIRST + 53 gives 0x1035. For this message the lParam carries the icon spacing,
			/// with cx in the low word and cy in the high word.
			/// </summary>
			public const int LVM_SETICONSPACING = LVM_FIRST + 53;
		}

		public class ESHCONTF
		{
			/// <summary>
			/// These flags are combined with OR and passed as grfFlags to IShellFolder.EnumObjects
			/// to choose folders, non-folders, or both.
			/// </summary>
			public const int SHCONTF_FOLDERS = 0x0020;
			public const int SHCONTF_NONFOLDERS = 0x0040;
		}

		public class EIEIFLAG
		{
			/// <summary>
			/// These are passed in pdwFlags to IExtractImage.GetLocation: ASPECT keeps the image's
			/// aspect ratio and SCREEN asks for a rendering meant for display.
			/// </summary>
			public const int IEIFLAG_ASPECT = 0x0004;
			public const int IEIFLAG_SCREEN = 0x0020;
		}

		/// <summary>
		/// Sequential layout makes the struct match the native SIZE, two 32-bit ints, so it can be
		/// passed by ref to GetLocation as the requested thumbnail size.
		/// </summary>
		[StructLayout( LayoutKind.Sequential )]
		public struct SIZE
		{
			public int cx;
			public int cy;
		}
		#endregion

		#region user32
		/// <summary>
		/// PostMessage queues the message and returns at once. SendMessage below waits until the
		/// target window has handled it and returns that window's result.
		/// </summary>
		[DllImport( "user32.dll" )]
		public static extern bool PostMessage( IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam );

		[DllImport( "user32.dll" )]
		public static extern IntPtr SendMessage( IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam );
		#endregion

		#region kernel32
		/// <summary>
		/// CharSet.Auto binds the Unicode variant on Windows NT. The result is the length written,
		/// 0 on failure, or the buffer size needed when cchBuffer is too small.
		/// </summary>
		[DllImport( "kernel32.dll", CharSet = CharSet.Auto )]
		public static extern int GetShortPathName( string lpszLongPath, StringBuilder lpszShortPath, int cchBuffer );
		#endregion

		#region shell32, ole32, gdi32
		[DllImport( "shell32.dll" )]
		public static extern int SHGetDesktopFolder( ref IShellFolder ppshf );

		/// <summary>
		/// pszPath needs a capacity of at least MAX_PATH. A zero result means the PIDL has no
		/// file-system path, as with virtual folders.
		/// </summary>
		[DllImport( "shell32.dll", CharSet = CharSet.Auto )]
		public static extern int SHGetPathFromIDList( IntPtr pidl, StringBuilder pszPath );

		[DllImport( "ole32.dll" )]
		public static extern void CoTaskMemFree( IntPtr pv );

		[DllImport( "gdi32.dll" )]
		public static extern int DeleteObject( IntPtr hObject );
		#endregion

		#region COM インターフェース
		/// <summary>
		/// This interface has no members and only carries the object GetUIObjectOf returns for the
		/// requested riid; the caller casts it to that interface, for example IExtractImage.
		/// </summary>
		[ComImport]
		[Guid( "00000000-0000-0000-C000-000000000046" )]
		[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
		public interface IUnknown
		{
		}

		[ComImport]
		[Guid( "000214E6-0000-0000-C000-000000000046" )]
		[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
		public interface IShellFolder
		{
			/// <summary>
			/// With PreserveSig, each method returns the raw HRESULT as an int instead of throwing,
			/// so callers must check for a negative value themselves.
			/// </summary>
			[PreserveSig]
			int ParseDisplayName( IntPtr hwndOwner, IntPtr pbcReserved, [MarshalAs( UnmanagedType.LPWStr )] string lpszDisplayName, ref int pchEaten, ref IntPtr ppidl, ref int pdwAttributes );
			[PreserveSig]
			int EnumObjects( IntPtr hwndOwner, int grfFlags, ref IEnumIDList ppenumIDList );
			[PreserveSig]
			int BindToObject( IntPtr pidl, IntPtr pbcReserved, ref Guid riid, ref IShellFolder ppvOut );
			// 以下は GetUIObjectOf までの vtable の並びを保つための宣言
			[PreserveSig]
			int BindToStorage( IntPtr pidl, IntPtr pbcReserved, ref Guid riid, IntPtr ppvObj );
			[PreserveSig]
			int CompareIDs( IntPtr lParam, IntPtr pidl1, IntPtr pidl2 );
			[PreserveSig]
			int CreateViewObject( IntPtr hwndOwner, ref Guid riid, IntPtr ppvOut );
			[PreserveSig]
			int GetAttributesOf( int cidl, IntPtr apidl, ref int rgfInOut );
			[PreserveSig]
			int GetUIObjectOf( IntPtr hwndOwner, int cidl, ref IntPtr apidl, ref Guid riid, ref int prgfInOut, ref IUnknown ppvOut );
		}

		[ComImport]
		[Guid( "000214F2-0000-0000-C000-000000000046" )]
		[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
		public interface IEnumIDList
		{
			/// <summary>
			/// Next occupies the first slot after IUnknown. Any further methods would have to be
			/// declared after it in native vtable order.
			/// </summary>
			[PreserveSig]
			int Next( int celt, ref IntPtr rgelt, ref int pceltFetched );
		}

		[ComImport]
		[Guid( "BB2E617C-0920-11d1-9A0B-00C04FC2D6C1" )]
		[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
		public interface IExtractImage
		{
			/// <summary>
			/// GetLocation has to be called before Extract: it passes the requested size and flags,
			/// and may return E_PENDING when extraction is meant to run asynchronously.
			/// </summary>
			[PreserveSig]
			int GetLocation( [Out, MarshalAs( UnmanagedType.LPWStr )] StringBuilder pszPathBuffer, int cch, ref int pdwPriority, ref SIZE prgSize, int dwRecClrDepth, ref int pdwFlags );
			[PreserveSig]
			int Extract( ref IntPtr phBmpThumbnail );
		}

		[ComImport]
		[Guid( "0000010b-0000-0000-C000-000000000046" )]
		[InterfaceType( ComInterfaceType.InterfaceIsIUnknown )]
		public interface IPersistFile
		{
			// IPersist と IPersistFile の Load までの vtable の並びを保つための宣言
			[PreserveSig]
			int GetClassID( out Guid pClassID );
			[PreserveSig]
			int IsDirty();
			[PreserveSig]
			int Load( [MarshalAs( UnmanagedType.LPWStr )] string pszFileName, int dwMode );
		}
		#endregion

		/// <summary>
		/// コントロールの現在の表示をそのサイズのビットマップに写す
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public static Bitmap CaptureControl( Control control )
		{
			// The bitmap has the control's current size, and the caller owns it and must dispose
			// it. A control with zero width or height makes the Bitmap constructor throw
			// ArgumentException.
			Bitmap bitmap = new Bitmap( control.Width, control.Height );
			control.DrawToBitmap( bitmap, new Rectangle( 0, 0, control.Width, control.Height ) );
			return bitmap;
		}
	}
}
