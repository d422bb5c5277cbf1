/*
 * Holds plain data classes that Newtonsoft.Json fills by matching JSON keys to their lowercase
 * property names, since most members carry no attributes. FileEntry describes one file or folder
 * with nested child entries, and FileEntries wraps a listing with its file space and organization
 * names. FileSpace exposes the same read-side members as FileEntry (FileName, Modified, Size,
 * IsFolder, Locked, TypeString and so on) with fixed values, so code reading those members can
 * treat a file space as a root folder. Login, MemberInfo, OrganizationsInfo, FileSpaces and
 * Devices wrap server responses, and MemberData turns the server's offset into a time correction.
 */
using System;
using System.Linq;
using Newtonsoft.Json;



namespace GARTEBEX.DataExchange.Models
{
    /// <summary>
    /// This class contains the information about a file or folder entry.
    /// </summary>
    public class FileEntry
    {
        private string _acl;


        private string _createMember;


        private string _createMemberDisplayName;


        private string _createTime;


        private string _entryName;


        private string _iconCls;


        private bool _isFolder;


        private bool _leaf;


        private string _modifyMemberdisplayname;


        private string _modifyMember;


        private string _modifyTime;


        private bool _notifications;


        private string _type;
        

        private string _fileSize;
        

        /// <summary>
        /// Starts as an empty array, so a listing with no "entries" key yields zero children rather
        /// than null; an explicit null in JSON or a null assignment still replaces it.
        /// </summary>
        private FileEntry[] _entries = new FileEntry[] { };

        
        /// <summary>
        /// Private, so the JSON reader never sets it; it is reached only through RootName.
        /// </summary>
        private string fileSpaceName;


        private string fileSpaceId;


        public string acl
        {
            get { return _acl; }
            set { _acl = value; }
        }


        public string createMember
        {
            get { return _createMember; }
            set { _createMember = value; }
        }


        public string createMemberDisplayName
        {
            get { return _createMemberDisplayName; }
            set { _createMemberDisplayName = value; }
        }


        public string createTime
        {
            get { return _createTime;  }
            set { _createTime = value; }
        }


        public FileEntry[] entries
        {
            get { return _entries; }
            set { _entries = value; }
        }


        public string entryName
        {
            get { return _entryName; }
            set { _entryName = value; }
        }


        public string iconCls
        {
            get { return _iconCls; }
            set { _iconCls = value; }
        }


        public bool isFolder
        {
            get { return _isFolder; }
            set { _isFolder = value; }
        }


        public bool leaf
        {
            get { return _leaf; }
            set { _leaf = value; }
        }


        public string modifyMemberdisplayname
        {
            get { return _modifyMemberdisplayname; }
            set { _modifyMemberdisplayname = value; }
        }


        public string modifyMember
        {
            get { return _modifyMember; }
            set { _modifyMember = value; }
        }


        public string modifyTime
        {
            get { return _modifyTime; }
            set { _modifyTime = value; }
        }


        public string checkoutmemberid { get; set; }


        public bool notifications
        {
            get { return _notifications; }
            set { _notifications = value; }
        }


        public string type
        {
            get { return _type; }
            set { _type = value; }
        }


        public string size
        {
            get { return _fileSize; }
            set { _fileSize = value; }
        }


        public bool workingcopy { get; set; }


        /// <summary>
        /// The empty setters on this and the following computed members let a serializer or caller
        /// assign them without effect; the value always comes from the backing fields.
        /// </summary>
        public string FileName
        {
            get { return entryName; }
            set { }
        }


        public DateTime Modified
        {
            // DateTime.Parse uses the current culture and throws when modifyTime is null or not a
            // recognizable date, so reading Modified on an entry without that key fails.
            get { return DateTime.Parse(_modifyTime); }
            set { }
        }


        public DateTime Created
        {
            // Same parsing rule as Modified, applied to createTime; a missing value throws.
            get { return DateTime.Parse(_createTime); }
            set { }
        }


        public long Size
        {
            get 
            {
                long size = 0;
                // A missing or non-numeric size such as null or "12 KB" leaves size at 0 instead
                // of throwing; "2048" gives 2048.
                Utilities.Utilities.TryParse(_fileSize, out size);
                return size;
            }
            set { }
        }


