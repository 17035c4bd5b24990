/*
 * Holds the settings of one project as bindable properties that raise PropertyChanged whenever a
 * value actually changes. These settings cover site addresses, FTP or file-system transfer, a
 * MySQL database, account passwords, a backup folder, web-server options and SMTP mail. Several
 * setters also raise the names of computed flags (FTPComplete, DatabaseComplete, UsersComplete,
 * ServerComplete, BackupComplete, DisplayCaption, PreviewPath) so that bound views re-read them. A
 * project gets its defaults from the parameterless constructor, can then be filled by LoadFromXML,
 * and is written back by SaveToXML using the same element names. CloneTo, Clone and IsEqual copy
 * and compare one shared set of properties, so a copy can be checked against its source.
 */
using System.Xml.Linq;
using ZalvaRo.UI;
using System.IO;
using System.Windows;
using System.ComponentModel;

namespace ZalvaRo.UI.Project
{
  public class NGProject : INotifyPropertyChanged
  {
    /// <summary>
    /// Element names shared by SaveToXML and LoadFromXML. Renaming one changes the stored format,
    /// and projects saved earlier would then have no element under the new name.
    /// </summary>
    private const string NodeCaption = "caption";
    private const string NodeSummary = "summary";
    private const string NodeURL = "url";
    private const string NodeSSLUrl = "sslurl";
    private const string NodePreview = "preview";
    private const string NodeId = "id";
    private const string NodeVanityURLs = "vanityurls";
    private const string NodeAcceptPHPExtension = "acceptphpextension";
    private const string NodeUseContent = "usecontent";
    private const string NodeFTPPort = "ftpport";
    private const string NodeFTPLogin = "ftplogin";
    private const string NodeFTPPassword = "ftppassword";
    private const string NodeFTPBaseUrl = "ftpbaseurl";
    private const string NodeFTPConnectionType = "ftpconnectiontype";
    private const string NodeFTPCHMOD = "ftpchmod";
    private const string NodeFTPHostname = "ftphostname";
    private const string NodeFTPPassive = "ftppassive";
    private const string NodeDatabasePort = "databaseport";
    private const string NodeDatabasePassword = "databasepassword";
    private const string NodeDatabaseSchema = "databaseschema";
    private const string NodeDatabaseTablePrefix = "databasetableprefix";
    private const string NodeDatabaseEngine = "databaseengine";
    private const string NodeDatabaseSqlBigSelects = "databasesqlbigselects";
    private const string NodeDatabaseCharset = "databasecharset";
    private const string NodeAdminPassword = "adminpassword";
    private const string NodeSystemPassword = "systempassword";
    private const string NodeUserPassword = "userpassword";
    private const string NodeDatabaseHost = "databasehost";
    private const string NodeDatabaseUser = "databaseuser";
    private const string NodeBackupFolder = "backupfolder";
    private const string NodeProjectTemplate = "projecttemplate";
    private const string NodeAskForSystem = "askforsystem";
    private const string NodeRedirectSSL = "redirectssl";
    private const string NodeForceURL = "forceurl";
    private const string NodeHtAccess = "htaccess";
    private const string NodeHSTS = "hsts";
    private const string NodeSameSite = "samesite";
    private const string NodeForwardMissingTrailingSlash = "forwardmissingtrailingslash";
    private const string NodePackageIdsToSkip = "packageidstoskip";
    private const string NodeMailUseSMTP = "mailusesmtp";
    private const string NodeMailSMTPHost = "mailsmtphost";
    private const string NodeMailSMTPPort = "mailsmtpport";
    private const string NodeMailSMTPAuth = "mailsmtpauth";
    private const string NodeMailSMTPUserName = "mailsmtpusername";
    private const string NodeMailSMTPPassword = "mailsmtppassword";
    private const string NodeMailSMTPSecure = "mailsmtpsecure";
    private const string NodeTags = "tags";

    /// <summary>
    /// Table prefix a new project starts with. LoadFromXML passes the same value along with the
    /// prefix element.
    /// </summary>
    private const string DefaultPrefix = "sqp_";
    /// <summary>
    /// LoadFromXML passes utf8 along with the charset element, while the constructor starts a new
    /// project on utf8mb4.
    /// </summary>
    private const string DefaultCharsetUtf8 = "utf8";
    private const string DefaultCharsetUtf8mb4 = "utf8mb4";

    /// <summary>
    /// Standard service ports for FTP, SFTP, MySQL and SMTP. The constructor uses the FTP, MySQL
    /// and SMTP ones.
    /// </summary>
    public const int DefaultFTPPort = 21;
    public const int DefaultSFTPPort = 22;
    public const int DefaultMySQLPort = 3306;
    public const int DefaultSMTPPort = 25;

    /// <summary>
    /// Table engine choice, written as text by NG.EnumToString. A new project starts on MyISAM.
    /// </summary>
    public enum DatabaseEngines
    {
      MyISAM,
      InnoDB
    }

    /// <summary>
    /// How files reach the server. FileSystem is the one mode that FTPComplete treats differently:
    /// it needs only FTPBaseUrl instead of host, port, login and password.
    /// </summary>
    public enum ConnectionModes
    {
      Standard,
      SSLImplicit,
      SSLExplicit,
      SSHFTP,
      FileSystem
    }

    /// <summary>
    /// Written and read through SameSiteModeToString and StringToSameSiteMode rather than NG's enum
    /// helpers, with None stored as an empty string.
    /// </summary>
    public enum SameSiteModes
    {
      None,
      Lax,
      Strict
    }

    /// <summary>
    /// Transport security for SMTP mail. A new project and LoadFromXML both start from None.
    /// </summary>
    public enum SmtpSecureModes
    {
      None,
      SSL,
      TLS
    }

