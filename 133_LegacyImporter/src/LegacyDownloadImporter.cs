/*
 * Creates one download folder for the project and turns each legacy download file into a download
 * object inside it. CreateFolder must run before ImportDownloads, because each import places its
 * file under downloadFolder. Each successful import is recorded in the project's match list, which
 * is how product pages later find the new download by its legacy UID. A failing download is
 * reported through OnObjectImportFailed and the loop moves on.
 */
using System;
using System.IO;
using ZalvaRo;


namespace LegacyImporter
{
    public class LegacyDownloadImporter : LegacyObjectImporter
    {
        #region Fields

        NGObjectController<NGDownload> downloadObjectController;

        NGFileController<NGDownload> downloadController;

        NGObjectController<NGFolder> folderController;

        NGFolder downloadFolder;

        #endregion Fields


        #region Constructors

        public LegacyDownloadImporter(LegacyProjectImporter projectImporter) : base(projectImporter)
        {
            this.folderController = new NGObjectController<NGFolder>(projectImporter.Session);
            this.downloadController = new NGFileController<NGDownload>(projectImporter.Session);
            this.downloadObjectController = new NGObjectController<NGDownload>(projectImporter.Session);
        }

        #endregion Constructors


        #region Methods

        public void CreateFolder()
        {
            // The folder goes under a fixed parent UID, takes the project system's caption and
            // gets a freshly generated short name.
            downloadFolder = new NGFolder()
            {
                ParentUID = "w0000000000000000000000000000006",
                Caption = ProjectImporter.Project.System.Caption,
                Name = NG.CreateLocalUIDShort()
            };

            folderController.Save(downloadFolder, true, false, false, false, true);
        }


        public void ImportDownloads()
        {
            foreach (LegacyDownload download in ProjectImporter.Project.Downloads)
            {
                ImportDownload(download);

                if (ProjectImporter.Token.IsCancellationRequested) return;
            }
        }


        void ImportDownload(LegacyDownload legacyDownload)
        {
            try
            {
                // The legacy filename is resolved relative to the project folder.
                var uploadFile = Path.Combine(ProjectImporter.Project.Folder, legacyDownload.Filename);
                var importData = new NGFileImportData(uploadFile);
                var download = downloadController.CreateNewFile(importData, downloadFolder.ObjectUID);

                download.Caption = legacyDownload.Caption;
                // Legacy text is plain text, so it is converted to HTML for the summary.
                download.Summary = CCMLTag.PlainTextToHtml(legacyDownload.Text);

                // The object is saved before its file is uploaded, and the match is added only
                // after both steps succeed.
                downloadObjectController.Save(download, true, false, false, true, true);
                downloadObjectController.UploadFile(download, download.File, null);

                ProjectImporter.Matches.Add(legacyDownload, download);
            }
            catch (Exception ex)
            {
                ProjectImporter.OnObjectImportFailed(
                    new LegacyObjectException(legacyDownload,
                                              ex.Message,
                                              ex));

            }
        }

        #endregion Methods
    }
}
