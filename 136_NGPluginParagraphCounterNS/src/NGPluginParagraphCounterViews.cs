/*
 * Holds a counter's stored view count, mapped in its own "paragraphcounterviews" domain apart from
 * the paragraph settings. The Counter control loads it by object ID and saves it back with Views
 * set to zero.
 */
using ZalvaRo;

namespace NGPluginParagraphCounterNS
{
	[NGObjectMapped("NGPluginParagraph")]
	public class NGPluginParagraphCounterViews : NGObjectMapped
	{
		public const string DomainParagraphCounterViews = "paragraphcounterviews";

		//############################
		// Properties
		//############################
		[NGObjectMappedProperty("views", NGProperty.PropertyTypes.TypeInt, Domain = DomainParagraphCounterViews)]
		public int Views { get; set; }

		//############################
		// Constructor
		//############################


		public NGPluginParagraphCounterViews()
		{
			Views = 0;
		}

		public override NGObjectMapped Clone()
		{
			NGPluginParagraphCounterViews p = new NGPluginParagraphCounterViews();

			CloneTo(p);

			return p;
		}
	}
}
