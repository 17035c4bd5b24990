/*
 * Extends the container of containers with its own NGSettingsFAQ, created in the constructor and
 * exposed read-only. Clone copies those settings through ClonePropertiesTo, and the
 * UseLocalSettings flag, into a fresh FAQ instance before the base CloneTo runs, so the result
 * keeps the FAQ type.
 */
namespace ZalvaRo
{
	public class NGParagraphContainerContainerFAQ : NGParagraphContainerContainer
	{
		#region Private members ..................................................

		NGSettingsFAQ settings;

		#endregion

		#region Public accessors .................................................

		public NGSettingsFAQ Settings
		{
			get { return settings; }
		}

		#endregion

		#region Public constructor ................................................

		public NGParagraphContainerContainerFAQ() :
			base()
		{
			settings = new NGSettingsFAQ();
		}

		#endregion
		#region Public methods ....................................................

		public override NGParagraphContainerContainer Clone()
		{
			NGParagraphContainerContainerFAQ clone = new NGParagraphContainerContainerFAQ();

			settings.ClonePropertiesTo(clone.settings);
			clone.UseLocalSettings = UseLocalSettings;

			CloneTo(clone);
			return clone;
		}

		#endregion
	}
}
