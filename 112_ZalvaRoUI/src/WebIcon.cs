/*
 * Shows a server-hosted icon chosen by IconUid. A stock file image is shown until it loads, and an
 * error image replaces it if loading fails. Once Session and IconUid are both set, the session's
 * icon style collections are loaded from the server if they are absent. Each collection that holds
 * the UID yields a preview path, and a task for that path is queued on the session's tertiary
 * queue. GetBitmapImage serves the image from the project cache folder, downloading it there first
 * if needed.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalvaRo.UI
{
	public class WebIcon : Image
	{
		public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(WebIcon), new UIPropertyMetadata(null, (s, e) => ((WebIcon)s).UpdateIcon()));

		public static readonly DependencyProperty IconUidProperty =
			DependencyProperty.Register("IconUid", typeof(string), typeof(WebIcon), new UIPropertyMetadata(null, (s, e) => ((WebIcon)s).UpdateIcon()));

		public WebIcon()
		{
			Source = NGUI.FindImageInRessources("/16x16/File.png");
		}

		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}

		public string IconUid
		{
			get { return (string)GetValue(IconUidProperty); }
			set { SetValue(IconUidProperty, value); }
		}

		private void UpdateIcon()
		{
			// Runs on each change of Session or IconUid, and both must be non-null. If the style
			// collections are not loaded yet, they are requested first and UpdateImage runs from
			// the success handler.
			if(Session != null && IconUid != null)
			{
				if(Session.StyleControllerIcon.Items == null)
					Session.StyleControllerIcon.QueueLoadStyleCollectionFromServer(HandleLoadStyleCollectionSuccess, HandleLoadImageError);
				else
					UpdateImage();
			}
		}

		private void HandleLoadStyleCollectionSuccess(Dictionary<string, NGStyleCollection> result)
		{
			UpdateImage();
		}

		private void UpdateImage()
		{
			// A task is queued for every collection that contains the UID, and
			// HandleLoadImageSuccess replaces Source each time it runs, so with several matches
			// the last one to finish is shown.
			foreach(var styleCollection in Session.StyleControllerIcon.Items.Values)
			{
				if(styleCollection.Items.ContainsKey(IconUid))
				{
					string path = NG.CombinePathsUnix(Session.StyleControllerIcon.ServerPath, styleCollection.Items[IconUid].Preview);

					Session.TertiaryQueue.Add(new NGQueuedTask<string, string, string, BitmapImage>(GetBitmapImage,
					                                                                                Session.ProjectCacheFolder,
					                                                                                Session.ServerURL,
					                                                                                path,
					                                                                                HandleLoadImageSuccess,
					                                                                                HandleLoadImageError));
				}
			}
		}

		private void HandleLoadImageSuccess(BitmapImage bitmapImage)
		{
			Source = bitmapImage;
		}

		private void HandleLoadImageError(Exception error)
		{
			Source = NGUI.FindImageInRessources("/16x16/FileError.png");
		}

		private BitmapImage GetBitmapImage(string projectCacheFolder, string serverURL, string path)
		{
			// Maps the server path to a file under the cache folder. A path that resolves outside
			// that folder throws before any file is read or written.
			string cachePath = NG.CombinePathsWindows(projectCacheFolder, NG.UnixPathToWindowsPath(path));

			if(!IsInsideFolder(projectCacheFolder, cachePath))
				throw new InvalidDataException("Icon path lies outside the cache folder: " + path);

			if(File.Exists(cachePath))
				return LoadImage(cachePath);
			
			// Downloading into a .part file and moving it only after DownloadFile returns means
			// File.Exists never finds an incomplete file on a later call.
			string tempPath = cachePath + ".part";
			string url = NG.CombinePathsUnix(serverURL, path);
			WebClient webClient = new WebClient();

			webClient.Headers[HttpRequestHeader.UserAgent] = "RALTAVIK Pro Web";
			webClient.Headers[HttpRequestHeader.Accept] = "*/*";
			NG.RecursiveCreateFolder(projectCacheFolder, Path.GetDirectoryName(path));
			webClient.DownloadFile(url, tempPath);
			
			File.Move(tempPath, cachePath);
				
			return LoadImage(cachePath);
		}
		
		private static bool IsInsideFolder(string folder, string filePath)
		{
			string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);

			// The trailing separator makes the prefix test match whole folder names. For example,
			// a cache at C:\Cache does not accept C:\Cache2\a.png. The comparison ignores case,
			// and an empty folder means the current directory.
			if(!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
				basePath += Path.DirectorySeparatorChar;

			return Path.GetFullPath(filePath).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
		}

		private BitmapImage LoadImage(string cachePath)
		{
			BitmapImage newBitmapImage = new BitmapImage();
			
			newBitmapImage.BeginInit();
			// OnLoad reads the whole file during EndInit, so the file is not held open afterwards.
			// Freeze lets the image be used on a thread other than the one that created it.
			newBitmapImage.CacheOption = BitmapCacheOption.OnLoad;					
			newBitmapImage.UriSource = new Uri(cachePath);
			newBitmapImage.EndInit();
			newBitmapImage.Freeze();
				
			return newBitmapImage;
		}
	}
}