        public bool IsFolder
        {
            get { return _isFolder; }
            set { }
        }


        public bool Locked
        {
            // Locked only when the entry is not a working copy and checkoutmemberid is non-empty.
            // For example, workingcopy false with checkoutmemberid "u1" gives true, while the same
            // entry with workingcopy true gives false.
            get { return !workingcopy && checkoutmemberid != null && checkoutmemberid != string.Empty; }
        }


        public bool IsLockable
        {
            // Only files that are not working copies can be locked; folders never can.
            get { return !workingcopy && !isFolder; }
        }


        public string RootName
        {
            get { return fileSpaceName; }
            set { fileSpaceName = value; }
        }


        public string ImageDescription
        {
            get
            {
                // Returns lowercase "file" but capitalized "Folder", so callers comparing these
                // strings must match the exact case.
                if (!_isFolder)
                    return "file";
                else
                    return "Folder";
            }
        }


        public string TypeString
        {
            get
            {
                // For files the type is the extension including its dot: "plan.pdf" gives ".pdf",
                // and a name without a dot gives an empty string.
                if (_isFolder)
                    return "Folder";
                else
                    return System.IO.Path.GetExtension(FileName);
            }
        }


        public string Description
        {
            get { return string.Empty; }
        }


        public string ModifiedBy
        {
            get { return _modifyMemberdisplayname; }
        }

        public string FileSpaceId
        {
            get { return fileSpaceId; }
            set { fileSpaceId = value; }
        }
    }


    public class FileEntries
    {
        private FileEntry[] _entries = new FileEntry[] { };


        private string _fileSpaceShortName;


        public FileEntry[] entries
        {
            get { return _entries; }
            set { _entries = value; }
        }


        public string fileSpaceShortName
        {
            get { return _fileSpaceShortName; }
            set { _fileSpaceShortName = value; }
        }


        private string fileSpaceTitle;

        public string FileSpaceTitle
        {
            get { return fileSpaceTitle; }
            set { fileSpaceTitle = value; }
        }

        private string orgShortname;

        public string OrgShortname
        {
            get { return orgShortname; }
            set { orgShortname = value; }
        }

        private string orgTitle;

        public string OrgTitle
        {
            get { return orgTitle; }
            set { orgTitle = value; }
        }
    }


    public class Login
    {
        private bool _success = true;
        public bool success { get { return _success; } set { _success = value; } }


        private string _ticket;
        public string ticket { get { return _ticket; } set { _ticket = value; } }


        private string _errorid;
        public string errorid
        {
            get { return _errorid; }
            set
            {
                _errorid = value;
                // Any assignment to errorid, even null, marks the login as failed. Because success
                // defaults to true, a response without errorid counts as success unless success
                // itself says otherwise, and a later assignment to success overrides this false.
                _success = false;
            }
        }


        private string _orgname;
        public string orgname { get { return _orgname; } set { _orgname = value; } }


        private string _reason;
        public string reason { get { return _reason; } set { _reason = value; } }


        private string _message;
        public string message { get { return _message; } set { _message = value; } }


        private string _username;
        public string username { get { return _username; } set { _username = value; } }


        public string creatorIpAddress { get; set; }
        public string protocol { get; set; }
        public string changepasswordonnextlogin { get; set; }
        public string lastLoginTime { get; set; }
        public string accountid { get; set; }
        public string homeSite { get; set; }
    }


    public class FileSpaces
    {
        private FileSpace[] _filespaces;
        public FileSpace[] filespaces
        {
            get { return _filespaces; }
            set { _filespaces = value; }
        }
    }


    public class FileSpace
    {
        /// <summary>
        /// Lets a file space display as its title wherever it is turned into text; a null title
        /// gives null.
        /// </summary>
        public override string ToString()
        {
            return title;
        }


        private string _orgId;

        public string orgId { get { return _orgId; } set { _orgId = value; } }

        private string _description;

        public string description { get { return _description; } set { _description = value; } }

        private string _fileSpaceId;

        public string fileSpaceId { get { return _fileSpaceId; } set { _fileSpaceId = value; } }

        private string _orgDisplayName;

