/*
 * Lets the user pick, clear, copy and paste a picture reference stored as the string PictureUID,
 * where an empty string means no picture. Picking goes through
 * WindowSelectPicture.SelectPictureUID with the current Session and is started by the Select
 * command or by a double click. Copy and paste move the UID through the clipboard under the custom
 * format name "NGPicture". The PictureUID change callback shows the no-picture text only while the
 * value is empty.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for PictureSelectorMinimal.xaml
    /// </summary>
    public partial class PictureSelectorMinimal : UserControl
    {
        // SESSION
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register
            (nameof(Session), typeof(NGSession), typeof(PictureSelectorMinimal), new UIPropertyMetadata(null));
        /// <summary>
        /// Session of the connected UI to display the picture
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }


        // PICTUREUID
        public static readonly DependencyProperty PictureUIDProperty = DependencyProperty.Register
                (nameof(PictureUID), typeof(string), typeof(PictureSelectorMinimal), new UIPropertyMetadata("", (DependencyObject s, DependencyPropertyChangedEventArgs e) =>
                {
                    (s as PictureSelectorMinimal).textBlockNoPicture.Visibility = ((string)e.NewValue == "") ? Visibility.Visible : Visibility.Collapsed;
                }));
        /// <summary>
        /// UID of the NGPicture
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string PictureUID
        {
            get { return (string)GetValue(PictureUIDProperty); }
            set { SetValue(PictureUIDProperty, value); }
        }

        public PictureSelectorMinimal()
        {
            InitializeComponent();
        }

        private void CommandBindingSelect_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SelectPicture();
        }

        private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // Setting the empty string disables Delete and Copy through their CanExecute handlers,
            // and the change callback shows the no-picture text.
            PictureUID = "";
        }

        /// <summary>
        /// Selects picture
        /// </summary>
        public void SelectPicture()
        {
            string picUID = PictureUID;

            // The current UID is passed to the dialog. A null result leaves PictureUID unchanged,
            // while any other result, including an empty string, replaces it.
            picUID = WindowSelectPicture.SelectPictureUID(Session, picUID, this);
            if (picUID != null)
            {
                PictureUID = picUID;
            }
        }

        private void DeletePicture()
        {
            PictureUID = "";
        }

        private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Marking the query handled stops it from routing further, so this handler alone
            // decides whether Delete is enabled.
            e.Handled = true;
            e.CanExecute = PictureUID != "";
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // ClickCount is 2 only on the second press of a double click, so single clicks do
            // nothing and a third rapid press does not select again.
            if (e.ClickCount == 2)
                SelectPicture();
        }

        private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                // Nothing is put on the clipboard while no picture is set.
                if (PictureUID != "")
                    Clipboard.SetDataObject(new DataObject("NGPicture", PictureUID));
            }
            catch (Exception)
            {
            }
        }

        private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {

                // The as-cast gives null when the clipboard object is not a DataObject, and in
                // that case nothing is pasted.
                DataObject d = Clipboard.GetDataObject() as DataObject;
                if (d != null)
                {
                    if (d.GetDataPresent("NGPicture"))
                    {
                        // The cast throws if the stored data is not a string. The catch below then
                        // leaves PictureUID as it was.
                        PictureUID = (string)d.GetData("NGPicture");
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void CommandBindingPaste_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute and Handled are set only when the NGPicture format is present. Otherwise
            // the query keeps routing, and Paste stays disabled unless another handler enables it.
            // A clipboard exception is dropped with the same result.
            try
            {
                DataObject d = Clipboard.GetDataObject() as DataObject;
                if (d != null)
                    if (d.GetDataPresent("NGPicture"))
                    {
                        e.CanExecute = true;
                        e.Handled = true;
                    }
            }
            catch (Exception)
            {
            }
        }

        private void CommandBindingCopy_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.Handled = true;
            e.CanExecute = PictureUID != "";
        }
    }
}
