/*
 * Declares the shared routed UI command Play, owned by this static class.
 */
using System.Windows.Input;

namespace NGPluginParagraphTwinsNS;

public static class PlaySoundCommands
{
	public static readonly RoutedUICommand Play = new RoutedUICommand("Play", "Play", typeof(PlaySoundCommands));
}
