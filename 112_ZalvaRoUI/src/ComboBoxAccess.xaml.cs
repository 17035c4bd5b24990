/*
 * A combo box that keeps a GrantAccess dependency property and its selected index in step in both
 * directions. Setting Access moves the selection through the registered callback, and a user's
 * selection writes the mapped value back to Access. The two private mappings are inverses of each
 * other for Deny, Owner, OwnerGroup and Any at indexes 0 to 3. ComboBoxAccessItem holds the image
 * and caption for one entry.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class ComboBoxAccess : ComboBox
	{
		#region Fields

		/// <summary>
		/// The default is default(GrantAccess). The callback hands the new value to
		/// OnAccessChanged, and WPF does not call it again when the same value is set, so the
		/// write-back from SelectionChanged does not loop.
		/// </summary>
		public static readonly DependencyProperty AccessProperty = DependencyProperty.Register("Access", typeof(NGObject.GrantAccess), typeof(ComboBoxAccess), new UIPropertyMetadata(default(NGObject.GrantAccess), (s, e) => { ((ComboBoxAccess)s).OnAccessChanged((NGObject.GrantAccess)e.NewValue); }));

		#endregion
		#region Methods

		private int grantAccessToListIndex(NGObject.GrantAccess access)
		{
			switch (access)
			{
				case NGObject.GrantAccess.Deny:   return 0;
				case NGObject.GrantAccess.Owner:  return 1;
				case NGObject.GrantAccess.OwnerGroup: return 2;
				case NGObject.GrantAccess.Any:return 3;
				// A value outside the four listed ones yields -1, which clears the selection.
				default:                            return -1;
			}
		}

		private NGObject.GrantAccess listIndexToGrantAccess(int listIndex)
		{
			switch (listIndex)
			{
				case 0:  return NGObject.GrantAccess.Deny;
				case 1:  return NGObject.GrantAccess.Owner;
				case 2:  return NGObject.GrantAccess.OwnerGroup;
				case 3:  return NGObject.GrantAccess.Any;
				// An index of -1 (no selection) or any index beyond 3 maps to the enum's default
				// value.
				default: return default(NGObject.GrantAccess);
			}
		}

		#endregion
		#region Properties

		[System.ComponentModel.Category("Common Properties")]
		public NGObject.GrantAccess Access
		{
			get { return (NGObject.GrantAccess)GetValue(AccessProperty); }
			set { SetValue(AccessProperty, value); }
		}

		private void OnAccessChanged(NGObject.GrantAccess value)
		{
			this.SelectedIndex = grantAccessToListIndex(value);
		}

		#endregion
		#region Constructor

		public ComboBoxAccess()
		{
			InitializeComponent();
		}

		#endregion

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			Access = listIndexToGrantAccess(((ComboBox)sender).SelectedIndex);
		}
	}

	class ComboBoxAccessItem
	{
		#region Properties

		public System.Windows.Media.ImageSource Image { get; set; }
		public string                           Caption  { get; set; }

		#endregion
		#region Constructor

		public ComboBoxAccessItem()
		{
		}

		#endregion
	}
}
