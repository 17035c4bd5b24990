namespace ZalvaRo.UI {
    /// <summary>
    /// Window that imports pictures and allows the import settings to be edited.
    /// </summary>
    public partial class WindowImportPictures : System.Windows.Window {
        /// <summary>
        /// Session used for the import.
        /// </summary>
        private NGSession session;

        /// <summary>
        /// Files that will be imported.
        /// </summary>
        private System.Collections.Generic.List<NGFileImportData> filesToImport;

        /// <summary>
        /// List that receives the imported pictures.
        /// </summary>
        private NGItemList<NGPicture> fileList;

        /// <summary>
        /// Current load state.
        /// </summary>
        private NGObject.LoadStates loadState;

        /// <summary>
        /// Pictures that were imported.
        /// </summary>
        private System.Collections.Generic.List<NGPicture> importedFiles;

        /// <summary>
        /// Static configuration variable.
        /// </summary>
        public static bool ResizeLargeImages = true;

        /// <summary>
        /// Static configuration variable.
        /// </summary>
        public static bool SetCaptionOnImport = false;

        /// <summary>
        /// Static configuration variable.
        /// </summary>
        public static bool SetAltTagOnImport = false;

        /// <summary>
        /// Constructor that will open a new dialog window.
        /// </summary>
        public WindowImportPictures(NGSession session, System.Collections.Generic.List<NGFileImportData> filesToImport, NGItemList<NGPicture> fileList) {
            this.session = session;
            this.filesToImport = filesToImport;
            this.fileList = fileList;
            this.InitializeComponent();
        }

        /// <summary>
        /// Components of the load state of the control.
        /// </summary>
        private NGObject.LoadStates LoadState {
            get {
                return this.loadState;
            }
            set {
                this.loadState = value;
                switch(this.loadState) {
                    case NGObject.LoadStates.Saving:
                    this.gridProgress.Visibility = System.Windows.Visibility.Visible;
                    this.checkBoxResizeLargeImages.IsEnabled = false;
                    this.checkBoxSetCaptionOnImport.IsEnabled = false;
                    this.checkBoxSetAltTagOnImport.IsEnabled = false;
                    this.buttonOK.IsEnabled = false;
                    this.buttonCancel.IsEnabled = true;
                    break;

                    case NGObject.LoadStates.Cancelled:
                    this.gridProgress.Visibility = System.Windows.Visibility.Hidden;
                    this.checkBoxResizeLargeImages.IsEnabled = false;
                    this.checkBoxResizeLargeImages.IsEnabled = false;
                    this.checkBoxSetCaptionOnImport.IsEnabled = false;
                    this.buttonOK.IsEnabled = false;
                    this.buttonCancel.IsEnabled = false;
                    break;

                    default:
                    this.gridProgress.Visibility = System.Windows.Visibility.Hidden;
                    this.checkBoxResizeLargeImages.IsEnabled = true;
                    this.checkBoxResizeLargeImages.IsEnabled = true;
                    this.checkBoxSetCaptionOnImport.IsEnabled = true;
                    this.buttonOK.IsEnabled = true;
                    this.buttonCancel.IsEnabled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Controller class to create a new instance of the dialog and to process any results.
        /// </summary>
        public static System.Collections.Generic.List<NGPicture> Show(NGSession session, System.Collections.Generic.List<NGFileImportData> filesToImport, NGItemList<NGPicture> fileList) {
            WindowImportPictures window = new WindowImportPictures(session, filesToImport, fileList);
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            if(window.ShowDialog() != true) {
                return null;
            }

            return window.importedFiles;
        }

        /// <summary>
        /// Controller class to create a new instance of the dialog and to process any results.
        /// </summary>
        public static System.Collections.Generic.List<NGPicture> Show(NGSession session, System.Collections.Generic.List<NGFileImportData> filesToImport, NGItemList<NGPicture> fileList, System.Windows.Window owner) {
            WindowImportPictures window = new WindowImportPictures(session, filesToImport, fileList);
            window.Owner = owner;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
            if(window.ShowDialog() != true) {
                return null;
            }

            return window.importedFiles;
        }

        /// <summary>
        /// Controller class to create a new instance of the dialog and to process any results.
        /// </summary>
        public static System.Collections.Generic.List<NGPicture> Show(NGSession session, System.Collections.Generic.List<NGFileImportData> filesToImport, NGItemList<NGPicture> fileList, System.Windows.Controls.Control owner) {
            return Show(session, filesToImport, fileList, NGUI.GetParentWindow(owner));
        }

        /// <summary>
        /// Save the settings.
        /// </summary>
        private void Accept() {
            // Progress values are counted in files. With 5 files, a report of p = 2 fills the bar
            // to 40%.
            progressbarProgress.Maximum = (double)this.filesToImport.Count;
            // The Saving state disables OK and the option boxes, so a second import cannot be
            // queued while one is running. Window_Closing also refuses to close the window in this
            // state.
            this.LoadState = NGObject.LoadStates.Saving;
            this.SetDetails("Progress");

            // Initialize collision information.
            WindowResolveCollision.ResolveInfo resolveInfoCollision = new WindowResolveCollision.ResolveInfo();
            resolveInfoCollision.AlwaysThisWay = false;
            resolveInfoCollision.ResolveMode = NGDuplicateItemProblem.ResolveModes.OverWrite;

            // Initialize bad format information.
            WindowResolveBadFormat.ResolveInfo resolveInfoBadFormat = new WindowResolveBadFormat.ResolveInfo();
            // Created once for the same reason as the collision info, so the warning setting
            // carries across every unsupported file in this run.
            resolveInfoBadFormat.KeepWarning = true;

            // The choices are stored in the static fields before the import starts.
            // WriteToControls reads them back, so the next dialog opens with the same settings.
            WindowImportPictures.ResizeLargeImages = this.checkBoxResizeLargeImages.IsChecked == true;
            WindowImportPictures.SetCaptionOnImport = this.checkBoxSetCaptionOnImport.IsChecked == true;
            WindowImportPictures.SetAltTagOnImport = this.checkBoxSetAltTagOnImport.IsChecked == true;

            // The controller flags must be set before QueueImportFiles, because the queued import
            // works from these values.
            this.session.PictureController.ResizeLargeImages = WindowImportPictures.ResizeLargeImages;
            this.session.PictureController.SetCaptionOnImport = WindowImportPictures.SetCaptionOnImport;
            this.session.PictureController.SetAltOnImport = WindowImportPictures.SetAltTagOnImport;

            this.session.PictureController.QueueImportFiles(this.filesToImport,
                                                            this.fileList,
                                                            
                                                            /* SUCCESS */
                                                            delegate(System.Collections.Generic.List<NGPicture> r) {
                                                                // LoadState must leave Saving before
                                                                // DialogResult is set. Setting DialogResult closes
                                                                // the window, and Window_Closing cancels the close
                                                                // while the state is still Saving.
                                                                this.LoadState = NGObject.LoadStates.Normal;
                                                                // Stored before closing so that Show can return the
                                                                // list once ShowDialog reports true.
                                                                this.importedFiles = r;
                                                                this.DialogResult = true;
                                                            },

                                                            /* ERROR */
                                                            delegate(System.Exception e) {
                                                                // Error falls into the default branch of
                                                                // LoadState. That re-enables the controls and also
                                                                // lets the close below go through.
                                                                this.LoadState = NGObject.LoadStates.Error;
                                                                NGUI.HandleException(e, this);
                                                                this.DialogResult = false;
                                                            },

                                                            /* CANCELLED */
                                                            delegate() {
                                                                // Same order as on success: the state is reset first
                                                                // so that the close is not refused.
                                                                this.LoadState = NGObject.LoadStates.Normal;
                                                                this.DialogResult = false;
                                                            },

                                                            /* PROGRESS */
                                                            delegate(int p, object o, ref bool c) {
                                                                // Compared against the Maximum set from the file
                                                                // count in Accept.
                                                                this.progressbarProgress.Value = (double)p;

                                                                // The cast expects the controller to pass this type
                                                                // as the extra progress object. Any other type
                                                                // throws here.
                                                                NGObjectController<NGPicture>.ProgressAdditionalInformationSave infoSave = (NGObjectController<NGPicture>.ProgressAdditionalInformationSave)o;
                                                                this.textBlockProgress.Text = string.Format((string)this.FindResource("Progress"), infoSave.ngObject.DisplayName);
                                                                this.imagePreview.Source = infoSave.ngObject.DisplayPicture;

                                                                // Cancel if the user asked to.
                                                                if(this.LoadState == NGObject.LoadStates.Cancelled) {
                                                                    c = true;
                                                                }
                                                            },

                                                            /* PROBLEM */
                                                            delegate(ref object o, ref bool c) {
                                                                // The two casts are checked separately, so an object
                                                                // matching neither type is passed back without any
                                                                // dialog.
                                                                NGDuplicateItemProblem d = o as NGDuplicateItemProblem;
                                                                NGFormatNotSupportedProblem p = o as NGFormatNotSupportedProblem;

                                                                if(d != null) {
                                                                    resolveInfoCollision.ObjectName = d.CollidingObject.DisplayName;
                                                                    // A false result from the collision dialog stops the
                                                                    // whole import rather than skipping one file.
                                                                    if(WindowResolveCollision.Show(resolveInfoCollision, this)) {
                                                                        d.ResolveMode = resolveInfoCollision.ResolveMode;
                                                                    }
                                                                    else {
                                                                        c = true;
                                                                    }
                                                                }

                                                                if(p != null) {
                                                                    resolveInfoBadFormat.FileName = p.Filename;
                                                                    // A false result from the format dialog likewise
                                                                    // stops the whole import.
                                                                    if(!WindowResolveBadFormat.Show(resolveInfoBadFormat, this)) {
                                                                        c = true;
                                                                    }
                                                                }
                                                            }
                                                        );
        }

        /// <summary>
        /// Load the controls with values.
        /// </summary>
        private void WriteToControls() {
            // Normal enables OK and the option boxes before the user confirms.
            this.LoadState = NGObject.LoadStates.Normal;
            this.SetDetails("Confirm");
            this.checkBoxResizeLargeImages.IsChecked = WindowImportPictures.ResizeLargeImages;
            this.checkBoxSetAltTagOnImport.IsChecked = WindowImportPictures.SetAltTagOnImport;
            this.checkBoxSetCaptionOnImport.IsChecked = WindowImportPictures.SetCaptionOnImport;
        }

        /// <summary>
        /// Set the details card.
        /// </summary>
        private void SetDetails(string prefix) {
            // At least one file is expected, because every branch reads element 0. With 5 files,
            // the "More" text names the first file and "4 more".
            switch(this.filesToImport.Count) {
                case 1: this.textBlockDetails.Text = string.Format((string)this.FindResource(prefix + "One"), System.IO.Path.GetFileName(this.filesToImport[0].Filename)); break;
                case 2: this.textBlockDetails.Text = string.Format((string)this.FindResource(prefix + "Two"), System.IO.Path.GetFileName(this.filesToImport[0].Filename), System.IO.Path.GetFileName(this.filesToImport[1].Filename)); break;
                default: this.textBlockDetails.Text = string.Format((string)this.FindResource(prefix + "More"), System.IO.Path.GetFileName(this.filesToImport[0].Filename), this.filesToImport.Count - 1); break;
            }
        }

        /// <summary>
        /// Show Help window.
        /// </summary>
        private void CommandBindingHelp_Executed(object sender, System.Windows.Input.ExecutedRoutedEventArgs e) {
            NGUI.ShowHelpForWindow(this, false);
        }

        /// <summary>
        /// Close the window.
        /// </summary>
        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            // While an import runs, the first press only requests cancellation, and the window
            // stays open until the CANCELLED callback closes it. Further presses are ignored.
            switch(this.LoadState) {
                case NGObject.LoadStates.Saving:
                this.LoadState = NGObject.LoadStates.Cancelled;
                break;

                case NGObject.LoadStates.Cancelled:
                // Do nothing.
                break;


                default:
                this.DialogResult = false;
                break;
            }
        }

        /// <summary>
        /// Save the settings before closing the window.
        /// </summary>
        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e) {
            this.Accept();
        }

        /// <summary>
        /// Write the details to the controls on load.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e) {
            this.WriteToControls();
        }

        /// <summary>
        /// Cancel when closing the window.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            // This blocks every way of closing, including the title bar, while pictures are being
            // imported or a cancel is pending.
            if(this.LoadState == NGObject.LoadStates.Saving || this.LoadState == NGObject.LoadStates.Cancelled) {
                e.Cancel = true;
            }
        }
    }
}
