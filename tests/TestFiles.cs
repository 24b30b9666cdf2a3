/*
 * Builds the fixtures the tests share: unique temp folders, text files, solid-colour images,
 * ACFileInfo entries backed by one lazily created Plugin, and a depth-first control search.
 * TestMainWindow plays the main window for plug-ins, counting preview resize requests and passing
 * invokes to a shown form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ACPlugin;

namespace AssistCollector.Tests
{
    static class TestFiles
    {
        static Plugin plugins;

        public static string NewDirectory()
        {
            // The random name keeps the folders of separate tests apart; the test classes delete
            // the folder, with everything in it, when they are disposed.
            string dir = Path.Combine(Path.GetTempPath(), "actest_" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Write(string dir, string name, string text)
        {
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        public static string Image(string dir, string name, int width, int height, Color color)
        {
            string path = Path.Combine(dir, name);
            using (Bitmap bmp = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(color);
                }
                // Only names ending in lower-case .jpg are saved as JPEG; every other name, .jpeg
                // and .JPG included, gets PNG data.
                bmp.Save(path, name.EndsWith(".jpg") ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }

        /// <summary>
        /// The plug-ins as WndMain sets them up, once for the whole run.
        /// </summary>
        public static void UsePlugins()
        {
            if (plugins == null)
            {
                plugins = new Plugin();
            }
            // Assigned on every call, not only on creation, so the static property holds the
            // shared instance again even if something replaced it.
            ACFileInfo.Plugins = plugins;
        }

        public static ACFileInfo Entry(string path)
        {
            // Runs first so that ACFileInfo.Plugins is set before the entry is constructed.
            UsePlugins();
            return new ACFileInfo(new FileInfo(path));
        }

        public static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                // Depth first: a child that is not a T is searched before its next sibling, so the
                // first match in Controls order wins; null comes back when nothing matches.
                T found = c as T ?? Find<T>(c);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// A main window as the plug-ins see it: a preview panel in a shown form.
    /// </summary>
    class TestMainWindow : IACPluginMainWindow, IDisposable
    {
        readonly Form form = new Form();
        readonly Panel panel = new Panel();
        public int SizeChanges;

        public TestMainWindow()
        {
            panel.Size = new Size(300, 200);
            form.Controls.Add(panel);
            // Showing the form creates its window handle, which form.BeginInvoke needs.
            form.Show();
        }

        public Panel PreviewPanel { get { return panel; } }
        public void ShowFileList(string title, string[] pathNames) { }
        public void WriteException(Exception ex, string msg) { }
        public void Preview_SizeChange(Control control) { SizeChanges++; }
        public void Preview_ResetSize(Control control) { }
        public string ShowInputBox(string msg, string title, string defaultString) { return defaultString; }
        public IAsyncResult BeginInvoke(Delegate method) { return form.BeginInvoke(method); }
        public object EndInvoke(IAsyncResult asyncResult) { return form.EndInvoke(asyncResult); }

        public void Dispose()
        {
            form.Dispose();
        }
    }
}
