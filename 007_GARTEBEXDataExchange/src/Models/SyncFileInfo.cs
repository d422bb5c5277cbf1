/*
 * Describes one file or folder taking part in synchronization, pairing local and remote
 * modification times, existence and size with the action chosen for it. The location is split into
 * Root and RelativePath, and FullPath joins them. The RelativePath setter drops one leading
 * backslash so the join keeps the root. LinkedItem and Tag hold arbitrary references, which Copy
 * shares rather than duplicates.
 */
using Newtonsoft.Json;
using System;


namespace GARTEBEX.DataExchange.Models
{
    /// <summary>
    /// This object contains metadata specific to a file that is being synchronized.<br />
    /// It keeps a record of the last times the file was synchronized,<br />
    /// whether it is local or remote.
    /// </summary>
    public class SyncFileInfo
    {
        /// <summary>
        /// The path, up to the file name, of the file currently being synchronized.
        /// </summary>
        private string _relativePath = string.Empty;


        /// <summary>
        /// This action indicates the required step to synchronize files.
        /// </summary>
        public SyncAction Action { get; set; }


        /// <summary>
        /// Indicates if the file has already been synchronized to disk.
        /// </summary>
        public bool WasPreviouslySyncd { get; set; }


        /// <summary>
        /// The file's last modified date on our servers, null if it has never synchronized.<br />
        /// This value is used to evaluate weither we must synchronize a file, and on which direction the file must be synced.
        /// </summary>
        public DateTime? ModifiedOnRemote { get; set; }


        /// <summary>
        /// The file's last modified date on user disk, null if it has never been synchronized.<br />
        /// This value is used to evaluate weither we must synchronize a file, and on which direction the file must be synced.
        /// </summary>
        public DateTime? ModifiedOnLocal { get; set; }


        /// <summary>
        /// Indicates if the file physically exists on disk.
        /// </summary>
        public bool PhysicallyExists { get; set; }


        /// <summary>
        /// Indicates if this is a remote file.
        /// </summary>
        public bool IsRemoteFile { get; set; }


        /// <summary>
        /// If this is a remote file, this will contain a reference to the corresponding cloud platorm's FolderItem instance.
        /// </summary>
        public object LinkedItem { get; set; }


        /// <summary>
        /// Unique string identifier that can be used by developers to track file synchronization.
        /// </summary>
        public string Identifier { get; set; }


        /// <summary>
        /// The name of the file, without it's path.
        /// </summary>
        public string FileName { get; set; }


        /// <summary>
        /// The path, up to the file name, of the file currently being synchronized.<br />
        /// A leading backslash is removed when the value is set.
        /// </summary>
        public string RelativePath
        {
            get { return _relativePath; }
            set
            {
                // Path.Combine drops its first argument when the second is rooted, so "\docs" is
                // stored as "docs" to keep Root in FullPath. Only one backslash is removed, and a
                // null value throws here.
                if (value.StartsWith(@"\"))
                    _relativePath = value.Substring(1);
                else
                    _relativePath = value;
            }
        }


        /// <summary>
        /// The root path to the folder holding this file.
        /// </summary>
        public string Root { get; set; }


        /// <summary>
        /// The size of the file on disk, 0 by default.
        /// </summary>
        public long Size { get; set; }


        /// <summary>
        /// The date time of the synchronization of the file we are working with.
        /// </summary>
        public DateTime SyncDate { get; set; }


        /// <summary>
        /// Reference to any object
        /// </summary>
        public object Tag { get; set; }


        /// <summary>
        /// Indicates if this file instance represents a folder.
        /// </summary>
        public bool IsDirectory { get; set; }


        /// <summary>
        /// The MD5 hash in base-64 format.
        /// </summary>
        public string MD5AsBase64 { get; set; }


        /// <summary>
        /// The MD5 as a normal string representation.
        /// </summary>
        public string MD5 { get; private set; }


        /// <summary>
        /// The full file path.
        /// </summary>
        public string FullPath
        {
            get
            {
                // Nulls are replaced by empty strings because Path.Combine throws on null. With
                // Root "C:\sync" and RelativePath "docs", the result is "C:\sync\docs".
                string root = Root == null ? string.Empty : Root;
                string relativePath = RelativePath == null ? string.Empty : RelativePath;

                return System.IO.Path.Combine(root, relativePath);
            }
        }


        /// <summary>
        /// Returns the file name in a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return FileName;
        }


        /// <summary>
        /// Returns the file extension, if any. Otherwise, String.Empty is retuned.
        /// </summary>
        /// <returns></returns>
        public string GetExtension()
        {
            string extension = string.Empty;

            try
            {
                // Path.GetExtension returns the extension with its dot, such as ".txt". It returns
                // an empty string when there is none and null when FileName is null; any exception
                // it throws leaves the empty string.
                extension = System.IO.Path.GetExtension(FileName);
            }
            catch (Exception) { }

            return extension;
        }


        /// <summary>
        /// Attempts to return the file name out of it's file extension.
        /// </summary>
        /// <returns></returns>
        public string GetNameWithoutExtension()
        {
            // Not wrapped like GetExtension, so any exception from
            // Path.GetFileNameWithoutExtension reaches the caller; "report.final.docx" gives
            // "report.final".
            return System.IO.Path.GetFileNameWithoutExtension(FileName);
        }


        /// <summary>
        /// Duplicates this instance to a new one.
        /// </summary>
        public SyncFileInfo Copy()
        {
            // MemberwiseClone is shallow: value fields and strings are copied, but LinkedItem and
            // Tag still point at the same objects as the original.
            SyncFileInfo copy = (SyncFileInfo)MemberwiseClone();
            return copy;
        }
    }
}
