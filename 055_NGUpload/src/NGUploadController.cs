/*
 * Collects one uploader per package file, totals their items, sorts them, and then for each
 * package decides whether to upload it, remove it or skip it, based on its receipt, version and
 * the id lists. The expected order is: set Destination, add packages with AddPackage or
 * ScanFolder, call LoadPackages, then UploadAll. Each uploader keeps the Destination that was set
 * when it was added. Per-item progress from the uploaders and package-level skip notices all reach
 * the single Progress event along with running totals; currentUploader supplies the package info
 * for forwarded events.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace NGUpload
{
	public class NGUploadController
	{
		/// <summary>
		/// Packages with these ids are uploaded whatever version their receipt records.
		/// </summary>
		private static string[] AlwaysUploadPackages = new string[] { "ngservercoreconfig", "ngshopproducts" };

		/// <summary>
		/// For package-level notices, item is null and attempt is 0; setting cancel to true stops
		/// UploadAll after the current package.
		/// </summary>
		public delegate void ProgressDelegate(int totalItemsUploaded, int totalItemsToUpload, int packagesUploaded, int packagesSkipped, int packagesToUpload, SoltaTia.DrabeTecInfo packageInfo,
				SoltaTia.DrabeTecItem item, int attempt, ref bool cancel);

		public event ProgressDelegate Progress;
		private DrabeTecUploader currentUploader;

		public IUploadDestination Destination { get; set; }
		public List<DrabeTecUploader> Uploaders { get; private set; }
		public Dictionary<string, string> ParsedFileReplacements { get; private set; }
		public string[] PackageIdsToSkip { get; set; }
		public bool ForceUpload { get; set; }
		public bool PerformChmod { get; set; }
		public bool SkipHtaccess { get; set; }
		public bool IsCanceled { get; set; }
		public int PackagesUploaded { get; set; }
		public int PackagesSkipped { get; set; }
		public int TotalItemsToUpload { get; set; }
		/// <summary>
		/// Null means no extra ids are forced; otherwise listed ids are uploaded like
		/// AlwaysUploadPackages.
		/// </summary>
		public string[] PackageIdsToUpload { get; set; }

		public void Open()
		{
			Destination.Open();
		}

		public void Close()
		{
			Destination.Close();
		}

		public void AddPackage(string filename)
		{
			// Every uploader shares the same ParsedFileReplacements instance, so entries added
			// later are also seen by uploaders created earlier.
			DrabeTecUploader uploader = new DrabeTecUploader(filename, Destination, ParsedFileReplacements);
			uploader.PagackageProgress += new DrabeTecUploader.PackageProgressDelegate(uploader_PagackageProgress);
			Uploaders.Add(uploader);
		}

		public void ScanFolder(string folder)
		{
			DirectoryInfo dir = new DirectoryInfo(folder);

			// Searches the folder and all its subfolders.
			FileInfo[] files = dir.GetFiles("*.drabetec", SearchOption.AllDirectories);

			foreach (FileInfo fi in files)
			{
				AddPackage(fi.FullName);
			}

			return;
		}

		public NGUploadController()
		{
			Uploaders = new List<DrabeTecUploader>();
			ParsedFileReplacements = new Dictionary<string, string>();
			PackageIdsToSkip = new string[] { };
			ForceUpload = false;
			PerformChmod = false;
			SkipHtaccess = false;
			TotalItemsToUpload = 0;
			PackageIdsToUpload = null;
		}

		/// <summary>
		/// Resets the counters, opens each package only long enough to add its item count, then
		/// sorts the uploaders.
		/// </summary>
		public void LoadPackages()
		{
			IsCanceled = false;
			PackagesUploaded = 0;
			PackagesSkipped = 0;
			TotalItemsToUpload = 0;

			foreach (DrabeTecUploader uploader in Uploaders)
			{
				uploader.Open();

				TotalItemsToUpload += uploader.ItemsToUpload;

				uploader.Close();
			}

			// Order comes from DrabeTecUploader.CompareTo, by priority, then caption.
			Uploaders.Sort();
		}

		/// <summary>
		/// The destination is opened once for all packages and closed at the end.
		/// </summary>
		public void UploadAll()
		{
			Destination.Open();

			foreach (DrabeTecUploader uploader in Uploaders)
			{
				uploader.Open();

				currentUploader = uploader;

				PackagesUploaded++;

				uploader.ReadReceipt();

				uploader.PerformChmod = PerformChmod;
				uploader.SkipHtaccess= SkipHtaccess;

				// check if the package was newly uploaded than installed

				if (((SoltaTia.DrabeTecReceipt)uploader.PackageReader.PackageInfo).Product == "RALTAVIK Pro 8")
				{
					// Upload when forced, when no receipt exists, or when the receipt version is
					// older; e.g. receipt version 3 and package version 4 qualify. Skip-listed ids
					// are also let through so they reach the removal branch below.
					if (ForceUpload
							|| PackageIdsToSkip.Contains(((SoltaTia.DrabeTecReceipt)uploader.PackageReader.PackageInfo).Id)
							|| uploader.Receipt == null
							|| uploader.Receipt.Version < ((SoltaTia.DrabeTecReceipt)uploader.PackageReader.PackageInfo).Version
							|| AlwaysUploadPackages.Contains(((SoltaTia.DrabeTecReceipt)uploader.PackageReader.PackageInfo).Id)
							|| (PackageIdsToUpload != null && PackageIdsToUpload.Contains(((SoltaTia.DrabeTecReceipt)uploader.PackageReader.PackageInfo).Id)))
					{
						// A skip-listed package is removed if a receipt shows it is installed; if
						// not, there is nothing to remove.
						if (PackageIdsToSkip.Contains(((SoltaTia.DrabeTecReceipt)uploader.PackageReader.PackageInfo).Id))
						{
							if (uploader.Receipt != null)
							{
								// remove package
								uploader.DeletePackage();
								// remove receipt
								uploader.DeleteReceipt();
							}
							else
							{
								// Marking every item done keeps TotalItemsUploaded able to reach
								// TotalItemsToUpload.
								uploader.ItemsUploaded = uploader.ItemsToUpload;
							}

							PackagesSkipped++;

							if (Progress != null)
							{
								bool cancel = false;

								Progress(TotalItemsUploaded, TotalItemsToUpload, PackagesUploaded, PackagesSkipped, PackagesToUpload, currentUploader.PackageReader.PackageInfo, null, 0, ref cancel);

								if (cancel)
								{
									IsCanceled = true;
								}
							}
						}
						else
						{
							// The receipt is written only if UploadPackage did not throw. After a
							// cancel, the uploader's IsCanceled stays set, so WriteReceipt stops
							// before writing.
							uploader.UploadPackage();

							uploader.WriteReceipt();
						}
					}
					else
					{
						PackagesSkipped++;

						uploader.ItemsUploaded = uploader.ItemsToUpload;

						if (Progress != null)
						{
							bool cancel = false;

							Progress(TotalItemsUploaded, TotalItemsToUpload, PackagesUploaded, PackagesSkipped, PackagesToUpload, currentUploader.PackageReader.PackageInfo, null, 0, ref cancel);

							if (cancel)
							{
								IsCanceled = true;
							}
						}
					}
				}
				else
				{
					PackagesSkipped++;

					uploader.ItemsUploaded = uploader.ItemsToUpload;

					if (Progress != null)
					{
						bool cancel = false;

						Progress(TotalItemsUploaded, TotalItemsToUpload, PackagesUploaded, PackagesSkipped, PackagesToUpload, currentUploader.PackageReader.PackageInfo, null, 0, ref cancel);

						if (cancel)
						{
							IsCanceled = true;
						}
					}
				}

				uploader.Close();

				if (IsCanceled)
					break;
			}

			Destination.Close();
		}

		/// <summary>
		/// Forwards item progress with a fresh flag; a cancel is passed back both to the uploader
		/// and to the controller.
		/// </summary>
		private void uploader_PagackageProgress(SoltaTia.DrabeTecItem item, int attempt, ref bool cancel)
		{
			if (Progress != null)
			{
				bool c = false;

				Progress(TotalItemsUploaded, TotalItemsToUpload, PackagesUploaded, PackagesSkipped, PackagesToUpload, currentUploader.PackageReader.PackageInfo, item, attempt, ref c);

				if (c)
				{
					IsCanceled = true;
					cancel = true;
				}
			}
		}

		public int TotalItemsUploaded
		{
			get
			{
				int items = 0;

				foreach (DrabeTecUploader uploader in Uploaders)
				{
					items += uploader.ItemsUploaded;
				}

				return items;
			}
		}

		/// <summary>
		/// Counts all uploaders, including those that get skipped.
		/// </summary>
		public int PackagesToUpload
		{
			get
			{
				return Uploaders.Count;
			}
		}
	}
}
