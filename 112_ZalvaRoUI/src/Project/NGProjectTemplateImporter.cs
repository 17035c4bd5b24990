/*
 * Installs a project template package onto a server: it opens the package, reads the objects
 * described in its project part, then sets up the server, logs in, and saves each object and
 * uploads its file assets. Callers set the connection and file properties, then call
 * LoadProjectTemplate, InstallProjectTemplate and CloseProjectTemplate in that order. The loaded
 * package, project part and object list are shared by every later step. After each object is
 * installed, the InstallProgress event reports progress and can cancel the rest of the install.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Xml;

namespace ZalvaRo.UI.Project
{
    public class NGProjectTemplateImporter
    {

        /// <summary>
        /// Relationship type that marks the package's project part.
        /// </summary>
        private const string RelationShipProject = "http://www.templates.example/types/raltavik/pro/ngproject/project";
       /// <summary>
       /// Relationship type used on the project part to link each file property to its asset part.
       /// </summary>
       private const string RelationShipAsset = "http://www.templates.example/types/raltavik/pro/ngproject/asset";
       private const string RelationShipIdProject = "project";
       private const string NodeObjects = "objects";
       private const string NodeObject = "object";
        

        private Package projectPackage;
        /// <summary>
        /// Part holding the objects XML; its relationships are searched to find file assets.
        /// </summary>
        private PackagePart projectPart;
        private XmlDocument projectXml;
        private List<NGObject> projectObjects;
        /// <summary>
        /// Stays null until Login succeeds, which is why Logout checks it.
        /// </summary>
        private NGSession session;
        private NGObjectController<NGObject> objectController;


        #region Properties

        public string ServerURL { get; set; }
        public string SystemPassword { get; set; }
        public string LoginName { get; set; }
        public string Password { get; set; }
        public string ProjectTemplateFilename { get; set; }

        /// <summary>
        /// Valid only after LoadProjectTemplate has filled the object list.
        /// </summary>
        public int TotalObjects
        {
            get
            {
                return projectObjects.Count;
            }
        } 

        public bool IsCanceled { get; private set; }

        #endregion

        #region Init

        public void LoadProjectTemplate()
        {
            // The package is opened read-only and stays open until CloseProjectTemplate, because
            // assets are read from it during installation.
            projectPackage = Package.Open(this.ProjectTemplateFilename, FileMode.Open, FileAccess.Read);
            LoadProjectXML();
            LoadObjects();
        }

        public void InstallProjectTemplate()
        {
            // Server setup runs before login, and login must come before objects are saved,
            // because saving uses the session's object controller.
            Install();
            Login();
            InstallObjects();
        }


        public void CloseProjectTemplate()
        {
            // Requires the package opened by LoadProjectTemplate; logout is skipped when no
            // session was created.
            Logout();
            projectPackage.Close();
        }
        #endregion

        #region Install

        /// <summary>
        /// Raise an install progress event
        /// </summary>
        /// <param name="current"></param>
        /// <param name="name"></param>
        private void OnInstallProgess(int current, string name, ref bool cancelInstall)
        {
            if (InstallProgress != null)
            {
                // The total is always the full object count, even if the install stops early.
                InstallProgress(current, projectObjects.Count, name, ref cancelInstall);
            }
        }


        /// <summary>
        /// Copy stream oject
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        private void CopyStream(Stream source, Stream target)
        {
            byte[] buffer = new byte[4096];
            int numBytes = 0;
            // Copies in chunks of up to 4096 bytes until Read returns 0 at the end of the source.
            while ((numBytes = source.Read(buffer, 0, 4096)) > 0)
            {
                target.Write(buffer, 0, numBytes);
            }
        }


        /// <summary>
        /// Logout
        /// </summary>
        private void Logout()
        {
            if (session != null)
            {
                NGSessionController.Logout(session);
            }
        }

        /// <summary>
        /// Install all objects
        /// </summary>
        private void InstallObjects()
        {
            int i = 0;

            foreach (NGObject projectObject in projectObjects)
            {
                // Save
                bool cancelInstall = false;
                InstallObject(projectObject);

                // The index is 0-based and reported after the object is saved. For three objects
                // the event sees 0, 1 and 2 with a total of 3, so the object being reported when
                // cancel is set is already installed.
                OnInstallProgess(i++, GetDisplayCaption(projectObject), ref cancelInstall);
                if (cancelInstall)
                {
                    IsCanceled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Find display caption
        /// </summary>
        /// <param name="projectObject"></param>
        private string GetDisplayCaption(NGObject projectObject)
        {
            string result = null;

            // A non-empty "name" property in the "name" domain is used first. A non-empty
            // "caption" overrides it, and null is returned when neither exists.
            NGProperty name = projectObject.Properties.Find(p => p.Name == "name" && p.Domain == "name");

            if (name != null && name.ValueString != "")
            {
                result = name.ValueString;
            }

            NGProperty caption = projectObject.Properties.Find(p => p.Name == "caption" && p.Domain == "name");
            if (caption != null && caption.ValueString != "")
            {
                result = caption.ValueString;
            }

            return result;
        }



        /// <summary>
        /// Install an object
        /// </summary>
        private void InstallObject(NGObject projectObject)
        {
            // Save
            objectController.Save(projectObject, true, false, false, false, true);
            // Assets are uploaded only after the object itself has been saved.
            UploadFileProperties(projectObject);
        }

        /// <summary>
        /// Upload all file properties
        /// </summary>
        /// <param name="projectObject"></param>
        private void UploadFileProperties(NGObject projectObject)
        {
            // Refreshes the local cache states first, so the state checks below reflect files
            // already present in the cache.
            objectController.UpdateFileStateLocalCache(projectObject);
            foreach (NGProperty property in projectObject.Properties)
            {
                if (property.Type == NGProperty.PropertyTypes.TypeFile && property.ValueFile != "")
                {
                    // Find relationship
                    PackageRelationship relationShip = GetAssetRelationShip(projectObject.ObjectUID, property.Name, property.Index);
                    if (relationShip == null)
                    {
                        // A missing asset throws and ends the install; objects saved before it are
                        // not undone here.
                        throw new Exception(String.Format("Relationship {0}.{1}.{2} not found", projectObject.ObjectUID, property.Name, property.Index));
                    }

                    // Get part
                    Uri fileUri =PackUriHelper.ResolvePartUri(relationShip.SourceUri, relationShip.TargetUri);
                    PackagePart filePart = projectPackage.GetPart(fileUri);
                    if (filePart == null)
                    {
                        throw new Exception(String.Format("Part {0}.{1}.{2} not found", projectObject.ObjectUID, property.Name, property.Index));
                    }


                    // Check file state
                    if (property.FileData.StateServer != NGFileData.States.Complete)
                    {
                        // Check local cach
                        if (property.FileData.StateLocalCache != NGFileData.States.Complete)
                        {
                            // Write file
                            string fileName = NG.CombinePathsWindows(session.ProjectCacheFolder, property.FileData.PathWindows, property.FileData.Filename);
                            // The combined path comes from the package's object data, so it is
                            // checked against the cache folder before anything is written.
                            if (!IsInsideFolder(session.ProjectCacheFolder, fileName))
                            {
                                throw new Exception(String.Format("File {0}.{1}.{2} is outside the project cache folder", projectObject.ObjectUID, property.Name, property.Index));
                            }
                            // An existing cache file is kept as it is and not overwritten, and it
                            // is still marked Complete.
                            if (!File.Exists(fileName))
                            {
                                NG.CreateObjectStoreFolder(property.FileData.PathWindows, session);
                                using (Stream source = filePart.GetStream())
                                {
                                    using (Stream dest = File.Create(fileName))
                                    {
                                        CopyStream(source, dest);
                                    }
                                }

                            }
                            // The state is set to Complete even when a file already existed, so
                            // the upload below works from the cache copy.
                            property.FileData.StateLocalCache = NGFileData.States.Complete;
                        }
                        objectController.UploadFile(projectObject, property.FileData, null);
                    }
                }
            }
        }


        /// <summary>
        /// Check that a file path lies within a folder
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string fileName)
        {
            // An empty base folder is treated as the current directory. Both paths are made
            // absolute before they are compared.
            string root = Path.GetFullPath(String.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                // The trailing separator stops a sibling folder with the same prefix from
                // matching. For example, root "C:\cache\" does not match "C:\cache2\a.txt".
                root += Path.DirectorySeparatorChar;
            }
            string fullName = Path.GetFullPath(fileName);
            // The comparison ignores case.
            return fullName.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Return file relationship
        /// </summary>
        /// <param name="id"></param>
        private PackageRelationship GetAssetRelationShip(string id)
        {
            // Takes the first asset relationship of the project part whose Id matches exactly;
            // returns null when there is none.
            return projectPart.GetRelationships().Where(rel => rel.RelationshipType == RelationShipAsset && rel.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// Return file relationship
        /// </summary>
        private PackageRelationship GetAssetRelationShip(string objectUid, string propertyName, string propertyIndex)
        {
            // Relationship Ids take the form objectUid.propertyName, with .propertyIndex added
            // when the index is set. For example, "A1.image" or "A1.image.2".
            if (propertyIndex == "")
            {
                return GetAssetRelationShip(objectUid + "." + propertyName);
            }
            else
            {
                return GetAssetRelationShip(objectUid + "." + propertyName + "." + propertyIndex);
            }
        }

        #endregion


        #region Login, Install, Logout

        /// <summary>
        /// Install project
        /// </summary>
        private void Install()
        {
            // Uses the system password and the server URL set by the caller.
            NGRestInstall.Install(SystemPassword, NGRestInstall.InstallLevels.RootOnly, true, true, ServerURL);
        }

        /// <summary>
        /// Login
        /// </summary>
        private void Login()
        {
            session = NGSessionController.Login(ServerURL, LoginName, Password,true);
            // The controller is bound to this session and is used for every save and upload.
            objectController = new NGObjectController<NGObject>(session);
        }

        #endregion

        #region Load project objects

        /// <summary>
        /// Load all objects
        /// </summary>
        private void LoadObjects()
        {

            projectObjects = new List<NGObject>();
            

            // Only element children of the objects root become objects, so text and comment nodes
            // are ignored; the document order is also the install order.
            foreach (XmlNode objectNode in projectXml.DocumentElement.ChildNodes)
            {
                if (objectNode.NodeType == XmlNodeType.Element)
                {
                    NGObject obj = new NGObject();
                    NGRestLoadObject<NGObject>.LoadObjectNode(obj, (XmlElement)objectNode);
                    projectObjects.Add(obj);
                }
            }

        }



        /// <summary>
        /// Load project.xml
        /// </summary>
        private void LoadProjectXML()
        {
            // The first package-level relationship of the project type is taken; when none exists
            // the check below reports it.
            PackageRelationship projectRelationship = projectPackage.GetRelationships().Where(rel => rel.RelationshipType == RelationShipProject).FirstOrDefault();
            if (projectRelationship == null)
            {
                throw new Exception("Project Relationship not found");
            }
            
            // Stored for later use, because asset relationships are read from this part.
            projectPart = projectPackage.GetPart(projectRelationship.TargetUri);
      
            projectXml = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the project XML are not
            // fetched.
            projectXml.XmlResolver = null;
            projectXml.Load(projectPart.GetStream());

            // The root element must be "objects"; otherwise loading stops with an exception.
            if (projectXml.DocumentElement.Name != NodeObjects)
            {
                throw new Exception("Object node not found");
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Install progress delegate
        /// </summary>
        public delegate void InstallProgressDelegate(int current, int total, string name,ref bool cancelInstall);
        /// <summary>
        /// Handlers receive cancelInstall by reference; setting it to true stops the install after
        /// the current object.
        /// </summary>
        public event InstallProgressDelegate InstallProgress;

        #endregion

    }
}
