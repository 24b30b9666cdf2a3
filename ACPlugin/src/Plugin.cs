/*
 * Loads plugin classes from DLLs in a Plugins folder beside the running assembly, skipping DLLs
 * named by the caller, and keeps one instance of each. The host then hands its main window to
 * every instance through SetMainWindow. Dispose unlinks that window before disposing each plugin.
 * The two interfaces define what a plugin offers and what the host window exposes back to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

namespace ACPlugin
{
	public class Plugin : IDisposable
	{
		private IACPlugin[] instances = null;
		public IACPlugin[] Instances
		{
			get
			{
				return instances;
			}
		}
		public Plugin()
		{
			this.searchPlugin(new string[] { });
		}
		public Plugin(string[] deselectDllNames)
		{
			this.searchPlugin(deselectDllNames);
		}
		private void searchPlugin(string[] deselectDllNames)
		{
			List<IACPlugin> list = new List<IACPlugin>();
			// The folder path is joined with a backslash, and Directory.GetFiles throws if the
			// folder is absent, so construction fails then.
			string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)
				+ "\\Plugins";
			List<string> fileNames = new List<string>();
			foreach (string fileName in Directory.GetFiles(dir, "*.dll"))
			{
				bool deselect = false;
				foreach (string name in deselectDllNames)
				{
					// The comparison ignores case and uses only the file name, so deselected
					// entries must be bare names such as "Foo.dll", not paths.
					if (name.ToLower().Equals(Path.GetFileName(fileName.ToLower())))
					{
						deselect = true;
						break;
					}
				}
				if (!deselect)
				{
					fileNames.Add(fileName);
				}
			}
			foreach (string fileName in fileNames)
			{
				Assembly assembly = Assembly.LoadFrom(fileName);
				foreach (Type t in assembly.GetTypes())
				{
					// Only public, concrete classes implementing IACPlugin are instantiated;
					// CreateInstance needs a public parameterless constructor.
					if (t.IsClass && t.IsPublic && !t.IsAbstract
						&& t.GetInterface(typeof(IACPlugin).FullName) != null)
					{
						list.Add(assembly.CreateInstance(t.FullName) as IACPlugin);
					}
				}
			}
			this.instances = list.ToArray();
		}
		public void SetMainWindow(IACPluginMainWindow mainWindow)
		{
			foreach (IACPlugin ipi in this.instances)
			{
				ipi.MainWindow = mainWindow;
			}
		}
		#region IDisposable メンバ
		public void Dispose()
		{
			foreach (IACPlugin ipi in this.instances)
			{
				ipi.MainWindow = null;
				ipi.Dispose();
			}
			// Instances is null afterwards, so SetMainWindow or a second Dispose would throw.
			this.instances = null;
		}
		#endregion
	}
	public interface IACPlugin : IDisposable
	{
		IACPluginMainWindow MainWindow { get; set; }
		bool IsSupported(string extension);
		bool IsThumbnailSupported(string extension);
		bool IsThumbnailGeneratedAsync(string extension);
		Bitmap GetThumbnail(string path, string extension,
			int cellWidth, int cellHeight);
		void ClickEnterOnList(string path, string extension);
		bool IsPreviewSupported(string extension);
		bool AddPreviewInstance();
		bool BeginPreview(string path, string extension);
		void StopPreview();
		void RemovePreviewInstance();
	}

	public interface IACPluginMainWindow
	{
		Panel PreviewPanel { get; }
		void ShowFileList(string title, string[] pathNames);
		void WriteException(Exception ex, string msg);
		void Preview_SizeChange(Control control);
		void Preview_ResetSize(Control control);
		string ShowInputBox(string msg, string title, string defaultString);
		IAsyncResult BeginInvoke(Delegate method);
		object EndInvoke(IAsyncResult asyncResult);
	}
}
