/*
 * Holds the data of one HTML paragraph: body HTML, head code, a panorama mode string, a cookie id
 * and a cookie-message flag. Attributes map each of these to a named property in the
 * "paragraphhtml" domain, and HTML and head code are marked localized. The constructor sets the
 * defaults. Drag and drop carries the HTML in the "NGHTML" data format: GetRelatedData puts it out
 * and ApplyDraggedData takes it in.
 */
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;

namespace NGPluginParagraphHTMLNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphHTML : NGPluginParagraph
	{
		/// <summary>
		/// Holds the same text that the attributes below spell out literally, so changing this
		/// constant alone does not change the mapping.
		/// </summary>
		public const string DomainParagraphHTML = "paragraphhtml";
		public NGPluginParagraphHTML()
		{
			this.PluginName = "NGPluginParagraphHTML";
			this.HTML = "";
			this.HeadCode = "";
			// Boxed is also the value the editor falls back to for unrecognized modes.
			this.Panorama = "allwaysboxed";
			this.CookieId = "";
			this.ShowCookieMessage = true;
		}
		[NGObjectMappedProperty("html", NGProperty.PropertyTypes.TypeText, Domain = "paragraphhtml", Localized = true)]
		public string HTML { get; set; }

		[NGObjectMappedProperty("headcode", NGProperty.PropertyTypes.TypeText, Domain = "paragraphhtml", Localized = true)]
		public string HeadCode { get; set; }

		[NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeString, Domain = "paragraphhtml")]
		public string Panorama { get; set; }

		[NGObjectMappedProperty("cookieid", NGProperty.PropertyTypes.TypeString, Domain = "paragraphhtml")]
		public string CookieId { get; set; }

		[NGObjectMappedProperty("showcookiemessage", NGProperty.PropertyTypes.TypeBool, Domain = "paragraphhtml")]
		public bool ShowCookieMessage { get; set; }

		public override NGObjectMapped Clone()
		{
			// Starts from a new instance with constructor defaults, which base.CloneTo then fills.
			NGPluginParagraphHTML nGPluginParagraphHTML = new NGPluginParagraphHTML();
			base.CloneTo(nGPluginParagraphHTML);
			return nGPluginParagraphHTML;
		}
		public override FrameworkElement CreatePreview()
		{
			return new Preview();
		}

        public override System.Windows.IDataObject GetRelatedData()
        {
			DataObject htmlData = new DataObject();
			htmlData.SetData("NGHTML", HTML);
			return htmlData;
        }

        public override void ApplyDraggedData(IDataObject draggedObject)
        {
			// The as-cast gives null for missing or non-string data, and in that case HTML is left
			// unchanged.
			string html = draggedObject.GetData("NGHTML") as string;
			if (html != null)
            {
				this.HTML = html;
			}
        }
    }
}
