/*
 * Defines the JSON data shapes exchanged with the Cloud platform, read and written through
 * Newtonsoft.Json. ObjectIdentity supplies the "id" key. Entity adds audit fields, and Tag,
 * Project, Principal, Company and FolderItem build on it; Person extends Principal and License
 * extends ObjectIdentity. Properties marked [JsonIgnore] never travel over JSON in either
 * direction, so they keep their defaults unless calling code fills them. Bare [JsonProperty] and
 * unattributed properties, such as FolderItem.RelativePath and JsonWebToken.jwt, use the C# name
 * as the key. Objects nest by reference: a Project carries a Person and a License, and a Person
 * carries Company and Color values.
 */
using System;
using Newtonsoft.Json;



namespace GARTEBEX.DataExchange.Models
{
    /// <summary>
    /// Just holds the identification number for a requested object.
    /// </summary>
    public class ObjectIdentity
    {
        /// <summary>
        /// The object id, unique on the server
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string Identifier { get; set; }
    }


    /// <summary>
    /// Base class representing an entity used to store Cloud platform data.
    /// </summary>
    public class Entity : ObjectIdentity
    {
        /// <summary>
        /// The user record that created it
        /// </summary>
        [JsonIgnore]
        public Person CreatedBy { get; set; }


        /// <summary>
        /// Entity creation date
        /// </summary>
        [JsonIgnore]
        public string CreatedOn { get; set; }


        /// <summary>
        /// The last user record that modified it
        /// </summary>
        [JsonIgnore]
        public Person ModifiedBy { get; set; }


        /// <summary>
        /// At what date was it last modified
        /// </summary>
        [JsonProperty(PropertyName = "modifiedOn")]
        public string ModifiedOn { get; set; }
    }


    /// <summary>
    /// A tag that is stored alongside the project.
    /// </summary>
    public class Tag : Entity
    {
        /// <summary>
        /// The tag's name
        /// </summary>
        [JsonProperty(PropertyName = "label")]
        public string Label { get; set; }


        /// <summary>
        /// Tag description
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }


