/*
 * A layout editor in which each toggle button in mainGrid stands for a paragraph stream named by
 * its Tag. A checked button means visible, and an unchecked one means hidden. The getter gathers
 * the tags of unchecked buttons, and the setter checks each button whose tag is absent from the
 * list. After either the setter or a click anywhere in the grid, Update resizes rows and columns
 * and rotates the side buttons to match the check state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaktionslogik für ParagraphStreamVisibility.xaml
    /// </summary>
    public partial class ParagraphStreamVisibility : UserControl
    {
        public ParagraphStreamVisibility()
        {
            InitializeComponent();
        }

        [Category("Common Properties")]
        public List<string> HiddenParagraphStreams
        {
            get
            {
                List<string> hiddenParagraphStreams = new List<string>();
                // Every child of mainGrid must be a ToggleButton, since the foreach casts each
                // one.
                foreach (ToggleButton tb in this.mainGrid.Children)
                {
                    // Only an explicit false counts as hidden; an indeterminate (null) state is
                    // treated as visible.
                    if (tb.IsChecked == false)
                    {
                        hiddenParagraphStreams.Add((string)tb.Tag);
                    }
                }
                return hiddenParagraphStreams;
            }
            set
            {
                foreach (ToggleButton tb in this.mainGrid.Children)
                {
                    // The list must not be null. Tags not in it are checked, so an empty list
                    // shows every stream.
                    tb.IsChecked = !value.Contains((string)tb.Tag);
                }
            Update();
            }
        }

        /// <summary>
        /// Click events from the toggle buttons bubble up to the grid, so any toggle triggers a
        /// relayout.
        /// </summary>
        private void mainGrid_Click(object sender, RoutedEventArgs e)
        {
            Update();
        }

        private void Update()
        {
            // A hidden region switches to Auto size, so its unchecked button still gets its own
            // height or width. A shown header or footer takes one star, and a shown sidebar takes
            // three.
            rowDefinitionHeader.Height = (this.toggleButtonHeader.IsChecked == true) ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Auto);
            rowDefintionFooter.Height = (this.toggleButtonFooter.IsChecked == true) ? new GridLength(1, GridUnitType.Star) : new GridLength(0, GridUnitType.Auto);
            columnDefintionLeft.Width = (this.toggleButtonLeft.IsChecked == true) ? new GridLength(3, GridUnitType.Star) : new GridLength(0, GridUnitType.Auto);
            columnDefinitionRight.Width = (this.toggleButtonRight.IsChecked == true) ? new GridLength(3, GridUnitType.Star) : new GridLength(0, GridUnitType.Auto);
            // Rotating an unchecked side button 90 degrees lets its content run vertically in the
            // narrow Auto column.
            toggleButtonLeft.LayoutTransform = (this.toggleButtonLeft.IsChecked == true) ? null : new RotateTransform(90);
            toggleButtonRight.LayoutTransform = (this.toggleButtonRight.IsChecked == true) ? null : new RotateTransform(90);
        }
    }
}
