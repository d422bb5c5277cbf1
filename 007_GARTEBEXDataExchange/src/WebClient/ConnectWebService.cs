/*
 * Builds the project service's REST calls on top of WebServiceBase: each request carries the login
 * token as its Authorization header. Most methods only compose a URL from LoginContext's BaseUrl
 * and pass it to the base class's JSON or file helpers, in paired synchronous and callback forms.
 * The delete and login methods build their HttpWebRequest by hand, store URL and timeout in
 * base-class fields and package the outcome as a WebClientResult. Because _timeout, _urlString,
 * _error and _canceled are instance state, one instance should run one request at a time, as
 * ConnectDevice does by creating a new instance per call.
 */
using System;
using System.IO;
using System.Text;
using GARTEBEX.DataExchange.Models;
using System.Net;
using System.Threading;
using System.Collections.Generic;

namespace GARTEBEX.DataExchange.WebClient
{
    public class ConnectWebService : WebServiceBase
    {
        /// <summary>
        /// Captured when the instance is created and used only by WorkerLogin; every other method
        /// reads LoginContext.Instance.BaseUrl at call time.
        /// </summary>
        private string _baseUrl = LoginContext.Instance.BaseUrl;

        protected override void AddSessionAuthorization(WebRequest request)
        {
            // The token is sent as-is with no scheme prefix; the "{0}" format only converts it to
            // its string form.
            request.Headers.Add("Authorization", string.Format("{0}", LoginContext.Instance.AuthenticationToken));
        }



        #region region operations

        public void GetRegionsAsync(Action<WebClientResult<List<Region>>> callback, bool callbackOnMainThread, TimeSpan? timeout)
        {
            // Regions use a fixed base from DevStageConstants rather than the login context's
            // BaseUrl.
            var uri = DevStageConstants.ConnectUrlBase + "/regions";
            DownloadJsonAsync<List<Region>>(uri, callback, callbackOnMainThread, timeout);
        }

        public WebClientResult<List<Region>> GetRegions(TimeSpan? timeout)
        {
            var uri = DevStageConstants.ConnectUrlBase + "/regions";
            return DownloadJson<List<Region>>(uri, timeout);
        }

        #endregion


        #region File operations

        /// <summary>
        /// Sends DELETE to BaseUrl/files/{fileID} on the calling thread. A non-success status puts
        /// the UTF-8 body into ErrorInfo.message, a WebException becomes ErrorInfo through
        /// ReadExceptionStream, and any other exception is kept in _error; the result carries no
        /// data, only these error fields and the cancel flag.
        /// </summary>
        public WebClientResult<object> DeleteFile(string fileID, TimeSpan? timeout)
        {
            ErrorInfo errorInfo = null;
            string filesrequest = LoginContext.Instance.BaseUrl + "/files/" + fileID;
            if (timeout != null)
            {
                // A null timeout keeps whatever _timeout the instance already had.
                this._timeout = timeout.Value;
            }

            // _urlString is assigned before CreateRequest, which takes no URL argument.
            this._urlString = filesrequest;
            var request = CreateRequest();
            request.Method = "DELETE";
            request.KeepAlive = false; //is it necessary yo?

            try
            {
                using (HttpWebResponse resp = (HttpWebResponse)request.GetResponse())
                {
                    /* On a GET, there should be either no data, or the data we're
                     * looking for. If the response is not 200 OK, it must NOT be
                     * that data we're looking for, therefore error */
                    if (!IsGoodResponseCode(resp.StatusCode))
                    {
                        //Body holds info on the error that has occured
                        string result = string.Empty;
                        using (Stream stream = resp.GetResponseStream())
                        {
                            // The buffer is sized from stream.Length and filled by a single Read
                            // call.
                            Byte[] bytes = new byte[stream.Length];
                            int read = stream.Read(bytes, 0, (int)stream.Length);
                            stream.Flush();
                            result = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                        }

                        //no forced deserialization
                        errorInfo = new ErrorInfo() { message = result };
                    }
                }
            }
            catch (WebException e)
            {
                errorInfo = ReadExceptionStream(e);
            }
            catch (Exception ex)
            {
                // Non-web exceptions are kept on the instance and reported through the result's
                // error argument rather than rethrown.
                _error = ex;
            }

            return new WebClientResult<object>(null, errorInfo, _error, _canceled, _invokeCallbackOnMainThread);
        }

