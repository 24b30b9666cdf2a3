using System.Drawing;
using System.IO;

namespace AssistCollector.Tests
{
    static class TestFiles
    {
        public static string NewDirectory()
        {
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
                bmp.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            }
            return path;
        }
    }
}
