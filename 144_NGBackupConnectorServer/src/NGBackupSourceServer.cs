/*
 * Reads backup data out of a server one item at a time. Each kind of item has a public cursor.
 * GetChangeCount passes the cursor to a count call and leaves it alone. GetNext loads the item
 * after the cursor and then moves the cursor to that item's change UID, so repeated GetNext calls
 * step forward. Bills use an integer id as their cursor instead. All calls use the session opened
 * by Open, and because the cursors have public setters, a caller can set them to start from a
 * known point.
 */
using ZalvaRo;
using System.IO;

namespace NGBackup.ConnectorServer
{
    internal class NGBackupSourceServer : NGBackupBaseServer, IBackupSource
    {
        /// <summary>
        /// Chains to the parameterless constructor first, so the cursors get their starting values
        /// before the connector is stored.
        /// </summary>
        public NGBackupSourceServer(NGBackupConnectorServer backupConnector) : this()
        {
            this.backupConnector = backupConnector;
        }

        public NGBackupSourceServer()
        {
            // The order, customer, deleted order, deleted customer, stock and download cursors all
            // start at this same fixed change UID. The two coupon cursors stay null and
            // PreviousBillId stays 0 unless the caller sets them.
            PreviousChangeUIDShopCustomer = "w0000000000000000000000000000000";
            PreviousChangeUIDShopCustomerDeleted = "w0000000000000000000000000000000";
            PreviousChangeUIDShopOrder = "w0000000000000000000000000000000";
            PreviousChangeUIDShopOrderDeleted = "w0000000000000000000000000000000";
            PreviousChangeUIDShopStock = "w0000000000000000000000000000000";
            PreviousChangeUIDShopDownload = "w0000000000000000000000000000000";
        }

        /// <summary>
        /// Only logs in, unlike the destination's Open, which can install first.
        /// </summary>
        public void Open()
        {
            Connect();
        }

