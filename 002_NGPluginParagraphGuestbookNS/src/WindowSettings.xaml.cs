/*
 * Lets the user edit the guestbook paragraph's display settings in a modal dialog: star style and
 * colours, bar colours, reply marker style, size and colour or custom picture, and reCAPTCHA keys.
 * A static Show overload builds the window and returns true only after a save has succeeded. When
 * the window has loaded, WriteToControls queues a load on the settings controller, and
 * HandleLoadSuccess fills the controls and refreshes the preview. On OK, Validate checks the
 * custom picture rule and ReadFromControls copies the controls into the controller's Settings
 * before a save is queued; HandleSaveSuccess then closes the dialog with a true result. The Busy
 * flag brackets every queued load and save, disabling the accept panel and blocking the window
 * from closing until a success or error callback clears it.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ZalvaRo;
using ZalvaRo.UI;



namespace NGPluginParagraphGuestbookNS
    {
    /// <summary>
    /// Settings for Guestbook paragraph
    /// </summary>
    public partial class WindowSettings : Window
        {
        // Dependency properties

        /// <summary>
        /// NGSession for form
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register( "Session", typeof( NGSession ), typeof( WindowSettings ), new UIPropertyMetadata( null ) );

        // Members

        NGSettingsController<NGGuestbookSettings> controller;
        /// <summary>
        /// Backing field for Busy; true from the moment a load or save is queued until its success
        /// or error callback runs.
        /// </summary>
        bool busy;
        /// <summary>
        /// Picture UID for the custom reply marker, held here because no control stores it;
        /// HandleLoadSuccess and SelectCustomPicture write it, and Validate, ReadFromControls and
        /// UpdatePreview read it. An empty string means no picture has been picked.
        /// </summary>
        string replyPictureUID;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">Sessions for new Window</param>
        public WindowSettings( NGSession session )
            {
            Session = session;
            // The controller is built on the same session and holds the Settings object that
            // ReadFromControls fills and that loads and saves are queued against.
            controller = new NGSettingsController<NGGuestbookSettings>( session );
            InitializeComponent();
            }



        /// <summary>
        /// Get/set the NGSession
        /// </summary>
        [Category( "Common Properties" )]
        public NGSession Session
            {
            get
                {
                return (NGSession)GetValue( SessionProperty );
                }
            set
                {
                SetValue( SessionProperty, value );
                }
            }



        /// <summary>
        /// Busy property
        /// </summary>
        bool Busy
            {
            set
                {

                busy = value;

                if ( busy )
                    {
                    loadStateChrome.LoadState = NGObject.LoadStates.Loading;
                    loadStateChrome.Visibility = Visibility.Visible;
                    // Disabling the accept panel stops a second OK click from queueing another
                    // save while one is pending; Window_Closing also refuses to close while this
                    // flag is true.
                    stackPanelAccept.IsEnabled = false;
                    }
                else
                    {
                    loadStateChrome.LoadState = NGObject.LoadStates.Normal;
                    loadStateChrome.Visibility = Visibility.Collapsed;
                    stackPanelAccept.IsEnabled = true;
                    }
                }
            get
                {
                return busy;
                }
            }



        /// <summary>
        /// Show the Settings Window
        /// </summary>
        /// <returns>Returns true to signal changes applied</returns>
        public static bool Show( NGSession session )
            {
            WindowSettings window = new WindowSettings( session );
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            bool? result = window.ShowDialog();
            // ShowDialog returns a nullable bool; comparing with true maps both false and null to
            // false, so only a dialog closed by HandleSaveSuccess yields true.
            return ( result == true );
            }



        /// <summary>
        /// Show the Settings Window
        /// </summary>
        /// <returns>Returns true to signal changes applied</returns>
        public static bool Show( NGSession session, Window owner )
            {
            WindowSettings window = new WindowSettings( session );
            // Owner is set before ShowDialog so CenterOwner positions the dialog over that window.
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            bool? result = window.ShowDialog();
            return ( result == true );
            }



        /// <summary>
        /// Show the Settings Window
        /// </summary>
        /// <returns>Returns true to signal changes applied</returns>
        public static bool Show( NGSession session, Control owner )
            {
            // Finds the window containing the given control and reuses the Window overload, so the
            // dialog is owned by and centred on that window.
            return Show( session, NGUI.GetParentWindow( owner ) );
            }



        /// <summary>
        /// Saves changed settings
        /// </summary>
        void Accept()
            {
            // When Validate fails nothing is copied or saved and the dialog stays open for another
            // OK click.
            if ( Validate() )
                {
                // QueueSave takes only callbacks, so the edited values must already be in
                // controller.Settings before it is called.
                ReadFromControls();
                Busy = true;
                controller.QueueSave( HandleSaveSuccess, HandleError );
                }
            }



        /// <summary>
        /// Handles successful save of settings
        /// </summary>
        void HandleSaveSuccess( NGObjectChange change )
            {
            // Busy must be cleared before DialogResult is set: setting DialogResult closes the
            // dialog, and Window_Closing would cancel that close while Busy is still true.
            Busy = false;
            DialogResult = true;
            }



        /// <summary>
        /// Updates the window controls with the current settings
        /// </summary>
        void WriteToControls()
            {
            // Lade asynchron von der Applikation

            Busy = true;
            // Controls keep their XAML defaults until HandleLoadSuccess runs; the busy indicator
            // and disabled accept panel cover the gap.
            controller.QueueLoad( HandleLoadSuccess, HandleError );
            }



        /// <summary>
        /// Handles successful load of settings
        /// </summary>
        void HandleLoadSuccess( NGGuestbookSettings settings )
            {
            // Aktualisiere Anzeige

            colorStarActiveFill.SelectedColor = settings.ColorStarActiveFill;
            colorStarActiveStroke.SelectedColor = settings.ColorStarActiveStroke;
            colorStarInactiveFill.SelectedColor = settings.ColorStarInactiveFill;
            colorStarInactiveStroke.SelectedColor = settings.ColorStarInactiveStroke;
            colorBarBackground.SelectedColor = settings.ColorBarBackground;
            colorBarForeground.SelectedColor = settings.ColorBarForeground;
            colorReply.SelectedColor = settings.ColorReply;
            textBoxReCaptchaPrivate.Text = settings.ReCaptchaPrivate;
            textBoxReCaptchaPublic.Text = settings.ReCaptchaPublic;
            comboBoxStar.SelectedId = settings.Star;
            comboBoxReply.SelectedId = settings.Reply;
            comboBoxReplySize.SelectedId = settings.ReplyPictureSize;
            // The UID goes to the field rather than a control; UpdatePreview later hands it to
            // customPicture.
            replyPictureUID = settings.ReplyPictureUID;

            Busy = false;
            // Runs last so the preview reflects the loaded star, reply style, size and picture UID
            // together.
            UpdatePreview();
            }

        /// <summary>
        /// Handles error while loading or saving
        /// </summary>
        void HandleError( Exception ex )
            {
            // Clearing Busy re-enables OK and lets the window close again; DialogResult is not
            // set, so after the error is reported the dialog stays open for a retry or cancel.
            Busy = false;
            NGUI.HandleException( ex );
            }



        /// <summary>
        /// Updates the settings with the window controls values
        /// </summary>
        void ReadFromControls()
            {
            controller.Settings.ColorStarActiveFill = colorStarActiveFill.SelectedColor;
            controller.Settings.ColorStarActiveStroke = colorStarActiveStroke.SelectedColor;
            controller.Settings.ColorStarInactiveFill = colorStarInactiveFill.SelectedColor;
            controller.Settings.ColorStarInactiveStroke = colorStarInactiveStroke.SelectedColor;
            controller.Settings.ColorBarBackground = colorBarBackground.SelectedColor;
            controller.Settings.ColorBarForeground = colorBarForeground.SelectedColor;
            controller.Settings.ColorReply = colorReply.SelectedColor;
            controller.Settings.ReCaptchaPrivate = textBoxReCaptchaPrivate.Text;
            controller.Settings.ReCaptchaPublic = textBoxReCaptchaPublic.Text;
            controller.Settings.Star = comboBoxStar.SelectedId;
            controller.Settings.Reply = comboBoxReply.SelectedId;
            // The picture UID is saved only while the reply style is "custom"; any other style
            // stores an empty string. Example: with a picked picture and style "arrow",
            // ReplyPictureUID is saved as "", while the field still holds the UID for as long as
            // this dialog is open.
            controller.Settings.ReplyPictureUID = ( comboBoxReply.SelectedId == "custom" ) ? replyPictureUID : "";
            controller.Settings.ReplyPictureSize = comboBoxReplySize.SelectedId;
            }



        /// <summary>
        /// Validate all settings
        /// </summary>
        bool Validate()
            {
            // A custom reply style without a picked picture cannot be saved.
            if ( comboBoxReply.SelectedId == "custom" && replyPictureUID == "" )
                {
                // OK on the warning opens the picture picker at once; either way false is
                // returned, so Accept stops and the user must press OK again after picking.
                if ( MessageBox.Show( (string)Resources[ "noCustom" ], Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning ) == MessageBoxResult.OK )
                    {
                    SelectCustomPicture();
                    }
                return false;
                }

            return true;
            }



        /// <summary>
        /// Handles click to Cancel button
        /// </summary>
        private void buttonCancel_Click( object sender, RoutedEventArgs e )
            {
            }



        /// <summary>
        /// Handles click to OK button
        /// </summary>
        private void buttonOK_Click( object sender, RoutedEventArgs e )
            {
            // Closing is left to the asynchronous save; this handler does not set DialogResult
            // itself.
            Accept();
            }
        
        
        
        /// <summary>
        /// Handler for when the window has loaded
        /// </summary>
        private void Window_Loaded( object sender, RoutedEventArgs e )
            {
            // Starts the asynchronous load described in WriteToControls each time the window is
            // loaded.
            WriteToControls();
            }



        /// <summary>
        /// Handles click to the ReCaptcha link
        /// </summary>
        private void HyperlinkRecaptcha_Click( object sender, RoutedEventArgs e )
            {
            // Opens the reCAPTCHA web site through NGUI.OpenUrl.
            NGUI.OpenUrl( "http://www.google.com/recaptcha" );
            }



        /// <summary>
        /// Handles closing of the window
        /// </summary>
        private void Window_Closing( object sender, CancelEventArgs e )
            {
            if ( Busy )
                {
                // Keeps the window open until a queued load or save reports back, whatever
                // requested the close.
                e.Cancel = true;
                }
            }



        /// <summary>
        /// Handles change of star selection combo box
        /// </summary>
        private void comboBoxStar_SelectionChanged( object sender, SelectionChangedEventArgs e )
            {
            UpdatePreview();
            }



        /// <summary>
        /// Updates the preview of stars, reply marker and color selector
        /// </summary>
        void UpdatePreview()
            {
            // Scale

            double scale = 1;

            // Named elements are null-checked because this method runs from SelectionChanged
            // handlers, which can fire while InitializeComponent is still building the tree and
            // later elements are not yet assigned.
            if ( comboBoxReplySize != null )
                {
                // Any id other than "medium" or "large" keeps scale 1. Example: "medium" gives
                // ScaleTransform(1.5, 1.5), so a 20-unit marker lays out at 30 units.
                if ( comboBoxReplySize.SelectedId == "medium" )
                    scale = 1.5;
                if ( comboBoxReplySize.SelectedId == "large" )
                    scale = 2;
                }


            // Stars 

            if ( stackPanelStarDefault != null )
                stackPanelStarDefault.Visibility = ( comboBoxStar.SelectedId == "default" ) ? Visibility.Visible : Visibility.Collapsed;

            // One star panel is shown when the id matches one of these ten values and any other id
            // collapses them all; Collapsed removes hidden panels from layout, so the visible one
            // takes the space.
            if ( stackPanelStarCircle != null )
                stackPanelStarCircle.Visibility = ( comboBoxStar.SelectedId == "circle" ) ? Visibility.Visible : Visibility.Collapsed;

            if ( stackPanelStarDeluxe != null )
                stackPanelStarDeluxe.Visibility = ( comboBoxStar.SelectedId == "deluxe" ) ? Visibility.Visible : Visibility.Collapsed;

            if ( stackPanelStarMoon != null )
                stackPanelStarMoon.Visibility = ( comboBoxStar.SelectedId == "moon" ) ? Visibility.Visible : Visibility.Collapsed;

            if ( stackPanelStarFireball != null )
                stackPanelStarFireball.Visibility = ( comboBoxStar.SelectedId == "fireball" ) ? Visibility.Visible : Visibility.Collapsed;

            if ( stackPanelStarHeart != null )
                stackPanelStarHeart.Visibility = ( comboBoxStar.SelectedId == "heart" ) ? Visibility.Visible : Visibility.Collapsed;

            if ( stackPanelStarDisc != null )
                stackPanelStarDisc.Visibility = ( comboBoxStar.SelectedId == "disc" ) ? Visibility.Visible : Visibility.Collapsed;

            if ( stackPanelStarCloud != null )
                stackPanelStarCloud.Visibility = ( comboBoxStar.SelectedId == "cloud" ) ? Visibility.Visible : Visibility.Collapsed;

            if ( stackPanelStarPlus != null )
                stackPanelStarPlus.Visibility = ( comboBoxStar.SelectedId == "plus" ) ? Visibility.Visible : Visibility.Collapsed;

            if ( stackPanelStarSolid != null )
                stackPanelStarSolid.Visibility = ( comboBoxStar.SelectedId == "solid" ) ? Visibility.Visible : Visibility.Collapsed;



            // Replies

            if ( canvasReplyDefault != null )
                {
                // Reply canvases use Hidden rather than Collapsed, so each keeps its layout space;
                // LayoutTransform scales the canvas during layout, so "large" doubles its measured
                // width and height.
                canvasReplyDefault.LayoutTransform = new ScaleTransform( scale, scale );
                canvasReplyDefault.Visibility = ( comboBoxReply.SelectedId == "default" ) ? Visibility.Visible : Visibility.Hidden;
                }

            if ( canvasReplyDouble != null )
                {
                canvasReplyDouble.Visibility = ( comboBoxReply.SelectedId == "double" ) ? Visibility.Visible : Visibility.Hidden;
                canvasReplyDouble.LayoutTransform = new ScaleTransform( scale, scale );
                }

            if ( canvasReplyQuote != null )
                {
                canvasReplyQuote.Visibility = ( comboBoxReply.SelectedId == "quote" ) ? Visibility.Visible : Visibility.Hidden;
                canvasReplyQuote.LayoutTransform = new ScaleTransform( scale, scale );
                }

            if ( canvasReplyRound != null )
                {
                canvasReplyRound.Visibility = ( comboBoxReply.SelectedId == "round" ) ? Visibility.Visible : Visibility.Hidden;
                canvasReplyRound.LayoutTransform = new ScaleTransform( scale, scale );
                }

            if ( canvasReplyArrow != null )
                {
                canvasReplyArrow.Visibility = ( comboBoxReply.SelectedId == "arrow" ) ? Visibility.Visible : Visibility.Hidden;
                canvasReplyArrow.LayoutTransform = new ScaleTransform( scale, scale );
                }

            if ( canvasReplyCheck != null )
                {
                canvasReplyCheck.Visibility = ( comboBoxReply.SelectedId == "check" ) ? Visibility.Visible : Visibility.Hidden;
                canvasReplyCheck.LayoutTransform = new ScaleTransform( scale, scale );
                }

            if ( canvasReplyOK != null )
                {
                canvasReplyOK.Visibility = ( comboBoxReply.SelectedId == "ok" ) ? Visibility.Visible : Visibility.Hidden;
                canvasReplyOK.LayoutTransform = new ScaleTransform( scale, scale );
                }

            if ( canvasReplyMark != null )
                {
                canvasReplyMark.Visibility = ( comboBoxReply.SelectedId == "mark" ) ? Visibility.Visible : Visibility.Hidden;
                canvasReplyMark.LayoutTransform = new ScaleTransform( scale, scale );
                }

            if ( canvasReplyAnswer != null )
                {
                canvasReplyAnswer.Visibility = ( comboBoxReply.SelectedId == "answer" ) ? Visibility.Visible : Visibility.Hidden;
                canvasReplyAnswer.LayoutTransform = new ScaleTransform( scale, scale );
                }

            if ( canvasReplyCloud != null )
                {
                canvasReplyCloud.Visibility = ( comboBoxReply.SelectedId == "cloud" ) ? Visibility.Visible : Visibility.Hidden;
                canvasReplyCloud.LayoutTransform = new ScaleTransform( scale, scale );
                }

            if ( customPicture != null )
                {
                // The custom picture is scaled like the built-in markers, whether or not it is
                // visible.
                customPicture.LayoutTransform = new ScaleTransform( scale, scale );
                if ( comboBoxReply.SelectedId == "custom" )
                    {
                    customPicture.Visibility = Visibility.Visible;
                    customPicture.PictureUID = replyPictureUID;
                    if ( borderNoCustomPicture != null )
                        {
                        // With no picture picked, borderNoCustomPicture is shown as a placeholder;
                        // clicking it opens the picker.
                        borderNoCustomPicture.Visibility = ( replyPictureUID == "" ) ? Visibility.Visible : Visibility.Hidden;
                        }
                    }
                else
                    {
                    customPicture.Visibility = Visibility.Hidden;
                    if ( borderNoCustomPicture != null )
                        borderNoCustomPicture.Visibility = Visibility.Hidden;
                    }
                }


            // Color selector

            if ( comboBoxReply != null )
                {
                // The custom style swaps the reply colour picker for the button that picks a
                // picture; ReadFromControls still saves ColorReply in both cases.
                if ( comboBoxReply.SelectedId == "custom" )
                    {
                    if ( colorReply != null )
                        colorReply.Visibility = Visibility.Hidden;
                    if ( buttonReplayCustom != null )
                        buttonReplayCustom.Visibility = Visibility.Visible;
                    }
                else
                    {
                    if ( colorReply != null )
                        colorReply.Visibility = Visibility.Visible;
                    if ( buttonReplayCustom != null )
                        buttonReplayCustom.Visibility = Visibility.Hidden;
                    }
                }
            }



        /// <summary>
        /// Handles change of reply selection combo box
        /// </summary>
        private void comboBoxReply_SelectionChanged( object sender, SelectionChangedEventArgs e )
            {
            UpdatePreview();
            }



        /// <summary>
        /// Handles executing of Help command
        /// </summary>
        private void CommandBindingHelp_Executed( object sender, ExecutedRoutedEventArgs e )
            {
            // Shows the help page for this window through the guestbook factory's HelpFileHelper.
            NGUI.ShowHelpForWindow( NGPluginParagraphFactoryGuestbook.HelpFileHelper, this );
            }



        /// <summary>
        /// Handles click to Custom button
        /// </summary>
        private void buttonReplayCustom_Click( object sender, RoutedEventArgs e )
            {
            SelectCustomPicture();
            }



        /// <summary>
        /// Select a picture
        /// </summary>
        void SelectCustomPicture()
            {
            // The current UID is passed as the starting selection; a null result leaves the field
            // and preview untouched, while any other value replaces the UID and refreshes the
            // preview.
            string uid = WindowSelectPicture.SelectPictureUID( Session, replyPictureUID );
            if ( uid != null )
                {
                replyPictureUID = uid;
                UpdatePreview();
                }
            }



        /// <summary>
        /// Handle mouse down by opening crop window
        /// </summary>
        private void customPicture_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
            {
            // Open crop editor

            WindowCrop.Show( Session, customPicture.Picture, NGPicture.CropSetting.CropRatios.Ratio1by1, false );
            }



        /// <summary>
        /// Handles change of reply size selection combo box
        /// </summary>
        private void comboBoxReplySize_SelectionChanged( object sender, SelectionChangedEventArgs e )
            {
            // A new size changes the scale applied to every reply canvas and the custom picture.
            UpdatePreview();
            }


        /// <summary>
        /// Handle mouse down by selecting a custom picture
        /// </summary>
        private void borderNoCustomPicture_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
            {
            // The placeholder shown for a missing custom picture opens the same picker as the
            // custom button.
            SelectCustomPicture();
            }

        } // class WindowSettings



    } // namespace NGPluginParagraphGuestbookNS
