/*
 * Edits one NGMargin in one of two modes and exposes it as SelectedMargin with change
 * notification. In one mode a single value covers all sides; in the other, top, right, bottom and
 * left are set separately. Handlers build a new NGMargin from one edited box plus the current
 * sides, and assign it. The setter raises PropertyChanged, and Update shows the matching mode and
 * refills all five boxes. Switching mode converts the value: All takes the Top side, and
 * Individual copies All to every side.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace ZalvaRo.UI
{
    public partial class EditorMargin : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// The current margin. Edits go through SelectedMargin so the equality check runs.
        /// </summary>
        NGMargin selectedMargin;

        public EditorMargin()
        {
            InitializeComponent();
            Update();
        }

        public NGMargin SelectedMargin
        {
            get { return selectedMargin; }
            set
            {
                // An equal value is ignored, which stops Update's write-back into the boxes from
                // reassigning.
                if (!selectedMargin.Equals(value))
                {
                    selectedMargin = value;
                    OnPropertyChanged("SelectedMargin");
                    Update();
                }
            }
        }

        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Update()
        {
            // Setting IsChecked here does not raise Click, so the mode handlers run only on user
            // clicks. All five boxes are filled whatever the mode, so the hidden boxes stay
            // current.
            if (selectedMargin.IndividualMargins)
            {
                gridIndividual.Visibility = Visibility.Visible;
                textBoxAll.Visibility = Visibility.Collapsed;
                radioButtonIndividual.IsChecked = true;
            }
            else
            {
                gridIndividual.Visibility = Visibility.Collapsed;
                textBoxAll.Visibility = Visibility.Visible;
                radioButtonAll.IsChecked = true;
            }

            textBoxAll.Value = selectedMargin.All;
            textBoxLeft.Value = selectedMargin.Left;
            textBoxRight.Value = selectedMargin.Right;
            textBoxTop.Value = selectedMargin.Top;
            textBoxBottom.Value = selectedMargin.Bottom;
        }

        private void radioButtonAll_Click(object sender, RoutedEventArgs e)
        {
            // Only Top is passed on. For example, sides of 5, 10, 15 and 20 give NGMargin(5), and
            // Right, Bottom and Left are dropped.
            if (selectedMargin.IndividualMargins)
            {
                SelectedMargin = new NGMargin(SelectedMargin.Top);
            }
        }

        private void radioButtonIndividual_Click(object sender, RoutedEventArgs e)
        {
            if (!selectedMargin.IndividualMargins)
            {
                // Copies All into every side. For example, All = 8 gives 8, 8, 8, 8 in top, right,
                // bottom, left order, the same argument order the side handlers use.
                SelectedMargin = new NGMargin(SelectedMargin.All, SelectedMargin.All, SelectedMargin.All, SelectedMargin.All);
            }
        }

        private void textBoxTop_ValueChanged(object sender, RoutedEventArgs e)
        {
            // A null Value is ignored and the margin stays as it is. Otherwise only Top is
            // replaced, and the other three sides are copied from the current margin.
            if (textBoxTop.Value != null && textBoxTop.Value != SelectedMargin.Top)
            {
                SelectedMargin = new NGMargin((int)textBoxTop.Value, SelectedMargin.Right, SelectedMargin.Bottom, SelectedMargin.Left);
            }
        }

        private void textBoxRight_ValueChanged(object sender, RoutedEventArgs e)
        {
            // Same pattern as Top, replacing only the right side.
            if (textBoxRight.Value != null && textBoxRight.Value != SelectedMargin.Right)
            {
                SelectedMargin = new NGMargin(SelectedMargin.Top, (int)textBoxRight.Value, SelectedMargin.Bottom, SelectedMargin.Left);
            }
        }

        private void textBoxBottom_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (textBoxBottom.Value != null && textBoxBottom.Value != SelectedMargin.Bottom)
            {
                SelectedMargin = new NGMargin(SelectedMargin.Top, SelectedMargin.Right, (int)textBoxBottom.Value, SelectedMargin.Left);
            }
        }

        private void textBoxLeft_ValueChanged(object sender, RoutedEventArgs e)
        {
            if (textBoxLeft.Value != null && textBoxLeft.Value != SelectedMargin.Left)
            {
                SelectedMargin = new NGMargin(SelectedMargin.Top, SelectedMargin.Right, SelectedMargin.Bottom, (int)textBoxLeft.Value);
            }
        }

        private void textBoxAll_ValueChanged(object sender, RoutedEventArgs e)
        {
            // A non-null value builds a single-value margin; null leaves the margin unchanged.
            if (textBoxAll.Value != null && textBoxAll.Value != SelectedMargin.All)
            {
                SelectedMargin = new NGMargin((int)textBoxAll.Value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
