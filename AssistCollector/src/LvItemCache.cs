/*
 * Caches ListViewItems for a virtual ListView whose rows come from a BindingSource of ACFileInfo
 * records. The cache has 101 planes, and each plane holds 10 consecutive rows. AllocateCache
 * records the visible row range and maps the planes onto the blocks around it. FillCache is then
 * called repeatedly and builds at most one item per call: visible rows first, with thumbnails
 * forced, then the other planes, nearest block first. GetListViewItem returns a cached item while
 * its FileId still matches the record, and otherwise a bare file-name item. allocMutex guards the
 * fill state, each plane's mutex its layout and cacheLock its slot arrays; evicting a slot clears
 * its record's thumbnail.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Text.RegularExpressions;
using System.Drawing;

namespace AssistCollector
{
  #region データキャッシュ
  public class LvItemCache : IDisposable
  {
    /// <summary>
    /// One block of itemCount consecutive rows. areaOffset is the block number, or -1 when
    /// unassigned, and rows run from startIndex = areaOffset * itemCount to endIndex inclusive.
    /// diffOffset is the distance in blocks from the current block, and comp is set once every slot
    /// has been processed. Slot k holds the item, the FileId it was built for and its list index.
    /// </summary>
    struct LvItemCachePlane
    {
      public static int itemCount = 10;
      public ListViewItem[] cacheItem;
      public long[] fileId;
      public int[] idx;
      public int areaOffset;
      public int diffOffset;
      public int startIndex;
      public int endIndex;
      public bool comp;
      public Mutex mutex;
      public object cacheLock;
    };
    /// <summary>
    /// 101 planes of 10 rows cover 1010 rows, 50 blocks either side of the current block.
    /// </summary>
    static int planeCount = 101;
    public LvItemCache(BindingSource bindingSource, WndThumbCreator wndThumbCreator)
    {
      wnd = wndThumbCreator;
      acFileInfoBindingSource = bindingSource;
      for (int i = 0; i < planeCount; i++)
      {
        plane[i].cacheItem = new ListViewItem[LvItemCachePlane.itemCount];
        plane[i].fileId = new long[LvItemCachePlane.itemCount];
        plane[i].idx = new int[LvItemCachePlane.itemCount];
        plane[i].mutex = new Mutex();
        plane[i].cacheLock = new Object();
        // The arrays must exist before this call. areaOffset still holds the struct default 0, not
        // -1, so the slots are walked and fileId and idx set to -1 before the plane is marked
        // unassigned.
        initPlaneFileInfoItem(ref plane[i]);
      }
    }
    public void Dispose()
    {
      // Each plane's slots are emptied first, which clears the thumbnails of the rows they held;
      // only then are the plane mutexes and allocMutex closed.
      for (int i = 0; i < planeCount; i++)
      {
        initPlaneFileInfoItem(ref plane[i]);
        plane[i].mutex.Close();
        plane[i].mutex = null;
        plane[i].cacheLock = null;
        plane[i].cacheItem = null;
        plane[i].fileId = null;
        plane[i].idx = null;
      }
      allocMutex.Close();
    }
    /// <summary>
    /// Searches circularly from startIndex, wrapping to row 0 past the end, for the first row whose
    /// file name starts with text, case-sensitively. Returns that row, or -1 when a full lap finds
    /// none or an exception is logged and shown.
    /// </summary>
    public int FindItemWithText(int startIndex, string text)
    {
      try {
        int i = startIndex;
        do
        {
          if (i >= acFileInfoBindingSource.List.Count)
          {
            i = 0;
          }
          ACFileInfo acFileInfo = acFileInfoBindingSource.List[i] as ACFileInfo;
          // Text is escaped and anchored at the start of the file name, so it matches names that
          // start with it as typed.
          string t = "^" + Regex.Escape(text);
          if (Regex.IsMatch(Path.GetFileName(acFileInfo.Path), t, RegexOptions.Singleline))
          {
            return i;
          }
          i++;
        } while (i != startIndex);
      }
      catch (Exception e)
      {
        ACFileIO.WriteException(e, "");
        MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK);
      }
      return -1;
    }
    /// <summary>
    /// A changed visible range restarts the fill at the visible rows. Planes are remapped only when
    /// the first visible block is more than one block away from currentAreaOffset, so a scroll of
    /// one block keeps the layout.
    /// </summary>
    public void AllocateCache(int startIndex, int endIndex)
    {
      try {
        if (displayTopIndex != startIndex ||
            displayEndIndex != endIndex)
        {
          displayTopIndex = startIndex;
          displayEndIndex = endIndex;
          allocMutex.WaitOne();
          fillCachePlaneIndex = -1;
          allocMutex.ReleaseMutex();
        }
        if ((-1 == currentAreaOffset) ||
            (currentAreaOffset + 1 < startIndex / LvItemCachePlane.itemCount) ||
            (currentAreaOffset - 1 > startIndex / LvItemCachePlane.itemCount)
          )
        {
          currentAreaOffset = startIndex / LvItemCachePlane.itemCount;
          int notCurrentFill = planeCount / 2;
          allocMutex.WaitOne();
          for (int i = 0; i < planeCount; i++)
          {
            plane[i].mutex.WaitOne();
            int preareaOffset = plane[i].areaOffset;
            // Plane i gets the block congruent to i modulo 101 within currentAreaOffset ± 50, so
            // blocks that stay in the window keep their plane. Example: currentAreaOffset 200
            // gives plane 0 block 202, plane 50 block 151 and plane 99 block 200. Below 50,
            // negative quotients truncate to 0 and the planes take blocks 0 to 100.
            plane[i].areaOffset = ((currentAreaOffset + notCurrentFill) / planeCount) * planeCount + i;
            plane[i].diffOffset = Math.Abs(currentAreaOffset - plane[i].areaOffset);
            plane[i].startIndex = plane[i].areaOffset * LvItemCachePlane.itemCount;
            plane[i].endIndex = plane[i].startIndex + LvItemCachePlane.itemCount - 1;
            // Only a plane whose block changed becomes incomplete; its old slots are replaced when
            // createPlaneFileInfoItem finds a different FileId.
            if (preareaOffset != plane[i].areaOffset)
            {
              plane[i].comp = false;
            }
            plane[i].mutex.ReleaseMutex();
            notCurrentFill--;
          }
          allocMutex.ReleaseMutex();
        }
      }
      catch (Exception e)
      {
        ACFileIO.WriteException(e, "");
        MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK);
      }
    }
    /// <summary>
    /// Does one step of filling and returns the list index of the item it built, or -1.
    /// fillCachePlaneIndex holds the state: -1 starts a pass over the visible rows. int.MaxValue
    /// means that pass is running, with fillCacheItemIndex as its next row. Any other value is the
    /// plane fillPlaneCache is filling.
    /// </summary>
    public int FillCache()
    {
      try {
        allocMutex.WaitOne();
        if ((-1 == fillCachePlaneIndex) && (-1 != displayTopIndex) && (-1 != displayEndIndex))
        {
          fillCachePlaneIndex = int.MaxValue;
          fillCacheItemIndex = displayTopIndex;
        }
        if (int.MaxValue == fillCachePlaneIndex)
        {
          while (fillCacheItemIndex <= displayEndIndex)
          {
            for (int i = 0; i < planeCount; i++)
            {
              if ((fillCacheItemIndex >= plane[i].startIndex) &&
                  (fillCacheItemIndex <= plane[i].endIndex))
              {
                int itemIndex = fillCacheItemIndex - plane[i].startIndex;
                // Visible rows always force thumbnail creation. A -1 result means the slot is
                // already current or past the list end, so the same call moves on to the next row.
                int retIndex = createPlaneFileInfoItem(ref plane[i], itemIndex, true);
                if (-1 == retIndex)
                {
                  break;
                }
                fillCacheItemIndex++;
                return retIndex;
              }
            }
            fillCacheItemIndex++;
          }
          // fillPlaneCache now picks a plane in this same call. When that plane completes, the
          // next call walks the visible rows again before another plane is chosen.
          fillCachePlaneIndex = -1;
        }
        return fillPlaneCache();
      }
      catch (Exception e)
      {
        ACFileIO.WriteException(e, "");
        MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK);
      }
      finally
      {
        allocMutex.ReleaseMutex();
      }
      return -1;
    }
    /// <summary>
    /// FillCache calls this while holding allocMutex. It picks the assigned, incomplete plane with
    /// the smallest diffOffset, the lowest index on ties, and restarts at slot 0. Slots are built
    /// in order until one is actually rebuilt. A plane completes when its slot counter passes 9 or
    /// the list end, and the next plane is then picked; -1 means every assigned plane is complete.
    /// </summary>
    public int fillPlaneCache()
    {
      int DiffOffset = int.MaxValue;
      int retIndex = -1;
      try {
        do
        {
          if (-1 == fillCachePlaneIndex)
          {
            DiffOffset = int.MaxValue;
            fillCacheItemIndex = 0;
            for (int i = 0; i < planeCount; i++)
            {
              if (-1 == plane[i].areaOffset)
              {
                continue;
              }
              if (DiffOffset > plane[i].diffOffset)
              {
                if (!plane[i].comp)
                {
                  DiffOffset = plane[i].diffOffset;
                  fillCachePlaneIndex = i;
                }
              }
            }
          }
          if (-1 != fillCachePlaneIndex)
          {
            // For these rows, whether a missing thumbnail is created follows
            // ResMgr.IsEnabledThumbnailBG.
            retIndex = createPlaneFileInfoItem(ref plane[fillCachePlaneIndex], fillCacheItemIndex, ResMgr.IsEnabledThumbnailBG);
            fillCacheItemIndex++;
            if (plane[fillCachePlaneIndex].comp)
            {
              fillCachePlaneIndex = -1;
            }
          }
          else
          {
            break;
          }
        } while (retIndex == -1);
      }
      catch (Exception e)
      {
        ACFileIO.WriteException(e, "");
        MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK);
        retIndex = -1;
      }
      return retIndex;
    }
    /// <summary>
    /// Empties every slot and marks every plane incomplete while keeping the block layout, so the
    /// fill rebuilds everything.
    /// </summary>
    public void ResetListViewItem()
    {
      allocMutex.WaitOne();
      fillCachePlaneIndex = -1;
      for (int i = 0; i < planeCount; i++)
      {
        // p is a copy of the struct, so comp is written through plane[i]. The arrays and lock
        // objects are references shared with the copy, so slot writes through p reach the cache.
        LvItemCachePlane p = plane[i];
        p.mutex.WaitOne();
        plane[i].comp = false;
        p.mutex.ReleaseMutex();
        lock (p.cacheLock)
        {
          for (int ip = 0; ip < p.cacheItem.Length; ip++)
          {
            if (p.cacheItem[ip] != null)
            {
              releaselvFileInfoItem(p.idx[ip]);
            }
            p.cacheItem[ip] = null;
            p.fileId[ip] = -1;
            p.idx[ip] = -1;
          }
        }
      }
      allocMutex.ReleaseMutex();
    }
    /// <summary>
    /// Invalidates rows indexFrom to indexTo inclusive: each row's slot in its covering plane is
    /// emptied and that plane is marked incomplete. Rows outside every plane are skipped.
    /// </summary>
    public void RefreshItems(int indexFrom, int indexTo)
    {
      try {
        allocMutex.WaitOne();
        fillCachePlaneIndex = -1;
        for (int i = indexFrom; i <= indexTo; i++)
        {
          for (int n = 0; n < planeCount; n++)
          {
            LvItemCachePlane p = plane[n];
            if ((i >= p.startIndex) &&
                (i <= p.endIndex)
               )
            {
              plane[n].comp = false;
              int ip = i - p.startIndex;
              lock (p.cacheLock)
              {
                if (p.cacheItem[ip] != null)
                {
                  releaselvFileInfoItem(p.idx[ip]);
                }
                p.cacheItem[ip] = null;
                p.fileId[ip] = -1;
                p.idx[ip] = -1;
              }
              // Planes hold distinct blocks, so at most one plane covers a row.
              break;
            }
          }
        }
      }
      catch (Exception e)
      {
        ACFileIO.WriteException(e, "");
        MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK);
      }
      finally
      {
        allocMutex.ReleaseMutex();
      }
    }
    /// <summary>
    /// Waits up to 100 ms on each plane's mutex and skips any plane it cannot get. A cached item is
    /// returned only when its FileId matches the record now at index. On a mismatch, or when no
    /// plane covers the row, a new item holding just the file name is returned.
    /// </summary>
    public ListViewItem GetListViewItem(int index)
    {
      ACFileInfo acFileInfo = acFileInfoBindingSource.List[index] as ACFileInfo;
      for (int n = 0; n < planeCount; n++)
      {
        if (plane[n].mutex.WaitOne(100))
        {
          try {
            LvItemCachePlane p = plane[n];
            if ((index >= p.startIndex) &&
                (index <= p.endIndex)
               )
            {
              ListViewItem retItem = null;
              int ip = index - p.startIndex;
              lock (p.cacheLock)
              {
                retItem = p.cacheItem[ip];
                if (acFileInfo.FileId != p.fileId[ip])
                {
                  // Leaves the plane loop; the finally still releases this plane's mutex.
                  break;
                }
              }
              return retItem;
            }
          }
          catch (Exception e)
          {
            ACFileIO.WriteException(e, "");
            MessageBox.Show(e.Message, e.Source, MessageBoxButtons.OK);
          }
          finally
          {
            plane[n].mutex.ReleaseMutex();
          }
        }
      }
      return new ListViewItem(Path.GetFileName(acFileInfo.Path)); 
    }
    public int DisplayTopIndex
    {
      get {
        return displayTopIndex;
      }
    }
    public int DisplayEndIndex
    {
      get {
        return displayEndIndex;
      }
    }
    /// <summary>
    /// Returns the list index of the slot it rebuilt, or -1. An itemIndex past the plane or a row
    /// past the list end marks the plane complete. A slot is rebuilt only when its FileId differs
    /// or the thumbnail check fails, and the old item's thumbnail is cleared unless it was for the
    /// same row. Example: startIndex 30 with itemIndex 4 handles row 34.
    /// </summary>
    private int createPlaneFileInfoItem(ref LvItemCachePlane p, int itemIndex, bool force)
    {
      int index = p.startIndex + itemIndex;
      if ((itemIndex >= LvItemCachePlane.itemCount) ||
          (index >= acFileInfoBindingSource.List.Count)
         )
      {
        p.comp = true;
        return -1;
      }
      lock (p.cacheLock)
      {
        ACFileInfo acFileInfo = acFileInfoBindingSource.List[index] as ACFileInfo;
        if ((p.fileId[itemIndex] != acFileInfo.FileId) ||
            (!acFileInfo.ThumbnailExists(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight, true))
          )
        {
          if (null != p.cacheItem[itemIndex])
          {
            if (index != p.idx[itemIndex])
            {
              releaselvFileInfoItem(p.idx[itemIndex]);
            }
          }
          p.cacheItem[itemIndex] = createlvFileInfoItem(acFileInfo, force);
          p.fileId[itemIndex] = acFileInfo.FileId;
          p.idx[itemIndex] = index;
          return index;
        }
      }
      return -1;
    }
    /// <summary>
    /// Empties an assigned plane's slots, clearing the thumbnails of the rows they held, then marks
    /// the plane unassigned so fillPlaneCache skips it.
    /// </summary>
    private void initPlaneFileInfoItem(ref LvItemCachePlane p)
    {
      if (-1 != p.areaOffset)
      {
        for (int i = 0; i < LvItemCachePlane.itemCount; i++)
        {
          lock (p.cacheLock)
          {
            if (p.cacheItem[i] != null)
            {
              releaselvFileInfoItem(p.idx[i]);
            }
            p.cacheItem[i] = null;
            p.fileId[i] = -1;
            p.idx[i] = -1;
          }
        }
      }
      p.areaOffset = -1;
      p.startIndex = -1;
      p.endIndex = -1;
      p.comp = false;
    }
    /// <summary>
    /// With force, a missing thumbnail is created, loaded and the record handed to wnd. Tag = 1
    /// only marks that a bitmap was obtained; the bitmap is not attached to the item.
    /// </summary>
    private ListViewItem createlvFileInfoItem(ACFileInfo acFileInfo, bool force)
    {
      ListViewItem listViewItem = new ListViewItem(Path.GetFileName(acFileInfo.Path));
      Bitmap s = null;
      if (ResMgr.IsEnabledThumbnail)
      {
        if (acFileInfo.ThumbnailExists(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight))
        {
          s = acFileInfo.GetThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
        }
        else if (force)
        {
          acFileInfo.CreateThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
          s = acFileInfo.GetThumbnail(ResMgr.ThumbnailWidth, ResMgr.ThumbnailHeight);
          wnd.SetACFileInfo2(acFileInfo);
        }
      }
      if (s != null)
      {
        listViewItem.Tag = 1;
      }
      return listViewItem;
    }
    private void releaselvFileInfoItem(int index)
    {
      // The stored index is checked against the current list count before that record's thumbnail
      // is cleared.
      if (index < acFileInfoBindingSource.List.Count)
      {
        (acFileInfoBindingSource.List[index] as ACFileInfo).ClearThumbnail();
      }
    }
    LvItemCachePlane[] plane = new LvItemCachePlane[planeCount];
    /// <summary>
    /// Block number of the first visible row at the last remap; -1 until the first AllocateCache.
    /// </summary>
    int currentAreaOffset = -1;
    private Mutex allocMutex = new Mutex();
    private int fillCachePlaneIndex = -1;
    private int fillCacheItemIndex = -1;
    /// <summary>
    /// Visible range from AllocateCache, inclusive. While it is -1, FillCache starts no visible
    /// pass.
    /// </summary>
    private int displayTopIndex = -1;
    private int displayEndIndex = -1;
    private BindingSource acFileInfoBindingSource;
    private WndThumbCreator wnd;
  };
  #endregion
}