    /// <summary>
    /// Backing fields for the properties below. Every setter compares its new value against its
    /// field before raising PropertyChanged. The constructor writes caption through id directly,
    /// without going through the setters.
    /// </summary>
    private string caption;
    private string summary;
    private string url;
    private string sslUrl;

    private string id;
    private string preview;
    private bool vanityUrls;
    private bool acceptPHPExtension;
    private bool useContent;

    private string ftpHostName;
    private int ftpPort;
    private string ftpLogin;
    private string ftpPassword;
    private string ftpBaseUrl;
    private ConnectionModes ftpConnectionType;
    private SameSiteModes sameSite;
    private bool ftpChmod;
    private bool ftpPassive;

    private string databaseHost;
    private int databasePort;
    private string databaseUser;
    private string databasePassword;
    private string databaseSchema;
    private string databaseTablePrefix;

    private DatabaseEngines databaseEngine;
    private bool databaseSqlBigSelects;
    private string databaseCharset;

    private string adminPassword;
    private string systemPassword;
    private string userPassword;

    private string backupFolder;
    private string projectTemplate;
    /// <summary>
    /// Not written by SaveToXML and not read by LoadFromXML, but copied by CloneTo and compared by
    /// IsEqual.
    /// </summary>
    private string lastOperationResult;
    private bool askForSystem;
    private bool redirectSSL;
    private bool forceURL;
    private string htAccess;
    private string packageIdsToSkip;
    /// <summary>
    /// HSTS setting kept as a plain int; both the constructor and LoadFromXML start from 0.
    /// </summary>
    private int hsts;
    private bool forwardMissingTrailingSlash;
    private string tags;
    private bool mailUseSMTP;
    private string mailSMTPHost;
    private int mailSMTPPort;
    private bool mailSMTPAuth;
    private string mailSMTPUserName;
    private string mailSMTPPassword;
    private SmtpSecureModes mailSMTPSecure;
    /// <summary>
    /// Raised by OnPropertyChanged with a property name, including the names of computed properties
    /// that have no setter.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Plain auto-property: changing it raises no PropertyChanged, and it is neither saved nor
    /// loaded. CloneTo still copies it and IsEqual compares it. The constructor sets it to true.
    /// </summary>
    public bool DifferentialBackup { get; set; }

    public string LastOperationResult
    {
      get
      {
        return lastOperationResult;
      }

      set
      {
        // The event is raised only on an actual change, so assigning the same value again is
        // silent; reloading or re-cloning identical data therefore notifies no one. Every setter
        // in this class follows this pattern, using ordinal comparison for strings.
        if( lastOperationResult != value )
        {
          lastOperationResult = value;
          OnPropertyChanged("LastOperationResult");
        }
      }
    }

    public bool VanityUrls
    {
      get
      {
        return vanityUrls;
      }

      set
      {
        if( vanityUrls != value )
        {
          vanityUrls = value;
          OnPropertyChanged("VanityUrls");
        }
      }
    }

    public bool AcceptPHPExtension
    {
      get
      {
        return acceptPHPExtension;
      }

      set
      {
        if( acceptPHPExtension != value )
        {
          acceptPHPExtension = value;
          OnPropertyChanged("AcceptPHPExtension");
        }
      }
    }

    public bool RedirectSSL
    {
      get
      {
        return redirectSSL;
      }

      set
      {
        if( redirectSSL != value )
        {
          redirectSSL = value;
          OnPropertyChanged("RedirectSSL");
        }
      }
    }

    public bool ForceURL
    {
      get
      {
        return forceURL;
      }

      set
      {
        if( forceURL != value )
        {
          forceURL = value;
          OnPropertyChanged("ForceURL");
        }
      }
    }

    public string HtAccess
    {
      get
      {
        return htAccess;
      }

      set
      {
        if( htAccess != value )
        {
          htAccess = value;
          OnPropertyChanged("HtAccess");
        }
      }
    }

    public string Tags
    {
      get
      {
        return tags;
      }

      set
      {
        if( tags != value )
        {
          tags = value;
          OnPropertyChanged("Tags");
        }
      }
    }

    public string PackageIdsToSkip
    {
      get
      {
        return packageIdsToSkip;
      }

      set
      {
        if( packageIdsToSkip != value )
        {
          packageIdsToSkip = value;
          OnPropertyChanged("PackageIdsToSkip");
        }
      }
    }

    public int HSTS
    {
      get
      {
        return hsts;
      }

      set
      {
        if( hsts != value )
        {
          hsts = value;
          OnPropertyChanged("HSTS");
        }
      }
    }

    public bool ForwardMissingTrailingSlash
    {
      get
      {
        return forwardMissingTrailingSlash;
      }

      set
      {
        if( forwardMissingTrailingSlash != value )
        {
          forwardMissingTrailingSlash = value;
          OnPropertyChanged("ForwardMissingTrailingSlash");
        }
      }
    }

    public bool MailUseSMTP
    {
      get
      {
        return mailUseSMTP;
      }

      set
      {
        if( mailUseSMTP != value )
        {
          mailUseSMTP = value;
          OnPropertyChanged("MailUseSMTP");
        }
      }
    }

    public string MailSMTPHost
    {
      get
      {
        return mailSMTPHost;
      }

      set
      {
        if( mailSMTPHost != value )
        {
          mailSMTPHost = value;
          OnPropertyChanged("MailSMTPHost");
        }
      }
    }

    public int MailSMTPPort
    {
      get
      {
        return mailSMTPPort;
      }

      set
      {
        if( mailSMTPPort != value )
        {
          mailSMTPPort = value;
          OnPropertyChanged("MailSMTPPort");
        }
      }
    }

