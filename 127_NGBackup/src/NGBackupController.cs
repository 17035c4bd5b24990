/*
 * Copies one backup from an IBackupSource to an IBackupDestination. Run opens both endpoints and
 * settles the site ID. It counts every pending change into TotalCount before copying anything. It
 * then copies the shop streams, when both sides are shops and shop data is requested, followed by
 * content object inserts, updates and deletes. Content objects are chosen by comparing the two UID
 * dictionaries. Each copied item raises Progress, whose ref flag lets a handler set Cancelled and
 * skip the remaining phases.
 */
using System;
using System.Collections.Generic;
using ZalvaRo;

namespace NGBackup
{
	/// <summary>
	/// Thrown by Run on an incremental run when the destination already holds a non-empty site ID
	/// that differs from the source's; the finally block still closes both endpoints.
	/// </summary>
	public class NGBackupSiteIdMismatchException : Exception {

		public NGBackupSiteIdMismatchException() : base() { }
	}

	public class NGBackupController
	{
		/// <summary>
		/// Handlers receive the fixed TotalCount and the running ChangesCopied after each item.
		/// Setting cancel to true ends the current phase and all later ones, although
		/// Destination.CleanUp still runs.
		/// </summary>
		public delegate void ProgressDelegate(int total, int current, ref bool cancel);
		public event ProgressDelegate Progress;

		public IBackupSource Source { get; set; }
		public IBackupDestination Destination { get; set; }
		/// <summary>
		/// Fixed before copying starts. The shop parts are source counts, so they can exceed what
		/// is actually copied when a stream ends early on NGRestNotFoundException.
		/// </summary>
		public int TotalCount { get; private set; }
		public int ChangesCopied { get; private set; }

		/// <summary>
		/// Set only by a Progress handler's cancel flag and reset at the start of Run.
		/// </summary>
		public bool Cancelled { get; private set; }


