/*
 * Wraps the shop's bill, order, download, mail and stock actions as request objects built on
 * NGRestObjectBase. Each class returns its action name from GetAction, writes elements into
 * RequestDocument in SaveRequest and reads ResponseDocument in LoadResponse. Its public method
 * stores the arguments in fields, calls RestCall and returns what LoadResponse stored. PutBillFile
 * is the only flow that repeats RestCall, sending a stream with a start, resume and end stage.
 * Bill loading is the only flow that also fetches a file over HTTP after its REST call.
 */
using System.IO;
using System.Net;
using System.Xml;
using System.Collections.Generic;

namespace ZalvaRo
{
	public class NGRestShopPutBillFile : NGRestObjectBase
	{
		protected const string ActionShopPutBillFile = "shop.putbillfile";

		protected const string FieldPutFile = "putfile";

		const string NodeId = "id";

		protected const string ValueStart = "start";
		protected const string ValueResume = "resume";
		protected const string ValueEnd = "end";

		/// <summary>
		/// Stages is numbered from 1, so default(Stages), the value of an unset field, is not a
		/// member. stageToValue maps that value, and any other unlisted one, to start.
		/// </summary>
		public enum Stages { Start = 1, Resume, End };

		NGShopBillWithStream billWithStream;
		Stages stage;

		string stageToValue(Stages stage)
		{
			switch (stage)
			{
				case Stages.Start:
					return ValueStart;
				case Stages.Resume:
					return ValueResume;
				case Stages.End:
					return ValueEnd;
			}
			return ValueStart;
		}

		protected override string GetAction()
		{
			return ActionShopPutBillFile;
		}

		/// <summary>
		/// Sets the remote file name, the PDF MIME type and the form field name on every call, then
		/// adds the bill id and the current stage value. The same bill id goes out with each
		/// segment.
		/// </summary>
		protected override bool SaveRequest()
		{
			RequestRemoteFileName = billWithStream.Bill.Filename;
			RequestFileMimeType = "application/pdf";
			RequestFileFieldName = FieldPutFile;

			NGRest.AddElement(RequestDocument.DocumentElement, NodeId, billWithStream.Bill.Id);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeStage, stageToValue(stage));

			return true;
		}

		/// <summary>
		/// Uploads the stream in stages: the first call is sent as start, later calls as resume,
		/// and the call made once at most RequestFileMaxSegmentSize bytes remain is sent as end. A
		/// stream that already fits in one segment is marked end before its first call, so start is
		/// never sent. An empty stream, or one already positioned at its end, makes no call at all.
		/// </summary>
		public void PutBillFile(NGShopBillWithStream billWithStream)
		{
			this.billWithStream = billWithStream;
			stage = Stages.Start;
			// Cleared before the loop so that a cancel left over from an earlier upload does not
			// stop this one at its first check.
			RequestCanceled = false;

			RequestStream = billWithStream.Stream;
			// The loop ends only when Position reaches Length or RequestCanceled is set, so it
			// depends on each RestCall moving RequestStream.Position forward.
			while (RequestStream.Position < RequestStream.Length)
			{
				if (RequestStream.Length - RequestStream.Position <= RequestFileMaxSegmentSize)
					stage = Stages.End;

				RestCall();
				if (RequestCanceled) break;

				// Only the first pass switches to resume. Once the stage is end, it is never
				// changed back.
				if (stage == Stages.Start)
					stage = Stages.Resume;
			}
		}

