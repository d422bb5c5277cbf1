/*
 * Synchronises files between a host device and a remote device. GetSyncList pairs the two file
 * listings by relative path and marks each file Upload, Download, Conflict or None. Sync (through
 * WorkerSync) or Syncfiles then settles conflicts, copies downloads from remote to host and then
 * uploads from host to remote, checks each copy with an MD5 check on the receiving side, and calls
 * PostCleanup afterwards. The shared _cancelled flag is set by Cancel, polled between steps, and
 * cleared at the start of Sync, GetDirectories and GetSyncListAsync and again by Cleanup when a
 * run reaches its end. Progress goes out through SyncHandler, and per-file conflict choices come
 * in through ConflictHandler.
 */
using System;
using System.IO;
using GARTEBEX.DataExchange.Devices;
using GARTEBEX.DataExchange.Models;
using System.Collections.Generic;
using System.Linq;
using GARTEBEX.DataExchange.Utilities;
using System.Windows.Forms;
using System.Threading;

namespace GARTEBEX.DataExchange
{
    public class FileManager
    {
        private List<string> _syncErrors = new List<string>();

        public delegate void SyncEventHandler(SyncEventArgs e);
        /// <summary>
        /// Called once per conflicting file while prompting; the returned choice applies to that
        /// file, and setting doForAllFiles to true makes WorkerSync apply the same choice to every
        /// remaining conflict without calling again.
        /// </summary>
        public delegate ConflictResolution SyncFilesDelegate(List<SyncFileInfo> conflictFiles, SyncFileInfo currentFile, IDevice host, IDevice remote, out bool doForAllFiles);

        /// <summary>
        /// Syncfiles creates one instance and reuses it for every progress event, so a handler that
        /// keeps the reference sees its values change later; only FileCount, Progress and FileName
        /// are set in this class.
        /// </summary>
        public class SyncEventArgs : EventArgs
        {
            public bool Cancel;
            public Exception Exception;
            public int Progress;
            public bool Completed;
            public string FileName;
            public long FileSize;
            public long FileSizeRemaining;
            public int FileCount;
            public long TotalFileSize;
            public long TotalFileSizeRemaining;
        }

        public enum SyncMode
        {
            Auto,
            Manual
        }

        public enum SyncAction
        {
            NoAction,
            DeleteLocal,
            DeleteRemote,
            Download,
            Upload,
            UserAction
        }

        /// <summary>
        /// With IndividualPrompt, Syncfiles hands conflicts back to the caller and WorkerSync asks
        /// ConflictHandler; with None, conflicting files are not transferred.
        /// </summary>
        public enum ConflictResolution
        {
            None,
            IndividualPrompt,
            ReplaceLocalFile,
            ReplaceRemoteFile
        }

        private enum Modification
        {
            LocalIsNewer,
            RemoteIsNewer
        }

        /// <summary>
        /// Invoked directly on the thread running Syncfiles; while it is null, Syncfiles skips all
        /// progress bookkeeping, including the FileCount countdown.
        /// </summary>
        public SyncEventHandler SyncHandler;
        public SyncFilesDelegate ConflictHandler;

        /// <summary>
        /// Set to true only by Cancel; every loop and transfer step reads it, so a cancel takes
        /// effect at the next check rather than mid-call.
        /// </summary>
        private bool _cancelled;

        /// <summary>
        /// Devices that Cancel forwards to; Cleanup sets both back to null.
        /// </summary>
        private IDevice _host, _remote;

        /// <summary>
        /// Runs the whole transfer on the calling thread and returns only when WorkerSync finishes.
        /// Because WorkerSync can show MessageBox dialogs, a call from the UI thread is held by
        /// those modal prompts. Passing null for files makes WorkerSync build the list with
        /// GetSyncList first.
        /// </summary>
        public void Sync(IDevice host, IDevice remote, List<SyncFileInfo> files, ConflictResolution conflictResolution)
        {
            _cancelled = false;
            WorkerSync(host, remote, files, conflictResolution);
            return;
        }

