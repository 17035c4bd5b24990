/*
 * Writes backup data into a server. Open can first install a fresh system, then connects. After
 * that, each Store method sends one item through a REST call bound to the shared session. Each
 * GetLastChanged getter asks the server for the newest change UID it holds for one kind of item.
 * Plain objects carry their file properties as separate uploads taken from a map of local paths,
 * and bills carry an optional stream that this class closes after upload.
 */
using ZalvaRo;
using System;
using System.Collections.Generic;
using System.IO;

namespace NGBackup.ConnectorServer
{
    public class NGBackupDestinationServer : NGBackupBaseServer, IBackupDestination
    {
        public NGBackupDestinationServer(NGBackupConnectorServer backupConnector)
        {
            this.backupConnector = backupConnector;
        }

        /// <summary>
        /// The getter reads the site_id meta value once, with an empty default, and caches it.
        /// Setting a different value writes the meta first and updates the cache only after the
        /// write returns, so a throwing write leaves the old cached value. Setting the same value
        /// makes no call.
        /// </summary>
        public string SiteID
        {
            get
            {
                if (this.siteID == null)
                {
                    this.siteID = ReadMeta(MetaSiteId);
                }
                return this.siteID;
            }
            set
            {
                if (value != this.siteID)
                {
                    WriteMeta(MetaSiteId, value);
                    this.siteID = value;
                }
            }
        }

        /// <summary>
        /// Clears the cache on the open session, then reinstalls at the root-only (system) level with both
        /// create-new flags false; Install uses the URL and password, not the session.
        /// </summary>
        public void CleanUp()
        {
            var call1 = new NGRestClearCache
            {
                Session = this.session
            };
            call1.ClearCache();
            NGRestInstall.Install(this.backupConnector.SystemPassword, NGRestInstall.InstallLevels.RootOnly, false, false, this.backupConnector.ServerURL);
        }

        /// <summary>
        /// Installs only when alwaysCreateNew is true, so alwaysCreateNewShop has no effect
        /// otherwise. Connect comes after the install so the session is opened against the newly
        /// installed system.
        /// </summary>
        public void Open(bool alwaysCreateNew, bool alwaysCreateNewShop)
        {
            if (alwaysCreateNew)
            {
                NGRestInstall.Install(this.backupConnector.SystemPassword, NGRestInstall.InstallLevels.RootOnly, alwaysCreateNew, alwaysCreateNewShop, this.backupConnector.ServerURL);
            }
            Connect();
        }

        public void StoreShopOrder(NGShopOrder source)
        {
            var call = new NGRestShopSaveOrder
            {
                Session = this.session
            };
            call.SaveOrder(source, true);
        }

        /// <summary>
        /// Each GetLastChangedUID getter returns, unchanged, what the server's REST call reports as
        /// the newest change UID for its kind of item.
        /// </summary>
        public string GetLastChangedUIDShopOrder()
        {
            var call = new NGRestShopGetLastChangeUIDOrder
            {
                Session = this.session
            };
            return call.GetLastObjectChangeUIDOrder();
        }

        public void StoreShopCustomer(NGShopCustomer source)
        {
            var call = new NGRestShopSaveCustomer
            {
                Session = this.session
            };
            call.SaveCustomer(source, true);
        }

        public string GetLastChangedUIDShopCustomer()
        {
            var call = new NGRestShopGetLastChangeUIDCustomer
            {
                Session = this.session
            };
            return call.GetLastObjectChangeUIDCustomer();
        }

        public void StoreShopOrderDeleted(NGObjectUIDandChangeUID source)
        {
            var call = new NGRestShopDeleteOrder
            {
                Session = this.session
            };
            // Deletion sends the source's change UID along with the object UID, not the object UID
            // alone.
            call.DeleteOrder(source.ObjectUID, source.ChangeUID);
        }

        public void StoreShopCustomerDeleted(NGObjectUIDandChangeUID source)
        {
            var call = new NGRestShopDeleteCustomer
            {
                Session = this.session
            };
            call.DeleteCustomer(source.ObjectUID, source.ChangeUID);
        }

        public string GetLastChangedUIDShopOrderDeleted()
        {
            var call = new NGRestShopGetLastChangeUIDOrderDeleted
            {
                Session = this.session
            };
            return call.GetLastObjectChangeUIDOrderDeleted();
        }

        public string GetLastChangedUIDShopCustomerDeleted()
        {
            var call = new NGRestShopGetLastChangeUIDCustomerDeleted
            {
                Session = this.session
            };
            return call.GetLastObjectChangeUIDCustomerDeleted();
        }