        /// <summary>
        /// Returns a local path for a file property, downloading the file into the project cache
        /// when it is not already there. For a file whose cache copy already exists, that path is
        /// returned with no download. Otherwise the download runs, and the same path is returned
        /// only if the download reports success. Non-file properties and failed downloads yield an
        /// empty string, not null.
        /// </summary>
        public string GetFilePath(NGProperty change)
        {
            if (change.Type == NGProperty.PropertyTypes.TypeFile)
            {
                // The cache path is built from the session's project cache folder plus the file's
                // path and name, with the system's separator, which is where DownloadFile places it.
                var filePath = NG.WindowsPathToLocalPath(NG.CombinePathsWindows(this.session.ProjectCacheFolder, change.FileData.PathWindows, change.FileData.Filename));
                if (File.Exists(filePath))
                {
                    return filePath;
                }
                else 
                {
                    var success = NG.DownloadFile(change.FileData, this.session, null);
                    if (success)
                    {
                        return filePath;
                    }
                    else
                    {
                        return "";
                    }
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Read from the site_id meta value on first access and cached for the life of this object.
        /// Unlike the destination, there is no setter.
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
        }

        public string PreviousChangeUIDShopOrder { get; set; }

        /// <summary>
        /// Passes PreviousChangeUIDShopOrder to the count call and leaves it unchanged, so the
        /// count can be taken before a run of GetNextShopOrder calls.
        /// </summary>
        public int GetChangeCountShopOrder()
        {
            var call = new NGRestShopGetOrderCount
            {
                Session = this.session
            };
            return call.GetOrderCount(PreviousChangeUIDShopOrder);
        }

        /// <summary>
        /// Loads the order after the cursor and advances the cursor to its change UID, so two calls
        /// return two successive orders. The result is dereferenced without a null check, so call
        /// this only while the matching count is above zero.
        /// </summary>
        public NGShopOrder GetNextShopOrder()
        {
            var call = new NGRestShopLoadOrder
            {
                Session = this.session
            };
            var nextOrder = call.LoadNextOrder(PreviousChangeUIDShopOrder);
            PreviousChangeUIDShopOrder = nextOrder.ChangeUID;
            return nextOrder;
        }

        public string PreviousChangeUIDShopCustomer { get; set; }

        public int GetChangeCountShopCustomer()
        {
            var call = new NGRestShopGetCustomerCount
            {
                Session = this.session
            };
            return call.GetCustomerCount(PreviousChangeUIDShopCustomer);
        }

        public NGShopCustomer GetNextShopCustomer()
        {
            var call = new NGRestShopLoadCustomer
            {
                Session = this.session
            };
            var nextCustomer = call.LoadNextCustomer(PreviousChangeUIDShopCustomer);
            PreviousChangeUIDShopCustomer = nextCustomer.ChangeUID;
            return nextCustomer;
        }

        public string PreviousChangeUIDShopOrderDeleted { get; set; }

        public string PreviousChangeUIDShopCustomerDeleted { get; set; }

        /// <summary>
        /// Uses the deleted-order cursor, which is tracked separately from the cursor for changed
        /// orders.
        /// </summary>
        public int GetChangeCountShopOrderDeleted()
        {
            var call = new NGRestShopGetOrderCountDeleted
            {
                Session = this.session
            };
            return call.GetOrderCountDeleted(PreviousChangeUIDShopOrderDeleted);
        }

        public int GetChangeCountShopCustomerDeleted()
        {
            var call = new NGRestShopGetCustomerCountDeleted
            {
                Session = this.session
            };
            return call.GetCustomerCountDeleted(PreviousChangeUIDShopCustomerDeleted);
        }

        /// <summary>
        /// Returns only the object UID and change UID of the next deleted order, then advances the
        /// deleted-order cursor to that change UID. The customer and coupon deletion methods follow
        /// the same pattern.
        /// </summary>
        public NGObjectUIDandChangeUID GetNextShopOrderDeleted()
        {
            var call = new NGRestShopGetNextOrderDeleted
            {
                Session = this.session
            };
            var nextOrder = call.GetNextOrderDeleted(PreviousChangeUIDShopOrderDeleted);
            PreviousChangeUIDShopOrderDeleted = nextOrder.ChangeUID;
            return nextOrder;
        }

        public NGObjectUIDandChangeUID GetNextShopCustomerDeleted()
        {
            var call = new NGRestShopGetNextCustomerDeleted
            {
                Session = this.session
            };
            var nextUID = call.GetNextCustomerDeleted(PreviousChangeUIDShopCustomerDeleted);
            PreviousChangeUIDShopCustomerDeleted = nextUID.ChangeUID;
            return nextUID;
        }

        /// <summary>
        /// Reads the session directly, so Open must have run first.
        /// </summary>
        public bool IsShop
        {
            get
            {
                return this.session.IsShop;
            }
        }

        public string PreviousChangeUIDShopStock { get; set; }

        public int GetChangeCountShopStock()
        {
            var call = new NGRestShopGetStockCount
            {
                Session = this.session
            };
            return call.GetStockCount(PreviousChangeUIDShopStock);
        }

        public NGShopStock GetNextShopStock()
        {
            var call = new NGRestShopLoadStock
            {
                Session = this.session
            };
            var nextStock = call.LoadNextStock(PreviousChangeUIDShopStock);
            PreviousChangeUIDShopStock = nextStock.ChangeUID;
            return nextStock;
        }

        public string PreviousChangeUIDShopDownload { get; set; }

        public int GetChangeCountShopDownload()
        {
            var call = new NGRestShopGetDownloadCount
            {
                Session = this.session
            };
            return call.GetDownloadCount(PreviousChangeUIDShopDownload);
        }

        public NGShopDownload GetNextShopDownload()
        {
            var call = new NGRestShopLoadDownload
            {
                Session = this.session
            };
            var nextDownload = call.LoadNextDownload(PreviousChangeUIDShopDownload);
            PreviousChangeUIDShopDownload = nextDownload.ChangeUID;
            return nextDownload;
        }

        /// <summary>
        /// Integer cursor for bills. Counting and loading are both given this id, and GetNextBill
        /// sets it to the returned bill's Id.
        /// </summary>
        public int PreviousBillId { get; set; }
        public int GetCountShopBill()
        {
            var call = new NGRestShopGetBillCount
            {
                Session = this.session
            };
            return call.GetBillCount(PreviousBillId);
        }

        public NGShopBillWithStream GetNextBill()
        {
            var call = new NGRestShopLoadBill
            {
                Session = this.session
            };
            // The returned bill carries a stream that is passed on to the caller. The
            // destination's StoreBill closes that stream after upload.
            var nextBillWithStream = call.LoadNextBill(PreviousBillId);
            PreviousBillId = nextBillWithStream.Bill.Id;
            return nextBillWithStream;
        }

        public string PreviousChangeUIDShopCoupon { get; set; }
        public string PreviousChangeUIDShopCouponDeleted { get; set; }

        public int GetChangeCountShopCoupon()
        {
            var call = new NGRestShopGetCouponCount
            {
                Session = this.session
            };
            return call.GetCouponCount(PreviousChangeUIDShopCoupon);
        }

        public int GetChangeCountShopCouponDeleted()
        {
            var call = new NGRestShopGetCouponCountDeleted
            {
                Session = this.session
            };
            return call.GetCouponCountDeleted(PreviousChangeUIDShopCouponDeleted);
        }

        public NGObjectUIDandChangeUID GetNextShopCouponDeleted()
        {
            var call = new NGRestShopGetNextCouponDeleted
            {
                Session = this.session
            };
            var nextUID = call.GetNextCouponDeleted(PreviousChangeUIDShopCouponDeleted);
            PreviousChangeUIDShopCouponDeleted = nextUID.ChangeUID;
            return nextUID;
        }

        public NGShopCoupon GetNextShopCoupon()
        {
            var call = new NGRestShopLoadCoupon
            {
                Session = this.session
            };
            var nextCoupon = call.LoadNextCoupon(PreviousChangeUIDShopCoupon);
            PreviousChangeUIDShopCoupon = nextCoupon.ChangeUID;
            return nextCoupon;
        }

        /// <summary>
        /// Fetches one object at a given revision directly, without reading or moving any cursor.
        /// </summary>
        public NGObject GetObject(string objectUID, string revisionUID)
        {
            var call = new NGRestBackupGetObject
            {
                Session = this.session
            };
            return call.GetObject(objectUID, revisionUID);
        }
    }
}