        /// <summary>
        /// Sets the flag first, then asks any stored devices to stop their own work; the flag is
        /// only polled between steps, so a WriteFile already running ends when the device call
        /// returns.
        /// </summary>
        public void Cancel()
        {
            _cancelled = true;
            if (_host != null)
            {
                _host.Cancel();
            }

            if (_remote != null)
            {
                _remote.Cancel();
            }
        }

        /// <summary>
        /// Compares files and syncs them
        /// </summary>
        /// <param name="files">Files that need syncing</param>
        public bool Syncfiles(IDevice host, IDevice remote, List<SyncFileInfo> files, ConflictResolution conflictResolution, out List<SyncFileInfo> conflictsFiles)
        {
            var errorFiles = new List<SyncFileInfo>();
            conflictsFiles = new List<SyncFileInfo>();

            // Null or empty input returns false with an empty conflict list, so a false result
            // does not by itself mean a transfer failed.
            if (files == null || files.Count == 0) { return false; }

            // Handle conflicts
            var syncEvent = new SyncEventArgs();
            var pendingDownloads = files
                .Where(s => s.Action == Models.SyncAction.Download).ToList();
            var pendingUploads = files
                 .Where(s => s.Action == Models.SyncAction.Upload).ToList();

            var conflictsFilesList = files.Where(s => s.Action == Models.SyncAction.Conflict).ToList();

            // ReplaceLocalFile queues the conflict as a download and ReplaceRemoteFile as an
            // upload. IndividualPrompt hands it back through conflictsFiles for the caller to
            // decide, and None leaves it out of this run.
            foreach (var conflictFile in conflictsFilesList)
            {
                switch (conflictResolution)
                {
                    case ConflictResolution.ReplaceLocalFile:
                        pendingDownloads.Add(conflictFile);
                        break;
                    case ConflictResolution.ReplaceRemoteFile:
                        pendingUploads.Add(conflictFile);
                        break;
                    case ConflictResolution.IndividualPrompt:
                        conflictsFiles.Add(conflictFile);
                        break;
                    case ConflictResolution.None:
                        break;
                }
            }

            // FileCount starts at the size of both queues together and counts down as files start;
            // isFirstFile skips the decrement for the very first file across both loops.
            if (SyncHandler != null)
            {
                syncEvent.FileCount = pendingDownloads.Count + pendingUploads.Count;
                if (pendingDownloads.Count != 0)
                {
                    syncEvent.FileName = pendingDownloads[0].FileName;
                }
                else if (pendingUploads.Count != 0)
                {
                    syncEvent.FileName = pendingUploads[0].FileName;
                }
            }

            // Shared by the download and upload loops, so if any download ran, the first upload
            // also decrements the count.
            var isFirstFile = true;

            // Transfer Files
            bool success = true;
            var totalFileSize = pendingDownloads.Sum(x => x.Size);
            // The buffer is the largest single pending file. Max with a nullable selector yields
            // null on an empty list, and ?? turns that into 0, so an empty queue does not throw.
            // Example: sizes 100, 200 and 50 give a total of 350 and a buffer of 200, so the
            // message is logged when less than 550 is free.
            var bufferSize = pendingDownloads.Max(x => x?.Size) ?? 0L;
            
            if (host.FreeDiskSpace < totalFileSize + bufferSize)
            {
                // Only logs; the loop still starts and stops on the per-file space check below.
                Log.Info($"Not enough file space to download all items. Will download until space if full");
            }

            var totalFileSizeRemaining = totalFileSize;
            // Read once, then kept locally: each successful download subtracts its size instead of
            // querying the device again.
            var freeDiskSpace = host.FreeDiskSpace;

            foreach (SyncFileInfo file in pendingDownloads)
            {
                if (_cancelled) break;

                // Store some scratch disk space
                if (freeDiskSpace < file.Size * 2)
                {
                    // Twice the file size must be free: with 300 free, a 200 file needs 400 and
                    // stops the loop here, and success false then ends the method before the
                    // upload phase.
                    Log.Error("File cannot be downloaded. Not enough free space");
                    success = false;
                    break;
                }

                if (SyncHandler != null)
                {
                    if (isFirstFile)
                    {
                        isFirstFile = false;
                    }
                    else
                    {
                        syncEvent.FileCount--;
                    }

                    // Progress is 100 divided by the count left: with 4 files the events carry 25,
                    // 33, 50 and 100, because the first file keeps the full count.
                    syncEvent.Progress = syncEvent.FileCount == 0 ? 100 : (int)((double)100 / syncEvent.FileCount);

                    syncEvent.FileName = file.FileName;
                    SyncHandler(syncEvent);
                }

                // Stays true unless the transfer throws; the finally passes it to both devices'
                // PostCleanup, including when a cancel break leaves the loop mid-file.
                var postCleanupOnSuccess = true;

                try
                {
                    // Download and write the file to host
                    using (var remoteFileStream = remote.ReadFile(file))
                    {
                        // A break inside the using and try disposes the stream and still runs the
                        // finally, so PostCleanup is called with true for a cancelled file.
                        if (_cancelled) break;
                        host.WriteFile(file, remoteFileStream);
                        if (_cancelled) break;
                    }
                    // Validate file after transfer
                    if (!host.ValidateMD5(file))
                    {
                        // The invalid copy is removed from the host before the throw; the catch
                        // then logs it, marks the run failed and carries on with the next
                        // download.
                        host.DeleteFile(file);
                        success = false;
                        throw new SyncException("File failed to validate");
                    }
                    // Only reached after validation passes, so failed files do not reduce the
                    // tracked free space or the remaining total.
                    freeDiskSpace -= file.Size;
                    totalFileSizeRemaining -= file.Size;
                }
                catch (Exception ex)
                {
                    Log.Error(ex.Message, ex);
                    success = false;
                    postCleanupOnSuccess = false;
                    errorFiles.Add(file);
                }
                finally
                {
                    remote.PostCleanup(file, postCleanupOnSuccess);
                    host.PostCleanup(file, postCleanupOnSuccess);
                }
            }
            // A failed or space-stopped download returns here, skipping all uploads, Cleanup and
            // the final 100% event, so _cancelled and the stored devices are not reset.
            if (!success) return false;

            totalFileSize = pendingUploads.Sum(x => x.Size);
            // Same sizing as for downloads, now measured against the remote's free space.
            bufferSize = pendingUploads.Max(x => x?.Size) ?? 0L;
            
            if (remote.FreeDiskSpace < totalFileSize + bufferSize)
            {
                Log.Info($"Not enough file space to upload all items. Will upload until space if full");
            }

            totalFileSizeRemaining = totalFileSize;
            // Read once here and not reduced inside the upload loop, so every upload is checked
            // against this starting figure.
            freeDiskSpace = remote.FreeDiskSpace;

            foreach (SyncFileInfo file in pendingUploads)
            {
                if (_cancelled) break;

                // Store some scratch disk space
                if (freeDiskSpace < file.Size * 2)
                {
                    Log.Error("File cannot be downloaded. Not enough free space");
                    success = false;
                    break;
                }

                if (SyncHandler != null)
                {
                    if (isFirstFile)
                    {
                        isFirstFile = false;
                    }
                    else
                    {
                        syncEvent.FileCount--;
                    }

                    syncEvent.Progress = syncEvent.FileCount == 0 ? 100 : (int)((double)100 / syncEvent.FileCount);

                    syncEvent.FileName = file.FileName;
                    SyncHandler(syncEvent);
                }

                var postCleanupOnSuccess = true;

                try
                {
                    // Read the file from host and write it to remote
                    using (var hostFileStream = host.ReadFile(file))
                    {
                        // Breaking here leaves the loop through the finally, which calls the
                        // host's PostCleanup with true.
                        if (_cancelled) break;
                        remote.WriteFile(file, hostFileStream);
                    }

                    if (_cancelled) break;

                    // Validate file after transfer
                    if (!remote.ValidateMD5(file))
                    {
                        remote.DeleteFile(file);
                        success = false;
                        throw new SyncException("File failed to validate");
                    }
                }
                catch (Exception ex)
                {
                    // An exception after Cancel is swallowed without logging or failing the run;
                    // PostCleanup still gets true and the next iteration breaks on the flag. Any
                    // other failure ends the upload phase at this file.
                    if (!_cancelled)
                    {
                        Log.Error(ex.Message, ex);
                        postCleanupOnSuccess = false;
                        success = false;
                        errorFiles.Add(file);
                        break;
                    }
                }
                finally
                {
                    // Only the host, as the upload source, gets PostCleanup here; the remote is
                    // not called.
                    host.PostCleanup(file, postCleanupOnSuccess);
                }
            }

            // All Done
            Cleanup();
            Log.Info("Sync Completed");

            if (SyncHandler != null)
            {
                // The final event reuses the same args, so FileName still names the last file
                // started and FileCount keeps its last value.
                syncEvent.Progress = 100;
                SyncHandler(syncEvent);
            }
            // True unless a download or upload failed or space ran out; a cancelled run can still
            // return true.
            return success;
        }