        public bool IsShop
        {
            get
            {
                // Reads straight from the session, so before Open the session is null and this
                // throws NullReferenceException.
                return this.session.IsShop;
            }
        }

        public void StoreShopStock(NGShopStock source)
        {
            var call = new NGRestShopSaveStock
            {
                Session = this.session
            };
            call.SaveStock(source, true);
        }

        public string GetLastChangedUIDShopStock()
        {
            var call = new NGRestShopGetLastChangeUIDStock
            {
                Session = this.session
            };
            return call.GetLastObjectChangeUIDStock();
        }

        public void StoreShopDownload(NGShopDownload source)
        {
            var call = new NGRestShopSaveDownload
            {
                Session = this.session
            };
            call.SaveDownload(source, true);
        }

        public string GetLastChangedUIDShopDownload()
        {
            var call = new NGRestShopGetLastChangeUIDDownload
            {
                Session = this.session
            };
            return call.GetLastObjectChangeUIDDownload();
        }

        public void StoreBill(NGShopBillWithStream billWithStream)
        {
            var call = new NGRestShopSaveBill
            {
                Session = this.session
            };
            // The bill record is saved before its file, and the file upload runs only when a
            // stream is attached.
            call.SaveBill(billWithStream.Bill);

            if (billWithStream.Stream != null)
            {
                var call2 = new NGRestShopPutBillFile
                {
                    Session = this.session
                };
                call2.PutBillFile(billWithStream);
                // The stream is closed and disposed here, so the destination owns it once
                // StoreBill is called. If PutBillFile throws, these lines are skipped and the
                // stream stays open.
                billWithStream.Stream.Close();
                billWithStream.Stream.Dispose();
            }
        }

        /// <summary>
        /// Returns the newest bill id as an int, the counterpart of the source's integer bill
        /// cursor, rather than a change UID.
        /// </summary>
        public int GetLastBillId()
        {
            var call = new NGRestShopGetLastBillId
            {
                Session = this.session
            };
            return call.GetLastBillId();
        }

        public void StoreShopCoupon(NGShopCoupon source)
        {
            var call = new NGRestShopSaveCoupon
            {
                Session = this.session
            };
            call.SaveCoupon(source, true);
        }

        public void StoreShopCouponDeleted(NGObjectUIDandChangeUID source)
        {
            var call = new NGRestShopDeleteCoupon
            {
                Session = this.session
            };
            call.DeleteCoupon(source.ObjectUID, source.ChangeUID);
        }

        /// <summary>
        /// Uploads one file under objectUID using its mapped local path and its own file name,
        /// always with a generic binary content type. A file missing from the map, or whose mapped
        /// path no longer exists on disk, is skipped without error. For example, a map entry
        /// pointing at a deleted temporary file means the object is stored without that file.
        /// </summary>
        private void StoreFile(NGFileData fileData, Dictionary<NGFileData, string> filePathMappings, string objectUID)
        {
            if (filePathMappings.ContainsKey(fileData) && File.Exists(filePathMappings[fileData]))
            {
                var call = new NGRestBackupPutFile
                {
                    Session = this.session
                };
                call.PutFile(objectUID, filePathMappings[fileData], fileData.Filename, "application/octet-stream");
            }
        }

        public string GetLastChangedUIDShopCoupon()
        {
            var call = new NGRestShopGetLastChangeUIDCoupon
            {
                Session = this.session
            };
            return call.GetLastObjectChangeUIDCoupon();
        }

        public string GetLastChangedUIDShopCouponDeleted()
        {
            var call = new NGRestShopGetLastChangeUIDCouponDeleted
            {
                Session = this.session
            };
            return call.GetLastObjectChangeUIDCouponDeleted();
        }

        /// <summary>
        /// Every file-type property is uploaded before the object record itself is stored, each
        /// under the object's UID. Other property types travel only as part of the object.
        /// </summary>
        public void StoreObject(NGObject objectToStore, Dictionary<NGFileData, string> filePathMappings)
        {
            foreach (var property in objectToStore.Properties)
            {
                if (property.Type == NGProperty.PropertyTypes.TypeFile)
                {
                    StoreFile(property.FileData, filePathMappings, objectToStore.ObjectUID);
                }
            }
            var call = new NGRestBackupStoreObject
            {
                Session = this.session
            };
            call.StoreObject(objectToStore);
        }

        /// <summary>
        /// Passes the object UID and revision UID straight to the server's backup delete call.
        /// </summary>
        public void DeleteObject(string objectUID, string revisionUID)
        {
            var call = new NGRestBackupDeleteObject
            {
                Session = this.session
            };
            call.DeleteObject(objectUID, revisionUID);
        }
    }
}
