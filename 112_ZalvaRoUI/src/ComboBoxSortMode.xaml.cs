/*
 * A combo box bound to a SortModes dependency property. The callback sets SelectedIndex from the
 * mode, and SelectionChanged writes the mapped mode back. Six modes sit at indexes 0 to 5, with
 * Natural first and CreationDateDesc last after Shuffle. WPF does not run the callback for the
 * default value, so the Loaded handler is what first selects the Natural entry.
 * ComboBoxSortModeItem holds the image and caption for one entry.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class ComboBoxSortMode : ComboBox
	{
		#region Fields

		/// <summary>
		/// The default is Natural. The callback keeps SelectedIndex in step, and
		/// SelectionChanged writes back; neither fires again for an unchanged value.
		/// </summary>
		public static readonly DependencyProperty SortModeProperty = DependencyProperty.Register("SortMode", typeof(NGBouquet.SortModes), typeof(ComboBoxSortMode), new UIPropertyMetadata(NGBouquet.SortModes.Natural, (s, e) => { ((ComboBoxSortMode)s).OnSortModeChanged(); }));

		#endregion
		#region Methods

		/// <summary>
		/// This mapping must stay in step with ListIndexToSortMode and with the item order. A mode
		/// not listed here yields -1, which clears the selection.
		/// </summary>
		private int SortModeToListIndex(NGBouquet.SortModes sortMode)
		{
			switch (sortMode)
			{
				case NGBouquet.SortModes.Natural:       return 0;
				case NGBouquet.SortModes.NameAsc:        return 1;
				case NGBouquet.SortModes.NameDesc:       return 2;
				case NGBouquet.SortModes.CreationDateAsc:           return 3;
				case NGBouquet.SortModes.Shuffle:           return 4;
				case NGBouquet.SortModes.CreationDateDesc: return 5;
				default:                                   return -1;
			}
		}

		/// <summary>
		/// -1 and out-of-range indexes fall back to Natural, so clearing the selection writes
		/// Natural to SortMode.
		/// </summary>
		private NGBouquet.SortModes ListIndexToSortMode(int index)
		{
			switch (index)
			{
				case 0:  return NGBouquet.SortModes.Natural;
				case 1:  return NGBouquet.SortModes.NameAsc;
				case 2:  return NGBouquet.SortModes.NameDesc;
				case 3:  return NGBouquet.SortModes.CreationDateAsc;
				case 4:  return NGBouquet.SortModes.Shuffle;
				case 5:  return NGBouquet.SortModes.CreationDateDesc;
				default: return NGBouquet.SortModes.Natural;
			}
		}

		#endregion
		#region Properties

		[System.ComponentModel.Category("Common Properties")]
		public NGBouquet.SortModes SortMode
		{
			get { return (NGBouquet.SortModes)GetValue(SortModeProperty); }
			set { SetValue(SortModeProperty, value); }
		}

		private void OnSortModeChanged()
		{
			// This method is called from both the property callback and Loaded, so the selection
			// reflects SortMode whichever of the two comes last.
			this.SelectedIndex = SortModeToListIndex(SortMode);
		}

		#endregion
		#region Constructor

		public ComboBoxSortMode()
		{
			InitializeComponent();
		}

		#endregion

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			SortMode = ListIndexToSortMode(((ComboBox)sender).SelectedIndex);
		}

		private void ComboBox_Loaded(object sender, RoutedEventArgs e)
		{
			// This re-applies the current mode once the items exist, which covers the default
			// value that never reaches the callback.
			OnSortModeChanged();
		}
	}

	/// <summary>
	/// A plain holder for one entry's image and caption. It has no behaviour of its own.
	/// </summary>
	class ComboBoxSortModeItem
	{
		#region Properties

		public System.Windows.Media.ImageSource Image { get; set; }
		public string                           Caption  { get; set; }

		#endregion
		#region Constructor

		public ComboBoxSortModeItem()
		{
		}

		#endregion
	}
}