    public bool MailSMTPAuth
    {
      get
      {
        return mailSMTPAuth;
      }

      set
      {
        if( mailSMTPAuth != value )
        {
          mailSMTPAuth = value;
          OnPropertyChanged("MailSMTPAuth");
        }
      }
    }

    public string MailSMTPUserName
    {
      get
      {
        return mailSMTPUserName;
      }

      set
      {
        if( mailSMTPUserName != value )
        {
          mailSMTPUserName = value;
          OnPropertyChanged("MailSMTPUserName");
        }
      }
    }

    public string MailSMTPPassword
    {
      get
      {
        return mailSMTPPassword;
      }

      set
      {
        if( mailSMTPPassword != value )
        {
          mailSMTPPassword = value;
          OnPropertyChanged("MailSMTPPassword");
        }
      }
    }

    public SmtpSecureModes MailSMTPSecure
    {
      get
      {
        return mailSMTPSecure;
      }

      set
      {
        if( mailSMTPSecure != value )
        {
          mailSMTPSecure = value;
          OnPropertyChanged("MailSMTPSecure");
        }
      }
    }

    public bool UseContent
    {
      get
      {
        return useContent;
      }

      set
      {
        if( useContent != value )
        {
          useContent = value;
          OnPropertyChanged("UseContent");
        }
      }
    }

    public string FTPHostName
    {
      get
      {
        return ftpHostName;
      }

      set
      {
        if( ftpHostName != value )
        {
          ftpHostName = value;
          // FTPComplete and ServerComplete both read this field, so the setter raises them as well
          // as its own name. The FTPPort, FTPLogin and FTPPassword setters do the same.
          OnPropertyChanged("FTPHostName");
          OnPropertyChanged("FTPComplete");
          OnPropertyChanged("ServerComplete");
        }
      }
    }

    public int FTPPort
    {
      get
      {
        return ftpPort;
      }

      set
      {
        if( ftpPort != value )
        {
          ftpPort = value;
          OnPropertyChanged("FTPPort");
          OnPropertyChanged("FTPComplete");
          OnPropertyChanged("ServerComplete");
        }
      }
    }

    public string FTPLogin
    {
      get
      {
        return ftpLogin;
      }

      set
      {
        if( ftpLogin != value )
        {
          ftpLogin = value;
          OnPropertyChanged("FTPLogin");
          OnPropertyChanged("FTPComplete");
          OnPropertyChanged("ServerComplete");
        }
      }
    }

    public string FTPPassword
    {
      get
      {
        return ftpPassword;
      }

      set
      {
        if( ftpPassword != value )
        {
          ftpPassword = value;
          OnPropertyChanged("FTPPassword");
          OnPropertyChanged("FTPComplete");
          OnPropertyChanged("ServerComplete");
        }
      }
    }

    public bool AskForSystem
    {
      get
      {
        return askForSystem;
      }

      set
      {
        if( askForSystem != value )
        {
          askForSystem = value;
          OnPropertyChanged("AskForSystem");
        }
      }
    }

    /// <summary>
    /// FTPComplete reads this only when FTPConnectionType is FileSystem.
    /// </summary>
    public string FTPBaseUrl
    {
      get
      {
        return ftpBaseUrl;
      }

      set
      {
        if( ftpBaseUrl != value )
        {
          ftpBaseUrl = value;
          OnPropertyChanged("FTPBaseUrl");
        }
      }
    }

    /// <summary>
    /// Selects which fields FTPComplete checks; see ConnectionModes.
    /// </summary>
    public ConnectionModes FTPConnectionType
    {
      get
      {
        return ftpConnectionType;
      }

      set
      {
        if( ftpConnectionType != value )
        {
          ftpConnectionType = value;
          OnPropertyChanged("FTPConnectionType");
        }
      }
    }

    public SameSiteModes SameSite
    {
      get
      {
        return sameSite;
      }

      set
      {
        if( sameSite != value )
        {
          sameSite = value;
          OnPropertyChanged("SameSite");
        }
      }
    }

    public bool FTPChmod
    {
      get
      {
        return ftpChmod;
      }

      set
      {
        if( ftpChmod != value )
        {
          ftpChmod = value;
          OnPropertyChanged("FTPChmod");
        }
      }
    }

    public bool FTPPassive
    {
      get
      {
        return ftpPassive;
      }

      set
      {
        if( ftpPassive != value )
        {
          ftpPassive = value;
          OnPropertyChanged("FTPPassive");
        }
      }
    }

    public string DatabaseHost
    {
      get
      {
        return databaseHost;
      }

      set
      {
        if( databaseHost != value )
        {
          databaseHost = value;
          OnPropertyChanged("DatabaseHost");
          // DatabaseHost, DatabasePort, DatabaseUser and DatabaseSchema each raise
          // DatabaseComplete and ServerComplete, since DatabaseComplete reads all four of them.
          OnPropertyChanged("DatabaseComplete");
          OnPropertyChanged("ServerComplete");
        }
      }
    }

    public int DatabasePort
    {
      get
      {
        return databasePort;
      }

      set
      {
        if( databasePort != value )
        {
          databasePort = value;
          OnPropertyChanged("DatabasePort");
          OnPropertyChanged("ServerComplete");
          OnPropertyChanged("DatabaseComplete");
        }
      }
    }

    public string DatabaseUser
    {
      get
      {
        return databaseUser;
      }

      set
      {
        if( databaseUser != value )
        {
          databaseUser = value;
          OnPropertyChanged("DatabaseUser");
          OnPropertyChanged("ServerComplete");
          OnPropertyChanged("DatabaseComplete");
        }
      }
    }

