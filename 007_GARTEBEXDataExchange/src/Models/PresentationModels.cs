using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using D = GARTEBEX.DataExchange.Utilities.Utilities;

namespace GARTEBEX.DataExchange.Models
{
    /// <summary>
    /// This class represents a file on disk we want to share via the Cloud platform.
    /// </summary>
    public class UploadFileInfo
    {
        /// <summary>
        /// The destination path appended to the upload location
        /// </summary>
        public string UploadFilePath { get; private set; }


        /// <summary>
        /// The file on disk path
        /// </summary>
        public string DiskFilePath { get; private set; }


        /// <summary>
        /// This is the file name
        /// </summary>
        public string FileName { get; private set; }


        /// <summary>
        /// The file extension <br />
        /// This property is set to String.Empty if the file has no extensions.
        /// </summary>
        public string FileExtension { get; private set; }


        /// <summary>
        /// The file size, set on initialization.<br />
        /// If the file gets changed, this instance must be updated too.
        /// </summary>
        public long FileSize { get; private set; }


        /// <summary>
        /// Instantiates a new file to upload.
        /// </summary>
        /// <param name="filePath">The full file path</param>
        /// <param name="uploadFilePath">The destination path that will be appended to the upload location URL.</param>
        public UploadFileInfo(string filePath, string uploadFilePath)
        {
            FileInfo file = new FileInfo(filePath);

            //Ensure the file exists
            if (!file.Exists)
                throw new FileNotFoundException();

            DiskFilePath = filePath;
            FileName = Path.GetFileName(filePath);
            FileExtension = Path.GetExtension(filePath);
            FileSize = file.Length;

            //Prepend slash if upload path has none
            if (!uploadFilePath.StartsWith("/"))
                uploadFilePath = "/" + uploadFilePath;
            UploadFilePath = uploadFilePath;
        }


        /// <summary>
        /// Returns a chunk of the file in a byte-array format.
        /// </summary>
        /// <param name="index">Location where to return bytes from</param>
        /// <param name="readLength">How many bytes we want to read from the passed in index id. If -1, will return the rest of the file.</param>
        /// <returns></returns>
        public byte[] GetFileBytes(int index, int readLength)
        {
            if (!File.Exists(DiskFilePath))
                return new byte[0] { };

            //Prepare data
            byte[] bytesFromFile = null;

            //Read the file now
            using (FileStream fs = new FileStream(DiskFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    //Compute the data we will be returning back
                    long fileLength = fs.Length;

                    //Read the total size only if readLent matches up
                    if (readLength > 1 && readLength < fileLength)
                        fileLength = readLength;

                    //Buffer for read operation
                    byte[] buffer = new byte[8182];

                    bytesFromFile = new byte[Math.Max(0L, fileLength - index)];
                    int readerSize = 0;
                    int bytesRead = 0;

                    //Reposition the cursor 
                    fs.Position = index;
                    if (readLength == -1)
                        readLength = (int)fileLength;

                    while (readerSize < readLength && (bytesRead = fs.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        readerSize += bytesRead;

                        //Will only write buffer, minus the extra amount that was read but not needed at the end of the file
                        if (readerSize > readLength)
                            ms.Write(buffer, 0, (bytesRead - (readerSize - readLength)));
                        else
                            ms.Write(buffer, 0, bytesRead);
                    }

                    ms.Flush();
                    bytesFromFile = ms.ToArray();
                }
            }

            return bytesFromFile;
        }
    }



    /// <summary>
    /// This class represents a Cloud platform folder item<br />
    /// It contains the usal properties, and an additional property, parentId<br />
    /// By adding in a value for parentId, we can tell the server where to place the folder
    /// </summary>
    public class UploadFolder
    {
        /// <summary>
        /// The name of the folder being created.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }


        /// <summary>
        /// The parent folder id
        /// </summary>
        [JsonProperty(PropertyName = "parentId")]
        public string ParentId { get; set; }


        /// <summary>
        /// Tagging information
        /// </summary>
        [JsonProperty(PropertyName = "tags")]
        public List<Tag> Tags { get; set; }
    }
}
