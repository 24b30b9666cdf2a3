/*
 * Orders ACFileInfo entries by one column whose name and direction are fixed at construction.
 * Compare maps the column name to a string, Int64 or DateTime helper, and each helper reads the
 * stored direction to reverse the result for descending. An unrecognized column name makes every
 * pair compare equal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel;

namespace AssistCollector
{
	/// <summary>
	/// 単一項目の比較
	/// </summary>
    public class ACCompare : IComparer<ACFileInfo>
    {
        // ソート項目
        private string sortItem;
        private ListSortDirection direct;
        
		/// <summary>
		/// コンストラクタ
		/// </summary>
        public ACCompare(string itemName, ListSortDirection direction)
        {
            sortItem = itemName;
            direct = direction;
        }

		/// <summary> 
		/// このインスタンスと比較対象のインスタンスを比較し、
		/// この順序付けで、このインスタンスが比較対象のインスタンスの前または後ろのどちらに表示されるかを示す値を返します。
		/// </summary> 
		/// <returns>
		/// このインスタンスが obj より前に表示される場合は負の値。
		/// このインスタンスが obj より後に表示される場合は正の値。
		/// その順序付けにおいて 2 つのオブジェクトが同位置の場合は 0。
		/// </returns> 
        public int Compare(ACFileInfo x, ACFileInfo y)
        {
            // Column names are matched exactly and case-sensitively, so a misspelled name falls
            // through to the default case and returns 0.
            switch(sortItem)
            {
				case "FileId":
					return longCompare(x.FileId, y.FileId);
				
				// Only the file-name part is compared, so "D:\x\b.txt" sorts before "C:\a\z.txt"
				// in ascending order because "b.txt" precedes "z.txt".
				case "Name":
					// Name and Extension are taken from Path at each comparison, so a large sort
					// repeats the string work.
					return stringCompare(System.IO.Path.GetFileName(x.Path), System.IO.Path.GetFileName(y.Path));

				case "Size":
					return longCompare(x.Size, y.Size);

				case "Path":
					return stringCompare(x.Path, y.Path);

				case "Extension":
					return stringCompare(System.IO.Path.GetExtension(x.Path), System.IO.Path.GetExtension(y.Path));

				case "CreateDate":
					return dateTimeCompare(x.CreateDate, y.CreateDate);

				case "RegDate":
					return dateTimeCompare(x.RegDate, y.RegDate);

				default:
					return 0;
            }
        }

        // 文字列で比較
        int stringCompare(string x, string y)
        {
            int n = 0;

            if (this.direct == ListSortDirection.Ascending)
            {
                // string.Compare is culture-sensitive, and a null string sorts before any non-null
                // one.
                n = string.Compare(x, y);
            }
            else
            {
                // Swapping the arguments reverses the order without negating the result.
                n = string.Compare(y, x);
            }

            return n;
        }

        // 数値 (Int64)で比較
        int longCompare(long x, long y)
        {
            // Explicit comparisons avoid the overflow that subtracting two longs could cause; x=5
            // and y=3 give 1 ascending and -1 descending.
            if (direct == ListSortDirection.Ascending)
            {
                if (x > y)
                    return 1;
                else if (x < y)
                    return -1;
                else
                    return 0;

            }
            else
            {
                if (x < y)
                    return 1;
                else if (x > y)
                    return -1;
                else
                    return 0;
            }
        }

		// 日付
		int dateTimeCompare(DateTime x, DateTime y)
		{
			if (direct == ListSortDirection.Ascending)
			{
				if (x > y)
					return 1;
				else if (x < y)
					return -1;
				else
					return 0;

			}
			else
			{
				if (x < y)
					return 1;
				else if (x > y)
					return -1;
				else
					return 0;
			}
		}
	}
}
