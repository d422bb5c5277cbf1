/*
 * Maps sync entries onto files under a local root folder. GetFullPath joins an entry's relative
 * path to the root and throws if the result resolves outside it, and every operation that takes an
 * entry builds its path through it. GetFiles walks the tree breadth-first and lazily turns each
 * file into an entry with its size, times and MD5. WriteFile copies a stream in 4096-byte chunks
 * until it is done or cancelled, and deletes the partial file on cancel.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GARTEBEX.DataExchange.Models;
using GARTEBEX.DataExchange.Utilities;
namespace GARTEBEX.DataExchange.Devices
{
    public class LocalDevice : IDevice
    {
        string _rootPath;
        FileStream _stream;
        /// <summary>
        /// Set by Cancel and never cleared, so once cancelled, every later WriteFile on this
        /// instance stops before copying and deletes its output.
        /// </summary>
        bool _cancelled = false;
        public LocalDevice( string rootPath)
        {
            _rootPath = rootPath;
            // An empty path never starts with a non-empty root, so it is combined with the root
            // and the root folder itself is created if missing.
            MakeDirectory( "");
        }

        void MakeDirectory( string path)
        {
            string newPath = string.Empty;
            // A path already under the root, such as the folder WriteFile passes in, is used as
            // given; anything else is taken as relative to the root.
            if ( ! path.StartsWith( _rootPath))
                newPath = Path.Combine( _rootPath, path);
            else
                newPath = path;
            try
            {
                DirectoryInfo dir = Directory.CreateDirectory( newPath);
                if ( dir == null)
                {
                    throw new Exception( string.Format( "Failed to create directory {0}", newPath));
                }
            }
            catch( Exception ex)
            {
                Log.Error( ex.Message, ex);
                throw ex;
            }
        }

        public Stream ReadFile(SyncFileInfo file)
        {
			return _stream = new FileStream( GetFullPath( file), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        }

        public void WriteFile(SyncFileInfo file, Stream reader)
        {
            string fullPath = GetFullPath( file);

            // Cuts the file name off the end to get its folder, e.g. C:\Sync\a\b.txt with name
            // b.txt gives C:\Sync\a\, which MakeDirectory then creates.
            string outPath = fullPath.EndsWith(file.FileName) ? fullPath.Substring( 0, fullPath.Length - file.FileName.Length) : fullPath;
            MakeDirectory( outPath);

            using (FileStream writer = new FileStream(fullPath, FileMode.Create))
            {
                byte[] buffer = new byte[4096];
                // Rewinding needs a seekable input stream; the copy always starts at its first
                // byte, wherever the caller left the position.
                reader.Position = 0;
                int count;
                // The cancel flag is checked before each read, so Cancel takes effect within one
                // 4096-byte chunk.
                while (!_cancelled && (count = reader.Read(buffer, 0, buffer.Length)) > 0)
                {
                    writer.Write(buffer, 0, count);
                }
            }
            if ( _cancelled)
            {
                DeleteFile( fullPath);
            }
            else
            {
                DateTime when = file.ModifiedOnRemote != null ? file.ModifiedOnRemote.Value.ToUniversalTime() : DateTime.UtcNow;

                int rc = NativeMethods.SetFileTimes(fullPath, when, when);
                // Only a return of int.MaxValue counts as success; anything else is just logged
                // and the write still completes.
                if (rc != int.MaxValue)
                    Log.Error(string.Format("Error setting file date: {0}", file.FileName));
            }
        }

        public string GetFullPath( SyncFileInfo file)
        {
            string path = file.RelativePath;
            // A leading backslash would make Path.Combine treat the path as rooted and discard
            // _rootPath, so it is stripped first, e.g. \a\b.txt becomes a\b.txt.
            if ( path.StartsWith( "\\"))
                path = path.Substring( 1);
            string combined = Path.Combine( _rootPath, path);
            EnsureUnderRoot( combined);
            return combined;
        }

        private void EnsureUnderRoot( string combined)
        {
            string root = Path.GetFullPath( _rootPath);
            string full = Path.GetFullPath( combined);
            // Comparing against the root plus a separator keeps a sibling like C:\SyncOld from
            // passing as inside C:\Sync; the root itself passes by the equality test, and both
            // checks ignore case.
            string rootWithSeparator = root.EndsWith( Path.DirectorySeparatorChar.ToString()) ? root : root + Path.DirectorySeparatorChar;
            if ( !full.StartsWith( rootWithSeparator, StringComparison.OrdinalIgnoreCase) && !string.Equals( full, root, StringComparison.OrdinalIgnoreCase))
                throw new SyncException( string.Format( "Path {0} is outside of the sync folder {1}", combined, _rootPath));
        }

        public void DeleteFile( SyncFileInfo file)
        {
            string path = GetFullPath( file);
            DeleteFile( path);
        }

        void DeleteFile(string path)
        {
            File.Delete( path);
        }

        /// <summary>
        /// Stamps the file's times after a transfer: SyncDate for an upload, the remote
        /// modification time for a download; other actions, or a download with no remote time,
        /// leave them unchanged, and every error is swallowed.
        /// </summary>
        public void PostCleanup(SyncFileInfo file, bool writeSuccess)
        {
            try
            {
                var fullPath = GetFullPath(file);
                if ( file.Action == SyncAction.Upload)
                {
                    NativeMethods.SetFileTimes(fullPath,file.SyncDate.ToLocalTime(), file.SyncDate.ToLocalTime());
                }
                else if ( file.Action == SyncAction.Download && file.ModifiedOnRemote != null)
                {
                    var newDate = file.ModifiedOnRemote.Value;
                    NativeMethods.SetFileTimes(fullPath, newDate.ToLocalTime(), newDate.ToLocalTime());
                }

            }
            catch
            { }
        }

        public IEnumerable<SyncFileInfo> GetDirectories()
        {
            throw new NotSupportedException();
        }


        public IEnumerable<SyncFileInfo> GetFiles()
        {
			// Entries are produced lazily as the caller enumerates; a file that cannot be read is
			// logged and skipped rather than ending the listing.
			foreach ( var file in GetFiles( _rootPath))
			{
                SyncFileInfo syncFile = null;
                try
                {
                    FileInfo fileInfo = new FileInfo(file);
                    // RelativePath is the full name with the root text removed, e.g.
                    // C:\Sync\a\b.txt under C:\Sync gives \a\b.txt, whose leading backslash
                    // GetFullPath strips again. The MD5 makes listing read every file in full.
                    syncFile = new SyncFileInfo
                        {
                            FileName = fileInfo.Name,
                            RelativePath = fileInfo.FullName.Replace(_rootPath, ""),
                            Size = fileInfo.Length,
                            IsDirectory = false, //We don't sync directories -causes empties to get deleted, etc
                            PhysicallyExists = fileInfo.Exists,
                            ModifiedOnLocal = fileInfo.LastWriteTime,
                            IsRemoteFile = false,
                            Root = _rootPath,
                            SyncDate = fileInfo.CreationTime,
                            MD5AsBase64 = Utilities.Utilities.GetMD5AsBase64(fileInfo.FullName)
                        };
                }
                catch (Exception ex)
                {
                    Log.Error(string.Format("Failed to get file: {0}", file));
                    Log.Error(ex.Message, ex);
                }
                if (syncFile != null)
					yield return syncFile;
			}
        }

        public long FreeDiskSpace
        {
            get
            {
                if (!Directory.Exists(_rootPath))
                {
                    throw new SyncException(string.Format("Path: {0} doesn't exist. Cannot calculate free space", _rootPath));
                }
                ulong free1;
                ulong total;
                ulong free2;
                bool success = NativeMethods.GetDiskFreeSpaceEx(_rootPath, out free1, out total, out free2);

                // Returns the first value the native call reports, or 0 when the call fails, so a
                // failure looks like a full disk.
                return success ? (long)free1 : 0;
            }
        }

		/// <summary>
		/// Each folder's subfolders are queued before its files are yielded, and a folder that
		/// cannot be listed contributes nothing instead of stopping the walk.
		/// </summary>
		IEnumerable<string> GetFiles( string rootDir)
		{
			Queue<string> dirs = new Queue<string>();
			dirs.Enqueue( rootDir);
			while( dirs.Count > 0)
			{
				rootDir = dirs.Dequeue();
				try
				{
					foreach ( string d in Directory.GetDirectories( rootDir))
					{
						dirs.Enqueue( d);
					}
				}
				catch( Exception)
				{
				}
				string[] files = null;
				try
				{
					files = Directory.GetFiles( rootDir);
				}
				catch( Exception)
				{
				}
				if ( files != null)
				for ( int i = 0; i < files.Length; i++)
				{
					yield return files[i];
				}
			}
		}

        public bool ValidateMD5( SyncFileInfo file)
        {
			// An entry with no hash cannot be checked and counts as valid.
			if ( string.IsNullOrEmpty( file.MD5AsBase64))
                return true;

            var localMd5 = Utilities.Utilities.GetMD5AsBase64(GetFullPath(file));
            return file.MD5AsBase64 == localMd5;
        }

        public void Cancel()
        {
            _cancelled = true;
        }
    }
}
