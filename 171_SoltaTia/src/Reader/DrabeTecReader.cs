using System;
using System.IO;
using System.IO.Packaging;
using System.Xml.Linq;

namespace SoltaTia.Reader
{
	public class DrabeTecReader
	{
		/// <summary>
		/// Passed unchanged to DrabeTecInfo.CreateFromXDocument for every package; it is the same
		/// for all packages this reader opens.
		/// </summary>
		private const string IV = "REPLACE_WITH_PACKAGE_IV";

		private System.IO.Packaging.Package package;
		private System.IO.Packaging.PackagePart packagePartInfo;

		public DrabeTecInfo PackageInfo { get; private set; }

		/// <summary>
		/// Öffnet ein Raltavik-Package.
		/// </summary>
		public void Open(string packageFilename)
		{
			// alte Packagedaten freigeben
			this.Close();

			// Package öffnen (Keine Security!)
			this.package = System.IO.Packaging.Package.Open(packageFilename, System.IO.FileMode.Open, System.IO.FileAccess.Read);

			// The package stays open if loading its description fails, so a later Close still
			// releases it.
			try
			{
				this.LoadPackageInfo();
			}
			catch (Exception ex)
			{
				throw new Exception(String.Format("Package \"{0}\" is corrupt.", Path.GetFileName(packageFilename)), ex);
			}
		}

		/// <summary>
		/// Schließt das aktuelle Package.
		/// </summary>
		public void Close()
		{
			// Safe to call repeatedly; Open calls it first to drop any previous package.
			if (this.package != null)
			{
				this.package.Close();
				this.package = null;
			}
		}

		/// <summary>
		/// Package-Info laden.
		/// </summary>
		private void LoadPackageInfo()
		{
			// If several description relationships exist, the last one wins; if none exist,
			// PackageInfo and packagePartInfo keep their previous values.
			foreach (PackageRelationship aRelationship in this.package.GetRelationshipsByType("http://www.package-vendor.example/types/raltavik/pro/drabetec/packageinfo"))
			{
				this.packagePartInfo = this.package.GetPart(aRelationship.TargetUri);
				this.PackageInfo = DrabeTecInfo.CreateFromXDocument(XDocument.Load(this.packagePartInfo.GetStream()), IV);
			}
		}

		/// <summary>
		/// Stream eines Contents öffnen.
		/// </summary>
		public Stream GetStream(DrabeTecItem item)
		{
			return GetStream(item.Url);
		}

		public Stream GetStream(string url)
		{
			// Content parts live under "Contents/"; CreatePartUri makes the address absolute, e.g.
			// "a/b.xml" becomes "/Contents/a/b.xml".
			Uri contentUri = System.IO.Packaging.PackUriHelper.CreatePartUri(new Uri(@"Contents/" + url, UriKind.Relative));

			foreach (PackageRelationship aRelationship in this.packagePartInfo.GetRelationshipsByType("http://www.package-vendor.example/types/raltavik/pro/drabetec/content"))
			{
				// Relationship targets are relative to the description part, so they are resolved
				// before comparing.
				Uri targetUri = System.IO.Packaging.PackUriHelper.ResolvePartUri(aRelationship.SourceUri, aRelationship.TargetUri);
				if (System.IO.Packaging.PackUriHelper.ComparePartUri(targetUri, contentUri) == 0)
				{
					return this.package.GetPart(targetUri).GetStream();
				}
			}
			throw new Exception("Package Part not found");
		}
	}
}