		/// <summary>
		/// The Open calls sit before the try block, so an exception from either one skips both
		/// Close calls.
		/// </summary>
		public void Run(bool full, bool backupShopData) {
			Cancelled = false;
			Source.Open();
			Destination.Open(full, (full && backupShopData));

			try {

				// check siteid setting
				if (full) {
					Destination.SiteID = Source.SiteID;
				} else {
					if (Destination.SiteID == "") {
						Destination.SiteID = Source.SiteID;
					} else if (Destination.SiteID != Source.SiteID) {
						throw new NGBackupSiteIdMismatchException();
					}
				}


				TotalCount = 0;

				// The helpers look entries up by NGObjectUID.ToString(), so both dictionaries must
				// be keyed that way.
				var objectUIDsSource = Source.GetObjectUIDs();
				var objectUIDsDest = Destination.GetObjectUIDs();

				var insertAndUpdateObjects = GetInsertAndUpdateObjects(objectUIDsSource, objectUIDsDest);
				var deleteObjects = GetDeleteObjects(objectUIDsSource, objectUIDsDest);

				TotalCount += insertAndUpdateObjects.Count;
				TotalCount += deleteObjects.Count;

				// Per-stream counts tell each Copy phase how many GetNext calls to make.
				var totalBills = 0;
				var totalShopCustomerChanges = 0;
				var totalShopOrderChanges = 0;
				var totalShopCouponChanges = 0;
				var totalShopCustomerDeleted = 0;
				var totalShopOrderDeleted = 0;
				var totalShopCouponDeleted = 0;
				var totalShopStock = 0;
				var totalShopDownload = 0;

				if (Source.IsShop && Destination.IsShop && backupShopData) {
					// Every shop stream follows one order. The destination's last stored change
					// UID, or its last bill id here, is assigned to the source's matching Previous
					// property. Only after that is the stream's count read and added to
					// TotalCount.
					Source.PreviousBillId = Destination.GetLastBillId();
					totalBills = Source.GetCountShopBill();
					TotalCount += totalBills;


					Source.PreviousChangeUIDShopCustomer = Destination.GetLastChangedUIDShopCustomer();
					totalShopCustomerChanges = Source.GetChangeCountShopCustomer();
					TotalCount += totalShopCustomerChanges;

					Source.PreviousChangeUIDShopOrder = Destination.GetLastChangedUIDShopOrder();
					totalShopOrderChanges = Source.GetChangeCountShopOrder();
					TotalCount += totalShopOrderChanges;

					Source.PreviousChangeUIDShopCoupon = Destination.GetLastChangedUIDShopCoupon();
					totalShopCouponChanges = Source.GetChangeCountShopCoupon();
					TotalCount += totalShopCouponChanges;


					Source.PreviousChangeUIDShopCustomerDeleted = Destination.GetLastChangedUIDShopCustomerDeleted();
					totalShopCustomerDeleted = Source.GetChangeCountShopCustomerDeleted();
					TotalCount += totalShopCustomerDeleted;

					Source.PreviousChangeUIDShopOrderDeleted = Destination.GetLastChangedUIDShopOrderDeleted();
					totalShopOrderDeleted = Source.GetChangeCountShopOrderDeleted();
					TotalCount += totalShopOrderDeleted;

					Source.PreviousChangeUIDShopCouponDeleted = Destination.GetLastChangedUIDShopCouponDeleted();
					totalShopCouponDeleted = Source.GetChangeCountShopCouponDeleted();
					TotalCount += totalShopCouponDeleted;


					Source.PreviousChangeUIDShopStock = Destination.GetLastChangedUIDShopStock();
					totalShopStock = Source.GetChangeCountShopStock();
					TotalCount += totalShopStock;

					Source.PreviousChangeUIDShopDownload = Destination.GetLastChangedUIDShopDownload();
					totalShopDownload = Source.GetChangeCountShopDownload();
					TotalCount += totalShopDownload;


					// Shop data is copied before content objects; a cancel stops the current
					// phase and every later phase.
					if (!Cancelled) CopyStock(totalShopStock);
					if (!Cancelled) CopyDownload(totalShopDownload);

					if (!Cancelled) CopyCustomers(totalShopCustomerChanges);
					if (!Cancelled) CopyCustomersDeleted(totalShopCustomerDeleted);

					if (!Cancelled) CopyOrders(totalShopOrderChanges);
					if (!Cancelled) CopyOrdersDeleted(totalShopOrderDeleted);

					if (!Cancelled) CopyCoupons(totalShopCouponChanges);
					if (!Cancelled) CopyCouponsDeleted(totalShopCouponDeleted);

					if (!Cancelled) CopyBill(totalBills);
				}

				// Content objects come after shop data: inserts and updates first, then deletions.
				if (!Cancelled) InsertAndUpdateObjects(insertAndUpdateObjects);

				if (!Cancelled) DeleteObjects(deleteObjects);

				// Reached after a cancel as well, but skipped when an exception escapes the try
				// block.
				Destination.CleanUp();


			} finally {
				Destination.Close();
				Source.Close();
			}
		}

		/// <summary>
		/// For each entry it fetches the object by UID and revision, builds its file path mapping
		/// and stores it. Progress is checked after the store, so the item during which cancel is
		/// requested has already been written.
		/// </summary>
		private void InsertAndUpdateObjects(Dictionary<string, NGObjectUID> insertObjects) {
			NGObject currentObject;
			Dictionary<NGFileData, string> filePathMapping;
			bool cancel = false;
			foreach (var u in insertObjects.Values) {
				currentObject = Source.GetObject(u.ObjectUID, u.RevisionUID);

				filePathMapping = GetFilePathMapping(currentObject);

				Destination.StoreObject(currentObject, filePathMapping);

				ChangesCopied++;

				if(Progress != null) {
					Progress(TotalCount, ChangesCopied, ref cancel);
				}
				if (cancel) {
					Cancelled = true;
					return;
				}
			}
		}