        /// <summary>
        /// The id of the project holding the tag
        /// </summary>
        [JsonProperty(PropertyName = "projectId")]
        public string ProjectId { get; set; }
    }


    /// <summary>
    /// Representation of a remote project in the Cloud platform.<br />
    /// This class is used to access meta-data about projects and also create projects.
    /// </summary>
    public class Project : Entity
    {
        /// <summary>
        /// The last time this project has been updated
        /// </summary>
        [JsonProperty(PropertyName = "updatedOn")]
        public string UpdatedOn { get; set; }


        /// <summary>
        /// The last user that modified it
        /// </summary>
        [JsonProperty(PropertyName = "updatedBy")]
        public Person UpdatedBy { get; set; }


        /// <summary>
        /// How many bytes is this project holding
        /// </summary>
        [JsonProperty(PropertyName = "size")]
        public long Size { get; set; }


        /// <summary>
        /// The root folder identifier number of this project
        /// </summary>
        [JsonProperty(PropertyName = "rootId")]
        public string RootFolderIdentifier { get; set; }


        /// <summary>
        /// How many versions does this project contain
        /// </summary>
        [JsonProperty(PropertyName = "versionsCount")]
        public int VersionsCount { get; set; }


        /// <summary>
        /// How many users have access to this project
        /// </summary>
        [JsonProperty(PropertyName = "usersCount")]
        public int UsersCount { get; set; }


        /// <summary>
        /// How many sub folders does this project contain
        /// </summary>
        [JsonProperty(PropertyName = "foldersCount")]
        public int FoldersCount { get; set; }


        /// <summary>
        /// How many files does this project contain
        /// </summary>
        [JsonProperty(PropertyName = "filesCount")]
        public int FilesCount { get; set; }


        /// <summary>
        /// When does this project end
        /// </summary>
        [JsonProperty(PropertyName = "endDate")]
        public string EndDate { get; set; }


        /// <summary>
        /// When does this project begin
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public string StartDate { get; set; }


        /// <summary>
        /// Do we have a description about this project
        /// </summary>
        [JsonProperty]
        public string Description { get; set; }


        /// <summary>
        /// The project name
        /// </summary>
        [JsonProperty]
        public string Name { get; set; }


        /// <summary>
        /// Where is this project located
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public string Location { get; set; }


        /// <summary>
        /// When was the project last visited
        /// </summary>
        [JsonProperty]
        public string LastVisited { get; set; }


        /// <summary>
        /// The project's thumbnail URL
        /// </summary>
        [JsonProperty(PropertyName = "thumbnail")]
        public string ThumbnailUrl { get; set; }


        /// <summary>
        /// The user's access level to this project
        /// </summary>
        [JsonIgnore]
        public string AccessLevel { get; set; }


        /// <summary>
        /// The license that allowed the current project to be created and used.
        /// </summary>
        [JsonProperty]
        public License License { get; set; }
    }


    /// <summary>
    /// Holds a region info.
    /// </summary>
    public class Region
    {
        /// <summary>
        /// Is this region the master region
        /// </summary>
        [JsonProperty(PropertyName = "isMaster")]
        public bool IsMaster { get; set; }


        /// <summary>
        /// The server's URL
        /// </summary>
        [JsonProperty(PropertyName = "origin")]
        public string Origin { get; set; }


        /// <summary>
        /// The server location/city/name
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public string Location { get; set; }
    }


    /// <summary>
    /// ARGB structure with 4 bytes composition.
    /// </summary>
    public class Color
    {
        /// <summary>
        /// Red...
        /// </summary>
        [JsonProperty(PropertyName = "r")]
        public byte R { get; set; }


        /// <summary>
        /// Green...
        /// </summary>
        [JsonProperty(PropertyName = "g")]
        public byte G { get; set; }


        /// <summary>
        /// Blue...
        /// </summary>
        [JsonProperty(PropertyName = "b")]
        public byte B { get; set; }


        /// <summary>
        /// Alpha channel
        /// </summary>
        [JsonProperty(PropertyName = "a")]
        public byte A { get; set; }
    }


    /// <summary>
    /// Base principal class or object holding person or company metadata
    /// </summary>
    public class Principal : Entity
    {
        /// <summary>
        /// The type of this Principal
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
    }


    /// <summary>
    /// Represents a company object of the Cloud platform
    /// </summary>
    public class Company : Entity
    {
        /// <summary>
        /// Name of the company
        /// </summary>
        [JsonProperty]
        public string Name { get; set; }


        /// <summary>
        /// URL to the company site
        /// </summary>
        [JsonProperty]
        public string Website { get; set; }


        /// <summary>
        /// URL to the logo of the company
        /// </summary>
        [JsonProperty]
        public string Thumbnail { get; set; }


        /// <summary>
        /// Email domains of the company
        /// </summary>
        [JsonProperty]
        public string[] Domains { get; set; }


        /// <summary>
        /// The role
        /// </summary>
        [JsonProperty]
        public string Role { get; set; }
    }


    /// <summary>
    /// Represents a user of the Cloud platform
    /// </summary>
    public class Person : Principal
    {
        /// <summary>
        /// Current profile(s) for the user
        /// </summary>
        [Obsolete("Since user can belong to several companies, please use Companies property instead.")]
        [JsonProperty]
        public Company Company { get; set; }


        /// <summary>
        /// Link to the user profile picture
        /// </summary>
        [JsonProperty]
        public string Thumbnail { get; set; }


        /// <summary>
        /// Background color preferences for 3D content rendering
        /// </summary>
        [JsonProperty]
        public Color ViewerBackgroundColor { get; set; }


        /// <summary>
        /// Language preference for the UI
        /// </summary>
        [JsonProperty]
        public string Language { get; set; }


        /// <summary>
        /// Default pod
        /// </summary>
        [JsonProperty]
        public string DefaultPodLocation { get; set; }


        /// <summary>
        /// Phone
        /// </summary>
        [JsonProperty]
        public string Phone { get; set; }


        /// <summary>
        /// Companies of the user
        /// </summary>
        [JsonProperty]
        public Company[] Companies { get; set; }


        /// <summary>
        /// Skype Id
        /// </summary>
        [JsonProperty]
        public string SkypeId { get; set; }


        /// <summary>
        /// The role
        /// </summary>
        [JsonProperty]
        public string Role { get; set; }


        /// <summary>
        /// When was the user last active
        /// </summary>
        [JsonIgnore]
        public string LastAccessedOn { get; set; }


        /// <summary>
        /// Title
        /// </summary>
        [JsonProperty]
        public string Title { get; set; }


        /// <summary>
        /// Email of the user
        /// </summary>
        [JsonProperty]
        public string Email { get; set; }


        /// <summary>
        /// The user's last name
        /// </summary>
        [JsonProperty]
        public string LastName { get; set; }


        /// <summary>
        /// First name of the user
        /// </summary>
        [JsonProperty]
        public string FirstName { get; set; }


        /// <summary>
        /// Linkedin Id
        /// </summary>
        [JsonProperty]
        public string LinkedinId { get; set; }


        /// <summary>
        /// User status
        /// </summary>
        [JsonIgnore]
        public string Status { get; set; }
    }


    /// <summary>
    /// Represents a file or folder of the Cloud platform
    /// </summary>
    public class FolderItem : Entity
    {
        /// <summary>
        /// The file thumbnail URL if any
        /// </summary>
        [JsonIgnore]
        public string ThumbnailUrl { get; set; }


        /// <summary>
        /// How many triangles does the 3D models contains, it is set to zero if it is not a 3D model
        /// </summary>
        [JsonIgnore]
        public long TrianglesCount { get; set; }


        /// <summary>
        /// The file's size in bytes
        /// </summary>
        [JsonProperty(PropertyName = "size")]
        public long Size { get; set; }


        /// <summary>
        /// The file's parent version id
        /// </summary>
        [JsonProperty(PropertyName = "parentVersionId")]
        public string ParentVersionIdentifier { get; set; }


        /// <summary>
        /// The file's parent item id type (project, folder, file...)
        /// </summary>
        [JsonProperty(PropertyName = "parentType")]
        public string ParentType { get; set; }


        /// <summary>
        /// The file's parent id
        /// </summary>
        [JsonProperty(PropertyName = "parentId")]
        public string ParentIdentifier { get; set; }


        /// <summary>
        /// The file's hash
        /// </summary>
        [JsonIgnore]
        public string Hash { get; set; }


        /// <summary>
        /// Do we have children
        /// </summary>
        [JsonProperty(PropertyName = "hasChildren")]
        public bool HasChildren { get; set; }


        /// <summary>
        /// Indicates if this item is a folder
        /// </summary>
        [JsonIgnore]
        public bool IsFolder
        {
            // Computed from Type on every read and excluded from JSON, so it follows whatever Type
            // was deserialized or assigned and cannot be set directly.
            get
            {
                // Ordinal, case-sensitive match: Type "FOLDER" gives true, while "folder", "FILE"
                // or null give false.
                return Type == "FOLDER";
            }
        }


        /// <summary>
        /// Is the file in a checked out state
        /// </summary>
        [JsonIgnore]
        public string CheckedOut { get; set; }


        /// <summary>
        /// Who has checked out this file
        /// </summary>
        [JsonIgnore]
        public Person CheckedOutBy { get; set; }


        /// <summary>
        /// The file's status
        /// </summary>
        [JsonIgnore]
        public string Status { get; set; }


        /// <summary>
        /// The file's name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }


        /// <summary>
        /// The file's revision number
        /// </summary>
        [JsonIgnore]
        public long? Revision { get; set; }


        /// <summary>
        /// The file's version identifier
        /// </summary>
        [JsonIgnore]
        public string VersionIdentifier { get; set; }


        /// <summary>
        /// The project's identifier
        /// </summary>
        [JsonProperty(PropertyName = "projectId")]
        public string ProjectIdentifier { get; set; }


        /// <summary>
        /// The file's type (FILE, FOLDER, etc.)
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }


        /// <summary>
        /// The user's access level to this item
        /// </summary>
        [JsonIgnore]
        public string AccessLevel { get; set; }


        /// <summary>
        /// The path, up to but not including the file, the file is added to
        /// </summary>
        public string RelativePath { get; set; }
    }


    /// <summary>
    /// Represents the user's current subscription license.
    /// </summary>
    public class License : ObjectIdentity
    {
        /// <summary>
        /// The name of the user's organization
        /// </summary>
        [JsonProperty]
        public string OrganizationName { get; set; }


        /// <summary>
        /// A link where the user can upgrade to a higher subscription
        /// </summary>
        [JsonProperty]
        public string UpgradeLink { get; set; }


        /// <summary>
        /// How many projects the user can create
        /// </summary>
        [JsonProperty(PropertyName = "maxProjects")]
        public int ProjectsLimit { get; set; }
        

        /// <summary>
        /// How much storage space does the user has in total
        /// </summary>
        [JsonProperty(PropertyName = "maxStorage")]
        public long StorageLimit { get; set; }


        /// <summary>
        /// How many invitations the user can send
        /// </summary>
        [JsonProperty(PropertyName = "maxInvites")]
        public int InvitesLimit { get; set; }
        

        /// <summary>
        /// How many projects has the user created
        /// </summary>
        [JsonProperty(PropertyName = "usedProjects")]
        public int ProjectsUsed { get; set; }


        /// <summary>
        /// How much storage space the user has used
        /// </summary>
        [JsonProperty(PropertyName = "usedStorage")]
        public long StorageUsed { get; set; }
    }


    /// <summary>
    /// Represents a valid authentication token to be used by devices.
    /// </summary>
    public class JsonWebToken
    {
        /// <summary>
        /// The current session JWT.
        /// </summary>
        public string jwt { get; set; }
    }


    /// <summary>
    /// Represents a valid connect token required to use within device.
    /// </summary>
    public class ConnectToken
    {
        /// <summary>
        /// A token that must be accompanied by an app's API key.
        /// </summary>
        [JsonProperty(PropertyName = "token")]
        public string Token { get; set; }
    }
}