        /// <summary>
        /// Despite the name, the request runs on the calling thread just as in DeleteFile; only
        /// delivery differs, since the result goes to callback through DoCallback.
        /// </summary>
        public void DeleteFileAsync(string fileID, Action<WebClientResult<object>> callback, bool callbackOnMainThread, TimeSpan? timeout)
        {
            ErrorInfo errorInfo = null;
            string filesrequest = LoginContext.Instance.BaseUrl + "/files/" + fileID;
            if (timeout != null)
            {
                this._timeout = timeout.Value;
            }
            // Unlike DeleteFile, this stores the caller's main-thread choice, which both the
            // result and DoCallback receive.
            this._invokeCallbackOnMainThread = callbackOnMainThread;

            this._urlString = filesrequest;
            var request = CreateRequest();
            request.Method = "DELETE";
            request.KeepAlive = false; //is it necessary yo?

            try
            {
                using (HttpWebResponse resp = (HttpWebResponse)request.GetResponse())
                {
                    /* On a GET, there should be either no data, or the data we're
                     * looking for. If the response is not 200 OK, it must NOT be
                     * that data we're looking for, therefore error */
                    if (!IsGoodResponseCode(resp.StatusCode))
                    {
                        //Body holds info on the error that has occured
                        string result = string.Empty;
                        using (Stream stream = resp.GetResponseStream())
                        {
                            Byte[] bytes = new byte[stream.Length];
                            int read = stream.Read(bytes, 0, (int)stream.Length);
                            stream.Flush();
                            result = Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                        }

                        //no forced deserialization
                        errorInfo = new ErrorInfo();
                        errorInfo.message = result;
                    }
                }
            }
            catch (WebException e)
            {
                errorInfo = ReadExceptionStream(e);
            }
            catch (Exception ex)
            {
                _error = ex;
            }

            var result2 = new WebClientResult<object>(null, errorInfo, _error, _canceled, _invokeCallbackOnMainThread);
            DoCallback(callback, result2);
        }


        #endregion

        #region Project operations

        /// <summary>
        /// Paired forms: the Async variant delivers its result through callback, while the plain
        /// one returns the WebClientResult directly.
        /// </summary>
        public void GetProjectsAsync(Action<WebClientResult<Project[]>> callback, bool callbackOnMainThread, TimeSpan? timeout)
        {
            var uri = LoginContext.Instance.BaseUrl + "/projects";
            DownloadJsonAsync<Project[]>(uri, callback, callbackOnMainThread, timeout);
        }


        public WebClientResult<Project[]> GetProjects(TimeSpan? timeout)
        {
            var uri = LoginContext.Instance.BaseUrl + "/projects";
            return DownloadJson<Project[]>(uri, timeout);
        }


        /// <summary>
        /// Single-project lookup by id; ConnectDevice.GetFiles uses the synchronous form to find
        /// the root folder.
        /// </summary>
        public void GetProjectAsync(string projectID, Action<WebClientResult<Project>> callback, bool callbackOnMainThread, TimeSpan? timeout)
        {
            var uri = LoginContext.Instance.BaseUrl + "/projects/" + projectID;
            DownloadJsonAsync<Project>(uri, callback, callbackOnMainThread, timeout);
        }


        public WebClientResult<Project> GetProject(string projectID, TimeSpan? timeout)
        {
            var uri = LoginContext.Instance.BaseUrl + "/projects/" + projectID;
            return DownloadJson<Project>(uri, timeout);
        }

        #endregion

        #region Folder operations

        public void GetFolderAsync(string folderID, Action<WebClientResult<FolderItem>> callback, bool callbackOnMainThread, TimeSpan? timeout)
        {
            var uri = LoginContext.Instance.BaseUrl + "/folders/" + folderID;
            DownloadJsonAsync<FolderItem>(uri, callback, callbackOnMainThread, timeout);
        }


        public WebClientResult<FolderItem> GetFolder(string folderID, TimeSpan? timeout)
        {
            var uri = LoginContext.Instance.BaseUrl + "/folders/" + folderID;
            return DownloadJson<FolderItem>(uri, timeout);
        }



        /// <summary>
        ///     Get all the directory and files in a specific folder.
        /// </summary>
        /// <param name="folderID">Id of the folder whose contents should be returned</param>
        /// <param name="callback">Callback function. </param>
        public void GetFolderItems(string folderID, Action<WebClientResult<List<FolderItem>>> callback, bool callbackOnMainThread, TimeSpan? timeout)
        {
            // This overload is asynchronous despite lacking the Async suffix; it differs from the
            // next one only by the callback parameters.
            var uri = LoginContext.Instance.BaseUrl + "/folders/" + folderID + "/items";
            DownloadJsonAsync<List<FolderItem>>(uri, callback, callbackOnMainThread, timeout);
        }

        /// <summary>
        /// ConnectDevice calls this synchronous form once per folder and tells the children apart
        /// with IsFolder.
        /// </summary>
        public WebClientResult<List<FolderItem>> GetFolderItems(string folderID, TimeSpan? timeout)
        {
            var uri = LoginContext.Instance.BaseUrl + "/folders/" + folderID + "/items";
            return DownloadJson<List<FolderItem>>(uri, timeout);
        }

