using System;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;
using System.Reflection;
using System.Xml.Linq;
using System.Windows.Shell;
using ZalvaRo.UI.Project;
using System.IO;
using System.Windows.Threading;
using System.Diagnostics;

namespace TalnoLin
{
/// <summary>
/// Interaction logic for App.xaml
/// </summary>
public partial class App : Application
{
    #region Constants

	/// <summary>
	/// The settings file name.
	/// </summary>
    private const string FilenameSettings = @"TalnoLin.Settings.xml";
	
	#endregion Constants


	#region EventHandlers
	
	/// <summary>
	/// Startup handler.
	/// </summary>
	private void Application_Startup(object sender, StartupEventArgs e)
	{
		// Kept in a field so the named mutex stays alive for the life of the app.
		singleInstance = new SingleInstance("ZalvaRo.App");

        // Load settings
        LoadSettings(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), FilenameSettings));

        // If there are some parameters append it here
        string[] args = Environment.GetCommandLineArgs();
         
        // Arguments override loaded settings: url first, then login, then password, each only if
        // present. args[0] is the program path.
        if (args.Length >= 2)
            url = args[1];
        if (args.Length >= 3)
            login = args[2];
        if (args.Length >= 4)
            password = args[3];

		// Start session and forward any error to the user
		NGSession session = WindowLogin.StartSession(url, login, password);
		
		// If the session started, open the main window
		if (session != null)
		{
            // Built only after sign-in succeeds, since the recent projects come from the project
            // controller.
            CreateJumplist();

            // Registered after sign-in, so plug-in assemblies are only looked up in subfolders
            // from this point on.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            MainWindow window = new MainWindow(session);

            window.Show();
            // Assigned so the application treats this window as its main window.
            MainWindow = window;
		}
		else
		{
            //Shutdown application
			Shutdown();
		}

	}
    
    /// <summary>
    /// Create the jumplist.
    /// </summary>
    private void CreateJumplist()
    {
        JumpList jumpList = new JumpList();
        // The empty list is attached before filling it; the items take effect when Apply is called
        // below.
        System.Windows.Shell.JumpList.SetJumpList(Current, jumpList);

        foreach (NGRecentProject project in NGProjectController.Instance.RecentProjects)
        {
            JumpTask jumpTask = new JumpTask();

            jumpTask.Title = project.Caption;
            // Each task starts this executable with the project URL as first argument, which
            // startup reads as the connection URL.
            jumpTask.Arguments = project.Url;
            jumpTask.ApplicationPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), 
                                                    Process.GetCurrentProcess().MainModule.FileName);
            jumpTask.IconResourcePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "NGFileTypes.dll");
            jumpTask.IconResourceIndex = 0;
            jumpTask.CustomCategory = (string)LanguageResources.Instance["myprojects"];
            jumpList.JumpItems.Add(jumpTask);
        }
        jumpList.Apply();
    }

    /// <summary>
    /// Resolves the assebly by searching the plug-ins sub directories.
    /// </summary>
    private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
    {
        string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        int comma = args.Name.IndexOf(",");
        string name = comma >= 0 ? args.Name.Substring(0, comma) : args.Name;
        // Each plug-in lives in a folder of its own name, for example Plugins\Foo\Foo.dll.
        string filename = path + string.Format(@"\Plugins\{0}\{0}.dll", name);

        if (File.Exists(filename))
            return Assembly.LoadFrom(filename);
        //Return null if could not find dll.
        return null;
    }

    /// <summary>
    /// Handles the unexpected exceptions.
    /// </summary>
    private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
    {
        // If the user closes the window without OK, the exception counts as handled and the app
        // keeps running; pressing OK leaves it unhandled.
        if (!WindowException.Show(e.Exception))
            e.Handled = true;
    }


    #endregion EventHandlers


    /// <summary>
    /// Loads the settings.
    /// </summary>
    private void LoadSettings(string fileNameSettings)
    {
        try
        {
            if (File.Exists(fileNameSettings))
            {
                XDocument document = XDocument.Load(fileNameSettings);
               

                // Only a root of this name with version attribute "1.0" is read; any other file is
                // ignored and the empty defaults stay.
                if (document.Root.Name == "w2dngsettings" &&
                   document.Root.SafeAttribute("version", "") == "1.0")
                {
                    url = document.Root.Element("url").SafeValue(url);
                    login = document.Root.Element("login").SafeValue(login);
                    password = document.Root.Element("password").SafeValue(password);
                }
            }
        }
        catch { }
    }
    
    
    #region Members

    /// <summary>
    /// The single instance control.
    /// </summary>
    private SingleInstance singleInstance;

    #endregion Members
    private string url = "";
    private string login = "";
    private string password = "";
}

/// <summary>
/// The single instance control class.
/// </summary>
class SingleInstance : IDisposable
{
    #region Constructors

    /// <summary>
    /// Creates a class instance.
    /// </summary>
    public SingleInstance(string id)
    {
        // ownsMutex is true only when this call created the named mutex, meaning no other instance
        // holds it.
        mutex = new System.Threading.Mutex(true, id, out ownsMutex);
    }

    #endregion Constructors


    #region Properties

    /// <summary>
    /// retuns if first instance running
    /// </summary>
    public bool IsFirstInstance
    {
        get { return ownsMutex; }
    }

    #endregion Properties


    #region Members

    /// <summary>
    /// Is owning mutex.
    /// </summary>
    private readonly bool ownsMutex;
    
    /// <summary>
    /// The single instance mutex.
    /// </summary>
    private System.Threading.Mutex mutex = null;

    #endregion Members


    #region IDisposable Members

    /// <summary>
    /// Releases the single instance mutex.
    /// </summary>
    public void Dispose()
    {
        // Only the owner may release a mutex; releasing one not owned would throw.
        if (mutex != null && ownsMutex)
        {
            mutex.ReleaseMutex();
            mutex = null;
        }
    }

    #endregion IDisposable Members


}

}