    /// <summary>
    /// Not part of DatabaseComplete, so an empty database password still counts as complete.
    /// </summary>
    public string DatabasePassword
    {
      get
      {
        return databasePassword;
      }

      set
      {
        if( databasePassword != value )
        {
          databasePassword = value;
          OnPropertyChanged("DatabasePassword");
        }
      }
    }

    public string DatabaseSchema
    {
      get
      {
        return databaseSchema;
      }

      set
      {
        if( databaseSchema != value )
        {
          databaseSchema = value;
          OnPropertyChanged("DatabaseSchema");
          OnPropertyChanged("ServerComplete");
          OnPropertyChanged("DatabaseComplete");
        }
      }
    }

    /// <summary>
    /// Starts as the default prefix for a new project and is not checked by DatabaseComplete.
    /// </summary>
    public string DatabaseTablePrefix
    {
      get
      {
        return databaseTablePrefix;
      }

      set
      {
        if( databaseTablePrefix != value )
        {
          databaseTablePrefix = value;
          OnPropertyChanged("DatabaseTablePrefix");
        }
      }
    }

    public DatabaseEngines DatabaseEngine
    {
      get
      {
        return databaseEngine;
      }

      set
      {
        if( databaseEngine != value )
        {
          databaseEngine = value;
          OnPropertyChanged("DatabaseEngine");
        }
      }
    }

    public bool DatabaseSqlBigSelects
    {
      get
      {
        return databaseSqlBigSelects;
      }

      set
      {
        if( databaseSqlBigSelects != value )
        {
          databaseSqlBigSelects = value;
          OnPropertyChanged("DatabaseSqlBigSelects");
        }
      }
    }

    public string DatabaseCharset
    {
      get
      {
        return databaseCharset;
      }

      set
      {
        if( databaseCharset != value )
        {
          databaseCharset = value;
          OnPropertyChanged("DatabaseCharset");
        }
      }
    }

    public string AdminPassword
    {
      get
      {
        return adminPassword;
      }

      set
      {
        if( adminPassword != value )
        {
          adminPassword = value;
          OnPropertyChanged("AdminPassword");
          // The admin and system passwords feed UsersComplete, and through it ServerComplete, so
          // both setters raise those names. UserPassword is not checked by either.
          OnPropertyChanged("ServerComplete");
          OnPropertyChanged("UsersComplete");
        }
      }
    }

    public string SystemPassword
    {
      get
      {
        return systemPassword;
      }

      set
      {
        if( systemPassword != value )
        {
          systemPassword = value;
          OnPropertyChanged("SystemPassword");
          OnPropertyChanged("ServerComplete");
          OnPropertyChanged("UsersComplete");
        }
      }
    }

    public string UserPassword
    {
      get
      {
        return userPassword;
      }

      set
      {
        if( userPassword != value )
        {
          userPassword = value;
          OnPropertyChanged("UserPassword");
        }
      }
    }

    public string BackupFolder
    {
      get
      {
        return backupFolder;
      }

      set
      {
        if( backupFolder != value )
        {
          backupFolder = value;
          OnPropertyChanged("BackupFolder");
          // BackupComplete also depends on the folder existing on disk. Creating or deleting that
          // folder later raises nothing; only a new assignment here does.
          OnPropertyChanged("BackupComplete");
        }
      }
    }

    public string ProjectTemplate
    {
      get
      {
        return projectTemplate;
      }

      set
      {
        if( projectTemplate != value )
        {
          projectTemplate = value;
          OnPropertyChanged("ProjectTemplate");
        }
      }
    }

    /// <summary>
    /// Checks only the fields the chosen mode uses. With FileSystem and FTPBaseUrl set to C:\site,
    /// the result is true even if host and login are empty. With Standard, host h, port 21, login u
    /// and an empty password, the result is false. Values are compared with "" exactly, so a
    /// whitespace-only value passes.
    /// </summary>
    public bool FTPComplete
    {
      get
      {
        if( ftpConnectionType == ConnectionModes.FileSystem )
        {
          if( ftpBaseUrl == "" )
            return false;
        }
        else
        {
          if( ftpHostName == "" )
            return false;

          if( ftpPort == 0 )
            return false;

          if( ftpLogin == "" )
            return false;

          if( ftpPassword == "" )
            return false;
        }

        return true;
      }
    }

    /// <summary>
    /// Requires a host, a nonzero port, a user and a schema. Port 0 is the only rejected number, so
    /// negative or out-of-range ports pass.
    /// </summary>
    public bool DatabaseComplete
    {
      get
      {
        if( databaseHost == "" )
          return false;

        if( databasePort == 0 )
          return false;

        if( databaseUser == "" )
          return false;

        if( databaseSchema == "" )
          return false;

        return true;
      }
    }

    /// <summary>
    /// Only the admin and system passwords are required here.
    /// </summary>
    public bool UsersComplete
    {
      get
      {
        if( adminPassword == "" )
          return false;

        if( systemPassword == "" )
          return false;

        return true;
      }
    }

    /// <summary>
    /// Combines the three checks in order and stops at the first false. It has no field of its own,
    /// so each setter of a contributing value raises this name.
    /// </summary>
    public bool ServerComplete
    {
      get
      {
        if( !FTPComplete )
          return false;

        if( !DatabaseComplete )
          return false;

        if( !UsersComplete )
          return false;

        return true;
      }
    }

    /// <summary>
    /// Evaluated on every read. An empty folder fails at once; otherwise Directory.Exists queries
    /// the file system, which returns false for a path that is missing or cannot be accessed.
    /// </summary>
    public bool BackupComplete
    {
      get
      {
        return ( ( backupFolder != "" ) && ( Directory.Exists( backupFolder ) ) );
      }
    }

