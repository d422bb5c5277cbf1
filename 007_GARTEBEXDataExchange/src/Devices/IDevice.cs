/*
 * Contract for one side of a sync: file read, write and delete, file and folder listings,
 * post-transfer cleanup, free space, MD5 check and cancel.
 */
using System.Collections.Generic;
using System.IO;
using GARTEBEX.DataExchange.Models;

namespace GARTEBEX.DataExchange.Devices
{
	public interface IDevice
	{
        Stream ReadFile(SyncFileInfo file);
        void WriteFile( SyncFileInfo file, Stream readerStream);
        void DeleteFile(SyncFileInfo file);

		IEnumerable<SyncFileInfo> GetDirectories();
        IEnumerable<SyncFileInfo> GetFiles();
        void PostCleanup(SyncFileInfo file, bool writeSuccess);

        long FreeDiskSpace { get; }

        bool ValidateMD5(SyncFileInfo file);

        void Cancel();
	}
}
