using System;
using GARTEBEX.DataExchange.Models;

namespace GARTEBEX.DataExchange.WebClient
{
    /// <summary>The calls to the TCC file space service; the sign-in's ticket goes with each as a cookie.</summary>
    public class TCCWebService : WebServiceBase
    {
        /// <summary>The query key of the file space.</summary>
        public const string _FileSpaceId = "filespaceid";

        protected override void AddSessionAuthorization(System.Net.WebRequest request)
        {
            if (LoginContext.Instance.AuthenticationToken != null)
            {
                request.Headers.Add("Cookie", "ticket=" + LoginContext.Instance.AuthenticationToken);
            }
        }

        /// <summary>The query of a command of the service.</summary>
        public QueryString CreateQueryStringBase(string command)
        {
            return new QueryString(LoginContext.Instance.BaseUrl, command);
        }

        public void DownloadFileAsync(QueryString query, string filePath, Action<WebClientResult<string>> callback, bool callbackOnMainThread)
        {
            DownloadFileAsync<string>(query.ToString(), filePath, callback, callbackOnMainThread, null);
        }

        /// <summary>The entries of a folder (or the one entry of a file) of the file space; with recursive, those of its subfolders within them.</summary>
        public WebClientResult<FileEntries> GetFiles(string fileSpaceId, string path, bool recursive)
        {
            QueryString query = CreateQueryStringBase("dir");
            query.AddValue(_FileSpaceId, fileSpaceId);
            query.AddValue("path", path);
            query.AddValue("recursive", recursive.ToString());
            return DownloadJson<FileEntries>(query.ToString(), null);
        }

        /// <summary>Signs in: the reply carries the ticket.</summary>
        public WebClientResult<Login> Login(string user, string password)
        {
            QueryString query = new QueryString(DevStageConstants.TCCUrlBase, "Login");
            query.AddValue("username", user);
            query.AddValue("password", password);
            return DownloadJson<Login>(query.ToString(), null);
        }

        /// <summary>The file spaces the user signed in may use.</summary>
        public WebClientResult<FileSpaces> GetFileSpaces()
        {
            return DownloadJson<FileSpaces>(CreateQueryStringBase("GetFileSpaces").ToString(), null);
        }
    }
}