    public string Url
    {
      get
      {
        return url;
      }

      set
      {
        if( url != value )
        {
          url = value;
          // DisplayCaption falls back on the URL when Caption is empty, so both Url and Caption
          // raise it.
          OnPropertyChanged("Url");
          OnPropertyChanged("DisplayCaption");
        }
      }
    }

    public string SSLUrl
    {
      get
      {
        return sslUrl;
      }

      set
      {
        if( sslUrl != value )
        {
          sslUrl = value;
          OnPropertyChanged("SSLUrl");
        }
      }
    }

    /// <summary>
    /// Copied by CloneTo and compared by IsEqual like any other property, so a copy keeps the same
    /// identity.
    /// </summary>
    public string Id
    {
      get
      {
        return id;
      }

      set
      {
        if( id != value )
        {
          id = value;
          OnPropertyChanged("Id");
        }
      }
    }

    public string Preview
    {
      get
      {
        return preview;
      }

      set
      {
        if( preview != value )
        {
          preview = value;
          OnPropertyChanged("Preview");
          // PreviewPath is built from this value, so it is announced too.
          OnPropertyChanged("PreviewPath");
        }
      }
    }

    /// <summary>
    /// Returns "" when no preview is set. Otherwise the preview name is joined to the controller's
    /// project store folder: preview a.png with folder D:\store gives D:\store\a.png. If the
    /// preview is already a rooted path, Path.Combine returns it unchanged.
    /// </summary>
    public string PreviewPath
    {
      get
      {
        if( string.IsNullOrEmpty( preview ) )
          return "";

        return Path.Combine( NGProjectController.Instance.ProjectStoreFolder, preview );
      }
    }

    public string Caption
    {
      get
      {
        return caption;
      }

      set
      {
        if( caption != value )
        {
          caption = value;
          OnPropertyChanged("Caption");
          OnPropertyChanged("DisplayCaption");
        }
      }
    }

    /// <summary>
    /// Prefers the explicit caption. When that is null or empty, the text is built from url by
    /// NGUI.CaptionFromUrl.
    /// </summary>
    public string DisplayCaption
    {
      get
      {
        if( !string.IsNullOrEmpty( caption ))
          return caption;

        return NGUI.CaptionFromUrl( url );
      }
    }

    public string Summary
    {
      get
      {
        return summary;
      }

      set
      {
        if( summary != value )
        {
          summary = value;
          OnPropertyChanged("Summary");
        }
      }
    }

    /// <summary>
    /// Appends one child element per persisted property to projectNode, in a fixed order, without
    /// removing children already present. Calling it twice on one node therefore leaves duplicate
    /// elements, and a later Element lookup returns the first of each. Booleans and ints become XML
    /// text through XElement. DifferentialBackup and LastOperationResult are not written.
    /// </summary>
    internal void SaveToXML( XElement projectNode )
    {
      projectNode.Add(new XElement(NodeCaption, Caption));
      projectNode.Add(new XElement(NodeURL, Url));
      projectNode.Add( new XElement( NodeSSLUrl, SSLUrl ) );
      projectNode.Add(new XElement(NodeSummary, Summary));
      projectNode.Add(new XElement(NodePreview, Preview));
      projectNode.Add(new XElement(NodeId, Id));
      projectNode.Add( new XElement( NodeVanityURLs, VanityUrls ) );
      projectNode.Add(new XElement(NodeAcceptPHPExtension, AcceptPHPExtension));
      projectNode.Add( new XElement( NodeUseContent, UseContent ) );
      projectNode.Add(new XElement(NodeFTPHostname, FTPHostName));
      projectNode.Add(new XElement(NodeFTPPort, FTPPort));
      projectNode.Add(new XElement(NodeFTPLogin, FTPLogin));
      projectNode.Add(new XElement(NodeFTPPassword, FTPPassword));
      projectNode.Add(new XElement(NodeFTPBaseUrl, FTPBaseUrl));
      // Enum values are stored as text by NG.EnumToString and turned back into enums by
      // NG.StringToEnum in LoadFromXML.
      projectNode.Add(new XElement(NodeFTPConnectionType, NG.EnumToString(FTPConnectionType)));
      projectNode.Add(new XElement(NodeFTPCHMOD, FTPChmod));
      projectNode.Add(new XElement(NodeFTPPassive, FTPPassive));
      projectNode.Add(new XElement(NodeDatabaseHost, DatabaseHost));      
      projectNode.Add(new XElement(NodeDatabasePort, DatabasePort));
      projectNode.Add(new XElement(NodeDatabaseUser, DatabaseUser));
      projectNode.Add(new XElement(NodeDatabasePassword, DatabasePassword));
      projectNode.Add(new XElement(NodeDatabaseSchema, DatabaseSchema));
      projectNode.Add(new XElement(NodeDatabaseTablePrefix, DatabaseTablePrefix));
      projectNode.Add(new XElement(NodeDatabaseEngine, NG.EnumToString(DatabaseEngine)));
      projectNode.Add(new XElement(NodeDatabaseSqlBigSelects, DatabaseSqlBigSelects));
      projectNode.Add(new XElement(NodeDatabaseCharset, DatabaseCharset));
      projectNode.Add(new XElement(NodeAdminPassword, AdminPassword));
      projectNode.Add(new XElement(NodeSystemPassword, SystemPassword));
      projectNode.Add(new XElement(NodeUserPassword, UserPassword));
      projectNode.Add(new XElement(NodeBackupFolder, BackupFolder));
      projectNode.Add(new XElement(NodeProjectTemplate, ProjectTemplate));
      projectNode.Add(new XElement(NodeAskForSystem, AskForSystem));
      projectNode.Add(new XElement(NodeRedirectSSL, RedirectSSL));
      projectNode.Add(new XElement(NodeForceURL, ForceURL));
      projectNode.Add(new XElement(NodeHtAccess, HtAccess));
      projectNode.Add(new XElement(NodePackageIdsToSkip, PackageIdsToSkip));
      projectNode.Add(new XElement(NodeHSTS, HSTS));
      // SameSite uses this class's own converter, which writes None as an empty string.
      projectNode.Add( new XElement( NodeSameSite, SameSiteModeToString(SameSite ) ) );
      projectNode.Add( new XElement(NodeForwardMissingTrailingSlash, ForwardMissingTrailingSlash));
      projectNode.Add( new XElement( NodeMailUseSMTP, MailUseSMTP ) );
      projectNode.Add( new XElement( NodeMailSMTPHost, MailSMTPHost ) );
      projectNode.Add( new XElement( NodeMailSMTPPort, MailSMTPPort ) );
      projectNode.Add( new XElement( NodeMailSMTPAuth, MailSMTPAuth ) );
      projectNode.Add( new XElement( NodeMailSMTPUserName, MailSMTPUserName ) );
      projectNode.Add( new XElement( NodeMailSMTPPassword, MailSMTPPassword ) );
      projectNode.Add( new XElement( NodeMailSMTPSecure, NG.EnumToString(MailSMTPSecure ) ) );
      projectNode.Add( new XElement( NodeTags, Tags ) );
    }

