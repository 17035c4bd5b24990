/*
 * Edits a picture item through a picture selector whose Session is bound to the item's Session.
 * When the selector's picture identifier differs from the item's value, the identifier is written
 * into the item. Item changes are pushed back into the selector, but only between Loaded and
 * Unloaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Logica di interazione per PropertyItemPictureControl.xaml
	/// </summary>
	public partial class PropertyItemPictureControl : UserControl, IPropertyItemControl
	{
		public PropertyItemPicture PropertyItem { get; set; }

		public PropertyItemPictureControl()
		{
			InitializeComponent();
		}

		public PropertyItemPictureControl(PropertyItemPicture propertyItem)
			: this()
		{
			this.PropertyItem = propertyItem;
			this.pictureSelector.SetBinding(PictureSelectorSmall.SessionProperty, new System.Windows.Data.Binding("Session") { Source = propertyItem });
			this.textBlockCaption.Text = propertyItem.Caption;
			// The initial identifier is set here directly because this constructor does not call
			// Update.
			this.pictureSelector.PictureUID = propertyItem.Value;

			Loaded += (s, e) =>
			{
				Update();
				PropertyItem.ValueChanged += propertyItem_ValueChanged;
			};

			Unloaded += (s, e) =>
			{
				PropertyItem.ValueChanged -= propertyItem_ValueChanged;
			};
		}

		private void buttonReset_Click(object sender, RoutedEventArgs e)
		{
			Reset();
		}

		private void propertyItem_ValueChanged(PropertyItem item)
		{
			Update();
		}

		private void Update()
		{
			this.pictureSelector.PictureUID = PropertyItem.Value;
		}

		private void pictureSelector_PictureChanged(object sender, RoutedEventArgs e)
		{
			if (pictureSelector.PictureUID != PropertyItem.Value)
			{
				PropertyItem.Value = pictureSelector.PictureUID;
			}
		}

		public void Reset()
		{
			PropertyItem.Reset();
		}
	}
}
