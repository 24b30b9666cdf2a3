/*
 * Holds the registered ACFileInfo entries and adds three linear duplicate lookups. Each lookup
 * skips the entry whose FileId equals the argument's and returns the first match, or null.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AssistCollector
{
	[Serializable]
	public class ACFileInfoList : List<ACFileInfo>
	{
		// 二重登録を探す
		public ACFileInfo GetDualRegACFileInfo(ACFileInfo acFileInfo)
		{
			foreach (ACFileInfo p in this)
			{
				if (p.FileId != acFileInfo.FileId && p.Path == acFileInfo.Path)
				{
					return p;
				}
			}
			return null;
		}

		// バイナリ(容量とCrc32)が一致するファイルを探す
		public ACFileInfo GetSameBinalyACFileInfo(ACFileInfo acFileInfo)
		{
			foreach (ACFileInfo p in this)
			{
				// Two entries still at Crc32 -1 with equal size also match, so both need CalcCrc32
				// first.
				if (p.FileId != acFileInfo.FileId && p.Size == acFileInfo.Size && p.Crc32 == acFileInfo.Crc32 && p.Path != acFileInfo.Path)
				{
					return p;
				}
			}
			return null;
		}

		// 別ファイルとして登録されているがバイナリ(容量とCrc32)が一致し登録されているファイルが存在しないファイルを探す
		public ACFileInfo GetMoveFileACFileInfo(ACFileInfo acFileInfo)
		{
			foreach (ACFileInfo p in this)
			{
				// Matches a same-content entry whose recorded path no longer exists on disk.
				if (p.FileId != acFileInfo.FileId && p.Size == acFileInfo.Size && p.Crc32 == acFileInfo.Crc32 && !File.Exists(p.Path))
				{
					return p;
				}
			}
			return null;
		}
	}
}