        /// <summary>
        /// Transfers one file outside the queue loops. Returns false only for a null argument or
        /// when _cancelled is seen around WriteFile; a failed read, write or MD5 check is logged
        /// and still returns true.
        /// </summary>
        public bool DownloadFile(IDevice host, IDevice remote, SyncFileInfo file)
        {
            if (host == null || remote == null || file == null) { return false; }

            var postCleanupOnSuccess = true;
            try
            {
                // Download and write the file to host
                using (var remoteFileStream = remote.ReadFile(file))
                {
                    // Returning from inside the try still runs the finally, so both PostCleanup
                    // calls happen with true and Action is set to Download even on cancel.
                    if (_cancelled) return false;
                    host.WriteFile(file, remoteFileStream);
                    if (_cancelled) return false;
                }
                // Validate file after transfer
                if (!host.ValidateMD5(file))
                {
                    host.DeleteFile(file);
                    throw new SyncException("File failed to validate");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                postCleanupOnSuccess = false;
            }
            finally
            {
                remote.PostCleanup(file, postCleanupOnSuccess);
                // Action is set between the two cleanups, so the host's PostCleanup sees Download
                // while the remote's saw the file's earlier action.
                file.Action = Models.SyncAction.Download;
                host.PostCleanup(file, postCleanupOnSuccess);
            }

            return true;
        }

        /// <summary>
        /// Mirror of DownloadFile: same return rules, but only the host gets PostCleanup and the
        /// file's Action is left unchanged.
        /// </summary>
        public Boolean UploadFile(IDevice host, IDevice remote, SyncFileInfo file)
        {
            if (host == null || remote == null || file == null) { return false; }

            var postCleanupOnSuccess = true;
            try
            {
                // Read the file from host and write it to remote
                using (var hostFileStream = host.ReadFile(file))
                {
                    if (_cancelled) return false;
                    remote.WriteFile(file, hostFileStream);
                    if (_cancelled) return false;
                }
                // Validate file after transfer
                if (!remote.ValidateMD5(file))
                {
                    remote.DeleteFile(file);
                    throw new SyncException("File failed to validate");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                postCleanupOnSuccess = false;
            }
            finally
            {
                host.PostCleanup(file, postCleanupOnSuccess);
            }
            return true;
        }

        /// <summary>
        /// Same two-phase transfer as Syncfiles, but it reports through MessageBox instead of
        /// SyncHandler, resolves conflicts through ConflictHandler, and keeps going where Syncfiles
        /// stops: a failed download moves on to the next file, and the upload phase runs even when
        /// downloads stopped for lack of space.
        /// </summary>
        private void WorkerSync(IDevice host, IDevice remote, List<SyncFileInfo> files, ConflictResolution conflictResolution)
        {
            var errorFiles = new List<SyncFileInfo>();

            if (files == null)
            {
                // With no list given, the listing runs synchronously here without a callback; a
                // null result from any error in GetSyncList ends the run without Cleanup.
                files = GetSyncList(host, remote, null);
                if (files == null) return;
            }

            var pendingDownloads = files.Where(s => s.Action == Models.SyncAction.Download).ToList();
            var pendingUploads = files.Where(s => s.Action == Models.SyncAction.Upload).ToList();
            var pendingConflicts = files.Where(s => s.Action == Models.SyncAction.Conflict).ToList();

            var abort = false;

            // The choice for all remaining conflicts; it starts as the caller's value and is
            // replaced when the handler sets doForAllFiles.
            var resolution = conflictResolution;

            // Index of the conflict being handled, used by Skip below to queue this file and every
            // later one.
            var counter = 0;
            // Handle conflicts
            foreach (var conflictFile in pendingConflicts)
            {
                // Per-file path, taken while a handler exists and no for-all choice has been made.
                // Unless the caller asked for IndividualPrompt, the caller's resolution is applied
                // file by file without calling the handler.
                if (ConflictHandler != null && !abort)
                {
                    var newResolution = conflictResolution;
                    if (newResolution == ConflictResolution.IndividualPrompt)
                    {
                        newResolution = ConflictHandler(pendingConflicts, conflictFile, host, remote, out abort);
                    }
                    // The for-all choice also applies to this file through the switch below; from
                    // the next file on, the else branch takes over.
                    if (abort) resolution = newResolution;

                    switch (newResolution)
                    {
                        case ConflictResolution.ReplaceLocalFile:
                            pendingDownloads.Add(conflictFile);
                            break;
                        case ConflictResolution.ReplaceRemoteFile:
                            pendingUploads.Add(conflictFile);
                            break;
                    }
                }
                else
                {
                    // Bulk path: queues this and every later conflict under resolution, then
                    // leaves the loop. Example: with five conflicts and a for-all ReplaceLocalFile
                    // on the second, the first two are handled one by one, then counter is 2 and
                    // Skip(2) adds the last three. With no handler, counter is 0 and all conflicts
                    // are queued at once; IndividualPrompt or None queues nothing.
                    switch (resolution)
                    {
                        case ConflictResolution.ReplaceLocalFile:
                            pendingDownloads.AddRange(pendingConflicts.Skip(counter));
                            break;
                        case ConflictResolution.ReplaceRemoteFile:
                            pendingUploads.AddRange(pendingConflicts.Skip(counter));
                            break;
                    }
                    break;
                }
                counter++;
            }

            // Transfer Files
            var totalFileSize = pendingDownloads.Sum(x => x.Size);
            var bufferSize = pendingDownloads.Max(x => x?.Size) ?? 0L;

            if (host.FreeDiskSpace < totalFileSize + bufferSize)
            {
                // A modal dialog that only warns; the downloads still start and stop on the
                // per-file check.
                MessageBox.Show($"Not enough file space to download all items. Will download until space if full");
            }

            var totalFileSizeRemaining = totalFileSize;
            var freeDiskSpace = host.FreeDiskSpace;

            foreach (SyncFileInfo file in pendingDownloads)
            {
                if (_cancelled) break;

                // Store some scratch disk space
                if (freeDiskSpace < file.Size * 2)
                {
                    // Unlike in Syncfiles, stopping here ends only the download phase; uploads
                    // still run.
                    MessageBox.Show("File cannot be downloaded. Not enough free space");
                    break;
                }

                var postCleanupOnSuccess = true;

                try
                {
                    // Download and write the file to host
                    using (var remoteFileStream = remote.ReadFile(file))
                    {
                        if (_cancelled) break;
                        host.WriteFile(file, remoteFileStream);
                        if (_cancelled) break;
                    }

                    // Validate file after transfer
                    if (!host.ValidateMD5(file))
                    {
                        host.DeleteFile(file);
                        throw new SyncException("File failed to validate");
                    }

                    freeDiskSpace -= file.Size;
                    totalFileSizeRemaining -= file.Size;
                }
                catch (Exception ex)
                {
                    // A failed download is logged, and the loop continues with the next file.
                    Log.Error(ex.Message, ex);
                    postCleanupOnSuccess = false;
                    errorFiles.Add(file);
                }
                finally
                {
                    remote.PostCleanup(file, postCleanupOnSuccess);
                    host.PostCleanup(file, postCleanupOnSuccess);
                }
            }

            totalFileSize = pendingUploads.Sum(x => x.Size);
            // The int 0 converts to long, giving the same result as the download sizing.
            bufferSize = pendingUploads.Max(x => x?.Size) ?? 0;

            if (remote.FreeDiskSpace < totalFileSize + bufferSize)
            {
                MessageBox.Show($"Not enough file space to upload all items. Will upload until space if full");
            }

            totalFileSizeRemaining = totalFileSize;
            freeDiskSpace = remote.FreeDiskSpace;

            foreach (SyncFileInfo file in pendingUploads)
            {
                if (_cancelled) break;

                // Store some scratch disk space
                if (freeDiskSpace < file.Size * 2)
                {
                    MessageBox.Show("File cannot be downloaded. Not enough free space");
                    break;
                }

                var postCleanupOnSuccess = true;

                try
                {
                    // Read the file from host and write it to remote
                    using (var hostFileStream = host.ReadFile(file))
                    {
                        if (_cancelled) break;
                        remote.WriteFile(file, hostFileStream);
                    }

                    if (_cancelled) break;

                    // Validate file after transfer
                    if (!remote.ValidateMD5(file))
                    {
                        remote.DeleteFile(file);
                        throw new SyncException("File failed to validate");
                    }
                }
                catch (Exception ex)
                {
                    // As in Syncfiles, a failure after Cancel is swallowed and the next iteration
                    // breaks on the flag; any other failure ends the upload phase.
                    if (!_cancelled)
                    {
                        Log.Error(ex.Message, ex);
                        postCleanupOnSuccess = false;
                        errorFiles.Add(file);
                        break;
                    }
                }
                finally
                {
                    // Only the host, as the upload source, is cleaned up.
                    host.PostCleanup(file, postCleanupOnSuccess);
                }
            }

            // All Done
            Cleanup();
            Log.Info("Sync Completed");
        }

        /// <summary>
        /// Resets the shared state after a run so that the next call starts uncancelled and with no
        /// stored devices.
        /// </summary>
        private void Cleanup()
        {
            _cancelled = false;
            _host = null;
            _remote = null;
        }


        /// <summary>
        /// Clears the cancel flag and copies the device's directory listing into a new list.
        /// </summary>
        public List<SyncFileInfo> GetDirectories(IDevice remote)
        {
            _cancelled = false;
            return remote.GetDirectories().ToList();
        }

        /// <summary>
        /// Clears the flag before starting, so a Cancel issued afterwards empties the result. The
        /// new thread is a foreground thread by default, so it keeps the process alive until the
        /// listing and callback finish, while this method returns at once.
        /// </summary>
        public void GetSyncListAsync(IDevice host, IDevice remote, Action<List<SyncFileInfo>> callback)
        {
            _cancelled = false;
            var t = new Thread(() => GetSyncList(host, remote, callback));
            t.Start();
        }

        /// <summary>
        /// Runs on the caller's thread, or on a worker thread when started by GetSyncListAsync. Any
        /// exception, including one from SingleOrDefault, is logged and gives null, to the callback
        /// too.
        /// </summary>
        public List<SyncFileInfo> GetSyncList(IDevice host, IDevice remote, Action<List<SyncFileInfo>> callback)
        {
            try
            {
                // Both listings are copied into lists; remoteFiles shrinks as matches are found,
                // so only unmatched remote files are left for the second loop.
                var localFiles = host.GetFiles().ToList();
                var remoteFiles = remote.GetFiles().ToList();
                var syncList = new List<SyncFileInfo>();

                // Match local and remote files by RelativePath
                foreach (var localFile in localFiles)
                {
                    // Breaking here still reaches the clear below, so a cancelled listing yields
                    // an empty list, not null.
                    if (_cancelled) break;

                    // SingleOrDefault throws when two remote files share a path under
                    // ArePathsEqual. The outer catch turns that into a null result.
                    var remoteFile = remoteFiles
                        .SingleOrDefault(r => ArePathsEqual(r.RelativePath, localFile.RelativePath));
                    if (remoteFile == null)
                    {
                        // A local entry with no remote match that does not physically exist is
                        // left out of the result.
                        if (localFile.PhysicallyExists)
                        {
                            // File doesn't exist on remote.
                            localFile.Action = Models.SyncAction.Upload;
                            syncList.Add(localFile);
                        }
                    }
                    else
                    {
                        // Removing the match stops the remote entry from pairing again and from
                        // being queued as a download below. The local entry carries the pair
                        // forward with the remote's Tag, remote time and Identifier; the second
                        // Tag line copies that same value back.
                        remoteFiles.Remove(remoteFile);
                        localFile.Tag = remoteFile.Tag;
                        remoteFile.Tag = localFile.Tag;
                        localFile.ModifiedOnRemote = remoteFile.ModifiedOnRemote;
                        localFile.Identifier = remoteFile.Identifier;

                        // Only size decides here, so matched files come out None or Conflict,
                        // never Upload or Download.
                        SetSyncAction(localFile, remoteFile);
                        syncList.Add(localFile);
                    }
                }

                foreach (var remoteFile in remoteFiles)
                {
                    if (_cancelled) break;

                    remoteFile.Action = Models.SyncAction.Download;
                    // A remote-only file has no local time, so ModifiedOnLocal is set to its
                    // remote time.
                    remoteFile.ModifiedOnLocal = remoteFile.ModifiedOnRemote;
                    syncList.Add(remoteFile);
                }

                if (_cancelled)
                {
                    syncList.Clear();
                }

                if (callback != null)
                {
                    callback(syncList);
                }

                return syncList;
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                if (callback != null)
                {
                    callback(null);
                }
                return null;
            }
        }

        /// <summary>
        /// Drops one leading backslash, turns forward slashes into backslashes and compares
        /// ordinally, ignoring case, so "\Music/a.mp3" and "music\A.MP3" match. The leading strip
        /// runs before the slash swap, so "/Music/a" becomes "\Music\a" and does not match
        /// "Music\a". A null path throws, and GetSyncList turns that into a null result.
        /// </summary>
        private bool ArePathsEqual(string path1, string path2)
        {
            var adjustedPath1 = string.Empty;
            var adjustedPath2 = string.Empty;

            if (path1.StartsWith("\\"))
            {
                adjustedPath1 = path1.Substring(1);
            }
            else
            {
                adjustedPath1 = path1;
            }

            if (path2.StartsWith("\\"))
            {
                adjustedPath2 = path2.Substring(1);
            }
            else
            {
                adjustedPath2 = path2;
            }

            adjustedPath1 = adjustedPath1.Replace("/", "\\");
            adjustedPath2 = adjustedPath2.Replace("/", "\\");

            return string.Equals(adjustedPath1, adjustedPath2, StringComparison.OrdinalIgnoreCase);

        }

        private void SetSyncAction(SyncFileInfo localFile, SyncFileInfo remoteFile)
        {
            SetSyncActionFileSize(localFile, remoteFile);
        }

        /// <summary>
        /// Set's the sync action, based on file size comparisons of the files
        /// </summary>
        private void SetSyncActionFileSize(SyncFileInfo localFile, SyncFileInfo remoteFile)
        {
            var fileExtension = Path.GetExtension(localFile.FileName);

            // Only sizes are compared: equal sizes give None even when contents or dates differ,
            // and any size difference is a Conflict for the caller to resolve.
            if (localFile.Size == remoteFile.Size) // If the file sizes are equal
            {
                localFile.Action = Models.SyncAction.None;
            }
            else
            {
                localFile.Action = Models.SyncAction.Conflict;
            }
        }

        /// <summary>
        /// Set's the sync action, based on file time comparisons of the files
        /// </summary>
        private void SetSyncActionDates(SyncFileInfo localFile, SyncFileInfo remoteFile)
        {
            // SyncDate values within 2 seconds of each other count as equal (result 0).
            var syncDateResult = CompareTimeUTC(localFile.SyncDate, remoteFile.SyncDate);

            var modifiedDateResult = CompareTimeUTC((DateTime)localFile.ModifiedOnLocal, (DateTime)remoteFile.ModifiedOnRemote);

            // Matching sync dates with equal size and modified times within 2 s give None.
            // Otherwise a local modified time more than 2 s earlier than the remote's gives
            // Upload, a later one gives Download, and a size difference with close times gives
            // Conflict.
            if (syncDateResult == 0) //Neither file has been changed
            {
                if (CompareFileSizeAndDate(localFile, remoteFile))
                {
                    localFile.Action = Models.SyncAction.None;
                }
                else
                {
                    if (modifiedDateResult == -1)
                    {
                        localFile.Action = Models.SyncAction.Upload;
                    }
                    else if (modifiedDateResult == 1)
                    {
                        localFile.Action = Models.SyncAction.Download;
                    }
                    else
                    {
                        localFile.Action = Models.SyncAction.Conflict;
                    }
                }
            }
            else if (syncDateResult == 1) //local has been changed, remote has not
            {
                // Local sync date is newer: Conflict when the local modified time is older than
                // the remote's, otherwise Upload, including times within 2 s.
                if (modifiedDateResult == -1)
                {
                    localFile.Action = Models.SyncAction.Conflict;
                }
                else
                {
                    localFile.Action = Models.SyncAction.Upload;
                }
            }
            else //remote has changed, local has not
            {
                // Reached when the local sync date is older: Conflict when the local modified time
                // is newer, otherwise Download.
                if (modifiedDateResult == 1)
                {
                    localFile.Action = Models.SyncAction.Conflict;
                }
                else
                {
                    localFile.Action = Models.SyncAction.Download;
                }
            }
        }

        private static bool CompareFileSizeAndDate(SyncFileInfo localFile, SyncFileInfo remoteFile)
        {
            // Sizes must match exactly; modified times may differ by up to 2 seconds.
            return localFile.Size == remoteFile.Size && EqualTimeUTC((DateTime)localFile.ModifiedOnLocal, (DateTime)remoteFile.ModifiedOnRemote);
        }

        /// <summary>
        /// Compares UTC adjusted dates to see which date is bigger
        /// </summary>
        /// <returns> 0 if dates are equal, -1 if lhs is older than rhs (local < remote), 1 if lhs is newer than rhs (local > remote)</returns>
        private static int CompareTimeUTC(DateTime lhs, DateTime rhs)
        {
            // The tolerance is checked first, so close times return 0 rather than -1 or 1.
            if (EqualTimeUTC(lhs, rhs)) return 0;
            return lhs < rhs ? -1 : 1;
        }

        private static bool EqualTimeUTC(DateTime lhs, DateTime rhs)
        {
            var lhsTicks = lhs.Ticks;
            var rhsTicks = rhs.Ticks;

            if (lhsTicks == rhsTicks) return true;
            // Ticks are 100 ns, so a difference below 20,000,001 ticks means 2 seconds or less:
            // 20,000,000 ticks apart counts as equal, 20,000,001 does not. Ticks are compared as
            // stored, with no Kind conversion.
            return lhsTicks < rhsTicks ? rhsTicks - lhsTicks < 20000001 : lhsTicks - rhsTicks < 20000001;
        }
    }
}
