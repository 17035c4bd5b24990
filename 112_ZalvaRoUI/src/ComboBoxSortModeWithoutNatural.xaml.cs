/*
 * Works the same way as ComboBoxSortMode, but with five entries and no Natural. NameAsc through
 * CreationDateDesc sit at indexes 0 to 4. NameAsc serves as both the default and the fallback.
 * Loaded selects the entry for the default value, because the callback does not fire for it.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class ComboBoxSortModeWithoutNatural : ComboBox
	{
		#region Fields

		/// <summary>
		/// The default, NameAsc, matches index 0, so the list opens on its first entry once Loaded
		/// runs.
		/// </summary>
		public static readonly DependencyProperty SortModeProperty = DependencyProperty.Register("SortMode", typeof(NGBouquet.SortModes), typeof(ComboBoxSortModeWithoutNatural), new UIPropertyMetadata(NGBouquet.SortModes.NameAsc, (s, e) => { ((ComboBoxSortModeWithoutNatural)s).OnSortModeChanged(); }));

		#endregion
		#region Methods

		private int SortModeToListIndex(NGBouquet.SortModes sortMode)
		{
			switch (sortMode)
			{
				case NGBouquet.SortModes.NameAsc:       return 0;
				case NGBouquet.SortModes.NameDesc:      return 1;
				case NGBouquet.SortModes.CreationDateAsc:          return 2;
				case NGBouquet.SortModes.Shuffle:          return 3;
				case NGBouquet.SortModes.CreationDateDesc:return 4;
				// Natural has no entry here, so it yields -1 and clears the selection. The
				// SelectionChanged that follows then writes NameAsc back.
				default:                                  return -1;
			}
		}

		private NGBouquet.SortModes ListIndexToSortMode(int index)
		{
			switch (index)
			{
				case 0:  return NGBouquet.SortModes.NameAsc;
				case 1:  return NGBouquet.SortModes.NameDesc;
				case 2:  return NGBouquet.SortModes.CreationDateAsc;
				case 3:  return NGBouquet.SortModes.Shuffle;
				case 4:  return NGBouquet.SortModes.CreationDateDesc;
				// An index of -1 or any out-of-range index falls back to NameAsc.
				default: return NGBouquet.SortModes.NameAsc;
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
			this.SelectedIndex = SortModeToListIndex(SortMode);
		}

		#endregion

		#region Constructor

		public ComboBoxSortModeWithoutNatural()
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
			OnSortModeChanged();
		}
	}
}
