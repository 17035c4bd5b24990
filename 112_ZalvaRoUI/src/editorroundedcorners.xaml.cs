/*
 * Edits a rounded-corner setting either as one value for all corners or as four separate corner
 * values, with two radio buttons to switch between the modes. SelectedRoundedCorners is the one
 * value that every input feeds. Each text box handler builds a new value from its box plus the
 * unchanged corners and assigns it. The setter then raises PropertyChanged and calls Update, which
 * pushes the value into every box and shows either the corner grid or the single box. Switching
 * modes saves the outgoing value in one backup and restores the other, so each mode keeps its last
 * entry.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class EditorRoundedCorners : UserControl, System.ComponentModel.INotifyPropertyChanged
	{
		NGRoundedCorners selectedRoundedCorners;

		/// <summary>
		/// Last value held in each mode; both start from zero-sized corners, so the first switch
		/// into an unused mode shows zeros.
		/// </summary>
		NGRoundedCorners backupIndividual = new NGRoundedCorners(0, 0, 0, 0);
		NGRoundedCorners backupAll = new NGRoundedCorners(0);

		public EditorRoundedCorners()
		{
			InitializeComponent();
			Update();
		}

		public NGRoundedCorners SelectedRoundedCorners
		{
			get { return(selectedRoundedCorners); }
			set
			{
				// Equal values are ignored, so no event is raised and Update does not run again.
				if (!selectedRoundedCorners.Equals(value))
				{
					selectedRoundedCorners = value;
					OnPropertyChanged("SelectedRoundedCorners");
					Update();
				}
			}
		}
		
		public void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		void Update()
		{
			if(selectedRoundedCorners.IndividualCorners)
			{
				gridIndividual.Visibility = Visibility.Visible;
				textBoxAll.Visibility = Visibility.Hidden;
				radioButtonIndividual.IsChecked = true;
			}
			else
			{
				gridIndividual.Visibility = Visibility.Hidden;
				textBoxAll.Visibility = Visibility.Visible;
				radioButtonAll.IsChecked = true;
			}

			// All five boxes are refreshed in both modes, so the hidden editor still shows current
			// numbers when the mode changes.
			textBoxAll.Value = selectedRoundedCorners.All;
			textBoxTopLeft.Value = selectedRoundedCorners.TopLeft;
			textBoxTopRight.Value = selectedRoundedCorners.TopRight;
			textBoxBottomLeft.Value = selectedRoundedCorners.BottomLeft;
			textBoxBottomRight.Value = selectedRoundedCorners.BottomRight;
		}

		void radioButtonAll_Click(object sender, RoutedEventArgs e)
		{
			// The current value is saved only while in individual mode; e.g. with corners 4, 8, 4,
			// 8, clicking All saves them and shows backupAll, and clicking Individual later brings
			// back 4, 8, 4, 8.
			if(SelectedRoundedCorners.IndividualCorners)
				backupIndividual = SelectedRoundedCorners;

			SelectedRoundedCorners = backupAll;
		}

		void radioButtonIndividual_Click(object sender, RoutedEventArgs e)
		{
			if (!SelectedRoundedCorners.IndividualCorners)
				backupAll = SelectedRoundedCorners;

			SelectedRoundedCorners = backupIndividual;
		}

		void textBoxTopLeft_ValueChanged(object sender, RoutedEventArgs e)
		{
			// A null box value, as from empty input, is ignored; the comparison with the current
			// corner keeps a box that Update just refreshed from building a new value and
			// re-entering the setter.
			if(textBoxTopLeft.Value!=null && textBoxTopLeft.Value!=SelectedRoundedCorners.TopLeft)
				SelectedRoundedCorners = new NGRoundedCorners(textBoxTopLeft.Value.Value, SelectedRoundedCorners.TopRight, SelectedRoundedCorners.BottomLeft, SelectedRoundedCorners.BottomRight);
		}

		void textBoxTopRight_ValueChanged(object sender, RoutedEventArgs e)
		{
			if (textBoxTopRight.Value != null && textBoxTopRight.Value != SelectedRoundedCorners.TopRight)
				SelectedRoundedCorners = new NGRoundedCorners(SelectedRoundedCorners.TopLeft, textBoxTopRight.Value.Value, SelectedRoundedCorners.BottomLeft, SelectedRoundedCorners.BottomRight);
		}

		void textBoxBottomLeft_ValueChanged(object sender, RoutedEventArgs e)
		{
			if (textBoxBottomLeft.Value != null && textBoxBottomLeft.Value != SelectedRoundedCorners.BottomLeft)
				SelectedRoundedCorners = new NGRoundedCorners(SelectedRoundedCorners.TopLeft, SelectedRoundedCorners.TopRight, textBoxBottomLeft.Value.Value, SelectedRoundedCorners.BottomRight);
		}

		void textBoxBottomRight_ValueChanged(object sender, RoutedEventArgs e)
		{
			if (textBoxBottomRight.Value != null && textBoxBottomRight.Value != SelectedRoundedCorners.BottomRight)
				SelectedRoundedCorners = new NGRoundedCorners(SelectedRoundedCorners.TopLeft, SelectedRoundedCorners.TopRight, SelectedRoundedCorners.BottomLeft, textBoxBottomRight.Value.Value);
		}

		void textBoxAll_ValueChanged(object sender, RoutedEventArgs e)
		{
			if (textBoxAll.Value != null && textBoxAll.Value != SelectedRoundedCorners.All)
				SelectedRoundedCorners = new NGRoundedCorners(textBoxAll.Value.Value);
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
	}
}