        public string orgDisplayName { get { return _orgDisplayName; } set { _orgDisplayName = value; } }

        private string _orgShortname;

        public string orgShortname { get { return _orgShortname; } set { _orgShortname = value; } }

        private string _shortname;

        public string shortname { get { return _shortname; } set { _shortname = value; } }

        private string _title;

        public string title { get { return _title; } set { _title = value; } }


        public string modifyTime
        {
            // This and the members below return fixed values so a file space looks like a root
            // folder: path "/", size 0, no modification time, and never locked or lockable.
            get { return string.Empty; }
            set { }
        }


        public string FileName
        {
            get { return _shortname; }
            set { }
        }


        public string Path
        {
            get { return "/"; }
            set { }
        }


        public DateTime Modified
        {
            get { return DateTime.MinValue; }
            set { }
        }


        public long Size
        {
            get { return 0; }
            set { }
        }


        public bool IsFolder
        {
            get { return true; }
            set { }
        }


        public bool Locked
        {
            get { return false; }
        }


        public bool IsLockable
        {
            get { return false; }
        }


        public string RootName
        {
            get { return null; }
            set { }
        }


        public string ImageDescription
        {
            get { return "FileSpace"; }
        }


        public string TypeString
        {
            get { return "File space"; }
        }


        public string Description
        {
            get { return _description; }
        }


        public string ModifiedBy
        {
            get { return string.Empty; }
        }
    }


    /// <summary>
    /// Just carries the error information from the server.
    /// </summary>
    public class ErrorInfo
    {
        /// <summary>
        /// A server side-error ID
        /// </summary>
        private string _errorid;
        /// <summary>
        /// A server side-error ID
        /// </summary>
        [JsonProperty(PropertyName = "Errorid")]
        public string errorid
        {
            get { return _errorid; }
            set { _errorid = value; }
        }


        /// <summary>
        /// The human-readable information about the response status.
        /// </summary>
        private string _message;
        /// <summary>
        /// The human-readable information about the response status.
        /// </summary>
        [JsonProperty(PropertyName = "Message")]
        public string message
        {
            get { return _message; }
            set { _message = value; }
        }


        private string _tcErrorCode;
        public string ErrorCode
        {
            get { return _tcErrorCode; }
            set { _tcErrorCode = value; }
        }
    }


    public class MemberData
    {
        public string firstName { get; set; }


        public string lastName { get; set; }


        public string shortname { get; set; }


        public string timeZone { get; set; }


        public string gmtoffset { get; set; }


        /// <summary>
        /// We subtract the local offset from UTC from the server's offset which yields a time span.<br />
        /// The value returned is used to sync the last modified date times up on the account.
        /// </summary>
        public TimeSpan LocalDifference
        {
            get
            {
                // The machine's own offset from UTC, for example 2 hours at UTC+2.
                TimeSpan localUtcDiff = DateTime.Now - DateTime.Now.ToUniversalTime();
                
                int secondsFromUtc = 0;
                // gmtoffset is read as whole seconds; a missing or non-numeric value counts as 0.
                Utilities.Utilities.TryParse(gmtoffset, out secondsFromUtc);

                TimeSpan serverLocalDiff = new TimeSpan(0, 0, secondsFromUtc);
                // Worked example: server offset "3600" gives 1 hour and the local offset is 2
                // hours, so the result is minus 1 hour. Server and machine in the same zone give
                // zero.
                TimeSpan diff = serverLocalDiff - localUtcDiff;

                return diff;
            }
        }
    }


    public class MemberInfo
    {
        public MemberData data { get; set; }


        public string success { get; set; }
    }


    public class OrganizationData
    {
        public string orgId { get; set; }


        public string orgtype { get; set; }


        public string shortname { get; set; }


        public string title { get; set; }


        public string orgStatus { get; set; }
    }


    public class OrganizationsInfo
    {
        public OrganizationData[] organizations { get; set; }


        public string success { get; set; }
    }


    public class Devices
    {
        private Device[] _devices;
        public Device[] devices
        {
            get { return _devices; }
            set { _devices = value; }
        }


        public int devicelicensecount { get; set; }


        public int devicelicenseused { get; set; }
    }
}
