/*
 * Edits a shadow's opacity, offset, blur and direction through three sliders and a direction
 * selector, with SelectedShadow as the one value they all feed. Each control handler rebuilds the
 * shadow with only its own field changed. The setter raises PropertyChanged and calls Update to
 * move the controls to the new value.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
	public partial class EditorShadow : UserControl, System.ComponentModel.INotifyPropertyChanged
	{
		NGShadow selectedShadow;

		public NGShadow SelectedShadow
		{
			get { return (selectedShadow); }
			set
			{
				// Equal values are skipped, so no event is raised and Update does not run.
				if (!selectedShadow.Equals(value))
				{
					selectedShadow = value;
					OnPropertyChanged("SelectedShadow");
					Update();
				}
			}
		}

		#region Event Handling

		void sliderOpacity_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Slider values are truncated to int before comparing, so 37.8 counts as 37. Moves
			// within the same whole number build no new shadow, and a slider that Update moved to
			// the stored value does not write it back.
			if ((int)sliderOpacity.Value != SelectedShadow.Opacity)
				SelectedShadow = new NGShadow((int)sliderOpacity.Value, SelectedShadow.Offset, SelectedShadow.Blur, SelectedShadow.Direction);
		}

		void sliderOffset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if ((int)sliderOffset.Value != SelectedShadow.Offset)
				SelectedShadow = new NGShadow(SelectedShadow.Opacity, (int)sliderOffset.Value, SelectedShadow.Blur, SelectedShadow.Direction);
		}

		void sliderBlur_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			if ((int)sliderBlur.Value != SelectedShadow.Blur)
				SelectedShadow = new NGShadow(SelectedShadow.Opacity, SelectedShadow.Offset, (int)sliderBlur.Value, SelectedShadow.Direction);
		}

		void directionSelector_DirectionChanged(object sender, RoutedPropertyChangedEventArgs<NGShadow.Directions> e)
		{
			if (directionSelector.Direction != SelectedShadow.Direction)
				SelectedShadow = new NGShadow(SelectedShadow.Opacity, SelectedShadow.Offset, SelectedShadow.Blur, directionSelector.Direction);
        }

        #endregion

        public EditorShadow()
		{
			InitializeComponent();
			Update();
		}

		void Update()
		{
            sliderOpacity.Value = selectedShadow.Opacity;
			sliderOffset.Value = selectedShadow.Offset;
			sliderBlur.Value = selectedShadow.Blur;
			directionSelector.Direction = selectedShadow.Direction;
		}
		
		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;		
	}
}