		/// <summary>
		/// Needs nothing from the source; only the UID and revision are passed to the destination.
		/// Cancel handling is the same as in InsertAndUpdateObjects.
		/// </summary>
		private void DeleteObjects(Dictionary<string, NGObjectUID> updateObject) {
			var cancel = false;
			foreach (var u in updateObject.Values) {
				Destination.DeleteObject(u.ObjectUID, u.RevisionUID);

				ChangesCopied++;

				if (Progress != null) {
					Progress(TotalCount, ChangesCopied, ref cancel);
				}
				if (cancel) {
					Cancelled = true;
					return;
				}
			}

		}


		/// <summary>
		/// Picks source entries that are missing from the destination or whose ChangeUID differs.
		/// Example: source A (change 5) and B, destination A (change 4) and C. The result is A as
		/// an update and B as an insert; an equal ChangeUID would leave A out.
		/// </summary>
		private Dictionary<string, NGObjectUID> GetInsertAndUpdateObjects(Dictionary<string, NGObjectUID> objectUIDsSource, Dictionary<string, NGObjectUID> objectUIDsDest) {
			var insertChanges = new Dictionary<string, NGObjectUID>();
			foreach (NGObjectUID u in objectUIDsSource.Values) {
				if (objectUIDsDest.ContainsKey(u.ToString())) {
					if (u.ChangeUID != objectUIDsDest[u.ToString()].ChangeUID) {
						insertChanges[u.ToString()] = u;
					}
				} else {
					insertChanges[u.ToString()] = u;
				}
			}

			return insertChanges;
		}

		/// <summary>
		/// Picks destination entries whose key is absent from the source, ignoring ChangeUID; in
		/// the example above only C is returned.
		/// </summary>
		private Dictionary<string, NGObjectUID> GetDeleteObjects(Dictionary<string, NGObjectUID> objectUIDsSource, Dictionary<string, NGObjectUID> objectUIDsDest) {
			var deleteChanges = new Dictionary<string, NGObjectUID>();

			foreach (NGObjectUID u in objectUIDsDest.Values) {

				if (!objectUIDsSource.ContainsKey(u.ToString())) {
					deleteChanges[u.ToString()] = u;
				}
				
			}
			return deleteChanges;
		}

		/// <summary>
		/// Shared by every Copy method: up to total GetNext and Store pairs, each counted and
		/// reported. An NGRestNotFoundException ends the loop without setting Cancelled, so later
		/// phases still run. Any other exception propagates out of Run.
		/// </summary>
		private void CopyOrders(int total) {
			bool cancel = false;
			for (int i = 0; i < total; i++) {
				try {
					NGShopOrder currentObject = Source.GetNextShopOrder();
					Destination.StoreShopOrder(currentObject);
					ChangesCopied++;

					if (Progress != null) {
						Progress(TotalCount, ChangesCopied, ref cancel);
					}
					if (cancel) {
						Cancelled = true;
						break;
					}
				} catch (NGRestNotFoundException) {
					break;
				}
			}
		}
		private void CopyCoupons(int total) {
			bool cancel = false;
			for (int i = 0; i < total; i++) {
				try {
					NGShopCoupon currentObject = Source.GetNextShopCoupon();
					Destination.StoreShopCoupon(currentObject);
					ChangesCopied++;

					if (Progress != null) {
						Progress(TotalCount, ChangesCopied, ref cancel);
					}
					if (cancel) {
						Cancelled = true;
						break;
					}
				} catch (NGRestNotFoundException) {
					break;
				}
			}
		}

		private void CopyCustomers(int total) {
			bool cancel = false;
			for (int i = 0; i < total; i++) {
				try {
					NGShopCustomer currentObject = Source.GetNextShopCustomer();
					Destination.StoreShopCustomer(currentObject);
					ChangesCopied++;

					if (Progress != null) {
						Progress(TotalCount, ChangesCopied, ref cancel);
					}
					if (cancel) {
						Cancelled = true;
						break;
					}

				} catch (NGRestNotFoundException) {
					break;
				}
			}
		}