		protected override void LoadResponse()
		{
			// Nothing to do here...
		}
	}

	public class NGRestShopSaveBill : NGRestObjectBase
	{
		const string ActionShopSaveBill = "shop.savebill";

		NGShopBill billToSave;

		protected override string GetAction()
		{
			return ActionShopSaveBill;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			XmlElement elementBill = NGRest.AddElement(RequestDocument.DocumentElement, "bill");
			billToSave.ToXml(elementBill);

			return true;
		}

		protected override void LoadResponse()
		{
			//Nothing to do here...
		}

		/// <summary>
		/// Sends the bill as a bill element. The response is not read, so nothing comes back to the
		/// caller.
		/// </summary>
		public void SaveBill(NGShopBill billToSave)
		{
			this.billToSave = billToSave;

			RestCall();
		}
	}

	public class NGRestShopGetLastBillId : NGRestObjectBase
	{
		const string ActionShopGetLastBillId = "shop.getlastbillid";

		const string NodeBillId = "billid";

		int lastBillId;

		protected override bool SaveRequest()
		{
			return true;
		}

		/// <summary>
		/// lastBillId is not reset. If the response has no billid element, the value from the
		/// previous call is returned, or 0 on a new instance.
		/// </summary>
		protected override void LoadResponse()
		{
			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == NodeBillId)
					lastBillId = NG.StringToInt(element.InnerText);
			}
		}

		protected override string GetAction()
		{
			return ActionShopGetLastBillId;
		}

		public int GetLastBillId()
		{
			RestCall();

			return lastBillId;
		}
	}

	public class NGRestShopGetBillCount : NGRestObjectBase
	{
		const string ActionShopGetBillCount = "shop.getbillcount";

		const string NodeBillCount = "billcount";
		const string NodePreviousBillId = "previousbillid";

		int previousBillId;

		int billCount;

		protected override bool SaveRequest()
		{
			// previousBillId is always sent, including 0 or negative values, unlike
			// NGRestShopLoadBill, which treats -1 as unset.
			NGRest.AddElement(RequestDocument.DocumentElement, NodePreviousBillId, previousBillId);

			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == NodeBillCount)
				{
					billCount = NG.StringToInt(element.InnerText);
				}
			}
		}

		protected override string GetAction()
		{
			return ActionShopGetBillCount;
		}

		public int GetBillCount(int previousBillId)
		{
			this.previousBillId = previousBillId;

			RestCall();

			return billCount;
		}
	}

	public class NGRestShopCompleteOrder : NGRestObjectBase
	{
		const string ActionShopCompleteOrder = "shop.completeorder";

		const string NodeSendMail = "sendmail";
		const string NodeCreateBill = "createbill";
		const string NodeTrackingId = "trackingid";
		const string NodeDeleteUploads = "deleteuploads";

		NGShopOrder order;
		string objectUID = "";

		bool sendMail;
		bool createBill;
		string trackingId = "";
		bool deleteUploads;

		protected override string GetAction()
		{
			return ActionShopCompleteOrder;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			// All five elements are always sent, so an empty trackingId goes out as an empty
			// element and each false flag is sent explicitly.
			NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectUID);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeCreateBill, createBill);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeTrackingId, trackingId);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeSendMail, sendMail);
			NGRest.AddElement(RequestDocument.DocumentElement, NodeDeleteUploads, deleteUploads);

			return true;
		}

		/// <summary>
		/// The last order element in the response becomes the result of CompleteOrder.
		/// </summary>
		protected override void LoadResponse()
		{
			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == "order")
				{
					order = new NGShopOrder();
					order.ParseXml(element);
				}
			}
		}

		/// <summary>
		/// The arguments are stored before RestCall because SaveRequest reads them from these
		/// fields.
		/// </summary>
		public NGShopOrder CompleteOrder(string objectUID, string trackingId, bool sendMail, bool createBill, bool deleteUploads)
		{
			this.objectUID = objectUID;
			this.trackingId = trackingId;
			this.sendMail = sendMail;
			this.createBill = createBill;
			this.deleteUploads = deleteUploads;

			RestCall();

			return order;
		}
	}

    public class NGRestShopLoadBill : NGRestObjectBase
    {
		const string ActionShopLoadBill = "shop.loadbill";

		const string NodeBill = "bill";
		const string NodeBillId = "billid";
		const string NodePreviousBillId = "previousbillid";

		/// <summary>
		/// -1 means "not set" and keeps the element out of the request.
		/// </summary>
		int billId = -1;
		int previousBillId = -1;

		NGShopBill bill;

		protected override string GetAction()
		{
			return ActionShopLoadBill;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			if (billId != -1)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeBillId, billId);

			if (previousBillId != -1)
				NGRest.AddElement(RequestDocument.DocumentElement, NodePreviousBillId, previousBillId);

			return true;
		}

		protected override void LoadResponse()
		{
			// Cleared first so that a reused instance sees null, and LoadBillHelper returns null,
			// when a response carries no bill.
			bill = null;
			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == NodeBill)
				{
					bill = new NGShopBill();
					bill.ParseXml(element);
				}
			}
		}

		public NGShopBillWithStream LoadBill(int billId)
		{
			this.billId = billId;
			return LoadBillHelper();
		}

		/// <summary>
		/// Resets billId to -1 so the billid element is left out and the request is keyed by
		/// previousbillid.
		/// </summary>
		public NGShopBillWithStream LoadNextBill(int previousBillId)
		{
			this.billId = -1;
			this.previousBillId = previousBillId;
			return LoadBillHelper();
		}

		/// <summary>
		/// Returns null when the response holds no bill element.
		/// </summary>
		NGShopBillWithStream LoadBillHelper()
		{
			RestCall();

			// The file is fetched only when the load call returned a bill. Its URL is built with
			// NG.CombinePathsUnix from Session.StoreURL, the folder bills, the path
			// NG.PathForUIDUnix derives from the bill's ObjectUID, and the bill's Filename.
			if (bill != null)
			{
				// Create the object
				NGShopBillWithStream billWithStream = new NGShopBillWithStream();

				// Set the bill
				billWithStream.Bill = bill;

				// Determine bill URL
				string strSource = NG.CombinePathsUnix(NG.CombinePathsUnix(Session.StoreURL, "bills"), NG.PathForUIDUnix(bill.ObjectUID), bill.Filename);

				// Load file as MemoryStream
				WebClient wc = new WebClient();
				wc.Headers[HttpRequestHeader.UserAgent] = "RALTAVIK Pro Web";
				wc.Headers[HttpRequestHeader.Accept] = "*/*";

				try
				{
					// DownloadData reads the whole file into memory, and the MemoryStream wraps
					// that buffer starting at position 0.
					byte[] buffer = wc.DownloadData(strSource);

					billWithStream.Stream = new MemoryStream(buffer);

				}
				catch (WebException)
				{
					// Only a WebException is caught. The bill is still returned, but with a null
					// Stream, so callers must check Stream; other exceptions propagate.
					billWithStream.Stream = null;
				}

				// Return
				return billWithStream;
			}
			return null;
		}
	}

	/// <summary>
	/// Pairs a bill's metadata with its file contents. LoadBill fills both, and PutBillFile reads
	/// Bill.Filename, Bill.Id and the Stream.
	/// </summary>
	public class NGShopBillWithStream
	{
		public NGShopBill Bill { get; set; }
		public Stream Stream { get; set; }
	}

	public class NGRestShopCreateBill : NGRestObjectBase
    {
		const string ActionShopCreateBill = "shop.createbill";

		string objectUID = "";

		NGShopBill loadedBill;

		protected override string GetAction()
		{
			return ActionShopCreateBill;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			if (objectUID != "")
				NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectUID);

			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == "bill")
				{
					loadedBill = new NGShopBill();
					loadedBill.ParseXml(element);
				}
			}
		}

		public NGShopBill CreateBill(string objectUID)
		{
			this.objectUID = objectUID;

			RestCall();

			return loadedBill;
		}
    }

	public class NGRestShopGetLastChangeUIDDownload : NGRestObjectBase
    {
		const string ActionShopGetLastChangeUIDDownload = "shop.getlastchangeuiddownload";

		/// <summary>
		/// Stays null on a new instance when the response has no change UID element; if several are
		/// present, the last one wins.
		/// </summary>
		string lastObjectChangeUID;

		protected override bool SaveRequest()
		{
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == NodeChangeUID)
					lastObjectChangeUID = element.InnerText;
			}
		}

		protected override string GetAction()
		{
			return ActionShopGetLastChangeUIDDownload;
		}

		public string GetLastObjectChangeUIDDownload()
		{
			RestCall();

			return lastObjectChangeUID;
		}
	}

	public class NGRestShopGetDownloadCount : NGRestObjectBase
    {
		const string ActionShopGetDownloadCount = "shop.getdownloadcount";

		const string NodeDownloadCount = "downloadcount";

		string previousChangeUID = "w0000000000000000000000000000000";
		int downloadCount;

		protected override bool SaveRequest()
		{
			// previousChangeUID is always sent. GetDownloadCount passes its argument through
			// unchanged, without the empty-string substitution that NGRestShopLoadDownload
			// applies.
			NGRest.AddElement(RequestDocument.DocumentElement, NodePreviousChangeUID, previousChangeUID);

			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == NodeDownloadCount)
					downloadCount = NG.StringToInt(element.InnerText);
			}
		}

		protected override string GetAction()
		{
			return ActionShopGetDownloadCount;
		}

		public int GetDownloadCount(string previousChangeUID)
		{
			this.previousChangeUID = previousChangeUID;

			RestCall();

			return downloadCount;
		}
	}

	public class NGRestShopSaveDownload : NGRestObjectBase
    {
		const string ActionShopSaveDownload = "shop.savedownload";

		const string NodeKeepChangeUID = "keepchangeuid";

		NGShopDownload downloadToSave;

		NGObjectUIDandChangeUID objectUIDAndChangeUID;

		bool keepChangeUID;

		protected override string GetAction()
		{
			return ActionShopSaveDownload;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			XmlElement elementDownload = NGRest.AddElement(RequestDocument.DocumentElement, "download");

			downloadToSave.ToXml(elementDownload);

			if (keepChangeUID)
				NGRest.AddAttribute(elementDownload, NodeKeepChangeUID, true);

			return true;
		}

		protected override void LoadResponse()
		{
			objectUIDAndChangeUID = new NGObjectUIDandChangeUID();

			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == NodeObjectUID)
					objectUIDAndChangeUID.ObjectUID = element.InnerText;

				if (element.Name == NodeChangeUID)
					objectUIDAndChangeUID.ChangeUID = element.InnerText;
			}
		}

		public NGObjectUIDandChangeUID SaveDownload(NGShopDownload downloadToSave)
		{
			return SaveDownload(downloadToSave, false);
		}

		public NGObjectUIDandChangeUID SaveDownload(NGShopDownload downloadToSave, bool keepChangeUID)
		{
			this.downloadToSave = downloadToSave;
			this.keepChangeUID = keepChangeUID;

			RestCall();

			return objectUIDAndChangeUID;
		}
	}

	/// <summary>
	/// Works like the coupon load: the last element wins, and an empty previousChangeUID is
	/// replaced by the start value.
	/// </summary>
	public class NGRestShopLoadDownload : NGRestObjectBase
    {
		const string ActionShopLoadDownload = "shop.loaddownload";

		string objectUID = "";
		string previousChangeUID = "";

		NGShopDownload loadedDownload;

		protected override string GetAction()
		{
			return ActionShopLoadDownload;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			if (objectUID != "")
				NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectUID);

			if (previousChangeUID != "")
				NGRest.AddElement(RequestDocument.DocumentElement, NodePreviousChangeUID, previousChangeUID);

			return true;
		}

		protected override void LoadResponse()
		{
			loadedDownload = null;

			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == "download")
				{
					loadedDownload = new NGShopDownload();
					loadedDownload.ParseXml(element);
				}
			}
		}

		public NGShopDownload LoadDownload(string objectUID)
		{
			this.objectUID = objectUID;

			RestCall();

			return loadedDownload;
		}

		public NGShopDownload LoadNextDownload(string previousChangeUID)
		{
			this.objectUID = "";
			this.previousChangeUID = previousChangeUID;

			if (this.previousChangeUID == "")
				this.previousChangeUID = "w0000000000000000000000000000000";

			RestCall();

			return loadedDownload;
		}
	}

	public class NGRestShopResendMail : NGRestObjectBase
	{
		const string ActionShopResendMail = "shop.resendmail";

		string objectUID;

		protected override string GetAction()
		{
			return ActionShopResendMail;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, objectUID);

			return true;
		}

		/// <summary>
		/// Returns true whenever RestCall returns. The response is never read, so the value carries
		/// no result from the server.
		/// </summary>
		public bool ResendMail(string objectUID)
		{
			this.objectUID = objectUID;

			RestCall();

			return true;
		}

		protected override void LoadResponse()
		{
			// Nothing to do here...
		}
	}

	public class NGRestShopSaveStocks : NGRestObjectBase
	{
		const string ActionShopSaveStocks = "shop.savestocks";

		List<NGShopStockBase> stocksToSave;

		protected override string GetAction()
		{
			return ActionShopSaveStocks;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			// Each list entry becomes one stock element, in list order, all in a single request.
			// An empty list sends only the base elements, and a null list throws in the foreach.
			foreach (NGShopStockBase stockToSave in stocksToSave)
			{
				XmlElement elementStock = RequestDocument.CreateElement("stock");
				stockToSave.ToXml(elementStock);
				RequestDocument.DocumentElement.AppendChild(elementStock);
			}

			return true;
		}

		protected override void LoadResponse()
		{
			//Nothing to do here...
		}

		public void SaveStocks(List<NGShopStockBase> stocksToSave)
		{
			this.stocksToSave = stocksToSave;

			RestCall();
		}
	}

	public class NGRestShopLoadStocks : NGRestObjectBase
	{
		const string ActionShopLoadStocks = "shop.loadstocks";

		List<string> uidsToLoad;

		List<NGShopStockBase> loadedStocks;

		protected override string GetAction()
		{
			return ActionShopLoadStocks;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			// Each UID becomes its own element under the same name, so the request holds one
			// element per list entry, duplicates included.
			foreach (string uidToLoad in uidsToLoad)
				NGRest.AddElement(RequestDocument.DocumentElement, NodeObjectUID, uidToLoad);

			return true;
		}

		protected override void LoadResponse()
		{
			loadedStocks = new List<NGShopStockBase>();

			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == "stock")
				{
					// Every stock in the response is parsed as an NGShopStock and stored as its
					// base type, so callers that need the concrete type must cast.
					NGShopStock stock = new NGShopStock();
					stock.ParseXml(element);
					loadedStocks.Add(stock);
				}
			}
		}

		public List<NGShopStockBase> LoadStocks(List<string> uidsToLoad)
		{
			this.uidsToLoad = uidsToLoad;

			RestCall();

			return loadedStocks;
		}
	}

	public class NGRestShopSaveStock : NGRestObjectBase
	{
		const string ActionShopSaveStock = "shop.savestock";

		const string NodeKeepChangeUID = "keepchangeuid";

		NGShopStock stockToSave;

		NGObjectUIDandChangeUID objectUIDAndChangeUID;

		bool keepChangeUID;

		protected override string GetAction()
		{
			return ActionShopSaveStock;
		}

		protected override bool SaveRequest()
		{
			base.SaveRequest();

			XmlElement elementStock = NGRest.AddElement(RequestDocument.DocumentElement, "stock");

			stockToSave.ToXml(elementStock);

			if (keepChangeUID)
				NGRest.AddAttribute(elementStock, NodeKeepChangeUID, true);

			return true;
		}

		protected override void LoadResponse()
		{
			// Like the coupon and download saves, a fresh result object is built per response, and
			// if an element is repeated, the last one wins.
			objectUIDAndChangeUID = new NGObjectUIDandChangeUID();

			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == NodeObjectUID)
					objectUIDAndChangeUID.ObjectUID = element.InnerText;

				if (element.Name == NodeChangeUID)
					objectUIDAndChangeUID.ChangeUID = element.InnerText;
			}
		}

		public NGObjectUIDandChangeUID SaveStock(NGShopStock stockToSave)
		{
			return SaveStock(stockToSave, false);
		}

		public NGObjectUIDandChangeUID SaveStock(NGShopStock stockToSave, bool keepChangeUID)
		{
			this.stockToSave = stockToSave;
			this.keepChangeUID = keepChangeUID;

			RestCall();

			return objectUIDAndChangeUID;
		}
	}

	public class NGRestShopGetLastChangeUIDStock : NGRestObjectBase
    {
		const string ActionShopGetLastChangeUIDStock = "shop.getlastchangeuidstock";

		/// <summary>
		/// Like the download variant, stays null on a new instance when no change UID element comes
		/// back.
		/// </summary>
		string lastObjectChangeUID;

		protected override bool SaveRequest()
		{
			return true;
		}

		protected override void LoadResponse()
		{
			foreach (XmlElement element in ResponseDocument.DocumentElement.ChildNodes)
			{
				if (element.Name == NodeChangeUID)
					lastObjectChangeUID = element.InnerText;
			}
		}

		protected override string GetAction()
		{
			return ActionShopGetLastChangeUIDStock;
		}

		public string GetLastObjectChangeUIDStock()
		{
			RestCall();

			return lastObjectChangeUID;
		}
	}
}