    /// <summary>
    /// Reads each element under the names SaveToXML writes and assigns it through the setters, so
    /// listeners see PropertyChanged for every value that differs from the current one. The value
    /// passed with each element mostly matches the constructor's default. There are two
    /// differences: Id passes the current Id, and DatabaseCharset passes utf8 where a new project
    /// starts with utf8mb4.
    /// </summary>
    internal void LoadFromXML( XElement projectNode )
    {
      Caption = projectNode.Element(NodeCaption).SafeValue("");
      Url = projectNode.Element(NodeURL).SafeValue("");
      SSLUrl = projectNode.Element( NodeSSLUrl ).SafeValue( "" );
      Summary = projectNode.Element(NodeSummary).SafeValue("");
      Preview = projectNode.Element(NodePreview).SafeValue("");
      // The Id passed here is whatever this object already holds; from the XML constructor, that
      // is the freshly generated one.
      Id = projectNode.Element(NodeId).SafeValue( Id );
      VanityUrls = projectNode.Element(NodeVanityURLs).SafeValue(true);
      AcceptPHPExtension = projectNode.Element(NodeAcceptPHPExtension).SafeValue(false);
      UseContent = projectNode.Element( NodeUseContent ).SafeValue( false );
      FTPHostName = projectNode.Element(NodeFTPHostname).SafeValue("");
      FTPPort = projectNode.Element(NodeFTPPort).SafeValue(DefaultFTPPort);
      FTPLogin = projectNode.Element(NodeFTPLogin).SafeValue("");
      FTPPassword = projectNode.Element(NodeFTPPassword).SafeValue("");
      FTPBaseUrl = projectNode.Element(NodeFTPBaseUrl).SafeValue("");
      // The connection type arrives as text, and NG.StringToEnum receives it together with
      // Standard.
      FTPConnectionType = NG.StringToEnum( projectNode.Element( NodeFTPConnectionType ).SafeValue( "" ), ConnectionModes.Standard );
      FTPChmod = projectNode.Element( NodeFTPCHMOD ).SafeValue( true );
      FTPPassive= projectNode.Element( NodeFTPPassive ).SafeValue( true );
      DatabaseHost = projectNode.Element(NodeDatabaseHost).SafeValue("");      
      DatabasePort = projectNode.Element(NodeDatabasePort).SafeValue(DefaultMySQLPort);
      DatabaseUser = projectNode.Element(NodeDatabaseUser).SafeValue("");
      DatabasePassword = projectNode.Element(NodeDatabasePassword).SafeValue("");
      DatabaseCharset = projectNode.Element(NodeDatabaseCharset).SafeValue( DefaultCharsetUtf8 );
      DatabaseSchema = projectNode.Element(NodeDatabaseSchema).SafeValue("");
      DatabaseTablePrefix = projectNode.Element(NodeDatabaseTablePrefix).SafeValue(DefaultPrefix);
      DatabaseEngine = NG.StringToEnum( projectNode.Element( NodeDatabaseEngine ).SafeValue( "" ), DatabaseEngines.MyISAM );
      DatabaseSqlBigSelects = projectNode.Element( NodeDatabaseSqlBigSelects ).SafeValue( false );
      AdminPassword = projectNode.Element(NodeAdminPassword).SafeValue("");
      SystemPassword = projectNode.Element(NodeSystemPassword).SafeValue("");
      UserPassword = projectNode.Element(NodeUserPassword).SafeValue("");
      BackupFolder = projectNode.Element(NodeBackupFolder).SafeValue("");
      ProjectTemplate = projectNode.Element(NodeProjectTemplate).SafeValue("");
      AskForSystem = projectNode.Element(NodeAskForSystem).SafeValue(false);
      RedirectSSL = projectNode.Element(NodeRedirectSSL).SafeValue(false);
      ForceURL = projectNode.Element(NodeForceURL).SafeValue(false);
      HtAccess = projectNode.Element(NodeHtAccess).SafeValue("");
      PackageIdsToSkip = projectNode.Element(NodePackageIdsToSkip).SafeValue("");
      HSTS = projectNode.Element( NodeHSTS ).SafeValue( 0 );
      // Parsed by this class's own method, so only the exact texts Strict and Lax select those
      // modes.
      SameSite = StringToSameSiteMode( projectNode.Element( NodeSameSite ).SafeValue( "" ) );
      ForwardMissingTrailingSlash = projectNode.Element(NodeForwardMissingTrailingSlash).SafeValue(true);
      MailUseSMTP = projectNode.Element( NodeMailUseSMTP ).SafeValue( false );
      MailSMTPHost = projectNode.Element( NodeMailSMTPHost ).SafeValue( "" );
      MailSMTPPort = projectNode.Element( NodeMailSMTPPort ).SafeValue( DefaultSMTPPort );
      MailSMTPAuth = projectNode.Element( NodeMailSMTPAuth ).SafeValue( false );
      MailSMTPUserName = projectNode.Element( NodeMailSMTPUserName ).SafeValue( "" );
      MailSMTPPassword = projectNode.Element( NodeMailSMTPPassword ).SafeValue( "" );
      MailSMTPSecure = NG.StringToEnum( projectNode.Element( NodeMailSMTPSecure ).SafeValue( "" ), SmtpSecureModes.None );
      Tags = projectNode.Element(NodeTags).SafeValue("");
    }

