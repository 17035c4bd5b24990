/*
 * Imports all legacy pictures into a folder tree: a root folder captioned with the project
 * system's caption, then one folder per picture category beneath it. A category with more than 100
 * pictures gets numbered subfolders of at most 100 pictures each. ImportPictures must run
 * CreateRootFolder, GetFolders and ImportPicturesIntoFolders in that order, since each step uses
 * folders saved by the one before. Every picture is uploaded in three file variants and recorded
 * in Matches, and a failure is reported per picture without stopping the rest.
 */
using System.IO;
using System.Collections.Generic;
using ZalvaRo;

namespace LegacyImporter
{
	/// <summary>
	/// Importiert Bilder.
	/// </summary>
	public class LegacyPictureImporter : LegacyObjectImporter
	{
		/// <summary>
		/// Keyed by the lowercased category name from each picture's Folder.
		/// </summary>
		private Dictionary<string, PictureCategoryFolder> pictureCategoryFolders;
		private const int MaxPicturesInFolder = 100;
		private NGObjectController<NGFolder> folderController;
		private NGPictureController pictureController;
		private NGObjectController<NGPicture> pictureObjectController;
		private NGFolder pictureRootFolder;

		public LegacyPictureImporter(LegacyProjectImporter projectImporter) : base (projectImporter)
		{
			folderController = new NGObjectController<NGFolder>(projectImporter.Session);			
			pictureController = new NGPictureController(projectImporter.Session);
			pictureObjectController = new NGObjectController<NGPicture>(projectImporter.Session);

			pictureCategoryFolders = new Dictionary<string, PictureCategoryFolder>();
		}
        /// <summary>
        /// Holds one category's state. FolderCount starts at 1, so the first numbered subfolder is
        /// captioned "0001". CurrentFolder is where the next picture goes.
        /// </summary>
        private class PictureCategoryFolder
        {
            public List<LegacyPicture> LegacyPictures = new List<LegacyPicture>();
            public string CategoryCaption;
            public int PicturesInFolder;
            public int FolderCount = 1;
            public NGFolder RootFolder;
            public NGFolder CurrentFolder;
        }

		private void CreateFolder(PictureCategoryFolder pictureCategoryFolder)
		{
			// The caption is FolderCount padded to four digits, so a count of 3 gives "0003"; the
			// Name is a fresh short uid.
			pictureCategoryFolder.CurrentFolder = new NGFolder()
			{
				ParentUID = pictureCategoryFolder.RootFolder.ObjectUID,
				Caption = string.Format("{0:0000}", pictureCategoryFolder.FolderCount),
                Name = NG.CreateLocalUIDShort()
			};
			
			folderController.Save(pictureCategoryFolder.CurrentFolder, true, false, false, false, true);
		}

		private void CreateRootFolder()
		{
			// The parent uid is used as it stands.
			pictureRootFolder = new NGFolder() 
			{ 
				ParentUID = "w0000000000000000000000000000005",
				Caption = ProjectImporter.Project.System.Caption,
                Name = NG.CreateLocalUIDShort()
            };			
			folderController.Save(pictureRootFolder, true, false, false, false, true);
		}

		private void GetFolders()
		{
			foreach (LegacyPicture legacyPicture in ProjectImporter.Project.Pictures)
			{
				PictureCategoryFolder folder = null;
				// Grouping ignores case, so "Logos" and "logos" share one folder; the caption is
				// taken from the first picture seen in that category.
				string category = legacyPicture.Folder.ToLowerInvariant();
				if (pictureCategoryFolders.ContainsKey(category))
					folder = pictureCategoryFolders[category];
				else
				{
					folder = new PictureCategoryFolder()
					{
						CategoryCaption = legacyPicture.Folder,
					};
					pictureCategoryFolders[category] = folder;
				}
				folder.LegacyPictures.Add(legacyPicture);
			}
			foreach (PictureCategoryFolder pictureCategoryFolder in pictureCategoryFolders.Values)
			{
				pictureCategoryFolder.RootFolder = new NGFolder()
				{
					ParentUID = pictureRootFolder.ObjectUID,
					Caption = pictureCategoryFolder.CategoryCaption == "" ? "(ohne Kategorie)" : pictureCategoryFolder.CategoryCaption,
					Name = NG.CreateLocalUIDShort()
				};
				// Categories with 100 pictures or fewer keep CurrentFolder at the category folder,
				// so their pictures sit directly in it.
				pictureCategoryFolder.CurrentFolder = pictureCategoryFolder.RootFolder;
				folderController.Save(pictureCategoryFolder.RootFolder, true, false, false, false, true);
			}
		}
		
