/*
 * Declares the event delegate signatures that file views raise and the two interfaces through
 * which windows drive whichever list control currently shows files. Each delegate takes the sender
 * plus an args object, and key input reuses KeyEventArgs from Windows Forms. IACMainView extends
 * IACView, so a main view can be passed anywhere an IACView is expected. It adds members for the
 * first visible position, the selection bounds, refreshing and removing over index ranges.
 */
using System;
using System.Windows.Forms;

namespace AssistCollector
{
    public delegate void DelegateACViewContextMenuStripNeeded(object sender, ACViewContextMenuStripNeededEventArgs e);
    public delegate void DelegetaACViewCurrentFileChanged(object sender, ACViewEventArgs e);
    public delegate void DelegateACViewKeydown(object sender, KeyEventArgs e);
    public delegate void DelegetaACViewFileMouseDoubleClick(object sender, ACViewMouseEventArgs e);
    public delegate void DelegateACViewFileMouseClick(object sender, ACViewMouseEventArgs e);
    public delegate void DelegateACViewFileDelete(object sender, ACViewEventArgs e);

    /// <summary>
    /// WndMain と WndView が一覧表示中のコントロール（グリッドまたはサムネイル一覧）を操作するインターフェース
    /// </summary>
    public interface IACView
    {
        Int32 CurrentFileIndex { get; set; }
        Int32 FileCount { get; }
        Boolean DispThumbCreateComp { get; }
        Boolean IdleFlag { get; set; }
        /// <summary>
        /// Exposes the native window handle, matching the Handle property a Windows Forms control
        /// already has.
        /// </summary>
        IntPtr Handle { get; }
        void Activate();
        void Inactivate();
        void BeginCreateThumbnail();
        void EndCreateThumbnail();
        void Select();
        Boolean SelectAll();
        ACFileInfoList GetSelectedACFileInfoList();
    }

    /// <summary>
    /// WndMain だけが使う操作を加えたインターフェース
    /// </summary>
    public interface IACMainView : IACView
    {
        Int32 FirstDisplayFileIndex { get; set; }
        Int32 SelectedFileCount { get; }
        Int32 SelectedMinFileIndex { get; }
        Int32 SelectedMaxFileIndex { get; }
        void Refresh(Int32 startIndex, Int32 endIndex);
        void ResetBindingSource();
        void RemoveFiles(int beginIndex, int endIndex, bool deleteFile);
        void RemoveSelectedFiles(bool deleteFile);
    }
}
