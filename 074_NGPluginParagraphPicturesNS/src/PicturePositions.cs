/*
 * Four corners and the center where a picture item is placed.
 */
namespace NGPluginParagraphPicturesNS
{
	public enum PicturePositions
	{
		TopLeft, TopRight, BottomRight, BottomLeft, Center
	}
}
