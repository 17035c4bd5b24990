/*
 * Stores imported license files in a folder under the common application data directory and merges
 * the permissions of every stored file into one table. ImportFile validates a license with the
 * client salt and saves it again under a name derived from its signature. LoadFromStorage rebuilds
 * the file list and the merged table from that folder and silently skips files that fail to load.
 * The merged permissions can be exported as text, and as a hash that also covers the server salt
 * and the customer fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZalvaRo.AppPermissions
{
    public class NGAppPermissionsController
    {
        private string storageFolder;
        private string saltClient;
        private string saltServer;


        public string CustomerName { get; set; }
        public string CustomerEmail { get; set; }
        public string CustomerId { get; set; }

        
        public Dictionary<string, NGAppPermission> Permissions { get; private set; }
        public List<NGAppPermissionFile> PermissionFiles { get; private set; }

        /// <summary>
        /// An unknown id yields a new permission with value 0 and no expiry, so callers need no
        /// existence check.
        /// </summary>
        public NGAppPermission this[string id]
        {
            get
            {
                if (Permissions.ContainsKey(id))
                {
                    return Permissions[id];
                }

                return new NGAppPermission();
            }
        }

        /// <summary>
        /// Produces "id:expire:value" entries joined by commas, with empty expiry text when there
        /// is none. For example, core with value 2 and no expiry gives "core::2".
        /// </summary>
        public string GetPermissionData()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var item in Permissions)
            {
                if (sb.Length != 0)
                {
                    sb.Append(",");
                }
                sb.AppendFormat("{0}:{1}:{2}", item.Key, NGAppPermission.DateToString(item.Value.Expire), item.Value.Value);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Hashes the installation id, the fixed product string, the customer fields and the server
        /// salt, then each permission's id, value and expiry text. Any change to this order or
        /// content changes the result.
        /// </summary>
        public string GetPermissionDataSignature(string installationId)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(installationId);
            sb.Append("RALTAVIK Pro 8");
            sb.Append(CustomerName);
            sb.Append(CustomerEmail);
            sb.Append(CustomerId);
            sb.Append(saltServer);
            foreach (var item in Permissions)
            {
                sb.Append(item.Key);
                sb.Append(item.Value.Value);
                sb.Append(NGAppPermission.DateToString(item.Value.Expire));
            }

            return NGAppPermissionFile.SHA256(sb.ToString());
        }

        /// <summary>
        /// Recomputed on every access from the folder name given to the constructor.
        /// </summary>
        private string StoragePath
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), storageFolder);
            }
        }


        /// <summary>
        /// FromFile throws if the license fails validation, and in that case no license file is
        /// written to storage.
        /// </summary>
        public void ImportFile(string fileName)
        {
            if (Directory.Exists(StoragePath) == false)
            {
                Directory.CreateDirectory(StoragePath);
            }
            
            NGAppPermissionFile file = NGAppPermissionFile.FromFile(fileName,saltClient);
            // Naming the file by its signature means importing the same license twice overwrites
            // one file instead of adding a copy.
            file.SaveToFile(GetPathForSignture(file.Signature));
             
        }

        private string GetPathForSignture(string signature)
        {
           return Path.Combine(StoragePath, signature + NGAppPermissionFile.ExtensionLic);

        }


        /// <summary>
        /// The signature is the key that GetPathForSignture turns into the stored file name.
        /// </summary>
        public void DeleteLicense(string signature)
        {
            File.Delete(GetPathForSignture(signature));
        }
       
        public NGAppPermissionsController(string storageFolder,string saltClient,string saltServer) 
        {
            this.storageFolder = storageFolder;
            this.saltClient = saltClient;
            this.saltServer = saltServer;

            PermissionFiles = new List<NGAppPermissionFile>();
            Permissions = new Dictionary<string, NGAppPermission>();
            CustomerEmail = "";
            CustomerId = "";
            CustomerName = "";

        }

    
        /// <summary>
        /// Assigns new collections instead of clearing the old ones, so references obtained earlier
        /// keep the old data. The customer fields are not reset and keep their values unless a
        /// loaded file sets them.
        /// </summary>
        public void LoadFromStorage() 
        {
            PermissionFiles = new List<NGAppPermissionFile>();
            Permissions = new Dictionary<string, NGAppPermission>();
            if (Directory.Exists(StoragePath))
            {
                // Subfolders are searched as well.
                foreach (string file in Directory.GetFiles(StoragePath, "*" + NGAppPermissionFile.ExtensionLic, SearchOption.AllDirectories))
                {
                    // Any failure, such as unreadable XML, a bad signature or the wrong product,
                    // skips only that file.
                    try
                    {
                        NGAppPermissionFile permFile = NGAppPermissionFile.FromFile(file, saltClient);
                        PermissionFiles.Add(permFile);
                        AddPermissionFile(permFile);
                    }
                    catch
                    {
                        
                    }
                }
            }
        }

        /// <summary>
        /// For each id, keeps the permission with the highest Value and ignores expiry. For
        /// example, core 1 from one file and core 3 from another merge to 3, even when the 3 has
        /// expired. On a tie, the permission loaded first stays.
        /// </summary>
        private void AddPermissionFile(NGAppPermissionFile permissionFile)
        {
            foreach (var fileItem in permissionFile.Permissions)
            {
                if(Permissions.ContainsKey(fileItem.Key)==false )
                {
                    Permissions.Add(fileItem.Key, fileItem.Value);
                }
                else if (Permissions[fileItem.Key].Value < fileItem.Value.Value) 
                {
                    Permissions[fileItem.Key] = fileItem.Value;
                }
                    
            }

            // The customer fields come from the last loaded file whose own core permission is
            // currently above 0, so the result depends on the order in which Directory.GetFiles
            // returns the files.
            if(permissionFile.Permissions.ContainsKey("core") && permissionFile.Permissions["core"].CurrentValue>0) 
            {
                CustomerName = permissionFile.CustomerName;
                CustomerId = permissionFile.CustomerId;
                CustomerEmail = permissionFile.CustomerEmail;
            }

        }



    }


}
