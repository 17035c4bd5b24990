/*
 * Uploads the file and folder items of one package to an IUploadDestination, deletes them again,
 * and writes, reads or deletes a receipt XML for the package on the destination. UploadPackage,
 * the receipt methods and CompareTo read PackageReader.PackageInfo, which comes from the package
 * opened by Open. Every transfer uses the same retry loop: raise PagackageProgress with the
 * zero-based attempt, stop if the handler cancels, wait WaitAfterError milliseconds and reopen the
 * destination before each retry, and throw the last exception once RetryTransfer attempts have
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml.Linq;
using System.IO;
using System.Threading;
using SoltaTia;
using SoltaTia.Reader;

namespace NGUpload
{
	public class DrabeTecUploader : IComparable
	{
		private const string FolderReceipts = "receipts";

		public Dictionary<string, string> ParsedFileReplacements { get; private set; }

		/// <summary>
		/// The handler may set cancel to true; this sets IsCanceled and stops the current loop.
		/// </summary>
		internal delegate void PackageProgressDelegate(DrabeTecItem item, int attempt, ref bool cancel);

		internal event PackageProgressDelegate PagackageProgress;

		public IUploadDestination Destination { get; private set; }
		public string PackageFilename { get; private set; }
		public DrabeTecReader PackageReader { get; private set; }
		public DrabeTecReceipt Receipt { get; private set; }
		public bool PerformChmod { get; set; }

		public bool IsCanceled { get; private set; }

		public int ItemsUploaded { get; set; }
		public int WaitAfterError { get; set; }
		/// <summary>
		/// Total number of attempts, not extra retries: 3 means one try and two retries; with 0
		/// nothing is attempted and nothing is thrown.
		/// </summary>
		public int RetryTransfer { get; set; }
		public bool SkipHtaccess{ get; set; }

		public DrabeTecUploader(string packageFilename, IUploadDestination destination, Dictionary<string, string> parsedFileReplacements)
		{
			ParsedFileReplacements = parsedFileReplacements;
			Destination = destination;
			PackageFilename = packageFilename;
			PackageReader = new DrabeTecReader();
			PerformChmod = true;
			IsCanceled = false;
			WaitAfterError = 200;
			RetryTransfer = 3;
			SkipHtaccess = false;
		}

		public void Open()
		{
			PackageReader.Open(PackageFilename);
			ItemsUploaded = 0;
		}

		public void Close()
		{
			PackageReader.Close();
		}

		public int ItemsToUpload
		{
			get
			{
				// Returns 0 while no package info is available.
				if (PackageReader != null && PackageReader.PackageInfo != null)
					return PackageReader.PackageInfo.Items.Count;

				return 0;
			}
		}

		/// <summary>
		/// ItemsUploaded is incremented before an item is tried, so it counts items started. With
		/// RetryTransfer 3, an item whose first two attempts fail and third succeeds counts as
		/// done; if all three fail, that exception is thrown and later items are not tried.
		/// </summary>
		public void UploadPackage()
		{
			IsCanceled = false;
			ItemsUploaded = 0;

			foreach (DrabeTecItem item in PackageReader.PackageInfo.Items)
			{
				ItemsUploaded++;

				Exception ex = null;

				for (int attempt = 0; attempt < RetryTransfer; attempt++)
				{
					if (PagackageProgress != null)
					{
						bool cancel = false;
						PagackageProgress(item, attempt, ref cancel);
						if (cancel)
						{
							IsCanceled = true;
						}
					}

					// A cancel after a failed attempt leaves that attempt's exception in ex, so it
					// is still thrown below.
					if (IsCanceled)
						break;

					// Before each retry, waits and then closes and reopens the destination.
					if (attempt > 0)
					{
						Thread.Sleep(WaitAfterError);
						Destination.Close();
						Destination.Open();
					}

					ex = null;

					try
					{
						UploadItem(item, attempt);
					}
					catch (Exception e)
					{
						ex = e;
					}

					if (ex == null)
						break;
				}

				if (ex != null)
				{
					throw ex;
				}

				if (IsCanceled)
					return;
			}
		}

		private void UploadItem(DrabeTecItem item, int attempt)
		{
			// Item types other than File and Folder do nothing.
			switch (item.ItemType)
			{
				case DrabeTecItem.ItemTypes.File:
					UploadFile(item);
					break;

				case DrabeTecItem.ItemTypes.Folder:
					UploadFolder(item);
					break;
			}
		}

		private void UploadFolder(DrabeTecItem item)
		{
			// The second argument is true only when the item is writable and chmod is enabled.
			Destination.GotoFolder(item.Url, item.Writable && PerformChmod);
		}

		private void UploadFile(DrabeTecItem item)
		{
			// The suffix match is case-sensitive.
			if ( item.Url.EndsWith(".htaccess")
					&& SkipHtaccess)
			{
				return;
			}

			// Parsed files are read whole as text, have the replacements applied, and are
			// re-encoded before upload.
			if (item.Parse != DrabeTecItem.ParseModes.None)
			{
				string content = "";

				using (TextReader tr = new StreamReader(PackageReader.GetStream(item)))
				{
					switch (item.Parse)
					{
						case DrabeTecItem.ParseModes.PHP:
							content = DrabeTecUtil.ParseFilePHP(tr.ReadToEnd(), ParsedFileReplacements);
							break;

						case DrabeTecItem.ParseModes.Htaccess:
							content = DrabeTecUtil.ParseFileHtaccess(tr.ReadToEnd(), ParsedFileReplacements);
							break;
					}


					// The writer is disposed before ToArray so its buffered text reaches ms;
					// disposing it also closes ms, and ToArray still works on a closed
					// MemoryStream, so the bytes are copied into ms2 for the upload.
					using (MemoryStream ms = new MemoryStream())
					{
						using (TextWriter tw = new StreamWriter(ms))
						{
							tw.Write(content);
							ms.Flush();
						}

						using (MemoryStream ms2 = new MemoryStream(ms.ToArray()))
						{
							ms2.Position = 0;
							Destination.WriteFile(item.Url, ms2);
						}
					}
				}

				return;
			}

			// Unparsed files are passed straight from the package stream.
			Destination.WriteFile(item.Url, PackageReader.GetStream(item));
		}

		private string FilenameReceipt
		{
			get
			{
				// For example an Id of "abc" gives "receipts/abc.xml"; PackageInfo must be a
				// DrabeTecReceipt for the cast to succeed.
				return FolderReceipts + "/" + ((DrabeTecReceipt)PackageReader.PackageInfo).Id + ".xml";
			}
		}

		internal void WriteReceipt()
		{
			Exception ex = null;

			for (int attempt = 0; attempt < RetryTransfer; attempt++)
			{
				if (PagackageProgress != null)
				{
					bool cancel = false;
					// Progress is reported with a file item built for the receipt path, since the
					// receipt is not one of the package items.
					PagackageProgress(new DrabeTecItem(DrabeTecItem.ItemTypes.File, FilenameReceipt, "", DrabeTecItem.ParseModes.None, false), attempt, ref cancel);
					if (cancel)
					{
						IsCanceled = true;
					}
				}
				
				if (IsCanceled)
					break;

				if (attempt > 0)
				{
					Thread.Sleep(WaitAfterError);
					Destination.Close();
					Destination.Open();
				}

				ex = null;

				try
				{
					using (MemoryStream ms = new MemoryStream())
					{
						DrabeTecReceipt pr = (DrabeTecReceipt)PackageReader.PackageInfo;

						// Serializes the package info to XML in memory, then copies it into a
						// fresh stream at position 0 for the write.
						pr.CreateXDocumentForReceipt().Save(ms);

						using (MemoryStream ms2 = new MemoryStream(ms.ToArray()))
						{
							ms2.Position = 0;
							Destination.WriteFile(FilenameReceipt, ms2);
						}
					}
				}
				catch (Exception e)
				{
					ex = e;
				}

				if (ex == null)
					break;
			}

			if (ex != null)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Sets Receipt and returns true when the receipt file is read and parsed. A null stream or
		/// unparsable XML returns false at once without retrying; only exceptions from ReadFile are
		/// retried and, after the last attempt, thrown.
		/// </summary>
		internal bool ReadReceipt()
		{
			Exception ex = null;
			Receipt = null;

			for (int attempt = 0; attempt < RetryTransfer; attempt++)
			{
				if (PagackageProgress != null)
				{
					bool cancel = false;
					PagackageProgress(new DrabeTecItem(DrabeTecItem.ItemTypes.File, FilenameReceipt, "", DrabeTecItem.ParseModes.None, false), attempt, ref cancel);
					if (cancel)
					{
						IsCanceled = true;
					}
				}

				if (IsCanceled)
					break;

				if (attempt > 0)
				{
					Thread.Sleep(WaitAfterError);
					Destination.Close();
					Destination.Open();
				}

				ex = null;

				try
				{
					using (Stream stream = Destination.ReadFile(FilenameReceipt))
					{
						if (stream != null)
						{
							try
							{
								Receipt = DrabeTecReceipt.CreateReceiptFromXDocument(XDocument.Load(stream));

								return true;
							}
							catch
							{
								return false;
							}
						}

						return false;
					}
				}
				catch (Exception e)
				{
					ex = e;
				}
			}

			if (ex != null)
			{
				throw ex;
			}

			return false;
		}

		public int CompareTo(object obj)
		{
			// Throws ArgumentException for any object that is not a DrabeTecUploader; otherwise
			// orders by Priority, then by Caption.
			DrabeTecUploader pu = obj as DrabeTecUploader;

			if (pu == null)
				throw new ArgumentException("Object not DrabeTecUploader");

			int c = this.PackageReader.PackageInfo.Priority.CompareTo(pu.PackageReader.PackageInfo.Priority);

			if (c == 0)
			{
				return ((DrabeTecReceipt)this.PackageReader.PackageInfo).Caption.CompareTo(((DrabeTecReceipt)pu.PackageReader.PackageInfo).Caption);
			}
			else
			{
				return c;
			}
		}

		/// <summary>
		/// Only File items are deleted, so folders stay on the destination. A failure on the last
		/// attempt is not thrown; the loop moves on to the next item.
		/// </summary>
		internal void DeletePackage()
		{
			IsCanceled = false;
			ItemsUploaded = 0;

			foreach (DrabeTecItem item in PackageReader.PackageInfo.Items)
			{
				ItemsUploaded++;

				Exception ex = null;

				for (int attempt = 0; attempt < RetryTransfer; attempt++)
				{
					if (PagackageProgress != null)
					{
						bool cancel = false;
						PagackageProgress(item, attempt, ref cancel);
						if (cancel)
						{
							IsCanceled = true;
						}
					}

					if (IsCanceled)
						break;

					if (attempt > 0)
					{
						Thread.Sleep(WaitAfterError);
						Destination.Close();
						Destination.Open();
					}

					ex = null;

					try
					{
						if (item.ItemType == DrabeTecItem.ItemTypes.File)
						{
							Destination.DeleteFile(item.Url);
						}
					}
					catch (Exception e)
					{
						ex = e;
					}

					if (ex == null)
						break;
				}

				if (IsCanceled)
					return;
			}
		}

		/// <summary>
		/// Returns true as soon as a delete succeeds, false when canceled before any failure, and
		/// throws the last exception if every attempt failed.
		/// </summary>
		internal bool DeleteReceipt()
		{
			Exception ex = null;
			bool result;

			for (int attempt = 0; attempt < RetryTransfer; attempt++)
			{
				if (PagackageProgress != null)
				{
					bool cancel = false;
					PagackageProgress(new DrabeTecItem(DrabeTecItem.ItemTypes.File, FilenameReceipt, "", DrabeTecItem.ParseModes.None, false), attempt, ref cancel);
					if (cancel)
					{
						IsCanceled = true;
					}
				}

				if (IsCanceled)
					break;

				if (attempt > 0)
				{
					Thread.Sleep(WaitAfterError);
					Destination.Close();
					Destination.Open();
				}

				ex = null;

				try
				{
					Destination.DeleteFile(FilenameReceipt);

					result = true;
				}
				catch (Exception e)
				{
					ex = e;
					continue;
				}

				return result;
			}

			if (ex != null)
			{
				throw ex;
			}

			return false;
		}
	}
}
