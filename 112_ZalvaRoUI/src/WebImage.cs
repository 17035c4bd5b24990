using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Shows a picture file from the server, given by its path relative to the server URL, e.g.
	/// "classes/plugins/ngpluginlightbox/styles/x.png". The file is downloaded once into the
	/// project cache and read from there afterwards, as WebIcon does for icons. Without a Session
	/// of its own the control uses the Session of the nearest parent element that has one.
	/// </summary>
	public class WebImage : Image
	{
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(WebImage), new UIPropertyMetadata(null, (s, e) => ((WebImage)s).UpdateImage()));

		public static readonly DependencyProperty PathProperty =
			DependencyProperty.Register("Path", typeof(string), typeof(WebImage), new UIPropertyMetadata(null, (s, e) => ((WebImage)s).UpdateImage()));

		public WebImage()
		{
			// A path set before the control is placed in a window can only find a parent's
			// session once it is loaded.
			Loaded += (s, e) => UpdateImage();
		}

		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public string Path
		{
			get { return (string)GetValue(PathProperty); }
			set { SetValue(PathProperty, value); }
		}

		private NGSession FindSession()
		{
			DependencyObject parent = NGUI.GetParentObject(this);
			while (parent != null)
			{
				PropertyInfo property = parent.GetType().GetProperty("Session", typeof(NGSession));
				if (property != null && property.GetValue(parent, null) != null)
					return (NGSession)property.GetValue(parent, null);
				parent = NGUI.GetParentObject(parent);
			}
			return null;
		}

		private void UpdateImage()
		{
			NGSession session = Session ?? FindSession();
			string path = Path;
			if (session == null || String.IsNullOrEmpty(path))
				return;

			session.TertiaryQueue.Add(new NGQueuedTask<string, string, string, BitmapImage>(GetBitmapImage,
				session.ProjectCacheFolder,
				session.ServerURL,
				path,
				// A download that finishes after Path has changed again is dropped.
				r => { if (Path == path) Source = r; },
				x => { if (Path == path) Source = null; }));
		}

		/// <summary>
		/// Runs as a queued task with its values passed in, not read from dependency properties on
		/// this thread.
		/// </summary>
		private static BitmapImage GetBitmapImage(string projectCacheFolder, string serverURL, string path)
		{
			string cachePath = NG.CombinePathsWindows(projectCacheFolder, NG.UnixPathToWindowsPath(path));

			// A path that resolves outside the cache folder, e.g. one containing "..", is refused
			// before anything is written or read there.
			if (!IsInsideFolder(projectCacheFolder, cachePath))
				throw new InvalidDataException("Picture path lies outside the cache folder: " + path);

			if (File.Exists(cachePath))
				return LoadImage(cachePath);

			// Downloaded to a ".part" file and moved into place when complete, so a failed download
			// never leaves a file that would later count as cached.
			string tempPath = cachePath + ".part";
			string url = NG.CombinePathsUnix(serverURL, path);
			WebClient webClient = new WebClient();

			webClient.Headers[HttpRequestHeader.UserAgent] = "RALTAVIK Pro Web";
			webClient.Headers[HttpRequestHeader.Accept] = "*/*";
			NG.RecursiveCreateFolder(projectCacheFolder, System.IO.Path.GetDirectoryName(NG.UnixPathToWindowsPath(path.TrimStart('/'))));
			webClient.DownloadFile(url, tempPath);

			// Another image may have fetched the same file meanwhile.
			if (File.Exists(cachePath))
				File.Delete(tempPath);
			else
				File.Move(tempPath, cachePath);

			return LoadImage(cachePath);
		}

		private static bool IsInsideFolder(string folder, string filePath)
		{
			string basePath = System.IO.Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);

			// The trailing separator keeps a sibling such as "cache2" from passing as inside
			// "cache".
			if (!basePath.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
				basePath += System.IO.Path.DirectorySeparatorChar;

			return System.IO.Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		private static BitmapImage LoadImage(string cachePath)
		{
			BitmapImage newBitmapImage = new BitmapImage();

			newBitmapImage.BeginInit();
			// OnLoad reads the whole file during EndInit, so the cache file is not kept open.
			newBitmapImage.CacheOption = BitmapCacheOption.OnLoad;
			newBitmapImage.UriSource = new Uri(cachePath);
			newBitmapImage.EndInit();
			// Frozen so the bitmap built on the queue's thread can be used on the UI thread.
			newBitmapImage.Freeze();

			return newBitmapImage;
		}
	}
}