		/// <summary>
		/// Importiert alle Bilder.
		/// </summary>
		public void ImportPictures()
		{
			CreateRootFolder();
			GetFolders();
			ImportPicturesIntoFolders();
		}

		private void ImportPicturesIntoFolders()
		{
			foreach (PictureCategoryFolder pictureCategoryFolder in pictureCategoryFolders.Values)
			{
				// With more than 100 pictures, even the first picture goes into subfolder "0001".
				// For 250 pictures, 1 to 100 go into 0001, picture 101 finds the counter at 100
				// and opens 0002, and picture 201 opens 0003, which ends up holding 50.
				if (pictureCategoryFolder.LegacyPictures.Count > MaxPicturesInFolder)
					CreateFolder(pictureCategoryFolder);

				foreach (LegacyPicture legacyPicture in pictureCategoryFolder.LegacyPictures)
				{
					if (pictureCategoryFolder.PicturesInFolder >= MaxPicturesInFolder)
					{
						pictureCategoryFolder.PicturesInFolder = 0;
						pictureCategoryFolder.FolderCount++;
						CreateFolder(pictureCategoryFolder);
					}
					ImportPicture(legacyPicture, pictureCategoryFolder);
					pictureCategoryFolder.PicturesInFolder++;
					// Cancellation is checked after each picture and only breaks the inner loop.
					// The next category still imports its first picture before the check applies
					// again.
					if (ProjectImporter.Token.IsCancellationRequested)
						break;
				}
			}
		}

		private void ImportPicture(LegacyPicture legacyPicture, PictureCategoryFolder pictureCategoryFolder)
		{
			try 
			{
				// The file path is the project folder combined with the picture's relative
				// filename.
				NGFileImportData fileImportData = new NGFileImportData(Path.Combine(ProjectImporter.Project.Folder, legacyPicture.Filename));				
				NGPicture picture = pictureController.CreateNewFile(fileImportData, pictureCategoryFolder.CurrentFolder.ObjectUID);
				picture.Caption = legacyPicture.Caption;				
				// Entities are removed from the legacy text first, then the plain text is turned
				// into HTML for the summary.
				picture.Summary = CCMLTag.PlainTextToHtml(CCMLTag.RemoveEntities(legacyPicture.Text));
				
				// Alt is set only when the advanced property exists.
				if (legacyPicture.AdvancedProperties.ContainsKey("app.picture.alt"))
					picture.Alt = legacyPicture.AdvancedProperties["app.picture.alt"];

				// The picture is saved before its original, thumbnail and web files are uploaded.
				// The match is added only after all three uploads, so an exception at any step
				// leaves no match for this picture. What was saved before that step stays in
				// place.
				pictureObjectController.Save(picture, true, false, false, true, true);
				pictureObjectController.UploadFile(picture, picture.File, null);
				pictureObjectController.UploadFile(picture, picture.FileThumb, null);
				pictureObjectController.UploadFile(picture, picture.FileWeb, null);
				ProjectImporter.Matches.Add(legacyPicture, picture);
            } 
			catch (System.Exception ex) 
			{
                ProjectImporter.OnObjectImportFailed(new LegacyObjectException(legacyPicture, ex.Message, ex));
			}
		}
	}
}
