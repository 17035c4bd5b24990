/*
 * Receiving side of a backup run, as NGBackupController drives it. Open comes first. Then SiteID
 * is read or written and the object UIDs are listed for comparison. The GetLast values are handed
 * to the source as starting points. Store and Delete methods receive each copied item. CleanUp
 * runs only if no exception escapes, and Close runs in a finally block once both Open calls have
 * returned.
 */
using System.Collections.Generic;
using ZalvaRo;

namespace NGBackup
{
	public interface IBackupDestination
	{
		string SiteID {
			get;set;
		}

		bool IsShop {
			get;
		}


		/// <summary>
		/// The controller passes true for alwaysCreateNew on a full run, and true for
		/// alwaysCreateNewShop only when the run is full and shop data is requested.
		/// </summary>
		void Open(bool alwaysCreateNew, bool alwaysCreateNewShop);

		Dictionary<string, NGObjectUID> GetObjectUIDs();

		void StoreObject(NGObject objectToStore, Dictionary<NGFileData, string> filePathMappings);

		void DeleteObject(string objectUID, string revisionUID);
	
		void StoreShopOrder(NGShopOrder source);
		void StoreShopCustomer(NGShopCustomer source);

		void StoreShopOrderDeleted(NGObjectUIDandChangeUID source);
		void StoreShopCustomerDeleted(NGObjectUIDandChangeUID source);

		void StoreShopStock(NGShopStock source);
		void StoreShopDownload(NGShopDownload source);
		void StoreBill(NGShopBillWithStream billWithStream);

		void StoreShopCoupon(NGShopCoupon source);
		void StoreShopCouponDeleted(NGObjectUIDandChangeUID source);

		string GetLastChangedUIDShopOrder();
		string GetLastChangedUIDShopCustomer();
		string GetLastChangedUIDShopCoupon();

		string GetLastChangedUIDShopOrderDeleted();
		string GetLastChangedUIDShopCustomerDeleted();
		string GetLastChangedUIDShopCouponDeleted();

		string GetLastChangedUIDShopStock();
		string GetLastChangedUIDShopDownload();

		int GetLastBillId();

		void Close();

		/// <summary>
		/// cleaning up after backup
		/// </summary>
		void CleanUp();


	}
}
