/*
 * Keeps the application's project list and its most-recently-used list in two observable
 * collections, and moves both to and from AES-encrypted XML files in a per-user store folder.
 * LoadProjects falls back through a chain of older store folders when the current file is missing,
 * copying their preview images across first. LoadRecentProjects then matches its entries to the
 * loaded projects by Url, so projects must be loaded before recents. Export and import use a
 * System.IO.Packaging package holding one encrypted projects part plus one part per preview image,
 * linked by relationships whose ids are project Ids. The package and projects part are kept in
 * fields that the package helpers share during one export or import.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.Security.Cryptography;
using System.IO;
using System.IO.Packaging;
using ZalvaRo.UI.Project;

namespace ZalvaRo.UI.Project
{
    /// <summary>
    /// Reached only through Instance, since the constructor is private.
    /// </summary>
    public class NGProjectController
    {
        /// <summary>
        /// Subfolder name used both under the current application folder and under every legacy
        /// application folder.
        /// </summary>
        const string FolderNameProjectStore = "Projects";
        const string LegacyAppFolderWeb2Date = @"web to date";
        const string LegacyAppFolderPro1 = @"RALTAVIK\Pro";
        const string LegacyAppFolderPro2 = @"RALTAVIK\Pro 2";
        const string LegacyAppFolderPro3 = @"RALTAVIK\Pro 3";
        const string LegacyAppFolderPro4 = @"RALTAVIK\Pro 4";
        const string LegacyAppFolderPro5 = @"RALTAVIK\Pro 5";
        const string LegacyAppFolderPro6 = @"RALTAVIK\Pro 6";

        /// <summary>
        /// File names are the same in every store folder, current or legacy.
        /// </summary>
        const string FilenameProjects = "Projects.dat";
        const string FilenameRecent = "Recent.dat";
        const string NodeProject = "project";
        const string NodeProjects = "projects";
        /// <summary>
        /// Written as a version attribute on the root of both saved XML documents.
        /// </summary>
        const string NodeVersion = "version";
        const string FileVersion = "1.0";

        /// <summary>
        /// Created on first access to Instance.
        /// </summary>
        private static NGProjectController instance;

        /// <summary>
        /// Package for the export or import in progress; set by SaveProjectsAndPreviews or
        /// LoadProjectsAndPreviews and read by the preview helpers they call.
        /// </summary>
        Package package;
        /// <summary>
        /// Part holding the encrypted project XML inside the package; preview relationships hang
        /// off this part, so it has to be set before any preview is written or read.
        /// </summary>
        PackagePart packagePartProjects;
        string projectStoreFolder;
        #region members

        public static NGProjectController Instance
        {
            get 
            {
                if (instance == null)
                {
                    instance = new NGProjectController();
                }
                return instance; 
            }
        }

        
        string ProjectsFilename
        {
            get { return Path.Combine(ProjectStoreFolder, FilenameProjects); }
        }

        /// <summary>
        /// Each legacy path pairs one older application folder with the same Projects.dat name;
        /// LoadProjects tries them newest first.
        /// </summary>
        string LegacyProjectsFilenameWeb2Date
        {
            get { return Path.Combine(LegacyProjectStoreFolderWeb2Date, FilenameProjects); }
        }
        
        string LegacyProjectsFilenamePro1
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro1, FilenameProjects); }
        }

        string LegacyProjectsFilenamePro2
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro2, FilenameProjects); }
        }

        string LegacyProjectsFilenamePro3
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro3, FilenameProjects); }
        }

        string LegacyProjectsFilenamePro4
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro4, FilenameProjects); }
        }

        string LegacyProjectsFilenamePro5
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro5, FilenameProjects); }
        }

        string LegacyProjectsFilenamePro6
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro6, FilenameProjects); }
        }

        /// <summary>
        /// Recent list of the current store; legacy counterparts exist here only for Pro 1 to Pro
        /// 5.
        /// </summary>
        string RecentProjectsFilename
        {
            get { return Path.Combine(ProjectStoreFolder, FilenameRecent); }
        }

        
        string LegacyRecentProjectsFilenamePro1
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro1, FilenameRecent); }
        }

        string LegacyRecentProjectsFilenamePro2
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro2, FilenameRecent); }
        }

        string LegacyRecentProjectsFilenamePro3
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro3, FilenameRecent); }
        }

        string LegacyRecentProjectsFilenamePro4
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro4, FilenameRecent); }
        }

        string LegacyRecentProjectsFilenamePro5
        {
            get { return Path.Combine(LegacyProjectStoreFolderPro5, FilenameRecent); }
        }

        #endregion
        
        /// <summary>
        /// Observable so bound views follow adds, moves and removals; SortProjects reorders with
        /// Move rather than rebuilding the collection.
        /// </summary>
        public ObservableCollection<NGProject> Projects { get; private set; }
        public ObservableCollection<NGRecentProject> RecentProjects { get; private set; }

        /// <summary>
        /// Key and IV handed to every encryptor and decryptor in this class, so a file or package
        /// part written by one method can be read back by the matching loader.
        /// </summary>
        byte[] key = new byte[32];
        byte[] iv = new byte[16];

        AesCryptoServiceProvider cryptoProvider = new AesCryptoServiceProvider();

        private NGProjectController()
        {
            Projects = new ObservableCollection<NGProject>();
            RecentProjects = new ObservableCollection<NGRecentProject>();
        }

        /// <summary>
        /// Created on first read, so the folder exists on disk before any path built from it is
        /// used.
        /// </summary>
        public string ProjectStoreFolder
        {
            get
            {
                if (projectStoreFolder == null)
                {
                    projectStoreFolder = CreateProjectStoreFolder();
                }
                return projectStoreFolder;
            }
        }

        /// <summary>
        /// Every legacy folder sits under the user's local application data as the old application
        /// folder plus the Projects subfolder.
        /// </summary>
        string LegacyProjectStoreFolderWeb2Date
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    LegacyAppFolderWeb2Date,
                    FolderNameProjectStore);
            }
        }

        string LegacyProjectStoreFolderPro1
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    LegacyAppFolderPro1,
                    FolderNameProjectStore);
            }
        }

        string LegacyProjectStoreFolderPro2
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    LegacyAppFolderPro2,
                    FolderNameProjectStore);
            }
        }

        string LegacyProjectStoreFolderPro3
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    LegacyAppFolderPro3,
                    FolderNameProjectStore);
            }
        }

        string LegacyProjectStoreFolderPro4
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    LegacyAppFolderPro4,
                    FolderNameProjectStore);
            }
        }

        string LegacyProjectStoreFolderPro5
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    LegacyAppFolderPro5,
                    FolderNameProjectStore);
            }
        }

        string LegacyProjectStoreFolderPro6
        {
            get
            {
                return Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), 
                    LegacyAppFolderPro6,
                    FolderNameProjectStore);
            }
        }
        

        /// <summary>
        /// Puts the Projects subfolder under the folder returned by
        /// NGSessionController.CreateApplicationFolder and creates it only when it is missing.
        /// </summary>
        string CreateProjectStoreFolder()
        {
            string folder = Path.Combine(
                NGSessionController.CreateApplicationFolder(),
                FolderNameProjectStore);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        
        /// <summary>
        /// Only the first existing file in the chain is loaded: the current store, then legacy
        /// folders from Pro 6 down to Pro 1, then the LegacyAppFolderWeb2Date folder. Nothing is
        /// written back here; a later SaveProjects stores the list at the current path. If no file
        /// exists, Projects is left untouched.
        /// </summary>
        public void LoadProjects()
        {
            if (File.Exists(ProjectsFilename))
            {
                LoadProjects(ProjectsFilename);
            }
            else if (File.Exists(LegacyProjectsFilenamePro6))
            {
                // Previews are copied into the current store before loading, so preview names in
                // the loaded projects resolve against ProjectStoreFolder just like current ones.
                CopyPreviewImagesFromLegacyStoreFolder(LegacyProjectStoreFolderPro6);
                LoadProjects(LegacyProjectsFilenamePro6);
            }
            else if (File.Exists(LegacyProjectsFilenamePro5))
            {
                CopyPreviewImagesFromLegacyStoreFolder(LegacyProjectStoreFolderPro5);
                LoadProjects(LegacyProjectsFilenamePro5);
            }
            else if (File.Exists(LegacyProjectsFilenamePro4))
            {
                CopyPreviewImagesFromLegacyStoreFolder(LegacyProjectStoreFolderPro4);
                LoadProjects(LegacyProjectsFilenamePro4);
            }
            else if (File.Exists(LegacyProjectsFilenamePro3))
            {
                CopyPreviewImagesFromLegacyStoreFolder(LegacyProjectStoreFolderPro3);
                LoadProjects(LegacyProjectsFilenamePro3);
            }
            else if (File.Exists(LegacyProjectsFilenamePro2))
            {
                CopyPreviewImagesFromLegacyStoreFolder(LegacyProjectStoreFolderPro2);
                LoadProjects(LegacyProjectsFilenamePro2);
            }
            else if (File.Exists(LegacyProjectsFilenamePro1))
            {
                CopyPreviewImagesFromLegacyStoreFolder(LegacyProjectStoreFolderPro1);
                LoadProjects(LegacyProjectsFilenamePro1);
            }
            else if (File.Exists(LegacyProjectsFilenameWeb2Date))
            {
                CopyPreviewImagesFromLegacyStoreFolder(LegacyProjectStoreFolderWeb2Date);
                LoadProjects(LegacyProjectsFilenameWeb2Date);
            }
        }
        
        /// <summary>
        /// Copies every .jpg in the legacy folder into the current store under the same file name.
        /// </summary>
        private void CopyPreviewImagesFromLegacyStoreFolder(string folder)
        {
            // Any exception ends the copying but is swallowed, so the project load that follows
            // still runs.
            try
            {
                string[] images = Directory.GetFiles(folder, "*.jpg");
                foreach (string image in images)
                {
                    string destFile = Path.Combine(ProjectStoreFolder, Path.GetFileName(image));
                    File.Copy(image, destFile);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Replaces Projects with the contents of one encrypted file. Decryption, parsing and
        /// building the list all finish before the first Add, so a failure in those steps is
        /// swallowed and leaves Projects empty rather than half filled.
        /// </summary>
        public void LoadProjects(string filename)
        {
            try
            {
                Projects.Clear();
                if (File.Exists(filename))
                {
                    using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
                    {
                        // The stream is decrypted while XDocument.Load reads it; the whole
                        // document is in memory before any project is added.
                        using (CryptoStream cs = new CryptoStream(fs, cryptoProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read))
                        {
                            foreach (NGProject project in LoadProjects(XDocument.Load(cs)))
                            {
                                Projects.Add(project);
                            }
                        }
                    }
                }

            }
            catch
            {
            }

        }

        /// <summary>
        /// Every project element anywhere in the document becomes one NGProject built from that
        /// element.
        /// </summary>
        private List<NGProject> LoadProjects(XDocument projectXML)
        {
            List<NGProject> projects = new List<NGProject>();
            foreach(XElement node in projectXML.Descendants(NodeProject))
            {
                projects.Add(new NGProject(node));
            }
            return projects;
        }

        /// <summary>
        /// Same fallback as LoadProjects, but the chain runs only from Pro 5 down to Pro 1; the Pro
        /// 6 and LegacyAppFolderWeb2Date folders are not tried for recents.
        /// </summary>
        public void LoadRecentProjects()
        {
            if (File.Exists(RecentProjectsFilename))
            {
                LoadRecentProjects(RecentProjectsFilename);
            }
            else if (File.Exists(LegacyRecentProjectsFilenamePro5))
            {
                LoadRecentProjects(LegacyRecentProjectsFilenamePro5);
            }
            else if (File.Exists(LegacyRecentProjectsFilenamePro4))
            {
                LoadRecentProjects(LegacyRecentProjectsFilenamePro4);
            }
            else if (File.Exists(LegacyRecentProjectsFilenamePro3))
            {
                LoadRecentProjects(LegacyRecentProjectsFilenamePro3);
            }
            else if (File.Exists(LegacyRecentProjectsFilenamePro2))
            {
                LoadRecentProjects(LegacyRecentProjectsFilenamePro2);
            }
            else if (File.Exists(LegacyRecentProjectsFilenamePro1))
            {
                LoadRecentProjects(LegacyRecentProjectsFilenamePro1);
            }
        }

        /// <summary>
        /// Rebuilds RecentProjects from the file, then appends an entry for every loaded project
        /// that has none, which is why Projects must be loaded first. The order is file order, then
        /// the remaining projects in Projects order.
        /// </summary>
        public void LoadRecentProjects(string filename)
        {
            RecentProjects.Clear();
            try
            {
                if (File.Exists(filename))
                {
                    using (FileStream fs = File.Open(filename, FileMode.Open, FileAccess.Read))
                    {
                        using (CryptoStream cs = new CryptoStream(fs, cryptoProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read))
                        {
                            foreach (NGRecentProject recentProject in LoadRecentProjects(XDocument.Load(cs)))
                            {
                                // A matching project supplies the current caption; the stored
                                // login, password and DontSave carry over. Entries with no
                                // matching project are kept as read.
                                NGProject project = Projects.FirstOrDefault(p => p.Url == recentProject.Url);
                                if (project != null)
                                {
                                    RecentProjects.Add(new NGRecentProject()
                                    {
                                        Caption = project.DisplayCaption,
                                        Url = project.Url,
                                        Login = recentProject.Login,
                                        Password = recentProject.Password,
                                        DontSave = recentProject.DontSave
                                    });
                                }
                                else
                                {
                                    RecentProjects.Add(recentProject);
                                }
                            }
                        }
                    }
                }

            }
            catch 
            {
            }
            finally
            {

                // Runs even when the file is missing, cannot be decrypted or is malformed.
                // Example: Projects A, B, C and a file listing C then X give RecentProjects C, X,
                // A, B.
                foreach(NGProject project in Projects)
                {
                    if(RecentProjects.FirstOrDefault(p => p.Url == project.Url ) == null)
                    {
                        RecentProjects.Add(new NGRecentProject()
                        {
                            Caption = project.DisplayCaption,
                            Url = project.Url
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Always writes to the current store path, never to a legacy one.
        /// </summary>
        public void SaveRecentProjects()
        {
            SaveRecentProjects(RecentProjectsFilename);
        }
        /// <summary>
        /// Replaces the file (FileMode.Create) with a recentprojects document holding one
        /// RecentProject element per entry.
        /// </summary>
        public void SaveRecentProjects(string filename)
        {
            XDocument recentXml = new XDocument(
                new XElement(
                    "recentprojects",
                    new XAttribute(NodeVersion, FileVersion)
                )
                );
            SaveRecentProjects(recentXml);

            using (FileStream fs = File.Open(filename, FileMode.Create, FileAccess.Write))
            {
                // Disposing the CryptoStream writes the final padded block, so the nested using
                // blocks must close it before the file stream closes.
                using (CryptoStream cs = new CryptoStream(fs, cryptoProvider.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                {
                    recentXml.Save(cs);
                }
            }
        }


        /// <summary>
        /// Moves the Url to the front of the list, adding it with a caption from
        /// NGUI.CaptionFromUrl if absent. Example: A, B, C pushed with C gives C, A, B; then
        /// pushing D gives D, C, A, B. The change is in memory until SaveRecentProjects.
        /// </summary>
        public void PushRecentUrl(string url)
        {
            NGRecentProject recent = RecentProjects.FirstOrDefault(p => p.Url == url);
            if (recent == null)
            {
                recent = new NGRecentProject { Caption = NGUI.CaptionFromUrl(url), Url = url };
                RecentProjects.Insert(0, recent);
            }
            else
            {
                RecentProjects.Remove(recent);
                RecentProjects.Insert(0, recent);
            }
        }

        /// <summary>
        /// Sorts by DisplayCaption in place: step i moves the item that belongs at position i from
        /// wherever it now is. Example: c, a, b; i=0 moves a from 1 to 0 giving a, c, b; i=1 moves
        /// b from 2 to 1 giving a, b, c; i=2 moves nothing.
        /// </summary>
        public void SortProjects()
        {
            var sortedProjects = Projects.ToList();
            sortedProjects.Sort(CompareProject);
            for (int i = 0; i < sortedProjects.Count; i++)
            {
                Projects.Move(Projects.IndexOf(sortedProjects[i]), i);
            }
        }
        /// <summary>
        /// string.CompareTo compares by the current culture, not ordinally.
        /// </summary>
        private static int CompareProject(NGProject x, NGProject y)
        {
            return x.DisplayCaption.CompareTo(y.DisplayCaption);
        }

        /// <summary>
        /// Each RecentProject element becomes one entry, with the defaults given to SafeValue
        /// standing in for missing child elements. The query is lazy and runs when the caller
        /// enumerates it over the loaded document.
        /// </summary>
        private System.Collections.Generic.IEnumerable<NGRecentProject> LoadRecentProjects(XDocument recentsXML)
        {
            var recents = from recent in recentsXML.Descendants("RecentProject")
                          select new NGRecentProject
                          {
                              Caption = recent.Element("Caption").SafeValue(""),
                              Login = recent.Element("Login").SafeValue(""),
                              Password = recent.Element("Password").SafeValue(""),
                              Url = recent.Element("Url").SafeValue(""),
                              DontSave = recent.Element("DontSave").SafeValue(false),
                          };
            return recents;
        }

        /// <summary>
        /// Adds one RecentProject element per entry in list order, using the child names the loader
        /// reads; Login and Password are written as they are held.
        /// </summary>
        private void SaveRecentProjects(XDocument recentXml)
        {
            foreach (NGRecentProject recentProject in RecentProjects)
            {
                recentXml.Root.Add(new XElement("RecentProject",
                    new XElement("Url", recentProject.Url),
                    new XElement("Caption", recentProject.Caption),
                    new XElement("Login", recentProject.Login),
                    new XElement("Password", recentProject.Password),
                    new XElement("DontSave", recentProject.DontSave)));
            }
        }


        public void SaveProjects(IEnumerable<NGProject> projects)
        {
            SaveProjects(projects, ProjectsFilename);
        }

        public void SaveProjects()
        {
            SaveProjects(Projects);
        }

        /// <summary>
        /// Replaces the file with a projects root carrying the version attribute and one project
        /// element per item, encrypted with the shared key and IV.
        /// </summary>
        public void SaveProjects(IEnumerable<NGProject> projects, string filename)
        {
            XDocument projectXML = new XDocument(
                new XElement(
                    NodeProjects, 
                    new XAttribute(NodeVersion,FileVersion)
                )
                );
            SaveProjects(projects, projectXML);

            using (FileStream fs = File.Open(filename, FileMode.Create, FileAccess.Write))
            {
                using (CryptoStream cs = new CryptoStream(fs, cryptoProvider.CreateEncryptor(key, iv), CryptoStreamMode.Write))
                {
                    projectXML.Save(cs);
                }
            }
        }

        /// <summary>
        /// Creates a new package at the filename. The projects part is written first because each
        /// preview relationship is attached to it, and the package is closed even if writing a part
        /// throws.
        /// </summary>
        public void SaveProjectsAndPreviews(IEnumerable<NGProject> projects, string filename)
        {
            package = Package.Open(filename, FileMode.Create, FileAccess.ReadWrite);
            try
            {
                CreatePackagePartProjects(projects);
                CreatePackagePartsPreview(projects);
            }
            finally
            {
                if (package != null)
                package.Close();
            }
        }

        /// <summary>
        /// Imports a package made by SaveProjectsAndPreviews. With overwrite the imported list
        /// replaces Projects and 0 is returned; otherwise non-colliding projects are appended and
        /// the number skipped is returned.
        /// </summary>
        public int LoadProjectsAndPreviews(string filename, bool overwrite)
        {
            package = Package.Open(filename, FileMode.Open, FileAccess.Read);
            try
            {

                // The first package-level relationship is taken as the projects part;
                // CreatePackagePartProjects creates exactly one such relationship on export. With
                // none, an exception is thrown before anything changes.
                PackageRelationship relationship1 = (from PackageRelationship rel1 in package.GetRelationships()
                                                    select rel1).FirstOrDefault();
                if (relationship1 == null)
                    throw new Exception("Project Relationship not found");

                packagePartProjects = package.GetPart(relationship1.TargetUri);


                List<NGProject> projects;
                using (CryptoStream cs = new CryptoStream(packagePartProjects.GetStream(), cryptoProvider.CreateDecryptor(key, iv), CryptoStreamMode.Read))
                {
                    projects = LoadProjects(XDocument.Load(cs));
                }

                // Previews are extracted for every imported project, including ones later skipped
                // as collisions.
                GetPreviews(projects);

                if (overwrite)
                {
                    Projects.Clear();
                    foreach (NGProject project in projects)
                    {
                        Projects.Add(project);
                    }
                    return 0;
                }
                else
                {
                    // Each candidate is checked against Projects as it grows, so imports that
                    // collide with each other count too. Example: three imported, the first shares
                    // a Url with an existing project and the other two share FTP base url, host
                    // and login; the first is skipped, the second added, the third skipped, and 2
                    // is returned.
                    int addConflicts = 0;
                    foreach (NGProject project in projects)
                    {
                        if (CollidesWithExisting(project))
                        {
                            addConflicts++;
                        }
                        else
                        {
                            Projects.Add(project);
                        }
                    }

                    return addConflicts;
                }
            }
            finally
            {
                if (package != null)
                    package.Close();
            }

        }

        private void GetPreviews(List<NGProject> projects)
        {
            foreach (NGProject project in projects)
            {
                GetPreview(project);
            }
        }

        /// <summary>
        /// Extracts a preview only when the project names one and the projects part holds a
        /// relationship with the project's Id. The target is resolved relative to its source part.
        /// A file with the same name already in the store is kept, not overwritten.
        /// </summary>
        private void GetPreview(NGProject project)
        {
            if (project.Preview != "" && packagePartProjects.RelationshipExists(project.Id))
            {
                PackageRelationship relationshipPreview = packagePartProjects.GetRelationship(project.Id);
                Uri partUriImage = PackUriHelper.ResolvePartUri(relationshipPreview.SourceUri, relationshipPreview.TargetUri);
                PackagePart partImage = package.GetPart(partUriImage);

                string filename = Path.Combine(ProjectStoreFolder, project.Preview);
                if (!File.Exists(filename))
                {
                    using (Stream s = partImage.GetStream())
                    {
                        using (Stream d = File.Create(filename))
                        {
                            PackageUtil.CopyStream(s, d);
                        }
                    }
                }
            }
        }

        private void CreatePackagePartsPreview(IEnumerable<NGProject> projects)
        {
            foreach (NGProject project in projects)
            {
                CreatePackagePartPreview(project);
            }
        }

        /// <summary>
        /// Adds the image as a part under /Previews/ only when the file exists in the store, with
        /// its MIME type taken from the file name by PackageUtil. The relationship id is the
        /// project Id, which GetPreview looks up on import.
        /// </summary>
        private void CreatePackagePartPreview(NGProject project)
        {
            if (!String.IsNullOrEmpty(project.Preview))
            {
                string filename = Path.Combine(ProjectStoreFolder, project.Preview);
                if (File.Exists(filename))
                {
                    Uri uriImage = new Uri("Previews/" + project.Preview, UriKind.Relative);
                    PackagePart partImage = package.CreatePart(PackUriHelper.CreatePartUri(uriImage), PackageUtil.GetMimeType(project.Preview), CompressionOption.Maximum);

                    using (Stream s = new FileStream(filename, FileMode.Open, FileAccess.Read))
                    {
                        PackageUtil.CopyStream(s, partImage.GetStream());
                    }

                    // The target is stored relative to the projects part, and GetPreview turns it
                    // back with ResolvePartUri.
                    Uri relativeUriImage = PackUriHelper.GetRelativeUri(packagePartProjects.Uri, partImage.Uri);
                    packagePartProjects.CreateRelationship(relativeUriImage, TargetMode.Internal, @"http://schemas.example/types/raltavik/pro/ngprojects/preview", project.Id);
                }
            }
        }

        /// <summary>
        /// Creates the /Projects/Projects.xml part, registers it through a package-level
        /// relationship that the importer looks for, and writes the encrypted project XML into it.
        /// The part's content is ciphertext, labeled application/octet-stream.
        /// </summary>
        private void CreatePackagePartProjects(IEnumerable<NGProject> projects)
        {
            Uri uriXArchitect = new Uri("Projects/Projects.xml", UriKind.Relative);
            packagePartProjects = package.CreatePart(PackUriHelper.CreatePartUri(uriXArchitect), "application/octet-stream", CompressionOption.Maximum);
            package.CreateRelationship(packagePartProjects.Uri, TargetMode.Internal, @"http://schemas.example/types/raltavik/pro/ngprojects/projects");
            XDocument projectXML = new XDocument(
                new XElement(
                    NodeProjects,
                    new XAttribute(NodeVersion, FileVersion)
                )
                );
            SaveProjects(projects, projectXML);

            using (
            CryptoStream cs =
                new CryptoStream(
                    packagePartProjects.GetStream(),
                    cryptoProvider.CreateEncryptor(key, iv),
                    CryptoStreamMode.Write))
            {
                projectXML.Save(cs);
            }
        }

        /// <summary>
        /// Clears the list in memory only; the file changes at the next SaveRecentProjects.
        /// </summary>
        public void ClearRecentProjects()
        {
            RecentProjects.Clear();
        }

        /// <summary>
        /// Resets credentials on every entry in memory; they stay in the file until the next
        /// SaveRecentProjects.
        /// </summary>
        public void ClearSavedCredentials()
        {
            foreach(NGRecentProject recentProject in RecentProjects)
            {
                recentProject.Login = "";
                recentProject.Password = "";
                recentProject.DontSave = false;
            }
        }



        /// <summary>
        /// True when any existing project matches on any one of three keys: the Url; the database
        /// schema together with the table prefix; or FTP base url, host name and login together.
        /// Example: two projects on different Urls but with the same schema and prefix still
        /// collide.
        /// </summary>
        public bool CollidesWithExisting(NGProject project)
        {
            foreach (NGProject existing in Projects)
            {
                if (existing.Url == project.Url)
                    return true;

                if (existing.DatabaseSchema == project.DatabaseSchema && existing.DatabaseTablePrefix == project.DatabaseTablePrefix)
                    return true;

                if (existing.FTPBaseUrl == project.FTPBaseUrl && existing.FTPHostName == project.FTPHostName && existing.FTPLogin == project.FTPLogin)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Each project fills its own project element, which LoadProjects(XDocument) later finds by
        /// that name.
        /// </summary>
        private void SaveProjects(IEnumerable<NGProject> projects, XDocument saveDocument)
        {
            foreach (NGProject project in projects)
            {
                XElement projectElement = new XElement(NodeProject);
                project.SaveToXML(projectElement);
                saveDocument.Root.Add(projectElement);
            }
        }

        /// <summary>
        /// Updates only an entry that already has this Url; an unknown Url changes nothing and adds
        /// no entry. The values are persisted by SaveRecentProjects.
        /// </summary>
        internal void SaveCredentials(string url, string login, string password, bool dontSave)
        {
            NGRecentProject recentProject = RecentProjects.FirstOrDefault(r => r.Url == url);
            if (recentProject != null)
            {
                recentProject.Login = login;
                recentProject.Password = password;
                recentProject.DontSave = dontSave;
            }
        }
    }
}
