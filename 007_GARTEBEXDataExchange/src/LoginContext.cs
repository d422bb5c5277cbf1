using System;
using GARTEBEX.DataExchange.Models;
using GARTEBEX.DataExchange.WebClient;

namespace GARTEBEX.DataExchange
{
    /// <summary>
    /// The signed-in state the devices and web services work in: after a sign-in, the REST root of the
    /// service, the token sent with each call, and the project (cloud) or file space (TCC) worked on.
    /// The service addresses are DevStageConstants' settings.
    /// </summary>
    public class LoginContext
    {
        private static readonly LoginContext s_Instance = new LoginContext();

        /// <summary>What a sign-in to a service gives.</summary>
        public abstract class ServiceLoginContext
        {
            /// <summary>The REST root of the service.</summary>
            public string BaseUrl { get; internal set; }

            /// <summary>The token the service gave at sign-in.</summary>
            public string AuthenticationToken { get; internal set; }
        }

        /// <summary>A sign-in to the cloud project service, with the project worked on.</summary>
        public class ConnectLoginContext : ServiceLoginContext
        {
            public Project CurrentProject { get; internal set; }
        }

        /// <summary>A sign-in to TCC, with the file space worked on.</summary>
        public class TCCLoginContext : ServiceLoginContext
        {
            public string FileSpaceID { get; internal set; }
        }

        public static LoginContext Instance
        {
            get { return s_Instance; }
        }

        /// <summary>The sign-in in force; null before one.</summary>
        public ServiceLoginContext CurrentLoginContext { get; private set; }

        /// <summary>The REST root of the service signed in to; before a sign-in, the cloud project service's.</summary>
        public string BaseUrl
        {
            get { return (CurrentLoginContext != null) ? CurrentLoginContext.BaseUrl : DevStageConstants.ConnectUrlBase; }
        }

        public string AuthenticationToken
        {
            get { return (CurrentLoginContext != null) ? CurrentLoginContext.AuthenticationToken : null; }
        }

        public bool IsLoggedIn
        {
            get { return !string.IsNullOrEmpty(AuthenticationToken); }
        }

        /// <summary>Whether a sign-in is in force and its service answers.</summary>
        public bool HasConnectivity
        {
            get { return IsLoggedIn && new WebServiceBase().CanOpen(BaseUrl, TimeSpan.FromSeconds(5)); }
        }

        /// <summary>
        /// Signs in to the cloud project service: the identity service's token for the user is exchanged
        /// for the service's token, and the project (its id or name) is taken as the one worked on. Throws when
        /// a step fails.
        /// </summary>
        public void LoginConnect(string user, string password, string project)
        {
            CurrentLoginContext = null;
            BrimetoIdentity identity = new BrimetoIdentity(DevStageConstants.BrimetoIdentityConsumerKey, DevStageConstants.BrimetoIdentityConsumerSecret);
            identity.GetAccessToken(user, password);
            WebClientResult<ConnectToken> token = new ConnectWebService().Login(identity.ID_Token, null);
            if (!token.EndedInSuccess) throw new SyncException("Sign-in failed: " + token.GetErrorMessage());

            ConnectLoginContext context = new ConnectLoginContext { BaseUrl = DevStageConstants.ConnectUrlBase, AuthenticationToken = token.Result.Token };
            CurrentLoginContext = context;
            WebClientResult<Project[]> projects = new ConnectWebService().GetProjects(null);
            Project found = projects.EndedInSuccess ? Array.Find(projects.Result, p => p.Identifier == project || p.Name == project) : null;
            if (found == null)
            {
                CurrentLoginContext = null;
                throw new SyncException("Project " + project + " not found");
            }
            context.CurrentProject = found;
        }

        /// <summary>
        /// Signs in to TCC and takes the file space of that short name as the one worked on. Throws when
        /// the sign-in is refused or there is no such file space.
        /// </summary>
        public void LoginTCC(string user, string password, string fileSpaceName)
        {
            CurrentLoginContext = null;
            TCCLoginContext context = new TCCLoginContext { BaseUrl = DevStageConstants.TCCUrlBase };
            WebClientResult<Login> login = new TCCWebService().Login(user, password);
            if (!login.EndedInSuccess || !login.Result.success) throw new SyncException("TCC sign-in failed: " + login.GetErrorMessage());

            context.AuthenticationToken = login.Result.ticket;
            CurrentLoginContext = context;
            WebClientResult<FileSpaces> spaces = new TCCWebService().GetFileSpaces();
            FileSpace space = spaces.EndedInSuccess ? Array.Find(spaces.Result.filespaces, s => s.shortname == fileSpaceName) : null;
            if (space == null)
            {
                CurrentLoginContext = null;
                throw new SyncException("TCC file space " + fileSpaceName + " not found");
            }
            context.FileSpaceID = space.fileSpaceId;
        }
    }
}