    /// <summary>
    /// Case-sensitive exact match: "Strict" and "Lax" map to their modes. Any other text, including
    /// "", null or "lax", gives None.
    /// </summary>
    public static SameSiteModes StringToSameSiteMode( string value )
    {
      if( value == "Strict" )
        return SameSiteModes.Strict;

      if( value == "Lax" )
        return SameSiteModes.Lax;

      return SameSiteModes.None;

    }

    /// <summary>
    /// Inverse of StringToSameSiteMode. None becomes "", which StringToSameSiteMode maps back to
    /// None, so each of the three modes survives a save and load.
    /// </summary>
    public static string SameSiteModeToString( SameSiteModes value )
    {
      if( value == SameSiteModes.Lax )
        return "Lax";

      if( value == SameSiteModes.Strict )
        return "Strict";

      return "";
    }

    /// <summary>
    /// Gives every property its starting value. The first six fields are set directly and the rest
    /// through setters, whose events reach no one because nothing can subscribe before construction
    /// finishes. Id comes from NG.CreateLocalUIDLong, so each new project gets a fresh id.
    /// </summary>
    public NGProject()
    {
      caption = "";
      summary = "";
      url = "";
      sslUrl = "";
      preview = "";
      id = NG.CreateLocalUIDLong();
      VanityUrls = true;
      AcceptPHPExtension = false;
      UseContent = false;
      FTPHostName = "";
      FTPPort = DefaultFTPPort;
      FTPLogin = "";
      FTPPassword = "";
      FTPBaseUrl = "";
      FTPConnectionType = ConnectionModes.Standard;
      FTPChmod = true;
      FTPPassive = true;
      DatabaseHost = "";
      DatabasePort = DefaultMySQLPort;
      DatabaseUser = "";
      DatabasePassword = "";
      DatabaseSchema = "";
      DatabaseTablePrefix = DefaultPrefix;
      DatabaseEngine = DatabaseEngines.MyISAM;
      DatabaseSqlBigSelects = false;
      DatabaseCharset = DefaultCharsetUtf8mb4;
      AdminPassword = "";
      SystemPassword = "";
      BackupFolder = "";
      ProjectTemplate = "";
      DifferentialBackup = true;
      LastOperationResult = "";
      HtAccess = "";
      PackageIdsToSkip = "";
      HSTS = 0;
      SameSite = SameSiteModes.None;
      ForwardMissingTrailingSlash = true;
      MailUseSMTP = false;
      MailSMTPHost = "";
      MailSMTPPort = DefaultSMTPPort;
      MailSMTPAuth = false;
      MailSMTPUserName = "";
      MailSMTPPassword = "";
      MailSMTPSecure = SmtpSecureModes.None;
      Tags = "";
    }
    /// <summary>
    /// Runs the parameterless constructor first so every field has a default, then overwrites the
    /// fields from projectNode.
    /// </summary>
    public NGProject( XElement projectNode ) : this()
    {
      LoadFromXML( projectNode );
    }

    /// <summary>
    /// Public, so callers can announce any property name. It raises the event only when there is at
    /// least one subscriber.
    /// </summary>
    public void OnPropertyChanged(string propertyName)
    {
      if( PropertyChanged != null )
      {
        PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
      }
    }

