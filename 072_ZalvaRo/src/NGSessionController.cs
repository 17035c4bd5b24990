/*
 * Creates, logs in and logs out NGSession instances against a server URL. Login and LoginAsSystem
 * both go through PerformLogin. It builds the session, authenticates through NGRestLogin, stores
 * the result and the local folder paths on the session, and for normal logins loads the base
 * objects. Any failure stops the session's queues before the exception is passed on. BeginLogin
 * and BeginLogout run the blocking calls on a background task and post their callbacks to the
 * scheduler captured from the calling thread.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace ZalvaRo
{
  public class NGSessionController
  {
    /// <summary>
    /// Relative path under the user's local application data; the backslash makes it two nested
    /// folders, which one CreateDirectory call creates together.
    /// </summary>
    private const string ApplicationFolderName = @"RALTAVIK\Pro 8";
    private const string CacheFolderName = "Cache";
    private const string PluginFolderName = "Plugins";

    public static NGSession Login(string serverURL, string login, string password, bool captureSession)
    {
      return PerformLogin(serverURL, login, password, true, captureSession);
    }

    public static DateTime? ExpirationDate
    {
      get { return null; }
    }

    /// <summary>
    /// Builds a session with no login and no base-object load; false is the same flag PerformLogin
    /// passes as loadBaseObjects.
    /// </summary>
    public static NGSession CreateStaticSession(string serverURL)
    {
      return new NGSession(serverURL, false);
    }

    public static NGSession LoginAsSystem(string serverURL, string password)
    {
      // Uses the fixed login "system" and skips both base-object loading and session capture.
      return PerformLogin(serverURL, "system", password, false, false);
    }

    private static NGSession PerformLogin(string serverURL, string login, string password, bool loadBaseObjects, bool captureSession)
    {
      // The session exists before authentication so its queues can be stopped on every failing
      // path below.
      NGSession s = new NGSession(serverURL, loadBaseObjects);
      try
      {
        if (ExpirationDate != null)
        {
          if (DateTime.Now > ExpirationDate)
            throw new Exception("This demo version of RALTAVIK Pro has expired.");
        }
        NGRestLogin restLogin = new NGRestLogin();
        restLogin.Session = s;
        string session = restLogin.Login(login, password, captureSession);
        // An empty session string ends the login: the queues are stopped and the caller receives
        // null instead of a session.
        if (session == "")
        {
          s.StopQueues();
          return null;
        }
        // Building the arguments creates the folders, so each successful login makes sure the
        // application folder and a per-server cache folder exist on disk.
        s.SetSessionProperties(session, restLogin.UserUID, restLogin.MainGroupUID, restLogin.Expires, restLogin.AppPermissions, CreateApplicationFolder(), createProjectCacheFolder(serverURL), findPluginFolder(), restLogin.CustomerName, restLogin.CustomerEmail, restLogin.CustomerId, restLogin.IsShop);
        if (loadBaseObjects)
          LoadBaseObjects(s);
        // restLogin.Session was set to s above, so this returns the session just configured.
        return restLogin.Session;
      }
      catch (Exception x)
      {
        s.StopQueues();
        throw x;
      }
    }

    // Apart from the login, so that a light session (the backup) never compiles the WPF-bound controllers.
    private static void LoadBaseObjects(NGSession s)
    {
      s.FolderController.LoadRoot();
      s.FolderController.LoadChildObjects();
      s.TrashController.LoadAll();
      if (s.IsShop)
      {
        s.SettingsShopController.Load();
      }
    }

    private static string findPluginFolder()
    {
      // Plugins are looked up beside the running assembly, not in the application data folder, and
      // this folder is never created.
      return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), PluginFolderName);
    }

    public static string CreateApplicationFolder()
    {
      // Public and repeatable: the directory is created only when missing, and the same path is
      // returned every time.
      string applicationFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), ApplicationFolderName);
      if (!Directory.Exists(applicationFolder))
        Directory.CreateDirectory(applicationFolder);
      return applicationFolder;
    }

    private static string createProjectCacheFolder(string serverURL)
    {
      // The result is the application folder, then Cache, then a name derived from the server URL,
      // giving one cache folder per server.
      string cacheFolder = Path.Combine(CreateApplicationFolder(), CacheFolderName);
      if (!Directory.Exists(cacheFolder))
        Directory.CreateDirectory(cacheFolder);

      string projectCacheFolder = Path.Combine(cacheFolder, URLToFolderName(serverURL));
      if (!Directory.Exists(projectCacheFolder))
        Directory.CreateDirectory(projectCacheFolder);
      return projectCacheFolder;
    }

    private static string URLToFolderName(string serverURL)
    {
      // Drops everything up to and including the first //, turns /, . and : into spaces and trims
      // the ends; if the part after // is a.b:81/c/, the name is a b 81 c. Without //, IndexOf
      // gives -1, so only the first character is dropped.
      return serverURL.Substring(serverURL.IndexOf("//") + 2).Replace("/", " ").Replace(".", " ").Replace(":", " ").Trim();
    }

    public static Task BeginLogin(string serverURL, string login, string password, bool captureSession, Action<NGSession> success, Action<Exception> error)
    {
      // Captured on the calling thread so both callbacks run back on it; this throws
      // InvalidOperationException if that thread has no synchronization context.
      var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
      return Task.Factory.StartNew(() =>
        {
          NGSession session = null;
          try
          {
            // Login returns null for an empty session string, and success is then still called,
            // with null.
            session = Login(serverURL, login, password, captureSession);
            Task.Factory.StartNew(() =>
           {
             success(session);
           }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
          }
          catch (Exception ex)
          {
            // Any exception from Login, including one passed on after the queues are stopped, goes
            // to error on the captured scheduler, so the returned task itself completes without a
            // fault.
            Task.Factory.StartNew(() =>
           {
             error(ex);
           }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
          }
        });
    }

    public static void Logout(NGSession session)
    {
      // The session is prepared before the REST logout and shut down after it; if the logout call
      // throws, ShutDown is not reached and the exception propagates.
      session.PrepareShutDown();
      NGRestLogout restLogout = new NGRestLogout();
      restLogout.Session = session;
      restLogout.Logout();
      session.ShutDown();
    }

    public static Task BeginLogout(NGSession session, Action success, Action<Exception> error)
    {
      // Same pattern as BeginLogin, except that both callbacks are optional and are checked for
      // null before they run.
      var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
      return Task.Factory.StartNew(() =>
        {
          try
          {
            Logout(session);
            Task.Factory.StartNew(() =>
           {
             if (success != null)
               success();
           }, CancellationToken.None, TaskCreationOptions.None, uiScheduler);
          }
          catch (Exception ex)
          {
            Task.Factory.StartNew(() =>
           {
             if (error != null)
               error(ex);
           }, CancellationToken.None, TaskCreationOptions.None, uiScheduler); ;
          }
        });
    }
  }
}
