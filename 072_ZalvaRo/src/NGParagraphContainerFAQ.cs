/*
 * Overrides Clone so that copying an FAQ paragraph container yields the FAQ subtype.
 */
namespace ZalvaRo
{
	public class NGParagraphContainerFAQ : NGParagraphContainer
	{
		public override NGParagraphContainer Clone()
		{
			NGParagraphContainer clone = new NGParagraphContainerFAQ();
			CloneTo(clone);
			return clone;
		}

	}
}
