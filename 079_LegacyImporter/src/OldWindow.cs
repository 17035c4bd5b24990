/*
 * Wraps a native window handle as IWin32Window so WinForms dialogs can use a WPF window as owner.
 */
namespace LegacyImporter
{
	using System.Windows.Forms;

	public class OldWindow : IWin32Window
	{
		private nint _handle;

		public OldWindow(nint handle)
		{
			_handle = handle;
		}

		nint IWin32Window.Handle
		{
			get { return _handle; }
		}
	}
}
