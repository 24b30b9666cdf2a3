/*
 * Loads and saves the list of registered files as one binary file at the settings path, and keeps
 * a backup copy of it in a BackUp folder beside that file. It also walks folder trees, filters
 * files by extension, draws icons, stores objects as XML and writes an error log. A read goes
 * ReadACFileInfoList, then readACFileInfoList, then LoadBinaryFile. After a good read the file is
 * copied to the backup; after a bad one the user is asked whether to read the backup instead. Most
 * methods catch exceptions, log them through WriteException, and return null, false, a partial
 * list or default(T).
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace AssistCollector {
    public class ACFileIO {
        /// <summary>
        /// ファイルへ書き込むプロセスが終了しているか
        /// </summary>
        public static bool IsDuringWrite(string path, int waitMS, int times) {
            // Makes up to times attempts, sleeping waitMS after each failed one. Opening for read
            // with FileShare.Read fails while another handle holds write access, so the first open
            // that succeeds returns false at once. Example: times 3 and waitMS 500 wait up to 1.5
            // seconds in all before returning true, and times 0 returns true without trying.
            for (int i = 0; i < times; ++i) {
                try {
                    // The using block closes the probe handle straight away, so the check itself
                    // does not keep the file open.
                    using (File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
                        return false;
                    }

                } catch (System.IO.IOException) {
                    Thread.Sleep(waitMS);
                }
            }
            // True means every try hit an IOException. A missing file is one too
            // (FileNotFoundException), so it also counts as still being written. Other exceptions,
            // such as denied access, are not caught and go to the caller.
            return true;
        }

        /// <summary>
        /// データベースファイルのバックアップ
        /// </summary>
        private static void backUpDatFile() {
            // Nothing is copied when the main file is missing. The copy keeps the same file name
            // and overwrites the previous copy. It runs only after a successful read, so the
            // backup always holds the last file that could be loaded.
            if (File.Exists(ResMgr.AssistCollectorDatFilePath)) {
                string bkFldrStr = Path.GetDirectoryName(ResMgr.AssistCollectorDatFilePath) + "\\BackUp";
                if (!Directory.Exists(bkFldrStr)) {
                    Directory.CreateDirectory(bkFldrStr);
                }
                File.Copy(ResMgr.AssistCollectorDatFilePath, bkFldrStr + "\\" + Path.GetFileName(ResMgr.AssistCollectorDatFilePath), true);
            }
        }

        /// <summary>
        /// データベースファイルへ書き込む
        /// </summary>
        public static void WriteACFileInfoList(ref ACFileInfoList acFileInfoList) {
            try {
                // The folder is created first because a FileStream opened with FileMode.Create
                // does not create missing folders.
                string fldrStr = Path.GetDirectoryName(ResMgr.AssistCollectorDatFilePath);
                if (!Directory.Exists(fldrStr)) {
                    Directory.CreateDirectory(fldrStr);
                }
                // The ref list is only read here, never replaced, and the backup copy is not
                // touched by a save.
                SaveBinaryFile(acFileInfoList, ResMgr.AssistCollectorDatFilePath);
            } catch (System.Exception exc) {
                // Failures are logged and shown but not passed on, so the caller cannot tell that
                // nothing was saved.
                ACFileIO.WriteException(exc, "");
                MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// ACDirectoryに保存されたデータベースファイルを読込む
        /// </summary>
        public static void ReadACFileInfoList(ref ACFileInfoList acFileInfoList) {
            // With no database file the caller's list stays as it was, with no backup and no
            // prompt.
            if (!File.Exists(ResMgr.AssistCollectorDatFilePath)) { return; }

            //ACDirectory内のデータベースファイルを読込む
            if (readACFileInfoList(ref acFileInfoList, ResMgr.AssistCollectorDatFilePath)) {
                backUpDatFile();
                return;
            }

            //ACDirectory内のデータベースファイルの読込み失敗からの問い合わせ
            if (MessageBox.Show("ファイルの読み込みに失敗した為、バックアップファイルを読み込みます。\nよろしいですか。", Path.GetFileNameWithoutExtension(Application.ExecutablePath)
                              , MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) != DialogResult.Yes) { return; }

            //BackUp内データベースファイルを読込む
            string bkFile = Path.GetDirectoryName(ResMgr.AssistCollectorDatFilePath) + "\\BackUp\\" + Path.GetFileName(ResMgr.AssistCollectorDatFilePath);
            // The backup is read into the same ref list. If that read fails too, the list keeps
            // whatever the failed reads left in it.
            if (!readACFileInfoList(ref acFileInfoList, bkFile)) {
                MessageBox.Show("バックアップファイルの読み込みに失敗しました。", Path.GetFileNameWithoutExtension(Application.ExecutablePath)
                              , MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// データベースファイルを読込む
        /// </summary>
        private static bool readACFileInfoList(ref ACFileInfoList acFileInfoList, string fileName) {
            ACFileInfoList readList;
            try {
                // The cast throws when the file holds another type; like a failed deserialization,
                // this is caught below before the caller's list changes.
                readList = (ACFileInfoList)LoadBinaryFile(fileName);
                // A null result empties the caller's existing list instead of replacing it, so
                // acFileInfoList must not be null in that case.
                if (readList != null) {
                    acFileInfoList = readList;
                } else {
                    acFileInfoList.Clear();
                }

                // Every loaded entry gets SetFileId and then SetPluginFunction before the read
                // counts as a success. An exception thrown here comes after the caller's list has
                // already been replaced.
                foreach (ACFileInfo acFileInfo in acFileInfoList) {
                    acFileInfo.SetFileId();
                    acFileInfo.SetPluginFunction();
                }

                return true;
            } catch (System.Exception exc) {
                WriteException(exc, "");
                // The error box appears here, so a failed main read shows it before the backup
                // prompt in ReadACFileInfoList.
                MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK);
                return false;

            }
        }

        /// <summary>
        /// 指定したパスに関連付けられているアイコンの取得
        /// </summary>
        /// <param name="path"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Bitmap GetIconBitmap(string path, int width, int height) {
            Bitmap bitmap = null;
            try {
                // ExtractAssociatedIcon throws for a missing file; any failure is logged with the
                // path and gives a null bitmap.
                Icon icon = Icon.ExtractAssociatedIcon(path);
                bitmap = IconToBitmap(icon, width, height);
                icon.Dispose();
            } catch (System.Exception exc) {
                WriteException(exc, path);
            }
            return bitmap;
        }

        /// <summary>
        /// アイコンをビットマップに変換
        /// </summary>
        /// <param name="icon"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Bitmap IconToBitmap(Icon icon, int width, int height) {
            Bitmap bitmap = null;
            Bitmap iconBitmap = icon.ToBitmap();
            // The scaled copy only fixes the result's size; the fill below covers its pixels.
            bitmap = new Bitmap(iconBitmap, width, height);
            Graphics g = Graphics.FromImage(bitmap);
            g.FillRectangle(SystemBrushes.Window, 0, 0, bitmap.Width, bitmap.Height);
            // The icon is drawn at its own size, centred. A 32x32 icon in a 48x48 bitmap lands at
            // (8, 8); in a 16x16 bitmap the offset is -8, so its edges are cut off.
            g.DrawImage(iconBitmap
                      , (bitmap.Width - iconBitmap.Width) / 2, (bitmap.Height - iconBitmap.Height) / 2
                      , iconBitmap.Width, iconBitmap.Height);
            // Width and height minus one keep the frame inside the bitmap, because DrawRectangle
            // covers one pixel more than the size it is given.
            g.DrawRectangle(SystemPens.WindowFrame, 0, 0, bitmap.Width - 1, bitmap.Height - 1);
            g.Dispose();
            iconBitmap.Dispose();
            return bitmap;
        }

        /// <summary>
        /// フォルダ内にファイル・フォルダが存在するか
        /// </summary>
        /// <param name="dirName"></param>
        /// <returns></returns>
        public static bool ExistsSubItem(string dirName) {
            try {
                DirectoryInfo dir = new DirectoryInfo(dirName);
                // True as soon as the folder holds any file or subfolder. An empty folder gives
                // false, and so does a missing or unreadable one, after logging.
                if (dir.GetFiles().Length == 0 && dir.GetDirectories().Length == 0) {
                    return false;
                } else {
                    return true;
                }
            } catch (System.Exception exc) {
                WriteException(exc, dirName);
                return false;
            }
        }

        /// <summary>
        /// フォルダ内にあるすべてのフォルダを削除
        /// </summary>
        /// <param name="dirName"></param>
        /// <returns></returns>
        public static bool DeleteSubDirectorys(string dirName) {
            // Works depth first: each subfolder is first cleared of its own subfolders, then
            // removed with a non-recursive Directory.Delete. A folder that still holds files ends
            // the whole walk with false, and its later siblings are left untouched. dirName itself
            // is never deleted, so true means it now has no subfolders and no files.
            try {
                DirectoryInfo dir = new DirectoryInfo(dirName);
                DirectoryInfo[] dirs = dir.GetDirectories();
                foreach (DirectoryInfo di in dirs) {
                    if (!DeleteSubDirectorys(di.FullName)) { return false; }
                    Directory.Delete(di.FullName, false);
                }
                // Files directly inside dirName also give false, after its subfolders are already
                // gone.
                if (0 < dir.GetFiles().Length) { return false; }
                return true;
            } catch (System.Exception exc) {
                WriteException(exc, dirName);
                return false;
            }
        }

        /// <summary>
        /// ディレクトリ内のファイルを再帰的に検索して、配列に格納して返します
        /// </summary>
        /// <param name="dirName"></param>
        /// <returns></returns>
        public static List<FileInfo> GetFiles(string dirName) {
            // Lists this folder's files first, then each subfolder's files, in the order
            // GetDirectories returns them. A failure at dirName itself gives an empty list.
            List<FileInfo> fileList = new List<FileInfo>();
            try {
                DirectoryInfo dir = new DirectoryInfo(dirName);
                DirectoryInfo[] dirs = dir.GetDirectories();
                FileInfo[] files = dir.GetFiles();
                fileList.AddRange(files);
                foreach (DirectoryInfo di in dirs) {
                    // Each recursive call catches its own errors, so one unreadable subfolder is
                    // logged and skipped while the others are still listed.
                    fileList.AddRange(GetFiles(di.FullName));
                }
            } catch (System.Exception exc) {
                WriteException(exc, dirName);
            }
            return fileList;
        }

        /// <summary>
        /// ディレクトリ内のフォルダを再帰的に検索して、配列に格納して返します。
        /// 但し、除外フォルダを含む場合は、配下のすべてのフォルダを除外する。
        /// </summary>
        /// <param name="dirName"></param>
        /// <returns></returns>
        public static List<DirectoryInfo> GetDirs(string dirName) {
            List<DirectoryInfo> dirList = new List<DirectoryInfo>();
            try {
                DirectoryInfo dir = new DirectoryInfo(dirName);
                DirectoryInfo[] dirs = dir.GetDirectories();

                //除外フォルダが含まれる場合
                foreach (string n in ResMgr.ManualRegExcptionFolderArray) {
                    // Empty entries, such as the one an empty setting produces, are skipped so
                    // that they cannot match every path.
                    if (0 == n.Length) { continue; }
                    // The entries arrive lowercased from ResMgr, so the path is lowercased too and
                    // compared by prefix; the length test keeps Substring in range. Example: entry
                    // c:\tmp and folder C:\Tmp\a give c:\tmp\a, whose first six characters match,
                    // so that folder and everything below it are left out.
                    if (n.Length <= dir.FullName.Length && n == dir.FullName.ToLower().Substring(0, n.Length)) {
                        return dirList;//次フォルダへ進まずにメソッド終了
                    }
                }

                //フォルダで登録
                dirList.Add(dir);
                // Pre-order: each folder comes before its descendants, and the subfolders of an
                // excluded folder are never visited.
                foreach (DirectoryInfo di in dirs) {
                    dirList.AddRange(GetDirs(di.FullName));
                }
            } catch (System.Exception exc) {
                WriteException(exc, dirName);
            }
            return dirList;
        }
        
        /// <summary>
        /// ディレクトリ内のファイルを1階層だけ検索して、配列に格納して返します
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="regExtStr"></param>
        /// <returns></returns>
        public static ACFileInfoList GetACFileInfos(DirectoryInfo dir, string[] regExtStr) {
            ACFileInfoList acFileInfoList = new ACFileInfoList();
            try {
                // Only the folder's own files are checked, not subfolders. Files whose extension
                // is not listed are dropped, and a failure partway keeps the entries added so far.
                foreach (FileInfo fi in dir.GetFiles()) {
                    ACFileInfo acFi = FileInfoToACFileInfo(fi, regExtStr);
                    if(acFi != null){
                        acFileInfoList.Add(acFi);
                    }
                }
            } catch (System.Exception exc) {
                // Only the folder's name, not its full path, goes to the log.
                WriteException(exc, dir.Name);
            }
            return acFileInfoList;
        }

        /// <summary>
        /// FileInfoクラスからACFileInfoクラスへの変換
        /// </summary>
        /// <param name="fileInfo"></param>
        /// <param name="regExtStr"></param>
        /// <returns></returns>
        public static ACFileInfo FileInfoToACFileInfo(FileInfo fileInfo, string[] regExtStr) {
            try {
                string ext;
                // Extension includes the dot, so the dot is cut off and the rest lowercased:
                // Photo.JPG gives jpg. A file without an extension gets an empty string.
                if (1 < fileInfo.Extension.Length) {
                    ext = fileInfo.Extension.Substring(1).ToLower();
                } else {
                    ext = "";
                }
                for (int i = 0; i < regExtStr.Length; ++i) {
                    // String.Equals compares ordinally and is case sensitive, so regExtStr entries
                    // match only when they are lowercase and written without the dot.
                    if (String.Equals(regExtStr[i], ext)) {
                        return new ACFileInfo(fileInfo);
                    }
                }
            } catch (System.Exception exc) {
                WriteException(exc, fileInfo.FullName);
            }
            // Null stands for either no match or a failure; GetACFileInfos skips such results.
            return null;
        }

        /// <summary>
        /// ファイル名からACFileInfoを作成
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static ACFileInfo GetACFileInfo(string fileName) {
            try {
                // A missing file gives null without logging; only exceptions are logged.
                if (!File.Exists(fileName)) { return null; }
                FileInfo fileInfo = new FileInfo(fileName);
                return new ACFileInfo(fileInfo);
            } catch (System.Exception exc) {
                WriteException(exc, fileName);
                return null;
            }
        }

        /// <summary>
        /// XML形式で書き込む
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <param name="xmlFileName"></param>
        /// <returns></returns>
        public static bool WriteXML<T>(T obj, string xmlFileName) {
            try {
                // StreamWriter overwrites any existing file. The serializer is built from the
                // declared type T, not from the runtime type of obj.
                using (StreamWriter sw = new StreamWriter(xmlFileName)) {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(sw, obj);
                }
                return true;
            } catch (System.Exception exc) {
                ACFileIO.WriteException(exc, xmlFileName);
                return false;
            }
        }

        /// <summary>
        /// XML形式で読込む
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xmlFileName"></param>
        /// <returns></returns>
        public static T ReadXML<T>(string xmlFileName) {
            try {
                // A missing file gives default(T) silently. A failed read also gives default(T),
                // but is logged and shown first, so the result alone cannot tell the two cases
                // apart.
                if (File.Exists(xmlFileName)) {
                    using (StreamReader sr = new StreamReader(xmlFileName)) {
                        XmlSerializer serializer = new XmlSerializer(typeof(T));
                        return (T)serializer.Deserialize(sr);
                    }
                } else {
                    return default(T);
                }
            } catch (System.Exception exc) {
                ACFileIO.WriteException(exc, xmlFileName);
                MessageBox.Show(exc.Message, exc.Source, MessageBoxButtons.OK);
                return default(T);
            }
        }

        /// <summary>
        /// バイナリ形式で読込む
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static object LoadBinaryFile(string path) {
            //バイナリファイルを開く
            FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
            try {
                //シリアル化のインスタンスを作成
                BinaryFormatter f = new BinaryFormatter();
                //デシリアル化
                return f.Deserialize(fs);
            } finally {
                // A damaged file that Deserialize rejects is closed too.
                fs.Close();
            }
        }

        /// <summary>
        /// バイナリ形式で書込む
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="path"></param>
        public static void SaveBinaryFile(object obj, string path) {
            //バイナリファイルを作成する
            FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
            try {
                //シリアル化のインスタンスを作成
                BinaryFormatter f = new BinaryFormatter();
                //シリアル化
                f.Serialize(fs, obj);
            } finally {
                // If Serialize throws, the file is already truncated, but it is closed.
                fs.Close();
            }
        }

        /// <summary>
        /// エラーログ
        /// </summary>
        /// <param name="exc"></param>
        /// <param name="msg"></param>
        public static void WriteException(Exception exc, string msg) {
            try {
                // error.log is a relative path, so it lands in the current working directory. Each
                // entry is appended and starts with three rows of equals signs, followed by the
                // time, exception type, msg, message, source and stack trace.
                StreamWriter sw = new StreamWriter("error.log", true);
                sw.WriteLine("=====================================================");
                sw.WriteLine("=====================================================");
                sw.WriteLine("=====================================================");
                sw.WriteLine(System.DateTime.Now);
                sw.WriteLine(exc.GetType().ToString());
                sw.WriteLine(msg);
                sw.WriteLine("-----");
                sw.WriteLine(exc.Message);
                sw.WriteLine("-----");
                sw.WriteLine(exc.Source);
                sw.WriteLine("-----");
                sw.WriteLine(exc.StackTrace);
                sw.Close();
            } catch (System.Exception exc2) {
                // If the log cannot be written, the write error is shown with the original
                // exception's source as the caption, and nothing is rethrown.
                MessageBox.Show(exc2.Message, exc.Source, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// ログ
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteLog(string msg) {
            // Unlike WriteException, nothing is caught here, so a failure to open error.log goes
            // to the caller.
            StreamWriter sw = new StreamWriter("error.log", true);
            sw.Write(System.DateTime.Now);
            sw.WriteLine(" : " + msg);
            sw.Close();
        }
    }
}