        /// <summary>
        /// Sends the UploadFolder through UploadJson to BaseUrl/folders; the created FolderItem
        /// sits in Result.Result, which GetOrCreateParentFolder uses as the next parent.
        /// </summary>
        public WebClientResult<UploadJsonResult<FolderItem>> CreateFolder(UploadFolder folder, TimeSpan? timeout)
        {
            var url = LoginContext.Instance.BaseUrl + "/folders";
            return UploadJson<FolderItem, UploadFolder>(url, folder, timeout);
        }

        public void CreateFolderAsync(UploadFolder folder, Action<WebClientResult<UploadJsonResult<FolderItem>>> callback, bool callbackOnMainThread, TimeSpan? timeout)
        {
            var url = LoginContext.Instance.BaseUrl + "/folders";
            UploadJsonAsync<FolderItem, UploadFolder>(url, folder, callback, callbackOnMainThread, timeout);
        }

        #endregion

        #region File operations

        /// <summary>
        /// Fetches the file's /content endpoint into filePath; the string result type matches the
        /// FileDownloaderUploaderHelper&lt;string&gt; in ConnectDevice.ReadFile.
        /// </summary>
        public void DownloadFileAsync(string fileID, string filePath, Action<WebClientResult<string>> callback, bool callbackOnMainThread, TimeSpan? timeout)
        {
            var uri = LoginContext.Instance.BaseUrl + "/files/" + fileID + "/content";
            DownloadFileAsync<string>(uri, filePath, callback, callbackOnMainThread, timeout);
        }

        public WebClientResult<string> DownloadFile(string fileID, string filePath, TimeSpan? timeout)
        {
            var uri = LoginContext.Instance.BaseUrl + "/files/" + fileID + "/content";
            return DownloadFile<string>(uri, filePath, timeout);
        }
        #endregion

        /// <summary>
        ///     Login, synchronously
        /// </summary>
        public WebClientResult<ConnectToken> Login(string idToken, TimeSpan? timeout)
        {
            // Clears earlier state with TidyUp, then runs WorkerLogin on the calling thread with
            // no callback, so the token comes back only as the return value.
            TidyUp();

            _invokeCallbackOnMainThread = false;
            // Cleared here because WorkerLogin skips the request when _canceled is set.
            _canceled = false;

            if (timeout != null)
            {
                this._timeout = timeout.Value;
            }

            return this.WorkerLogin(idToken, null);
        }

        /// <summary>
        /// Runs WorkerLogin on a new thread kept in _worker; the outcome reaches the caller only
        /// through callback, and the thread's return value is discarded.
        /// </summary>
        public void AsyncLogin(string idToken, Action<WebClientResult<ConnectToken>> callback, bool callbackOnMainThread, TimeSpan? timeout)
        {
            this.TidyUp();
            this._invokeCallbackOnMainThread = callbackOnMainThread;

            if (timeout != null)
            {
                this._timeout = timeout.Value;
            }

            this._canceled = false;
            this._worker = new Thread(() => { WorkerLogin(idToken, callback); });
            this._worker.Start();
        }

        /// <summary>
        /// Posts {"jwt":"&lt;idToken&gt;"} as JSON to _baseUrl/auth/token and parses the reply into
        /// a ConnectToken through ReadJsonString. When canceled it skips the request and builds a
        /// result from _error and _canceled instead.
        /// </summary>
        public WebClientResult<ConnectToken> WorkerLogin(string idToken, Action<WebClientResult<ConnectToken>> callBack)
        {
            WebClientResult<ConnectToken> result = null;

            try
            {
                string uri = _baseUrl + "/auth/token";
                this._urlString = uri;

                if (!_canceled)
                {
                    HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(uri);

                    {
                        httpWebRequest.Method = "POST";
                        httpWebRequest.ContentType = "application/json";
                        string loginRequest = "{" + String.Format("\"jwt\":\"{0}\"", idToken) + "}"; // login form postfields or what ever
                        byte[] bytes = Encoding.UTF8.GetBytes(loginRequest);
                        // ContentLength is the UTF-8 byte count rather than the string length, so
                        // non-ASCII characters in the token are counted correctly.
                        httpWebRequest.ContentLength = bytes.Length;

                        httpWebRequest.AllowWriteStreamBuffering = true;
                        using (Stream stream = httpWebRequest.GetRequestStream())
                        {
                            stream.Write(bytes, 0, bytes.Length);
                        }
                    }

                    httpWebRequest.KeepAlive = false;
                    result = this.ReadJsonString<ConnectToken>(httpWebRequest);
                }
                else
                {
                    // A canceled login still produces a result, carrying the cancel flag and any
                    // stored error, and still goes to the callback.
                    result = new WebClientResult<ConnectToken>(null, null, this._error, this._canceled, _invokeCallbackOnMainThread);
                }

                this.DoCallback(callBack, result);
                return result;
            }
            finally
            {
                // TidyUp runs even when the request throws, after the callback has been
                // dispatched.
                this.TidyUp();
            }
        }
    }
}
