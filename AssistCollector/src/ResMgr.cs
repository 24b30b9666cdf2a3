/*
 * Gives the rest of the program static, typed access to the application settings and to a set of
 * shared toolbar images. Each property reads or writes Properties.Settings.Default directly, so a
 * change is seen everywhere at once but lives only in memory until SaveProperties stores it. Some
 * string setters trim or lowercase their input. Two string properties convert between text and an
 * int. ManualRegExcptionFolderArray parses the comma-separated exclusion setting that
 * ACFileIO.GetDirs uses.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;

namespace AssistCollector {
    public class ResMgr {
        //
        // プロパティ
        //
        public static string WatchFolder {
            get { return AssistCollector.Properties.Settings.Default.WatchFolder; }
            // Setters that call Trim need a non-null value; a null one throws
            // NullReferenceException before anything is stored.
            set { AssistCollector.Properties.Settings.Default.WatchFolder = value.Trim(); }
        }
        public static string WatchTargetExtension {
            // Lowercased both when stored and when read, so a value that got into the settings
            // with capitals by other means still comes back lowercase.
            get { return AssistCollector.Properties.Settings.Default.WatchTargetExtension.ToLower(); }
            set { AssistCollector.Properties.Settings.Default.WatchTargetExtension = value.Trim().ToLower(); }
        }
        public static string AutoRegFolder {
            // Folder setters trim their input, but the getters return the stored text as it is, so
            // a value written to the settings by other means keeps its spaces.
            get { return AssistCollector.Properties.Settings.Default.AutoRegFolder; }
            set { AssistCollector.Properties.Settings.Default.AutoRegFolder = value.Trim(); }
        }
        public static string AutoRegIntervalString {
            // Stored in milliseconds but exposed in whole seconds. Integer division turns 1500
            // into "1", and setting " 30 " stores 30000. Text that is not a whole number makes
            // Convert.ToInt32 throw FormatException, and the setting stays unchanged.
            get { return (AssistCollector.Properties.Settings.Default.AutoRegInterval / 1000).ToString(); }
            set { AssistCollector.Properties.Settings.Default.AutoRegInterval = Convert.ToInt32(value.Trim()) * 1000; }
        }
        /// <summary>
        /// The raw millisecond value, read-only here; it changes only through
        /// AutoRegIntervalString.
        /// </summary>
        public static int AutoRegInterval {
            get { return AssistCollector.Properties.Settings.Default.AutoRegInterval; }
        }
        public static string StorageFolder {
            get { return AssistCollector.Properties.Settings.Default.StorageFolder; }
            set { AssistCollector.Properties.Settings.Default.StorageFolder = value.Trim(); }
        }
        public static string ManualRegTargetExtension {
            get { return AssistCollector.Properties.Settings.Default.ManualRegTargetExtension.ToLower(); }
            set { AssistCollector.Properties.Settings.Default.ManualRegTargetExtension = value.Trim().ToLower(); }
        }
        public static string ManualRegExcptionFolder {
            // Holds the whole comma-separated exclusion list as one lowercased string; folder
            // walking uses the array form below instead.
            get { return AssistCollector.Properties.Settings.Default.ManualRegExcptionFolder.ToLower(); }
            set { AssistCollector.Properties.Settings.Default.ManualRegExcptionFolder = value.Trim().ToLower(); }
        }
        public static string[] ManualRegExcptionFolderArray {
            // Each read builds a new Regex and a new array from the current setting, so every
            // caller gets its own array and sees changes at once.
            get {
                // Splits only at commas followed by an even number of double quotes up to the end
                // of the text, that is, at commas outside quoted parts. ExplicitCapture makes the
                // groups non-capturing, which keeps Regex.Split from adding their matched text to
                // the result.
                Regex regex = new Regex(@",(?=(([^""]*""){2})*[^""]*$)", RegexOptions.ExplicitCapture);
                // Lowercased again here, so the entries match the lowercased paths that GetDirs
                // compares against.
                string[] tmpAry = regex.Split(AssistCollector.Properties.Settings.Default.ManualRegExcptionFolder.ToLower());
                for (int i = 0; i < tmpAry.Length; ++i) {
                    // Trim removes the surrounding quotes. Example: "c:\a,b",c:\d splits into
                    // "c:\a,b" and c:\d, which become c:\a,b and c:\d. An empty setting yields a
                    // single empty entry.
                    tmpAry[i] = tmpAry[i].Trim('"');
                }
                return tmpAry;
            }
        }
        /// <summary>
        /// The bool, int, Point, Size and FormWindowState properties from here on pass their values
        /// through unchanged.
        /// </summary>
        public static bool IsAllowedDualReg {
            get { return AssistCollector.Properties.Settings.Default.IsAllowedDualReg; }
            set { AssistCollector.Properties.Settings.Default.IsAllowedDualReg = value; }
        }
        public static bool IsCheckedDualReg {
            get { return AssistCollector.Properties.Settings.Default.IsCheckedDualReg; }
            set { AssistCollector.Properties.Settings.Default.IsCheckedDualReg = value; }
        }
        public static bool IsAllowedSameBinaryReg {
            get { return AssistCollector.Properties.Settings.Default.IsAllowedSameBinaryReg; }
            set { AssistCollector.Properties.Settings.Default.IsAllowedSameBinaryReg = value; }
        }
        public static bool IsCheckedSameBinaryReg {
            get { return AssistCollector.Properties.Settings.Default.IsCheckedSameBinaryReg; }
            set { AssistCollector.Properties.Settings.Default.IsCheckedSameBinaryReg = value; }
        }
        public static bool IsAllowedMoveFile {
            get { return AssistCollector.Properties.Settings.Default.IsAllowedMoveFile; }
            set { AssistCollector.Properties.Settings.Default.IsAllowedMoveFile = value; }
        }
        public static bool IsCheckedMoveFile {
            get { return AssistCollector.Properties.Settings.Default.IsCheckedMoveFile; }
            set { AssistCollector.Properties.Settings.Default.IsCheckedMoveFile = value; }
        }
        public static bool IsEnabledThumbnail {
            get { return AssistCollector.Properties.Settings.Default.IsEnabledThumbnail; }
            set { AssistCollector.Properties.Settings.Default.IsEnabledThumbnail = value; }
        }
        public static string ThumbnailFolder {
            get { return AssistCollector.Properties.Settings.Default.ThumbnailFolder; }
            set { AssistCollector.Properties.Settings.Default.ThumbnailFolder = value.Trim(); }
        }
        public static bool IsEnabledThumbnailBG {
            get { return AssistCollector.Properties.Settings.Default.IsEnabledThumbnailBG; }
            set { AssistCollector.Properties.Settings.Default.IsEnabledThumbnailBG = value; }
        }
        public static bool IsEnabledThumbnailBGDisp {
            get { return AssistCollector.Properties.Settings.Default.IsEnabledThumbnailBGDisp; }
            set { AssistCollector.Properties.Settings.Default.IsEnabledThumbnailBGDisp = value; }
        }
        public static bool IsEnabledThumbnailRG {
            get { return AssistCollector.Properties.Settings.Default.IsEnabledThumbnailRG; }
            set { AssistCollector.Properties.Settings.Default.IsEnabledThumbnailRG = value; }
        }
        public static string ThumbnailHeightString {
            // Unlike the interval, no unit conversion is done; the trimmed text is parsed as the
            // stored integer itself, and non-numeric text throws FormatException.
            get { return AssistCollector.Properties.Settings.Default.ThumbnailHeight.ToString(); }
            set { AssistCollector.Properties.Settings.Default.ThumbnailHeight = Convert.ToInt32(value.Trim()); }
        }
        /// <summary>
        /// Read-only here; it is set through ThumbnailHeightString, just as ThumbnailWidth is set
        /// through ThumbnailWidthString.
        /// </summary>
        public static int ThumbnailHeight {
            get { return AssistCollector.Properties.Settings.Default.ThumbnailHeight; }
        }
        public static string ThumbnailWidthString {
            get { return AssistCollector.Properties.Settings.Default.ThumbnailWidth.ToString(); }
            set { AssistCollector.Properties.Settings.Default.ThumbnailWidth = Convert.ToInt32(value.Trim()); }
        }
        public static int ThumbnailWidth {
            get { return AssistCollector.Properties.Settings.Default.ThumbnailWidth; }
        }
        public static bool IsCheckedChangeDeleteMode {
            get { return AssistCollector.Properties.Settings.Default.IsCheckedChangeDeleteMode; }
            set { AssistCollector.Properties.Settings.Default.IsCheckedChangeDeleteMode = value; }
        }
        public static bool IsCheckedDeleteSingleReg {
            get { return AssistCollector.Properties.Settings.Default.IsCheckedDeleteSingleReg; }
            set { AssistCollector.Properties.Settings.Default.IsCheckedDeleteSingleReg = value; }
        }
        public static bool IsCheckedDeleteMultiReg {
            get { return AssistCollector.Properties.Settings.Default.IsCheckedDeleteMultiReg; }
            set { AssistCollector.Properties.Settings.Default.IsCheckedDeleteMultiReg = value; }
        }
        public static bool IsCheckedDeleteSingleFile {
            get { return AssistCollector.Properties.Settings.Default.IsCheckedDeleteSingleFile; }
            set { AssistCollector.Properties.Settings.Default.IsCheckedDeleteSingleFile = value; }
        }
        public static bool IsCheckedDeleteMultiFile {
            get { return AssistCollector.Properties.Settings.Default.IsCheckedDeleteMultiFile; }
            set { AssistCollector.Properties.Settings.Default.IsCheckedDeleteMultiFile = value; }
        }
        public static bool IsEnabledPreview {
            get { return AssistCollector.Properties.Settings.Default.IsEnabledPreview; }
            set { AssistCollector.Properties.Settings.Default.IsEnabledPreview = value; }
        }
        public static int ItemDoubleClick {
            get { return AssistCollector.Properties.Settings.Default.ItemDoubleClick; }
            set { AssistCollector.Properties.Settings.Default.ItemDoubleClick = value; }
        }

        /// <summary>
        /// WndMainプロパティ
        /// </summary>
        public static Point WndMainLocation {
            get { return AssistCollector.Properties.Settings.Default.WndMainLocation; }
            set { AssistCollector.Properties.Settings.Default.WndMainLocation = value; }
        }
        public static FormWindowState WndMainWindowState {
            get { return AssistCollector.Properties.Settings.Default.WndMainWindowState; }
            set { AssistCollector.Properties.Settings.Default.WndMainWindowState = value; }
        }
        public static Size WndMainSize {
            get { return AssistCollector.Properties.Settings.Default.WndMainSize; }
            set { AssistCollector.Properties.Settings.Default.WndMainSize = value; }
        }
        public static int WndMainSplitterDistance {
            get { return AssistCollector.Properties.Settings.Default.WndMainSplitterDistance; }
            set { AssistCollector.Properties.Settings.Default.WndMainSplitterDistance = value; }
        }
        public static int WndMainSplitter2Distance {
            get { return AssistCollector.Properties.Settings.Default.WndMainSplitter2Distance; }
            set { AssistCollector.Properties.Settings.Default.WndMainSplitter2Distance = value; }
        }
        public static bool WndMainDeleteFile {
            get { return AssistCollector.Properties.Settings.Default.WndMainDeleteFile; }
            set { AssistCollector.Properties.Settings.Default.WndMainDeleteFile = value; }
        }
        public static int CurrentIndex {
            get { return AssistCollector.Properties.Settings.Default.CurrentIndex; }
            set { AssistCollector.Properties.Settings.Default.CurrentIndex = value; }
        }

        /// <summary>
        /// Not trimmed, unlike the folder setters above. ACFileIO reads and writes the database at
        /// this path and keeps its backup in a BackUp folder beside it, so changing this value
        /// moves both.
        /// </summary>
        public static string AssistCollectorDatFilePath {
            get { return AssistCollector.Properties.Settings.Default.AssistCollectorDatFilePath; }
            set { AssistCollector.Properties.Settings.Default.AssistCollectorDatFilePath = value; }
        }
        public static int WndMainViewStat {
            get { return AssistCollector.Properties.Settings.Default.WndMainViewStat; }
            set { AssistCollector.Properties.Settings.Default.WndMainViewStat = value; }
        }
        /// <summary>
        /// The two initial-directory paths are stored as given, without Trim.
        /// </summary>
        public static string FileAddInitialDirectory {
            get { return AssistCollector.Properties.Settings.Default.FileAddInitialDirectory; }
            set { AssistCollector.Properties.Settings.Default.FileAddInitialDirectory = value; }
        }
        public static string FolderAddInitialDirectory {
            get { return AssistCollector.Properties.Settings.Default.FolderAddInitialDirectory; }
            set { AssistCollector.Properties.Settings.Default.FolderAddInitialDirectory = value; }
        }
        public static int WndMainDeleteWidth {
            get { return AssistCollector.Properties.Settings.Default.WndMainDeleteWidth; }
            set { AssistCollector.Properties.Settings.Default.WndMainDeleteWidth = value; }
        }
        public static int WndMainFileNameWidth {
            get { return AssistCollector.Properties.Settings.Default.WndMainFileNameWidth; }
            set { AssistCollector.Properties.Settings.Default.WndMainFileNameWidth = value; }
        }
        public static int WndMainSizeWidth {
            get { return AssistCollector.Properties.Settings.Default.WndMainSizeWidth; }
            set { AssistCollector.Properties.Settings.Default.WndMainSizeWidth = value; }
        }
        public static int WndMainExtensionWidth {
            get { return AssistCollector.Properties.Settings.Default.WndMainExtensionWidth; }
            set { AssistCollector.Properties.Settings.Default.WndMainExtensionWidth = value; }
        }
        public static int WndMainCreateDateWidth {
            get { return AssistCollector.Properties.Settings.Default.WndMainCreateDateWidth; }
            set { AssistCollector.Properties.Settings.Default.WndMainCreateDateWidth = value; }
        }
        public static int WndMainRegDateWidth {
            get { return AssistCollector.Properties.Settings.Default.WndMainRegDateWidth; }
            set { AssistCollector.Properties.Settings.Default.WndMainRegDateWidth = value; }
        }
        public static int WndMainPathWidth {
            get { return AssistCollector.Properties.Settings.Default.WndMainPathWidth; }
            set { AssistCollector.Properties.Settings.Default.WndMainPathWidth = value; }
        }

        /// <summary>
        /// WndViewプロパティ
        /// </summary>
        public static Point WndViewLocation {
            get { return AssistCollector.Properties.Settings.Default.WndViewLocation; }
            set { AssistCollector.Properties.Settings.Default.WndViewLocation = value; }
        }
        public static FormWindowState WndViewWindowState {
            get { return AssistCollector.Properties.Settings.Default.WndViewWindowState; }
            set { AssistCollector.Properties.Settings.Default.WndViewWindowState = value; }
        }
        public static Size WndViewSize {
            get { return AssistCollector.Properties.Settings.Default.WndViewSize; }
            set { AssistCollector.Properties.Settings.Default.WndViewSize = value; }
        }
        public static int WndViewSplitterDistance {
            get { return AssistCollector.Properties.Settings.Default.WndViewSplitterDistance; }
            set { AssistCollector.Properties.Settings.Default.WndViewSplitterDistance = value; }
        }
        public static int WndViewFileNameWidth {
            get { return AssistCollector.Properties.Settings.Default.WndViewFileNameWidth; }
            set { AssistCollector.Properties.Settings.Default.WndViewFileNameWidth = value; }
        }
        public static int WndViewSizeWidth {
            get { return AssistCollector.Properties.Settings.Default.WndViewSizeWidth; }
            set { AssistCollector.Properties.Settings.Default.WndViewSizeWidth = value; }
        }
        public static int WndViewExtensionWidth {
            get { return AssistCollector.Properties.Settings.Default.WndViewExtensionWidth; }
            set { AssistCollector.Properties.Settings.Default.WndViewExtensionWidth = value; }
        }

        //
        // イメージ
        //
        public static Icon ACIcon = Properties.Resources.AC;
        /// <summary>
        /// Each image is a 32x32 copy scaled from its resource, created once with the static fields
        /// and shared by every user of ResMgr. Disposing one would therefore break it for all other
        /// users.
        /// </summary>
        public static Bitmap downImage = new Bitmap(Properties.Resources.DownImage, 32, 32);
        public static Bitmap rightImage = new Bitmap(Properties.Resources.RightImage, 32, 32);
        public static Bitmap pauseImage = new Bitmap(Properties.Resources.PauseImage, 32, 32);
        public static Bitmap cancelImage = new Bitmap(Properties.Resources.CancelImage, 32, 32);
        public static Bitmap refreshImage = new Bitmap(Properties.Resources.RefreshImage, 32, 32);
        public static Bitmap dustBoxImage = new Bitmap(Properties.Resources.DustBoxImage, 32, 32);
        public static Bitmap settingImage = new Bitmap(Properties.Resources.SettingImage, 32, 32);
        public static Bitmap dataGridViewImage = new Bitmap(Properties.Resources.DataGridViewImage, 32, 32);
        public static Bitmap listViewImage = new Bitmap(Properties.Resources.ListViewImage, 32, 32);
        public static Bitmap fileImage = new Bitmap(Properties.Resources.FileImage, 32, 32);
        public static Bitmap folderImage = new Bitmap(Properties.Resources.FolderImage, 32, 32);

        /// <summary>
        /// Writes every setting changed through this class to the settings store. Without this
        /// call, changes last only for the current run.
        /// </summary>
        public static void SaveProperties() {
            AssistCollector.Properties.Settings.Default.Save();
        }
    }
}
