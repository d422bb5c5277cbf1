/*
 * Wraps HttpWebRequest in one reusable client for JSON download, raw byte download, download to a
 * file, multipart file upload and JSON POST, each offered as a blocking call or on a new
 * background thread with a callback. Every public entry point first clears the shared per-call
 * fields with TidyUp, stores the URL, timeout and options in fields, and then runs one Worker
 * method. That method builds the request through CreateRequest and reads the reply through
 * DownloadBytes or its own stream loop. It reports through a WebClientResult that keeps a
 * server-sent ErrorInfo apart from any other exception in _error. Because all calls share these
 * fields, an instance can run only one operation at a time, and CancelAsync works by setting
 * _canceled, which every read and write loop checks.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using GARTEBEX.DataExchange.Models;
using Newtonsoft.Json;
using System.Collections.Specialized;
using System.Net.Security;
using System.Collections.Generic;
using GARTEBEX.DataExchange.Utilities;
using System.Diagnostics;
using System.Windows.Forms;


namespace GARTEBEX.DataExchange.WebClient
{
	/// <summary>
	/// Base client whose progress events are raised directly on whatever thread runs the worker, so
	/// a background call fires DownloadProgressChanged or UploadProgressChanged on that background
	/// thread.
	/// </summary>
	public class WebServiceBase
	{
		/// <summary>
		/// Problem codes compared with the int that ICertificatePolicy.CheckValidationResult
		/// receives. These values exceed int.MaxValue, so HandleProblem casts them with unchecked
		/// to compare them as negative ints. Only CertUNTRUSTEDROOT is acted on by this class.
		/// </summary>
		protected const uint CertEXPIRED = 2148204801;
		protected const uint CertVALIDITYPERIODNESTING = 2148204802;
		protected const uint CertROLE = 2148204803;
		protected const uint CertPATHLENCONST = 2148204804;
		protected const uint CertCRITICAL = 2148204805;
		protected const uint CertPURPOSE = 2148204806;
		protected const uint CertISSUERCHAINING = 2148204807;
		protected const uint CertMALFORMED = 2148204808;
		protected const uint CertUNTRUSTEDROOT = 2148204809;
		protected const uint CertCHAINING = 2148204810;
		protected const uint CertREVOKED = 2148204812;
		protected const uint CertUNTRUSTEDTESTROOT = 2148204813;
		protected const uint CertREVOCATION_FAILURE = 2148204814;
		protected const uint CertCN_NO_MATCH = 2148204815;
		protected const uint CertWRONG_USAGE = 2148204816;
		protected const uint CertUNTRUSTEDCA = 2148204818;

		public event DownloadProgressChangedEventHandler DownloadProgressChanged;

		public delegate void DownloadProgressChangedEventHandler(object sender, DownloadProgressChangedEventArgs e);

		public event UploadProgressChangedEventHandler UploadProgressChanged;

		public delegate void UploadProgressChangedEventHandler(object sender, UploadProgressChangedEventArgs e);

		/// <summary>
		/// Static flag the constructor reads before it sets the process-wide ServicePointManager
		/// options, which affect every request in the application domain.
		/// </summary>
		private static bool IsInitialized = false;

		/// <summary>
		/// The fields from here through _invokeCallbackOnMainThread hold the state of the one
		/// operation in progress. TidyUp resets them at the start of each public call, and they are
		/// read from the worker thread while the caller may set _canceled from another thread.
		/// </summary>
		protected System.Threading.Thread _worker;
		protected StringBuilder _stringBuilder = new StringBuilder();
		protected bool _canceled = false;
		protected string _urlString = null;
		private string _method = null;
		private string _filePath = null;
		private object _userToken = null;
		protected Exception _error = null;
		protected object _sendObject = null;
		protected string _sendString = null;
		protected byte[] _response = null;
		protected static string _authenticationCookie = null;
		protected static string _systemInfo = null;
		protected WebHeaderCollection _headers = new WebHeaderCollection();
		protected bool _invokeCallbackOnMainThread;

		/// <summary>
		/// A zero value leaves HttpWebRequest's own default timeout in place (see CreateRequest).
		/// TidyUp does not reset this field, so a timeout passed to one call stays in effect for
		/// later calls that pass null.
		/// </summary>
		protected TimeSpan _timeout = TimeSpan.FromMilliseconds(0);
		/// <summary>
		/// Headers the caller adds through RequestHeaders are copied onto the next request built by
		/// CreateRequest and then discarded, so they apply to exactly one request.
		/// </summary>
		private WebHeaderCollection _extraRequestHeaders = new WebHeaderCollection();
		public WebHeaderCollection RequestHeaders { get { return _extraRequestHeaders; } }

		public NetworkCredential Credentials { get; set; }

		/// <summary>
		/// Chunk sizes: bytes per read in DownloadBytes, and chars per read when
		/// ReadExceptionStream drains an error body.
		/// </summary>
		protected int _bufferLength = 8096;
		protected int _charBufferLength = 4048;

		/// <summary>
		/// Throttling clock for progress events. Each transfer loop creates and starts it, and
		/// ShouldFireEvent restarts it.
		/// </summary>
		private Stopwatch _eventTimer;

		/// <summary>
		/// Set of status codes IsGoodResponseCode accepts, filled once by the static constructor.
		/// </summary>
		protected static List<HttpStatusCode> _goodResponseCodes;

		public WebServiceBase()
		{
			// The certificate policy and the Expect: 100-continue setting are static on
			// ServicePointManager, so they are set here for the whole process rather than per
			// request.
			if (!IsInitialized) 
			{
				ServicePointManager.CertificatePolicy = new TrustAllCertificatesPolicy();
				ServicePointManager.Expect100Continue = false;
			}
		}

		/// <summary>
		/// Certificate policy used for every request: it accepts a certificate with no problem and
		/// passes any other problem code to HandleProblem.
		/// </summary>
		class TrustAllCertificatesPolicy : System.Net.ICertificatePolicy
		{
			public TrustAllCertificatesPolicy()
			{
			}

			public bool CheckValidationResult(System.Net.ServicePoint sp, X509Certificate cert, System.Net.WebRequest req, int problem)
			{
				// A problem value of zero means validation found nothing wrong.
				bool valid = (problem == 0);
				if (!valid) 
				{
					valid = HandleProblem (sp, cert, req, problem);
				}
				return valid;
			}

			/// <summary>
			/// Only the untrusted-root problem can be accepted. On that code the user gets a Yes/No
			/// prompt whose default button is the second one (No), and answering Yes accepts the
			/// connection. Every other problem code returns false and the request fails.
			/// </summary>
			protected bool HandleProblem (ServicePoint sp, X509Certificate cert, WebRequest req, int problem)
			{
				bool accepted = false;
				if (problem == unchecked ((int)CertUNTRUSTEDROOT)) 
				{
					if (System.Windows.Forms.MessageBox.Show (
						    string.Format (
							    ObveDex.Mobile.App.Properties.Resources.WebClient_CertificateMessage_Format, 
							    cert.GetIssuerName (), 
							    ObveDex.Mobile.App.Properties.Resources.WebClient_CertificaleTitle, 
							    MessageBoxButtons.YesNo, 
							    MessageBoxIcon.Question,
							    MessageBoxDefaultButton.Button2), 
						    ObveDex.Mobile.App.Properties.Resources.WebClient_CertificaleTitle, 
						    MessageBoxButtons.YesNo, 
						    MessageBoxIcon.Question,
						    MessageBoxDefaultButton.Button2) == DialogResult.Yes) 
					{
						accepted = true;
						// After acceptance, the certificate is added to the current user's
						// personal store unless that store already holds it, so a repeat prompt
						// for the same certificate finds it already present.
						var store = new X509Store (StoreName.My, StoreLocation.CurrentUser);
						store.Open (OpenFlags.ReadWrite);
						if (!store.Certificates.Contains (cert)) 
						{
							store.Add (new X509Certificate2 (cert));
						}
						store.Close ();
					}
				}
				return accepted;
			}
		}
			
		/// <summary>
		/// Hook that subclasses override to attach session authorization. CreateRequest calls it
		/// for every request after credentials and timeout are set and before the one-shot extra
		/// headers are copied.
		/// </summary>
		protected virtual void AddSessionAuthorization (WebRequest request)
		{
		}

		/// <summary>
		/// Builds the request every worker uses from _urlString. Credentials are applied only when
		/// set, and the timeout only when positive, so with _timeout of 30 seconds the request gets
		/// Timeout = 30000. KeepAlive starts false, and the upload workers switch it back on.
		/// </summary>
		protected HttpWebRequest CreateRequest ()
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create (_urlString);
			request.AllowAutoRedirect = true;
			request.KeepAlive = false;

			if (Credentials != null) 
			{
				request.Credentials = Credentials;
			}

			if (_timeout.TotalMilliseconds > 0) 
			{
				request.Timeout = (int)_timeout.TotalMilliseconds;
			}

			AddSessionAuthorization (request);
			SetProxy (request);

			foreach (var key in _extraRequestHeaders.AllKeys) 
			{
				request.Headers.Add (key, _extraRequestHeaders [key]);
			}
			// The extra headers are replaced after copying, so a header added for one call never
			// leaks into the next request.
			_extraRequestHeaders = new WebHeaderCollection ();

			return request;
		}

		protected void SetProxy(HttpWebRequest request)
		{
			
		}

		/// <summary>
		/// Downloads and deserializes JSON through ReadJsonString, then runs the callback. When
		/// already canceled it returns an empty result without touching the network. It calls
		/// TidyUp only after the result object is built, so the callback still gets the error and
		/// cancel flags even though the fields are cleared.
		/// </summary>
		protected WebClientResult<T> WorkerDownloadJson<T> (Action<WebClientResult<T>> callback)
		{
			WebClientResult<T> webResult = null;

			if (!_canceled) 
			{
				Log.WebVerbose (string.Format ("Request string: {0}", _urlString));

				HttpWebRequest request = CreateRequest ();
				webResult = ReadJsonString<T> (request);
			} 
			else 
			{
				webResult = new WebClientResult<T> (default(T), null, null, _canceled, _invokeCallbackOnMainThread);
			}

			DoCallback<T> (callback, webResult);
			TidyUp ();

			return webResult;
		}

		/// <summary>
		/// Downloads the raw body into memory. The DataWebClientResult also carries the response
		/// Content-Type and Content-MD5, which stay empty strings if the request was canceled
		/// before sending or failed.
		/// </summary>
		protected WebClientResult<byte[]> WorkerDownloadData (Action<WebClientResult<byte[]>> callback)
		{
			WebClientResult < byte[]> webResult = null;

			ErrorInfo webError = null;
			string contentType = string.Empty;
			string contentMD5 = string.Empty;
			var buffer = new byte[0];

			if (!_canceled)
			{
				var request = CreateRequest ();
				buffer = DownloadBytes (request, out webError, out contentType, out contentMD5);
			}

			webResult = new DataWebClientResult<byte[]>(buffer, webError, _error, _canceled, _invokeCallbackOnMainThread, contentType, contentMD5);
	
			DoCallback<byte[]>(callback, webResult);
			TidyUp ();

			return webResult;
		}

		/// <summary>
		/// Sends one file as multipart/form-data: first each entry of arguments as a plain form
		/// field, then the file part, then the closing boundary. It then reads the reply as
		/// UploadSuccess JSON. Any exception from building or writing the body is logged and stored
		/// in _error rather than thrown. The shared state is left in place here and is cleared by
		/// the next public call's TidyUp.
		/// </summary>
		protected WebClientResult<UploadSuccess> WorkerUploadFile (SyncFileInfo file, NameValueCollection arguments, string fileNameKey, Action<WebClientResult<UploadSuccess>> callback, Stream stream)
		{
			WebClientResult < UploadSuccess> webResult = null;
			UploadSuccess result = null;
			ErrorInfo webError = null;

			_eventTimer = new Stopwatch ();

			var requestLog = new StringBuilder ();

			Log.WebVerbose (string.Format ("Request string: {0}", _urlString));

			// With a null or empty key the file part is sent under the form name "filename".
			if (string.IsNullOrEmpty (fileNameKey)) 
			{
				fileNameKey = "filename";
			}

			try 
			{
				// The boundary ends with the current tick count in hex, so it differs between
				// uploads. It must not occur inside the form values or file bytes, or the server
				// would split the body there.
				string boundary = "----NtjvboUnDriES" + System.DateTime.Now.Ticks.ToString ("x");

				// Every part, including the first, begins with CRLF then "--boundary". The leading
				// CRLF before the first boundary falls in the multipart preamble, which receivers
				// ignore.
				string formdataTemplate = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}";

				var httpWebRequest = CreateRequest ();
				httpWebRequest.ContentType = "multipart/form-data; boundary=" + boundary;
				httpWebRequest.Method = "POST";
				// Overrides the KeepAlive = false that CreateRequest set.
				httpWebRequest.KeepAlive = true;
			
				httpWebRequest.AllowWriteStreamBuffering = true;

				var rs = httpWebRequest.GetRequestStream ();
			
				foreach (string key in arguments.Keys) 
				{
					var formitem = string.Format (formdataTemplate, key, arguments[key]);
					var formitembytes = System.Text.Encoding.UTF8.GetBytes (formitem);
					rs.Write (formitembytes, 0, formitembytes.Length);

					// The request log gets the form text and part headers but only a byte count
					// for the file content.
					requestLog.Append (formitem);
				}

				string headerTemplate = "\r\n--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"; filename=\"{1}\"\r\nContent-Type: {2}\r\n\r\n";

				// The part's Content-Type comes from MimeTypeMap using the file's extension.
				var headerString = string.Format (headerTemplate, fileNameKey, file.FileName, MimeTypeMap.GetMimeType(file.GetExtension()));
				var headerbytes = System.Text.Encoding.UTF8.GetBytes (headerString);
				rs.Write (headerbytes, 0, headerbytes.Length);

				requestLog.Append (headerString);

				int debugBytesWritten = 0;

				//// write the FILE
				byte[] buffer = new byte[4096];

				_eventTimer.Start ();

				int bytesRead = 0;
				// A caller-supplied stream is read from its current position and left open for the
				// caller. Otherwise the file at FullPath is opened with FileShare.ReadWrite, so
				// another writer can keep the file open during the upload, and it is disposed
				// after the loop.
				Stream fileStream = stream == null ? new FileStream (file.FullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) : stream;
				while (!_canceled && (bytesRead = fileStream.Read (buffer, 0, buffer.Length)) > 0) 
				{
					rs.Write (buffer, 0, bytesRead);
					debugBytesWritten += bytesRead;

					if (ShouldFireEvent ())
					{
						if (UploadProgressChanged != null) 
						{
							// Progress reports bytes written so far against file.Size, not the
							// stream length, and fires at most about once per second through
							// ShouldFireEvent.
							UploadProgressChanged (this, new UploadProgressChangedEventArgs(debugBytesWritten, file.Size));
						}
					}
				}

				if (stream == null) 
				{
					fileStream.Dispose ();
				}

				requestLog.Append(string.Format("-----FILE: Wrote {0}bytes of file {1} to stream.----", debugBytesWritten, file.FileName));

				// The closing boundary adds a trailing "--" after the boundary. It is still
				// written after a cancel that stopped the file loop early.
				var trailer = System.Text.Encoding.ASCII.GetBytes ("\r\n--" + boundary + "--\r\n");
				rs.Write (trailer, 0, trailer.Length);

				requestLog.Append ("\r\n--" + boundary + "--\r\n");
				Log.WebVerbose (requestLog.ToString());

				rs.Close ();

				string contentType, contentMD5;
				// DownloadBytes sends the finished body and reads the reply. After a cancel it
				// returns an empty array without calling GetResponse, and the deserialize step
				// below is skipped.
				var responseBytes = DownloadBytes (httpWebRequest, out webError, out contentType, out contentMD5);
			
				if (webError == null && _error == null && !_canceled) 
				{
					var jstring = System.Text.Encoding.UTF8.GetString (responseBytes, 0, responseBytes.Length);
					try
					{
						// A reply that is not valid UploadSuccess JSON is not treated as an error;
						// the raw text is kept in JsonStringRaw instead.
						result = JsonConvert.DeserializeObject<UploadSuccess> (jstring);
					}
					catch (JsonException)
					{
						result = new UploadSuccess() { JsonStringRaw = jstring };
					}
				}
			}
			catch (Exception excep) 
			{
				Log.Error (excep.Message, excep);
				_error = excep;
			}

			// DownloadBytes replaced _eventTimer with its own stopwatch, so this stops that one.
			// The null check is not needed because the timer was created before the try block.
			_eventTimer.Stop ();
			_eventTimer = null;

			webResult = new WebClientResult<UploadSuccess> (result, webError, _error, _canceled, _invokeCallbackOnMainThread);

			DoCallback<UploadSuccess> (callback, webResult);

			return webResult;
		}

		/// <summary>
		/// Streams the response body into the file at _filePath, creating its directory and
		/// overwriting any existing file. The result value is always default(T), since the data is
		/// on disk, and the result carries only the Content-Type, Content-MD5 and error state. A
		/// cancel mid-download leaves a partial file behind.
		/// </summary>
		protected WebClientResult<T> WorkerDownloadFile<T>(Action<WebClientResult<T>> callback)
		{
			string hash = string.Empty;
			string contentType = string.Empty;
			ErrorInfo errorInfo = null;
			if (!_canceled) 
			{
				_eventTimer = new Stopwatch ();

				try
				{
					HttpWebRequest request = CreateRequest ();
					request.KeepAlive = false;

					Log.WebVerbose (string.Format ("File Download"));
					Log.WebVerbose (string.Format ("Address: {0}", request.Address.ToString ()));
					using (HttpWebResponse response = (HttpWebResponse)request.GetResponse ())
					{
						contentType = response.ContentType;
						// AllKeys.Contains is an exact-case string comparison, so a header sent as
						// "content-md5" would not be picked up here (the same holds in
						// DownloadBytes).
						if (response.Headers.AllKeys.Contains ("Content-MD5")) 
						{
							hash = response.Headers ["Content-MD5"];
						}
						FileMode fileMode = FileMode.Create;
						DateTime lastModified = response.LastModified;
						// ContentLength is -1 when the server sends no length, and that value is
						// then passed as the progress total.
						long total = response.ContentLength;

						Log.WebVerbose (_filePath);
						using (Stream responseStream = response.GetResponseStream ())
						{
							using (BinaryReader br = new BinaryReader (responseStream)) 
							{
								Directory.CreateDirectory (Path.GetDirectoryName (_filePath));

								using (FileStream fs = new FileStream (_filePath, fileMode))
								{
									using (BinaryWriter bw = new BinaryWriter (fs)) 
									{
										byte[] buffer = new byte[4096];
										int read;
										int totalRead = 0;

										_eventTimer.Start ();

										while (!_canceled && (read = br.Read (buffer, 0, buffer.Length)) > 0) 
										{
											bw.Write (buffer, 0, read);
											totalRead += read;

											if (ShouldFireEvent ())
											{
												if (DownloadProgressChanged != null) 
												{
													DownloadProgressChanged (
														this, 
														new DownloadProgressChangedEventArgs (
															totalRead, 
															total));
												}
											}
										}
									}
								} 
							} 
						}
					}
				}
				catch (WebException webException)
				{
					// A WebException with a readable body becomes errorInfo. Transport failures
					// with no response end up in _error inside ReadExceptionStream.
					errorInfo = ReadExceptionStream (webException);
				}
				catch (Exception excep) 
				{
					_error = excep;
				}
			}

			// _eventTimer is still null when the call was canceled before starting, hence the
			// check.
			if (_eventTimer != null) _eventTimer.Stop ();
			_eventTimer = null;

			if (_error != null) 
			{
				Log.Error (_error.Message, _error);
			}

			var result = new DataWebClientResult<T> (default(T), errorInfo, _error, _canceled, _invokeCallbackOnMainThread, contentType, hash);

			DoCallback<T>(callback, result);

			return result;
		}

		/// <summary>
		/// Sends the request if it is not already canceled and reads the whole reply into memory in
		/// chunks of _bufferLength bytes, raising throttled download progress. It returns an empty
		/// array on cancel-before-send or on any failure. A cancel during the read returns the
		/// bytes received so far. An HTTP error reply goes to webError through ReadExceptionStream,
		/// and any other exception goes to _error.
		/// </summary>
		protected byte[] DownloadBytes(HttpWebRequest request, out ErrorInfo webError, out string contentType, out string contentMD5)
		{
			var bytes = new byte[0];
			webError = null;
			contentType = string.Empty;
			contentMD5 = string.Empty;

			Log.WebVerbose (string.Format ("Address: {0}", request.Address.ToString ()));

			if (_canceled)
			{
				return bytes;
			}

			_eventTimer = new Stopwatch ();

			try 
			{
				using (var response = (HttpWebResponse)request.GetResponse ()) 
				{
					long total = response.ContentLength;
					contentType = response.ContentType;

					if (response.Headers.AllKeys.Contains ("Content-MD5")) 
					{
						contentMD5 = response.Headers["Content-MD5"];
					}

					using (Stream responseStream = response.GetResponseStream ()) 
					{
						using (MemoryStream ms = new MemoryStream ()) 
						{
							int read;
							long totalRead = 0;

							byte[] buffer = new byte[_bufferLength];

							while (!_canceled && (read = responseStream.Read (buffer, 0, _bufferLength)) > 0) 
							{
								totalRead += read;
								ms.Write (buffer, 0, read);

								if (ShouldFireEvent ())
								{
									if (DownloadProgressChanged != null) 
									{
										DownloadProgressChanged(
											this, 
											new DownloadProgressChangedEventArgs(
												totalRead, 
												total)
										);
									}
								}
							}

							ms.Flush ();
							ms.Position = 0;
							// ToArray copies the whole stream regardless of Position, so resetting
							// the position has no effect on the result.
							bytes = ms.ToArray ();
						}
					}
				}
			}
			catch (WebException webException)
			{
				webError = ReadExceptionStream (webException);
			}
			catch (Exception excep) 
			{
				_error = excep;
			}

			if (_error != null) 
			{
				Log.Error (_error.Message, _error);
			}

			return bytes;
		}

		/// <summary>
		/// Resets _stringBuilder so that an error body collected by ReadExceptionStream starts
		/// empty. Then it downloads the body and deserializes it as UTF-8 JSON into T. Any download
		/// failure or cancel returns default(T) with the flags set and skips deserializing.
		/// </summary>
		protected WebClientResult<T> ReadJsonString<T> (HttpWebRequest request) 
		{
			_stringBuilder = new StringBuilder();
			T response = default(T);
			ErrorInfo webError = null;
			string contentType = string.Empty, contentMD5 = string.Empty;

			Log.WebVerbose (string.Format ("Reading request of type {0}.", typeof(T).ToString()));

			if (_canceled) 
			{
				return new WebClientResult<T> (response, webError, _error, _canceled, _invokeCallbackOnMainThread);;
			}

			byte[] buffer = DownloadBytes (request, out webError, out contentType, out contentMD5);


			if (_error != null || _canceled || webError != null) 
			{
				return new WebClientResult<T> (response, webError, _error, _canceled, _invokeCallbackOnMainThread);;
			}

			Encoding enc = Encoding.UTF8;

			try 
			{
				var jstring = enc.GetString (buffer, 0, buffer.Length);

				// For T of string the body is first tried as a JSON string literal. For example, a
				// body of "abc" in quotes yields abc, while a bare abc throws JsonException and is
				// returned as the raw text abc.
				if (typeof(T) == typeof(string)) 
				{
					try 
					{
						response = JsonConvert.DeserializeObject<T> (jstring);
					}
					catch (JsonException)
					{
						response = (T)(object)jstring;
					}

				}
				else
				{
					// For any other T a malformed body is not swallowed; the exception is logged
					// and stored in _error by the catch below.
					response = JsonConvert.DeserializeObject<T>(jstring);
				}
			}
			catch (Exception excep) 
			{
				Log.Error (excep.Message, excep);
				_error = excep;
			}

			WebClientResult<T> result = new WebClientResult<T>(response, webError, _error, _canceled, _invokeCallbackOnMainThread);

			return result;
		}

		/// <summary>
		/// POSTs json serialized as application/json and reads the reply into UploadJsonResult.
		/// RawrJson keeps the reply text even when it does not deserialize into T; that parse
		/// failure is only logged and leaves Result at its default. CreateRequest runs before the
		/// cancel check, so pending extra headers are consumed even by a canceled call.
		/// </summary>
		protected WebClientResult<UploadJsonResult<T>> WorkerUploadJson<T, V> (V json, Action<WebClientResult<UploadJsonResult<T>>> callback)
		{
			ErrorInfo webError = null;
			string contentType = string.Empty, contentMD5 = string.Empty;
			UploadJsonResult<T> result = new UploadJsonResult<T> ();

			HttpWebRequest request = CreateRequest ();

			request.Method = "POST";
			request.KeepAlive = true;
			request.ContentType = "application/json";

			Log.WebVerbose (string.Format ("Address: {0}", request.Address.ToString ()));

			if (!_canceled) 
			{
				_eventTimer = new Stopwatch ();

				try 
				{
					var jsonString = JsonConvert.SerializeObject (json);
					byte[] outBuffer = System.Text.Encoding.UTF8.GetBytes (jsonString);
					// ContentLength is the UTF-8 byte count, not the string length. For example,
					// "é" is one char but two bytes.
					request.ContentLength = outBuffer.Length;

					using (var os = request.GetRequestStream ()) 
					{
						os.Write (outBuffer, 0, outBuffer.Length);
					}

					var inBuffer = DownloadBytes (request, out webError, out contentType, out contentMD5);

					if (webError == null && _error == null && !_canceled) 
					{
						var resultString = System.Text.Encoding.UTF8.GetString (inBuffer, 0, inBuffer.Length);

						result.RawrJson = resultString;

						try 
						{
							result.Result = JsonConvert.DeserializeObject<T> (resultString);
						}
						catch (JsonException excep)
						{
							Log.Error (excep.Message, excep);
						}
					}
				}
				catch (WebException webException)
				{
					webError = ReadExceptionStream (webException);
				}
				catch (Exception excep) 
				{
					_error = excep;
				}

				if (_error != null) 
				{
					Log.Error (_error.Message, _error);
				}
			}

			WebClientResult<UploadJsonResult<T>> clientResult = new WebClientResult<UploadJsonResult<T>> (result, webError, _error, _canceled, _invokeCallbackOnMainThread);

			#region Got Response, calling callback

			DoCallback<UploadJsonResult<T>> (callback, clientResult);

			#endregion Got Response, calling callback

			return clientResult;
		}

		/// <summary>
		/// A null callback makes this a no-op, which is how the blocking entry points use the
		/// workers. The main-thread path hands the call to MainThreadInvoker and does not wrap it
		/// in the try/catch, while the direct path logs and swallows any exception the callback
		/// throws so the worker thread does not fail.
		/// </summary>
		protected void DoCallback<T> (Action<WebClientResult<T>> callBack, WebClientResult<T> callBackItem)
		{
			if (callBack == null) 
			{
				return;
			}

			if (_invokeCallbackOnMainThread) 
			{
				MainThreadInvoker.Instance.BeginInvokeOnMainThread (() => callBack.Invoke (callBackItem));
			}
			else 
			{
				try 
				{
					callBack.Invoke (callBackItem);
				}
				catch (Exception excep) 
				{
					Log.Error (excep.Message, excep);
				}
			}
		}

		/// <summary>
		/// Throttles progress events. It returns true only when more than 1000 ms have passed since
		/// the timer last started, then restarts it. For example, reads at 400, 900 and 1100 ms
		/// fire once at 1100, and the next event needs another full second. A null timer never
		/// fires.
		/// </summary>
		protected bool ShouldFireEvent()
		{
			if (_eventTimer != null && _eventTimer.ElapsedMilliseconds > 1000) 
			{
				_eventTimer.Reset ();
				_eventTimer.Start ();
				return true;
			}

			return false;
		}

		/// <summary>
		/// Turns a WebException into a server-reported ErrorInfo when the exception carries a
		/// response. The body is collected in _stringBuilder, so the caller must have cleared it
		/// first, as ReadJsonString and TidyUp do. A response typed exactly application/json is
		/// parsed as ErrorInfo, and anything else becomes ErrorInfo.message. A missing response, a
		/// cancel, or a failed read leaves the exception in _error and returns null.
		/// </summary>
		protected ErrorInfo ReadExceptionStream (WebException webException)
		{
			ErrorInfo webError = null;

			Log.Error ("Web exception", webException);

			try
			{
				var response = (HttpWebResponse)webException.Response;
				if (response != null && !_canceled) 
				{
					// The comparison is against the whole header, so "application/json;
					// charset=utf-8" does not match and the body is kept as plain message text.
					var isJsonContent = string.Equals (response.ContentType, "application/json", StringComparison.InvariantCultureIgnoreCase);
					using (Stream stream = response.GetResponseStream ()) 
					{
						Encoding encoding = Encoding.UTF8;
						using (StreamReader streamReader = new StreamReader (stream)) 
						{
							char[] buffer = new char[_charBufferLength];
							int read;

							while (!_canceled && (read = streamReader.Read (buffer, 0, _charBufferLength)) > 0) 
							{
								_stringBuilder.Append (new string (buffer, 0, read));
							}

							Log.WebVerbose ("WebException response: " + _stringBuilder.ToString ());

							if (!_canceled && isJsonContent) 
							{
								webError = JsonConvert.DeserializeObject<ErrorInfo> (_stringBuilder.ToString());
							}
							else 
							{
								webError = new ErrorInfo () { message = _stringBuilder.ToString() };
							}
						}
					}
				}
				else 
				{
					_error = webException;
				}
			}
			catch (Exception excep)
			{
				_error = excep;
			}

			// Whenever no ErrorInfo was produced, for example when the JSON body is the literal
			// null, _error is set to the original WebException, replacing any read or parse
			// exception stored above.
			if (webError == null)
            {
				_error = webException;
			}

			return webError;

		}

		protected bool IsGoodResponseCode(HttpStatusCode code)
		{
			return _goodResponseCodes.Contains(code);
		}

		/// <summary>
		/// Accepted codes are 200, 201, 202, 203, 204, 205 and 206. IsGoodResponseCode returns
		/// false for every other code.
		/// </summary>
		static WebServiceBase()
		{
			_goodResponseCodes = new List<HttpStatusCode>();
			_goodResponseCodes.Add(HttpStatusCode.Created);
			_goodResponseCodes.Add(HttpStatusCode.Accepted);
			_goodResponseCodes.Add(HttpStatusCode.OK);
			_goodResponseCodes.Add(HttpStatusCode.NoContent);
			_goodResponseCodes.Add(HttpStatusCode.NonAuthoritativeInformation);
			_goodResponseCodes.Add(HttpStatusCode.ResetContent);
			_goodResponseCodes.Add(HttpStatusCode.PartialContent);
		}
		/// <summary>
		/// Clears the per-operation fields before each public call (and after the JSON and data
		/// workers finish). _timeout, Credentials and _extraRequestHeaders are left untouched.
		/// Setting _worker to null is also what CancelAsync polls for.
		/// </summary>
		protected void TidyUp()
		{
			_urlString = null;
			_filePath = null;
			_stringBuilder = new StringBuilder();
			_userToken = null;
			_error = null;
			_sendObject = null;
			_sendString = null;
			_worker = null;
			_canceled = false;
			_invokeCallbackOnMainThread = false;
		}

		/// <summary>
		/// Blocking file download: runs the worker on the calling thread with no callback and
		/// returns its result.
		/// </summary>
		public WebClientResult<T> DownloadFile<T>(string url, string filePath, TimeSpan? timeout) 
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_filePath = filePath;
			_urlString = url;
			_invokeCallbackOnMainThread = false;
			_canceled = false;
			var result = WorkerDownloadFile<T>(null);

			return result;
		}

		/// <summary>
		/// Starts the download on a new thread and returns at once. The outcome arrives only
		/// through callback, which runs on the main thread when callbackOnMainThread is true and on
		/// the worker thread otherwise.
		/// </summary>
		public void DownloadFileAsync<T>(string url, string filePath, Action<WebClientResult<T>> callback, bool callbackOnMainThread, TimeSpan? timeout) 
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_filePath = filePath;
			_urlString = url;
			_invokeCallbackOnMainThread = callbackOnMainThread;
			_canceled = false;
			_worker = new Thread (() => WorkerDownloadFile<T>(callback));
			_worker.Start ();
		}

		/// <summary>
		/// download some data synchronously from a url 
		/// </summary>
		/// <returns>The data.</returns>
		/// <param name="queryPath">Query path.</param>
		public WebClientResult<byte[]> DownloadData(string queryPath, TimeSpan? timeout)
		{
			// TidyUp runs before the fields are set, so any state left by a previous call cannot
			// affect this one.
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = false;
			_canceled = false;
			var result = WorkerDownloadData(null);

			return result;
		}

		/// <summary>
		/// download some data asynchronously from a url 
		/// with a callback for the results.
		/// </summary>
		/// <param name="callback">the callback for the results</param>
		/// <param name="queryPath">the url</param>
		public void DownloadDataAsync(string queryPath, Action<WebClientResult<byte []>> callback, bool callbackOnMainThread, TimeSpan? timeout)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = callbackOnMainThread;
			_canceled = false;
			// The lambda captures callback, and the worker reads the URL from _urlString, so
			// changing these fields on this instance before the thread reads them affects this
			// download.
			_worker = new Thread (() => WorkerDownloadData(callback));
			_worker.Start();
		}



		/// <summary>
		/// download some json synchronously from a url 
		/// </summary>
		/// <param name="queryPath">the url</param>
		public WebClientResult<T> DownloadJson<T>(string queryPath, TimeSpan? timeout)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = false;
			_canceled = false;
			var result = WorkerDownloadJson<T>(null);
			return result;
		}

		/// <summary>
		/// download some json asynchronously from a url 
		/// with a callback for the results.
		/// </summary>
		/// <param name="callback">the callback for the results</param>
		/// <param name="queryPath">the url</param>
		public void DownloadJsonAsync<T>(string queryPath, Action<WebClientResult<T>> callback, bool callbackOnMainThread, TimeSpan? timeout)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = callbackOnMainThread;
			_canceled = false;
			// WorkerDownloadJson calls TidyUp when it finishes, which sets _worker to null and
			// lets a concurrent CancelAsync stop polling early.
			_worker = new Thread (() => WorkerDownloadJson<T>(callback));
			_worker.Start ();
		}

		/// <summary>
		/// upload a file synchronously to a url 
		/// uses multipart/form-data as the content-type to send a file.
		/// </summary>
		/// <param name="queryPath">the url</param>
		/// <param name="file">Syncfile.</param>
		/// <param name="arguments">Arguments.</param>
		public WebClientResult<UploadSuccess> UploadFile(string queryPath, SyncFileInfo file, NameValueCollection arguments, TimeSpan? timeout)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = false;
			_canceled = false;
			// Passing null for fileNameKey makes the worker use the default form name "filename".
			// Passing null for stream makes it open file.FullPath itself.
			var result = WorkerUploadFile(file, arguments, null, null, null);
			return result;
		}

		public WebClientResult<UploadSuccess> UploadFile(string queryPath, SyncFileInfo file, NameValueCollection arguments, TimeSpan? timeout, Stream stream)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = false;
			_canceled = false;
			// The stream is read from its current position and is not disposed by the upload.
			var result = WorkerUploadFile(file, arguments, null, null, stream);
			return result;
		}

		/// <summary>
		/// upload a file synchronously to a url 
		/// uses multipart/form-data as the content-type to send a file.
		/// </summary>
		/// <param name="queryPath">the url</param>
		/// <param name="file">Syncfile.</param>
		/// <param name="arguments">Arguments.</param>
		public WebClientResult<UploadSuccess> UploadFile(string queryPath, SyncFileInfo file, NameValueCollection arguments, string fileKeyName, TimeSpan? timeout)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = false;
			_canceled = false;
			var result = WorkerUploadFile(file, arguments, fileKeyName, null, null);
			return result;
		}

		public WebClientResult<UploadSuccess> UploadFile(string queryPath, SyncFileInfo file, NameValueCollection arguments, string fileKeyName, TimeSpan? timeout, Stream stream)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = false;
			_canceled = false;
			// fileKeyName sets the form-data name of the file part; a null or empty value falls
			// back to "filename".
			var result = WorkerUploadFile(file, arguments, fileKeyName, null, stream);
			return result;
		}

		/// <summary>
		/// upload a file asynchronously to a url
		/// with a callback for the results, uses using multipart/form-data as the 
		/// content-type to send a file.
		/// </summary>
		/// <param name="queryPath">the url</param>
		/// <param name="file">Syncfile.</param>
		/// <param name="arguments">Arguments.</param>
		public void UploadFileAsync(string queryPath, SyncFileInfo file, NameValueCollection arguments, Action<WebClientResult<UploadSuccess>> callback, bool callbackOnMainThread, TimeSpan? timeout)
		{
			// Delegates with a null file key and a null stream, so the file is read from
			// file.FullPath under the default form name.
			UploadFileAsync (queryPath, file, arguments, null, callback, callbackOnMainThread, timeout, null);
		}

		public void UploadFileAsync(string queryPath, SyncFileInfo file, NameValueCollection arguments, Action<WebClientResult<UploadSuccess>> callback, bool callbackOnMainThread, TimeSpan? timeout, Stream stream)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = callbackOnMainThread;
			_canceled = false;
			// All arguments are captured by the lambda, so the caller must not change arguments or
			// the stream until the callback has run.
			_worker = new Thread (() => WorkerUploadFile(file, arguments, null, callback, stream));
			_worker.Start ();
		}

		public void UploadFileAsync(string queryPath, SyncFileInfo file, NameValueCollection arguments, string fileKeyName, Action<WebClientResult<UploadSuccess>> callback, bool callbackOnMainThread, TimeSpan? timeout)
		{
			UploadFileAsync (queryPath, file, arguments, fileKeyName, callback, callbackOnMainThread, timeout, null);
		}


		public void UploadFileAsync(string queryPath, SyncFileInfo file, NameValueCollection arguments, string fileKeyName, Action<WebClientResult<UploadSuccess>> callback, bool callbackOnMainThread, TimeSpan? timeout, Stream stream)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = callbackOnMainThread;
			_canceled = false;
			_worker = new Thread (() => WorkerUploadFile(file, arguments, fileKeyName, callback, stream));
			_worker.Start ();
		}

		public WebClientResult<UploadJsonResult<T>> UploadJson<T, V>(string queryPath, V json, TimeSpan? timeout)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = false;
			_canceled = false;

			// T is the expected reply type and V the type of the object sent. Both are given
			// explicitly because T cannot be inferred.
			var result = WorkerUploadJson<T, V>(json, null);

			return result;
		}

		public void UploadJsonAsync<T, V>(string queryPath, V json, Action<WebClientResult<UploadJsonResult<T>>> callback, bool callbackOnMainThread, TimeSpan? timeout)
		{
			TidyUp();

			if (timeout.HasValue) 
			{
				_timeout = timeout.Value;
			}

			_urlString = queryPath;
			_invokeCallbackOnMainThread = callbackOnMainThread;
			_canceled = false;
			// Upload and callback run on the new thread; callbackOnMainThread only changes where
			// the callback itself runs.
			_worker = new Thread (() => WorkerUploadJson<T, V>(json, callback));
			_worker.Start ();
		}

		/// <summary>
		/// Checks reachability with a separate request that does not follow redirects. It uses none
		/// of the instance state: not the credentials, the extra headers, the session authorization
		/// or _timeout. Any exception, including the WebException HttpWebRequest throws for an
		/// error status, yields false.
		/// </summary>
		public bool CanOpen(string url, TimeSpan timeout) 
		{
			var request = (HttpWebRequest)WebRequest.Create (url);
			request.AllowAutoRedirect = false;
			request.Timeout = (int)timeout.TotalMilliseconds;

			try
			{
				var response = request.GetResponse ();
				using (response.GetResponseStream ())
				{

				}

				return true;
			}
			catch (Exception) 
			{
				return false;
			}

		}

		/// <summary>
		/// Sets _canceled so the running loops stop at their next chunk, then polls for up to 20 ×
		/// 100 ms = 2 seconds for _worker to be cleared by TidyUp. If the thread is still set after
		/// that, it is aborted (ignoring any exception Abort throws) and the state is reset.
		/// Nothing happens when no background call was started.
		/// </summary>
		public void CancelAsync()
		{
			if (_worker != null) 
			{
				_canceled = true;

				for (int i = 0; i < 20; i++) 
				{
					if (_worker == null) 
					{
						break;
					}

					Thread.Sleep (100);
				}

				if (_worker != null) 
				{
					try 
					{
						_worker.Abort ();
					}
					catch (Exception) 
					{
					}

					TidyUp ();
				}
			}
		}
	}
}
