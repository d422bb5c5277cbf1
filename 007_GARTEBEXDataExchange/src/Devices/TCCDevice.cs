/*
 * Maps sync entries onto paths in a remote TCC file space, calling TCCWebService with the file
 * space id of the TCC login captured at construction. A read downloads into one fixed temp file
 * and returns a stream over it; PostCleanup closes that stream and deletes the file. Each read or
 * write gets a transfer helper that lets the call block until the download or upload finishes. A
 * write ensures the target folder exists, uploads with the MD5 in hex, then asks the server for
 * the stored modification time. Listings fetch the whole tree at once and flatten it.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Text;
using GARTEBEX.DataExchange.Models;
using GARTEBEX.DataExchange.Utilities;
using GARTEBEX.DataExchange.WebClient;


namespace GARTEBEX.DataExchange.Devices
{
    public class TCCDevice : IDevice
    {
        /// <summary>
        /// Remote folder every path is built under; the constructor normalizes it to start with a
        /// slash.
        /// </summary>
        string _root = "/";
        FileStream _readStream;
        /// <summary>
        /// Same file name for every instance loaded from this assembly location, so only one read
        /// can use it at a time.
        /// </summary>
        readonly string _tempDownloadFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "tempFile.zzz");

        LoginContext.TCCLoginContext _currentContext;
        /// <summary>
        /// Kept in fields so Cancel can reach the read in progress; the write helper is never
        /// cancelled.
        /// </summary>
        private FileDownloaderUploaderHelper<string> _readHelper;
        private FileDownloaderUploaderHelper<UploadSuccess> _writeHelper;

        public TCCDevice( string rootFolder)
        {
            _currentContext = LoginContext.Instance.CurrentLoginContext as LoginContext.TCCLoginContext;
            // Throws unless a user is logged in and the current login is a TCC one, since every
            // request needs its file space id.
            if ( !LoginContext.Instance.IsLoggedIn || _currentContext == null)
                throw new InvalidOperationException( "User is not logged in for TCC");

            if (string.IsNullOrEmpty(rootFolder))
            {
                rootFolder = "/";
            }

            // Examples: null or empty becomes /, and Projects becomes /Projects; a value already
            // starting with / is kept.
            if (!rootFolder.StartsWith("/"))
            {
                rootFolder = "/" + rootFolder;
            }

            _root = rootFolder;
        }

        /// <summary>
        /// Probes the folder with a dir request and returns if it succeeds; any failure, not only a
        /// missing folder, leads to a MkDir with force set, and a failed MkDir throws.
        /// </summary>
        void ValidatePath( string path)
        {

            TCCWebService web = new TCCWebService();
            QueryString query = web.CreateQueryStringBase("dir");
            query.AddValue("filespaceid", _currentContext.FileSpaceID);
            query.AddValue("path", path);
            var response = web.DownloadJson<FileEntries>(query.ToString(), null);
            if (response.EndedInSuccess)
                return;

            Log.Debug(string.Format("Failed to get dir {0}. Creating now.", response.GetErrorMessage()));

            //First time, we have to create a directory
            web = new TCCWebService();
            query = web.CreateQueryStringBase("MkDir");
            query.AddValue("path", path);
            query.AddValue("force", true.ToString());
            query.AddValue("filespaceid", _currentContext.FileSpaceID);
            var response2 = web.DownloadJson<Success>(query.ToString(), null);

            if (!response2.EndedInSuccess)
            {
                throw new SyncException(string.Format("Failed to create directory {0}", path));
            }
        }

        string GetFullTCCPath( SyncFileInfo file)
        {
            string fullPath = _root + @"/" + file.RelativePath;
            // Example on Windows: root /Projects and relative \a\b.txt give /Projects/\a\b.txt,
            // then /Projects//a/b.txt, then /Projects/a/b.txt. Two passes are needed when three
            // slashes meet, as with root / and \a.txt, which give ///a.txt, then //a.txt, then
            // /a.txt.
            fullPath = fullPath.Replace(string.Concat(Path.DirectorySeparatorChar, Path.DirectorySeparatorChar), @"/").Replace(Path.DirectorySeparatorChar, '/').Replace("//", "/").Replace("//", "/");
            return fullPath;
        }

        string GetHexMD5FromBase64(string base64)
        {
            // Base64 to lowercase hex without dashes, e.g. the bytes 0xAB 0x01 become ab01; a null
            // or malformed input throws from Convert.FromBase64String.
            var bytes = Convert.FromBase64String( base64);
            var hex = BitConverter.ToString(bytes).Replace("-", "").ToLower();
            return hex;
        }

        /// <summary>
        /// Depth-first flattening: folders are descended into but never returned, and a null or
        /// empty array yields an empty list.
        /// </summary>
        List<SyncFileInfo> GetRecursiveFiles(FileEntry[] entries)
        {
            List<SyncFileInfo> results = new List<SyncFileInfo>();

            if (entries == null || entries.Length == 0)
                return results;

            foreach (var entry in entries)
            {
                if ( entry.isFolder)
                {
                    results.AddRange( GetRecursiveFiles( entry.entries));
                }
                else
                {
                    // FileName is the last /-separated segment of the entry name and RelativePath
                    // the whole name with / turned into the local separator, e.g. /a/b.txt gives
                    // b.txt and \a\b.txt on Windows.
                    results.Add(new SyncFileInfo
                        {
                            FileName =  GetFileName( entry.FileName),
                            ModifiedOnRemote = entry.Modified,
                            IsRemoteFile = true,
                            PhysicallyExists = false,
                            RelativePath= GetWindowsRelativePath( entry.FileName),
                            Size = entry.Size,
                            SyncDate = entry.Modified
                        });
                }
            }
            return results;
        }

        private string GetWindowsRelativePath(string tccPath)
        {
            var windowsPath = tccPath.Replace('/', Path.DirectorySeparatorChar);
            return windowsPath;
        }

        private string GetFileName(string entryName)
        {
            if ( string.IsNullOrEmpty( entryName))
                throw new InvalidOperationException("entry name cannot be empty");

            string windowsPath = GetWindowsRelativePath(entryName);
            if ( string.IsNullOrEmpty( windowsPath))
                return entryName;

            return  System.IO.Path.GetFileName(windowsPath);
        }
        public Stream ReadFile(SyncFileInfo file)
        {
            QueryString query = new QueryString(LoginContext.Instance.BaseUrl, "getFile");
            query.AddValue(TCCWebService._FileSpaceId, _currentContext.FileSpaceID);
            query.AddValue("path", GetFullTCCPath(file));

            TCCWebService web = new TCCWebService();
            _readHelper = new FileDownloaderUploaderHelper<string>(web, file.Size);
            // Monitoring starts before the async download, whose completion callback is the
            // helper's; WaitOne then blocks this thread until the helper signals, and Result holds
            // the outcome.
            var monitoringThread = _readHelper.StartMonitoring();
            web.DownloadFileAsync(query, _tempDownloadFile, _readHelper.DownloadUploadCompleted, false);
            monitoringThread.WaitOne();

            var success = _readHelper.Result;

            // A cancelled read ends with a cancelled result, whose message the throw carries.
            if (success == null || success.EndedInSuccess == false)
                throw new SyncException(success.GetErrorMessage());

            // Copies the server's MD5 onto the entry when the result carries data; a result of
            // another type leaves the entry's hash as it was.
            var dataSuccess = success as DataWebClientResult<string>;
            if (dataSuccess != null)
            {
                file.MD5AsBase64 = dataSuccess.ResponseMD5;

            }
            // The open stream is kept so PostCleanup can close it before deleting the temp file.
            return _readStream = new FileStream(_tempDownloadFile, FileMode.Open);
        }

        public void WriteFile(SyncFileInfo file, Stream fileStream)
        {
            string fullPath = GetFullTCCPath( file);
            string outPath = fullPath;
            // Strips the file name to get its folder, e.g. /Projects/a/b.txt becomes /Projects/a/,
            // which ValidatePath then makes sure exists.
            if (outPath.EndsWith(file.FileName))
            {
                outPath = fullPath.Substring(0, fullPath.Length - file.FileName.Length);
            }
            ValidatePath( outPath);

            QueryString query = new QueryString(LoginContext.Instance.BaseUrl, "PutFile");
            NameValueCollection nvc = new NameValueCollection();
            {
                nvc.Add("filespaceId", _currentContext.FileSpaceID);
                nvc.Add("path", fullPath);
                nvc.Add("replace", "true");
                // The hash is sent as hex, so the entry must already carry a Base64 MD5, such as
                // the one LocalDevice.GetFiles computes.
                nvc.Add("md5hash", GetHexMD5FromBase64( file.MD5AsBase64));
            }

            TCCWebService web = new TCCWebService();
            _writeHelper = new FileDownloaderUploaderHelper<UploadSuccess>(web, file.Size);
            var monitoringThread = _writeHelper.StartMonitoring();
            web.UploadFileAsync(query.ToString(), file, nvc, "upfile", _writeHelper.DownloadUploadCompleted, false, null, fileStream);
            monitoringThread.WaitOne();

            var response = _writeHelper.Result;

            if (!response.EndedInSuccess)
            {
                throw new SyncException(response.GetErrorMessage());
            }

            // Lists just the uploaded path without recursion and takes the first entry's
            // modification time as SyncDate; LocalDevice.PostCleanup stamps SyncDate onto the
            // local file for an upload.
            var updatedFileInfo = new TCCWebService().GetFiles(
                _currentContext.FileSpaceID,
                fullPath,
                false
                );
            if (!updatedFileInfo.EndedInSuccess)
            {
                throw new SyncException( "Failed to get file status after upload of file");
            }
            var serverDate = updatedFileInfo.Result.entries[0].Modified;


            file.SyncDate = serverDate;
        }

        public void DeleteFile(SyncFileInfo file)
        {
            QueryString query = new QueryString(LoginContext.Instance.BaseUrl, "del");
            query.AddValue(TCCWebService._FileSpaceId, _currentContext.FileSpaceID);
            query.AddValue("path", GetFullTCCPath(file));

            TCCWebService web = new TCCWebService();
			var result = web.DownloadJson<Dictionary<string, string>>(query.ToString(), TimeSpan.FromSeconds( 15));

            if ( !result.EndedInSuccess)
            {
				throw new SyncException(string.Format( "Failed to delete TCC file path: {0}.{1}Message: {2}", query.ToString(), Environment.NewLine, result.GetErrorMessage()));
			}
        }

        /// <summary>
        /// Ignores both arguments: closes any stream left by ReadFile and deletes the temp file,
        /// ignoring errors, so it can be called again without error.
        /// </summary>
        public void PostCleanup(SyncFileInfo file, bool writeSuccess)
        {
            try
            {
                if (_readStream != null)
                {
                    _readStream.Close();
                    _readStream.Dispose();
                }
            }
            catch (ObjectDisposedException)
            {
            }
            _readStream = null;

            try
            {
                File.Delete(_tempDownloadFile);
            }
            catch (Exception)
            {
            }
        }

        public long FreeDiskSpace
        {
            get { return Int64.MaxValue; }
        }

        public bool ValidateMD5( SyncFileInfo file)
        {
            // Remote files always pass; the hash is instead sent with each upload.
            return true;
        }

        public static String ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);

            return hex.ToString();
        }

        /// <summary>
        /// Only folders directly under the root are returned, although the listing is fetched
        /// recursively, and they are marked as not remote. A failed listing is logged and gives an
        /// empty list, indistinguishable from a root with no folders.
        /// </summary>
        public IEnumerable<SyncFileInfo> GetDirectories()
        {
            var results = new List<SyncFileInfo>();
            
            var webclientresult = new TCCWebService().GetFiles(_currentContext.FileSpaceID, _root, true);
            if (!webclientresult.EndedInSuccess)
            {
                Log.Error( string.Format( "TCC Get Files failed: {0}", webclientresult.GetErrorMessage()));
                return results;
            }

            foreach (var fileItem in webclientresult.Result.entries)
            {
                if (fileItem.isFolder)
                {
                    results.Add(new SyncFileInfo()
                    {
                        FileName = GetFileName( fileItem.FileName),
                        ModifiedOnRemote = fileItem.Modified,
                        IsDirectory = true,
                        IsRemoteFile = false,
                        PhysicallyExists = false,
                        RelativePath = GetWindowsRelativePath( fileItem.FileName),
                        Size = fileItem.Size,
                        SyncDate = fileItem.Modified
                    });
                }
            }
            return results;
        }

        /// <summary>
        /// Files at the root are added directly and folders are flattened through
        /// GetRecursiveFiles; as in GetDirectories, a failed listing yields an empty list.
        /// </summary>
        public IEnumerable<SyncFileInfo> GetFiles()
        {
            var results = new List<SyncFileInfo>();

            var webClientResult = new TCCWebService().GetFiles(_currentContext.FileSpaceID, _root, true);
            if (!webClientResult.EndedInSuccess)
            {
                Log.Error( string.Format( "TCC Get Files failed: {0}", webClientResult.GetErrorMessage()));
                return results;
            }

            foreach (var fileItem in webClientResult.Result.entries)
            {
                if (fileItem.isFolder)
                {
                    results.AddRange(GetRecursiveFiles(fileItem.entries));
                }
                else
                {
                    results.Add(new SyncFileInfo
                    {
                        FileName = GetFileName(fileItem.FileName),
                        ModifiedOnRemote = fileItem.Modified,
                        IsRemoteFile = true,
                        PhysicallyExists = false,
                        RelativePath = GetWindowsRelativePath(fileItem.FileName),
                        Size = fileItem.Size,
                        SyncDate = fileItem.Modified
                    });
                }
            }
            return results;
        }
        
        public void Cancel()
        {
            // Only a read in progress can be cancelled; Cancel has no effect on an upload.
            if ( _readHelper != null)
                _readHelper.Cancel();
        }
    }
}