    /// <summary>
    /// Copies every property that IsEqual compares into other, including Id, DifferentialBackup and
    /// LastOperationResult. Because it goes through other's setters, other's listeners are told
    /// only about values that actually change. Right after the copy, IsEqual between the two
    /// returns true.
    /// </summary>
    public void CloneTo(NGProject other)
    {
      other.Caption = Caption;
      other.Summary = Summary;
      other.Url = Url;
      other.SSLUrl = SSLUrl;
      other.Id = Id;
      other.Preview = Preview;
      other.VanityUrls = VanityUrls;
      other.AcceptPHPExtension = AcceptPHPExtension;
      other.UseContent = UseContent;
      other.FTPHostName = FTPHostName;
      other.FTPPort = FTPPort;
      other.FTPLogin = FTPLogin;
      other.FTPPassword = FTPPassword;
      other.FTPBaseUrl = FTPBaseUrl;
      other.FTPConnectionType = FTPConnectionType;
      other.FTPChmod = FTPChmod;
      other.FTPPassive = FTPPassive;
      other.DatabaseHost = DatabaseHost;
      other.DatabasePort = DatabasePort;
      other.DatabaseUser = DatabaseUser;
      other.DatabasePassword = DatabasePassword;
      other.DatabaseSchema = DatabaseSchema;
      other.DatabaseTablePrefix = DatabaseTablePrefix;
      other.DatabaseEngine = DatabaseEngine;
      other.DatabaseSqlBigSelects = DatabaseSqlBigSelects;
      other.DatabaseCharset = DatabaseCharset;
      other.AdminPassword = AdminPassword;
      other.SystemPassword = SystemPassword;
      other.UserPassword = UserPassword;
      other.BackupFolder = BackupFolder;
      other.ProjectTemplate = ProjectTemplate;
      other.DifferentialBackup = DifferentialBackup;
      other.LastOperationResult = LastOperationResult;
      other.AskForSystem = AskForSystem;
      other.RedirectSSL = RedirectSSL;
      other.ForceURL = ForceURL;
      other.HtAccess = HtAccess;
      other.PackageIdsToSkip = PackageIdsToSkip;
      other.HSTS = HSTS;
      other.SameSite = SameSite;
      other.ForwardMissingTrailingSlash = ForwardMissingTrailingSlash;
      other.MailUseSMTP = MailUseSMTP;
      other.MailSMTPHost = MailSMTPHost;
      other.MailSMTPPort = MailSMTPPort;
      other.MailSMTPAuth = MailSMTPAuth;
      other.MailSMTPUserName = MailSMTPUserName;
      other.MailSMTPPassword = MailSMTPPassword;
      other.MailSMTPSecure = MailSMTPSecure;
      other.Tags = Tags;
    }

    /// <summary>
    /// Compares the same properties CloneTo copies, one by one, and returns false at the first
    /// difference. Strings compare ordinally and case-sensitively, so Site and site differ. A null
    /// other throws NullReferenceException at the first comparison. Because DifferentialBackup and
    /// LastOperationResult are compared, two projects that would save identical XML can still be
    /// unequal.
    /// </summary>
    public bool IsEqual(NGProject other)
    {
      if( other.Caption != Caption )
        return false;

      if( other.Summary != Summary )
        return false;

      if( other.Url != Url )
        return false;

      if( other.SSLUrl != SSLUrl )
        return false;

      if( other.Id != Id )
        return false;

      if( other.Preview != Preview )
        return false;

      if( other.VanityUrls != VanityUrls )
        return false;

      if( other.AcceptPHPExtension != AcceptPHPExtension )
        return false;

      if( other.UseContent != UseContent )
        return false;

      if( other.FTPHostName != FTPHostName )
        return false;

      if( other.FTPPort != FTPPort )
        return false;

      if( other.FTPLogin != FTPLogin )
        return false;

      if( other.FTPPassword != FTPPassword )
        return false;

      if( other.FTPBaseUrl != FTPBaseUrl )
        return false;

      if( other.FTPConnectionType != FTPConnectionType )
        return false;

      if( other.FTPChmod != FTPChmod )
        return false;

      if( other.FTPPassive != FTPPassive )
        return false;

      if( other.DatabaseHost != DatabaseHost )
        return false;

      if( other.DatabasePort != DatabasePort )
        return false;

      if( other.DatabaseUser != DatabaseUser )
        return false;

      if( other.DatabasePassword != DatabasePassword )
        return false;

      if( other.DatabaseSchema != DatabaseSchema )
        return false;

      if( other.DatabaseTablePrefix != DatabaseTablePrefix )
        return false;

      if( other.DatabaseEngine != DatabaseEngine )
        return false;

      if( other.DatabaseSqlBigSelects != DatabaseSqlBigSelects )
        return false;

      if( other.DatabaseCharset != DatabaseCharset )
        return false;

      if( other.AdminPassword != AdminPassword )
        return false;

      if( other.SystemPassword != SystemPassword )
        return false;

      if( other.UserPassword != UserPassword )
        return false;

      if( other.BackupFolder != BackupFolder )
        return false;

      if( other.ProjectTemplate != ProjectTemplate )
        return false;

      if( other.DifferentialBackup != DifferentialBackup )
        return false;

      if( other.LastOperationResult != LastOperationResult )
        return false;

      if( other.AskForSystem != AskForSystem )
        return false;

      if( other.RedirectSSL != RedirectSSL )
        return false;

      if( other.ForceURL != ForceURL )
        return false;

      if( other.HtAccess != HtAccess )
        return false;

      if( other.PackageIdsToSkip != PackageIdsToSkip )
        return false;

      if( other.HSTS != HSTS )
        return false;

      if( other.SameSite != SameSite )
        return false;

      if( other.ForwardMissingTrailingSlash != ForwardMissingTrailingSlash )
        return false;

      if( other.MailUseSMTP != MailUseSMTP )
        return false;

      if( other.MailSMTPHost != MailSMTPHost )
        return false;

      if( other.MailSMTPPort != MailSMTPPort )
        return false;

      if( other.MailSMTPAuth != MailSMTPAuth )
        return false;

      if( other.MailSMTPUserName != MailSMTPUserName )
        return false;

      if( other.MailSMTPPassword != MailSMTPPassword )
        return false;

      if( other.MailSMTPSecure != MailSMTPSecure )
        return false;

      if( other.Tags != Tags )
        return false;

      return true;
    }

    /// <summary>
    /// Builds a project with defaults and a fresh id, then lets CloneTo overwrite every property,
    /// id included. The result is equal to this project by IsEqual and starts with no
    /// PropertyChanged subscribers.
    /// </summary>
    public NGProject Clone()
    {
      var result = new NGProject();
      CloneTo( result );
      return result;
    }
  }
}
