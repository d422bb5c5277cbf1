using System.Collections.Generic;

namespace GARTEBEX.DataExchange.WebClient
{
    /// <summary>The MIME type an uploaded file is sent with, by its extension.</summary>
    public static class MimeTypeMap
    {
        private static readonly Dictionary<string, string> s_Types = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase)
        {
            { ".txt", "text/plain" },
            { ".csv", "text/csv" },
            { ".xml", "application/xml" },
            { ".json", "application/json" },
            { ".pdf", "application/pdf" },
            { ".zip", "application/zip" },
            { ".jpg", "image/jpeg" },
            { ".jpeg", "image/jpeg" },
            { ".png", "image/png" },
        };

        /// <summary>The type of an extension (".txt"); application/octet-stream for another or none.</summary>
        public static string GetMimeType(string extension)
        {
            string type;
            return (extension != null && s_Types.TryGetValue(extension, out type)) ? type : "application/octet-stream";
        }
    }
}
