/*
 * Implements the IDevice contract against a remote project service reached through
 * ConnectWebService, so a sync engine can list, download and upload files. GetFiles walks the
 * project's folder tree breadth-first and yields one SyncFileInfo per file. ReadFile downloads a
 * file into a temporary file beside the executing assembly and returns a stream on it; PostCleanup
 * later closes that stream and deletes the file. WriteFile first finds or creates the chain of
 * parent folders, looks that folder up by path, then uploads the caller's stream into the parent.
 * Transfers start asynchronously, but each call blocks on a wait handle until the transfer ends,
 * and Cancel aborts whichever transfer helper is current.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GARTEBEX.DataExchange.Devices.IPOS;
using GARTEBEX.DataExchange.Models;
using GARTEBEX.DataExchange.Utilities;
using GARTEBEX.DataExchange.WebClient;
using System.Security.Cryptography;
using System.Collections.Specialized;

namespace GARTEBEX.DataExchange.Devices
{
    public class ConnectDevice : IDevice
    {
        /// <summary>
        /// Stream on the temp download file, kept so PostCleanup can close it before deleting the
        /// file; only one is tracked, so a second ReadFile before PostCleanup replaces the
        /// reference.
        /// </summary>
        private FileStream _readStream;
        /// <summary>
        /// Set by Cancel and checked between folders and before each yielded file in GetFiles.
        /// </summary>
        private bool _cancelled = false;
        /// <summary>
        /// Every download on this instance goes to this one fixed path, so ReadFile calls must not
        /// overlap and each should be followed by PostCleanup.
        /// </summary>
        private string _tempDownloadFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "tempFile.zzz");

        /// <summary>
        /// Captured once at construction; WriteFile and its helpers read CurrentProject from it,
        /// while GetFiles fetches the project by _projectID instead.
        /// </summary>
        private LoginContext.ConnectLoginContext _context;
        private string _projectID = String.Empty;

        /// <summary>
        /// The most recent transfer helpers, stored so Cancel can reach an in-flight transfer;
        /// Cancel sets them back to null.
        /// </summary>
        private FileDownloaderUploaderHelper<string> _downloadHelper;
        private FileDownloaderUploaderHelper<UploadSuccess> _uploadHelper;

        public ConnectDevice(string projectid)
        {
            // The 'as' cast gives null both when nobody is logged in and when the context is of
            // another type, and both cases throw.
            _context = LoginContext.Instance.CurrentLoginContext as LoginContext.ConnectLoginContext;
            if (_context == null)
            {
                throw new InvalidCastException("Login context is not a connect context or user is not logged in");
            }
            _projectID = projectid;
        }

        #region IDevice Members

        public Stream ReadFile(SyncFileInfo file)
        {
            var wc = new ConnectWebService();
            // The helper receives the client and file.Size; the handle from StartMonitoring is
            // taken before the download starts, and WaitOne below makes this method blocking until
            // DownloadUploadCompleted has run.
            var downloadHelper = _downloadHelper = new FileDownloaderUploaderHelper<string>(wc, file.Size);

            var handle = downloadHelper.StartMonitoring();

            wc.DownloadFileAsync(file.Identifier, _tempDownloadFile, downloadHelper.DownloadUploadCompleted, false, null);
            handle.WaitOne();

            var result = downloadHelper.Result;

            if (result == null || !result.EndedInSuccess)
            {
                throw new SyncException(result.GetErrorMessage());
            }

            // Only a DataWebClientResult carries the MD5 reported with the response; for other
            // result types file.MD5AsBase64 is left unchanged.
            if (result is DataWebClientResult<string>)
            {
                var stringResult = result as DataWebClientResult<string>;
                file.MD5AsBase64 = stringResult.ResponseMD5;
            }

            // FileMode.Open needs the temp file to exist, which the successful download provides;
            // PostCleanup closes this stream.
            _readStream = new FileStream(_tempDownloadFile, FileMode.Open);
            return _readStream;
        }


        public void WriteFile(SyncFileInfo file, Stream readStream)
        {
            // Order matters: missing folders are created first, and only then does ValidatePath
            // look the folder up by path, throwing a SyncException if that request fails.
            var parentFolder = GetOrCreateParentFolder(file);

            ValidatePath(file);

            var metaDatum = new NameValueCollection();

            // The upload URL combines BaseUrl with "files" and a parentId naming the folder found
            // or created above.
            var uploadQuery = new QueryString(LoginContext.Instance.BaseUrl, "files");
            uploadQuery.AddValue("parentId", parentFolder.Identifier);

            //start upload
            var client = new ConnectWebService();
            var uploadHelper = _uploadHelper = new FileDownloaderUploaderHelper<UploadSuccess>(client, file.Size);

            var handle = uploadHelper.StartMonitoring();

            // As in ReadFile, this blocks until the helper's handle is signalled, and a failed
            // result then surfaces through ThrowOnWebClientError.
            client.UploadFileAsync(uploadQuery.ToString(), file, metaDatum, "filename", uploadHelper.DownloadUploadCompleted, false, null, readStream);
            handle.WaitOne();

            ThrowOnWebClientError(uploadHelper.Result);
        }

        /// <summary>
        /// Turns the file's relative path into a project-rooted folder path and asks the server for
        /// the folders at that path; only the success of that request is used.
        /// </summary>
        private void ValidatePath(SyncFileInfo file)
        {
            string connectPath = file.RelativePath;
            if (connectPath.EndsWith(file.FileName))
            {
                // Example: RelativePath "a\b\c.txt" with FileName "c.txt" becomes "a\b\", then
                // "a/b/", then "a/b", and finally "Proj/a/b" for a project named Proj.
                connectPath = connectPath.Substring(0, connectPath.Length - file.FileName.Length);
            }
            connectPath = connectPath.Replace('\\', '/');
            // A file at the project root leaves an empty folder part, so the path becomes the
            // project name followed by a single slash.
            if (connectPath.EndsWith("/"))
            {
                connectPath = connectPath.Substring(0, connectPath.Length - 1);
            }

            //connect project path starts with project name
            connectPath = this._context.CurrentProject.Name + "/" + connectPath;

            var folderQuery = new QueryString(LoginContext.Instance.BaseUrl, "folders/by_path");
            folderQuery.AddValue("path", connectPath);
            folderQuery.AddValue("projectId", this._context.CurrentProject.Identifier);

            var svc = new ConnectWebService();
            var pathsResult = svc.DownloadJson<List<FolderItem>>(folderQuery.ToString(), null);
            ThrowOnWebClientError(pathsResult);
        }

        /// <summary>
        /// Walks the backslash-separated folder names from the project root, matching each
        /// case-insensitively against the current folder's items. At the first name with no match
        /// it creates that folder and all remaining ones, each under the previous, and returns the
        /// deepest. Example: for "a\b\c.txt" where only "a" exists, "a" matches (foldernamePos
        /// becomes 1), "b" fails, and the loop creates "b" under "a" and returns it.
        /// </summary>
        private FolderItem GetOrCreateParentFolder(SyncFileInfo file)
        {
            string connectPath = file.RelativePath;
            if (connectPath.EndsWith(file.FileName))
            {
                connectPath = connectPath.Substring(0, connectPath.Length - file.FileName.Length);
            }
            if (connectPath.EndsWith("\\"))
            {
                connectPath = connectPath.Substring(0, connectPath.Length - 1);
            }

            // Splitting only on backslash expects RelativePath in Windows separator form; a
            // root-level file yields a single empty name, which is skipped, so the root is
            // returned.
            var newFolderNames = connectPath.Split('\\');

            var folderContents = new ConnectWebService().GetFolderItems(_context.CurrentProject.RootFolderIdentifier, null);
            if (!folderContents.EndedInSuccess)
            {
                throw new SyncException("Failed to get rootfolder from project");
            }

            // Counts matched names and becomes the index where folder creation starts; found
            // starts true so that a path with no non-empty names returns the root built below.
            int foldernamePos = 0;

            //create parent folders
            bool found = true;
            // Built locally from the login context rather than fetched; Identifier is what the
            // later lookups and folder creation read.
            FolderItem folderToCheck = new FolderItem()
            {
                Identifier = _context.CurrentProject.RootFolderIdentifier,
                Name = _context.CurrentProject.Name
            };

            foreach (var folderName in newFolderNames)
            {
                if (!String.IsNullOrEmpty(folderName))
                {
                    found = false;
                    foreach (var item in folderContents.Result)
                    {
                        // Case-insensitive and first match wins; if the server lists two items
                        // whose names differ only in case, the earlier one is used.
                        if (String.Equals(item.Name, folderName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            folderToCheck = item;
                            found = true;
                            break;
                        }
                    }

                    if (!found) break; //nope time to create then

                    //ok lets find if there are subfolders in this folder that match the requested path

                    folderContents = new ConnectWebService().GetFolderItems(folderToCheck.Identifier, null);
                    // Fetches the matched folder's children for the next name; a failure here
                    // throws the server's message, whereas the root lookup above throws a fixed
                    // one.
                    ThrowOnWebClientError(folderContents);
                    foldernamePos++;
                }
            }
            // Still true only if every non-empty name matched, so the deepest existing folder is
            // returned and nothing is created.
            if (found)
            {
                return folderToCheck;
            }

            // ok create the remaining parent folder-tree
            WebClientResult<UploadJsonResult<FolderItem>> parentfolderResult = null;

            // Each new folder becomes the parent of the next, taken from the FolderItem the server
            // returns in Result.Result.
            for (int newParentFolderPos = foldernamePos; newParentFolderPos < newFolderNames.Length; newParentFolderPos++)
            {
                var svc = new ConnectWebService();
                var folder = new UploadFolder()
                {
                    Name = newFolderNames[newParentFolderPos],
                    ParentId = folderToCheck.Identifier
                };
                parentfolderResult = svc.CreateFolder(folder, null);
                ThrowOnWebClientError(parentfolderResult);
                folderToCheck = parentfolderResult.Result.Result;
            }

            return folderToCheck;
        }

        /// <summary>
        /// Shared guard that converts any unsuccessful WebClientResult into a SyncException
        /// carrying the result's error message.
        /// </summary>
        private void ThrowOnWebClientError<T>(WebClientResult<T> result)
        {
            if (!result.EndedInSuccess)
            {
                throw new SyncException(result.GetErrorMessage());
            }
        }

        /// <summary>
        /// Returns without contacting the server, so local deletions leave the remote file in
        /// place.
        /// </summary>
        public void DeleteFile(SyncFileInfo file)
        {
            //don't do anything
        }

        /// <summary>
        /// Each step swallows its own exceptions, so cleanup goes on and does not throw; the stream
        /// is released before File.Delete, which would otherwise meet a still-open file.
        /// </summary>
        public void PostCleanup(SyncFileInfo file, bool writeSuccess)
        {
            //close streams
            try
            {
                if (_readStream != null)
                {
                    _readStream.Close();
                    _readStream.Dispose();
                }
            }
            catch (ObjectDisposedException) { }
            // Reset even when closing threw, so the next ReadFile starts without a stale
            // reference.
            _readStream = null;

            try
            {
                File.Delete(_tempDownloadFile);
            }
            catch (Exception) { }
        }

        public bool ValidateMD5(SyncFileInfo file)
        {
            //server side validation means we always say that it's good here
            return true;
        }

        public IEnumerable<SyncFileInfo> GetDirectories()
        {
            //we don't do directories here.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Lazy iterator: no request is made until enumeration starts. It fetches the project by
        /// _projectID, then walks a queue of folders, each carrying its path relative to the
        /// project root; a folder's files are collected first and yielded only after its whole
        /// listing has been read.
        /// </summary>
        public IEnumerable<SyncFileInfo> GetFiles()
        {
            var folders = new Queue<FolderItem>();
            // A failed project lookup throws, whereas a failed folder listing later only logs and
            // ends the sequence early.
            var projectResult = new ConnectWebService().GetProject(_projectID, TimeSpan.FromSeconds(15));
            if (!projectResult.EndedInSuccess)
            {
                throw new SyncException(String.Format("TC GetFiles Proj failed: {0}", projectResult.GetErrorMessage()));
            }

            //enqueue root dir to start iterations
            folders.Enqueue(new FolderItem{ Identifier = projectResult.Result.RootFolderIdentifier, Name = projectResult.Result.Name, RelativePath = "" });

            FolderItem currentFolder = null;
            var currentPath = String.Empty;

            var subDirs = new List<FolderItem>();

            // Cancel is noticed here between folders and again before each yielded file; items
            // already yielded stay with the caller.
            while (folders.Count > 0 && !_cancelled)
            {
                // Despite its name, subDirs collects only the files of the current folder and is
                // reset each iteration.
                subDirs.Clear();
                currentFolder = folders.Dequeue();
                currentPath = currentFolder.RelativePath;

                try
                {
                    var folderResult = new ConnectWebService().GetFolderItems(currentFolder.Identifier, TimeSpan.FromSeconds(15));
                    if (!folderResult.EndedInSuccess)
                    {
                        // The error is logged and the sequence ends quietly, so a caller sees a
                        // shorter list rather than an exception.
                        Log.Error(String.Format("TC GetFiles: {0}", folderResult.GetErrorMessage()));
                        yield break;
                    }

                    var d = folderResult.Result;
                    foreach (var item in d)
                    {
                        item.RelativePath = currentPath;
                        if (item != null)
                        {
                            if (item.IsFolder)
                            {
                                // Example: Path.Combine("", "docs") gives "docs", and a child
                                // folder "specs" then gets "docs" combined with "specs".
                                item.RelativePath = Path.Combine(currentPath, item.Name);
                                folders.Enqueue(item);
                            }
                            else
                            {
                                subDirs.Add(item);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw ex;
                }

                foreach (var sub in subDirs)
                {
                    if (_cancelled) break;
                    // RelativePath includes the file name, and Identifier is the server id
                    // ReadFile later downloads by; ModifiedOn goes through DateTime.Parse, so a
                    // value it cannot parse throws out of the enumeration.
                    yield return new SyncFileInfo()
                    {
                        FileName = sub.Name,
                        IsRemoteFile = true,
                        MD5AsBase64 = String.Empty,
                        ModifiedOnRemote = DateTime.Parse(sub.ModifiedOn),
                        PhysicallyExists = false,
                        RelativePath = Path.Combine(sub.RelativePath, sub.Name),
                        Size = sub.Size,
                        SyncDate = DateTime.Parse(sub.ModifiedOn),
                        Identifier = sub.Identifier
                    };
                }
            }
            yield break;
        }


        /// <summary>
        /// Always long.MaxValue; no remote quota is queried.
        /// </summary>
        public long FreeDiskSpace
        {
            get { return long.MaxValue; }
        }

        /// <summary>
        /// ReadFile and WriteFile block in WaitOne, so a Cancel during a transfer comes from
        /// another thread; each current helper is cancelled and cleared, and the flag stops
        /// GetFiles.
        /// </summary>
        public void Cancel()
        {
            this._cancelled = true;
            if (_downloadHelper != null)
            {
                _downloadHelper.Cancel();
                _downloadHelper = null;
            }
            if (_uploadHelper != null)
            {
                _uploadHelper.Cancel();
                _uploadHelper = null;
            }
        }

        #endregion
    }
}
