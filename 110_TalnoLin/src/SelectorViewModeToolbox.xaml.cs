/*
 * A split-button selector that opens one toolbox panel (Pictures, Downloads, Products or Trash) or
 * closes it. Unlike SelectorViewMode, its buttons set ViewMode directly, and the change callback
 * runs UpdateViewMode. UpdateViewMode sets the face image, tooltip, checked state and the marker
 * image for each panel. The lastViewMode field remembers the last open panel, so the closed face
 * still shows it and the main button can reopen it. RemoveShopControls can null the Products
 * controls, so every use of them is null-checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TalnoLin
{
    /// <summary>
    /// Interaction logic for SelectorViewModeToolbox.xaml
    /// </summary>
    public partial class SelectorViewModeToolbox : UserControl
    {
        /// <summary>
        /// Defaults to Pictures. The change callback does not run for the default value, so the
        /// constructor calls UpdateViewMode once.
        /// </summary>
        public static readonly DependencyProperty ViewModeProperty = DependencyProperty.Register("ViewMode", typeof(MainWindow.ViewModesToolbox), typeof(SelectorViewModeToolbox), new UIPropertyMetadata(MainWindow.ViewModesToolbox.Pictures, (s, e) => ((SelectorViewModeToolbox)s).UpdateViewMode()));

        public MainWindow.ViewModesToolbox ViewMode
        {
            get { return (MainWindow.ViewModesToolbox)GetValue(ViewModeProperty); }
            set { SetValue(ViewModeProperty, value); }
        }

        public SelectorViewModeToolbox()
        {
            InitializeComponent();

            // The labels get the widest label's natural width. For example, 40, 58 and 33 give 58
            // to each.
            double w = GetTextWidth(textBlockPictures.Text);
            w = Math.Max(w, GetTextWidth(textBlockDownloads.Text));
            w = Math.Max(w, GetTextWidth(textBlockTrash.Text));
            textBlockPictures.Width = w;
            textBlockDownloads.Width = w;
            textBlockTrash.Width = w;
            textBlockDownloads.Width = w;

            UpdateViewMode();
        }

        /// <summary>
        /// Only the open-panel cases assign it, never Closed. It starts at Pictures, so if ViewMode
        /// is Closed before any panel has been opened, the main button opens Pictures.
        /// </summary>
        MainWindow.ViewModesToolbox lastViewMode = MainWindow.ViewModesToolbox.Pictures;

        /// <summary>
        /// In every open mode the face shows that panel's button image and label tooltip, only that
        /// panel's marker is visible and the split button is checked.
        /// </summary>
        private void UpdateViewMode()
        {
            switch (ViewMode)
            {
                case MainWindow.ViewModesToolbox.Pictures:
                    imageFace.Source = buttonPictures.ButtonImage;
                    imagePictures.Visibility = Visibility.Visible;
                    imageDownloads.Visibility = Visibility.Collapsed;
                    if (imageProducts != null) 
                        imageProducts.Visibility = Visibility.Collapsed;
                    imageTrash.Visibility = Visibility.Collapsed;
                    splitButton.IsChecked = true;
                    lastViewMode = MainWindow.ViewModesToolbox.Pictures;
                    splitButton.ToolTip = textBlockPictures.Text;
                    break;
                case MainWindow.ViewModesToolbox.Downloads:
                    imageFace.Source = buttonDownloads.ButtonImage;
                    imagePictures.Visibility = Visibility.Collapsed;
                    imageDownloads.Visibility = Visibility.Visible;
                    if (imageProducts != null) 
                        imageProducts.Visibility = Visibility.Collapsed;
                    imageTrash.Visibility = Visibility.Collapsed;
                    splitButton.IsChecked = true;
                    lastViewMode = MainWindow.ViewModesToolbox.Downloads;
                    splitButton.ToolTip = textBlockDownloads.Text;
                    break;
                // Once RemoveShopControls has run, the mode still changes to Products, but the
                // face image and tooltip keep their previous values.
                case MainWindow.ViewModesToolbox.Products:
                    if (buttonProducts != null)
                        imageFace.Source = buttonProducts.ButtonImage;
                    imagePictures.Visibility = Visibility.Collapsed;
                    imageDownloads.Visibility = Visibility.Collapsed;
                    if (imageProducts != null) 
                        imageProducts.Visibility = Visibility.Visible;
                    imageTrash.Visibility = Visibility.Collapsed;
                    splitButton.IsChecked = true;
                    lastViewMode = MainWindow.ViewModesToolbox.Products;
                    if (textBlockProducts != null) 
                        splitButton.ToolTip = textBlockProducts.Text;
                    break;
                case MainWindow.ViewModesToolbox.Trash:
                    imageFace.Source = buttonTrash.ButtonImage;
                    imagePictures.Visibility = Visibility.Collapsed;
                    imageDownloads.Visibility = Visibility.Collapsed;
                    if (imageProducts != null) 
                        imageProducts.Visibility = Visibility.Collapsed;
                    imageTrash.Visibility = Visibility.Visible;
                    lastViewMode = MainWindow.ViewModesToolbox.Trash;
                    splitButton.IsChecked = true;
                    splitButton.ToolTip = textBlockTrash.Text; 
                    break;
                // Closed keeps the last panel's image and tooltip on the face, hides every marker
                // and unchecks the button. It does not change lastViewMode.
                case MainWindow.ViewModesToolbox.Closed:
                    switch (lastViewMode)
                    {
                        case MainWindow.ViewModesToolbox.Pictures:
                            imageFace.Source = buttonPictures.ButtonImage;
                            splitButton.ToolTip = textBlockPictures.Text; 
                            break;
                        case MainWindow.ViewModesToolbox.Downloads:
                            imageFace.Source = buttonDownloads.ButtonImage;
                            splitButton.ToolTip = textBlockDownloads.Text; 
                            break;
                        case MainWindow.ViewModesToolbox.Products:
                            if (buttonProducts != null)
                                imageFace.Source = buttonProducts.ButtonImage;
                            if (textBlockProducts != null)
                                splitButton.ToolTip = textBlockProducts.Text;
                            break;
                        case MainWindow.ViewModesToolbox.Trash:
                            imageFace.Source = buttonTrash.ButtonImage;
                            splitButton.ToolTip = textBlockTrash.Text; 
                            break;
                    }
                    imagePictures.Visibility = Visibility.Collapsed;
                    imageDownloads.Visibility = Visibility.Collapsed;
                    imageTrash.Visibility = Visibility.Collapsed;
                    if (imageProducts != null) 
                        imageProducts.Visibility = Visibility.Collapsed;
                    splitButton.IsChecked = false;
                    break;
            }
        }

        private double GetTextWidth(string text)
        {
            // Measures a detached TextBlock with unbounded space, so the result is the unwrapped
            // width of the text.
            TextBlock b = new TextBlock { Text = text };

            b.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            return b.DesiredSize.Width;
        }

        /// <summary>
        /// Each panel button toggles its panel: clicking the open panel closes the toolbox, and
        /// otherwise that panel opens. For example, from Pictures a Pictures click gives Closed,
        /// and lastViewMode stays Pictures.
        /// </summary>
        private void buttonPictures_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = (ViewMode == MainWindow.ViewModesToolbox.Pictures ? MainWindow.ViewModesToolbox.Closed : MainWindow.ViewModesToolbox.Pictures);
            splitButton.IsOpen = false;
        }

        private void buttonDownloads_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = (ViewMode == MainWindow.ViewModesToolbox.Downloads ? MainWindow.ViewModesToolbox.Closed : MainWindow.ViewModesToolbox.Downloads);
            splitButton.IsOpen = false;
        }

        private void buttonTrash_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = (ViewMode == MainWindow.ViewModesToolbox.Trash ? MainWindow.ViewModesToolbox.Closed : MainWindow.ViewModesToolbox.Trash);
            splitButton.IsOpen = false;
        }

        private void buttonProducts_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = (ViewMode == MainWindow.ViewModesToolbox.Products ? MainWindow.ViewModesToolbox.Closed : MainWindow.ViewModesToolbox.Products);
            splitButton.IsOpen = false;
        }

        /// <summary>
        /// The main face toggles between Closed and lastViewMode. For example, Downloads goes to
        /// Closed, and the next click reopens Downloads.
        /// </summary>
        private void splitButton_Click(object sender, RoutedEventArgs e)
        {
            ViewMode = (ViewMode == MainWindow.ViewModesToolbox.Closed ? lastViewMode : MainWindow.ViewModesToolbox.Closed);
        }

        /// <summary>
        /// Takes the products button out of the drop-down and nulls the three Products fields. The
        /// null checks in UpdateViewMode then skip those controls. It depends on
        /// InitializeComponent having set the fields.
        /// </summary>
        internal void RemoveShopControls()
        {
            stackPanelDropDown.Children.Remove(buttonProducts);
            buttonProducts = null;
            imageProducts = null;
            textBlockProducts = null;
        }
    }
}
