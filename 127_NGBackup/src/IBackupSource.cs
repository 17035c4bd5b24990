/*
 * Supplies the data a backup run copies. NGBackupController opens it and compares GetObjectUIDs
 * with the destination's list. It then fetches each new or changed object through GetObject by UID
 * and revision. For shop data, each Previous property is assigned from the destination before the
 * matching GetChangeCount or GetCountShopBill is read. The matching GetNext method is then called
 * up to that many times, and an NGRestNotFoundException from GetNext ends that stream early.
 */
using System.Collections.Generic;
using ZalvaRo;

namespace NGBackup
{
	public interface IBackupSource
	{
		string SiteID {
			get;
		}

		bool IsShop { 
			get;
		}

		void Open();

		Dictionary<string, NGObjectUID> GetObjectUIDs();

		string PreviousChangeUIDShopOrder { get; set; }
		string PreviousChangeUIDShopCustomer { get; set; }

		string PreviousChangeUIDShopOrderDeleted { get; set; }
		string PreviousChangeUIDShopCustomerDeleted { get; set; }

		string PreviousChangeUIDShopStock { get; set; }
		string PreviousChangeUIDShopDownload { get; set; }

		int PreviousBillId { get; set; }


		string PreviousChangeUIDShopCoupon { get; set; }
		string PreviousChangeUIDShopCouponDeleted { get; set; }

		int GetChangeCountShopOrder();
		int GetChangeCountShopCustomer();

		int GetChangeCountShopOrderDeleted();
		int GetChangeCountShopCustomerDeleted();

		int GetChangeCountShopStock();
		int GetChangeCountShopDownload();

		int GetCountShopBill();


		int GetChangeCountShopCoupon();
		int GetChangeCountShopCouponDeleted();


		NGObject GetObject(string objectUID, string revisionUID);

		NGShopOrder GetNextShopOrder();
		NGShopCustomer GetNextShopCustomer();

		NGObjectUIDandChangeUID GetNextShopOrderDeleted();
		NGObjectUIDandChangeUID GetNextShopCustomerDeleted();

		NGShopStock GetNextShopStock();
		NGShopDownload GetNextShopDownload();
		NGShopBillWithStream GetNextBill();

		NGShopCoupon GetNextShopCoupon();
		NGObjectUIDandChangeUID GetNextShopCouponDeleted();

		string GetFilePath(NGProperty prop);
		void Close();
	}
}