		private void CopyStock(int total) {
			bool cancel = false;
			for (int i = 0; i < total; i++) {
				try {
					NGShopStock currentObject = Source.GetNextShopStock();
					Destination.StoreShopStock(currentObject);
					ChangesCopied++;

					if (Progress != null) {
						Progress(TotalCount, ChangesCopied, ref cancel);
					}
					if (cancel) {
						Cancelled = true;
						break;
					}

				} catch (NGRestNotFoundException) {
					break;
				}
			}
		}

		/// <summary>
		/// Bills start from PreviousBillId, which is set from Destination.GetLastBillId, instead of
		/// from a change UID; the loop is otherwise the same.
		/// </summary>
		private void CopyBill(int total) {
			bool cancel = false;
			for (int i = 0; i < total; i++) {
				try {
					NGShopBillWithStream currentObject = Source.GetNextBill();
					Destination.StoreBill(currentObject);
					ChangesCopied++;

					if (Progress != null) {
						Progress(TotalCount, ChangesCopied, ref cancel);
					}
					if (cancel) {
						Cancelled = true;
						break;
					}
				} catch (NGRestNotFoundException) {
					break;
				}
			}
		}

		private void CopyDownload(int total) {
			bool cancel = false;
			for (int i = 0; i < total; i++) {
				try {
					NGShopDownload currentObject = Source.GetNextShopDownload();
					Destination.StoreShopDownload(currentObject);
					ChangesCopied++;

					if (Progress != null) {
						Progress(TotalCount, ChangesCopied, ref cancel);
					}
					if (cancel) {
						Cancelled = true;
						break;
					}

				} catch (NGRestNotFoundException) {
					break;
				}
			}
		}


		/// <summary>
		/// Deletion streams carry only an NGObjectUIDandChangeUID for each item.
		/// </summary>
		private void CopyCustomersDeleted(int total) {
			bool cancel = false;
			for (int i = 0; i < total; i++) {
				try {
					NGObjectUIDandChangeUID currentObject = Source.GetNextShopCustomerDeleted();
					Destination.StoreShopCustomerDeleted(currentObject);
					ChangesCopied++;

					if (Progress != null) {
						Progress(TotalCount, ChangesCopied, ref cancel);
					}
					if (cancel) {
						Cancelled = true;
						break;
					}
				} catch (NGRestNotFoundException) {
					break;
				}
			}
		}


		private void CopyOrdersDeleted(int total) {
			bool cancel = false;
			for (int i = 0; i < total; i++) {
				try {
					NGObjectUIDandChangeUID currentObject = Source.GetNextShopOrderDeleted();
					Destination.StoreShopOrderDeleted(currentObject);
					ChangesCopied++;

					if (Progress != null) {
						Progress(TotalCount, ChangesCopied, ref cancel);
					}
					if (cancel) {
						Cancelled = true;
						break;
					}
				} catch (NGRestNotFoundException) {
					break;
				}
			}
		}

		private void CopyCouponsDeleted(int total) {
			bool cancel = false;
			for (int i = 0; i < total; i++) {
				try {
					NGObjectUIDandChangeUID currentObject = Source.GetNextShopCouponDeleted();
					Destination.StoreShopCouponDeleted(currentObject);
					ChangesCopied++;

					if (Progress != null) {
						Progress(TotalCount, ChangesCopied, ref cancel);
					}
					if (cancel) {
						Cancelled = true;
						break;
					}
				} catch (NGRestNotFoundException) {
					break;
				}
			}
		}


		/// <summary>
		/// Maps each file-typed property with a non-empty Filename to the path the source reports
		/// for it. If the same FileData appears twice, the last path wins. StoreObject receives
		/// this mapping together with the object.
		/// </summary>
		private Dictionary<NGFileData, string> GetFilePathMapping(NGObject currentObject) {
			var filePathMapping = new Dictionary<NGFileData, string>();
			foreach (NGProperty p in currentObject.Properties) {
				if (p.Type == NGProperty.PropertyTypes.TypeFile) {
					if (p.FileData.Filename != "") {
						filePathMapping[p.FileData] = Source.GetFilePath(p);
					}
				}
			}


			return filePathMapping;
		}

	}
}
