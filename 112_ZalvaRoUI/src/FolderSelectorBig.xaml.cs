/*
 * Wraps an inner folder tree as a picker. Setting Session, RootUID or ObjectUID each calls Load,
 * which passes the root to the tree. Once a session and a stored UID exist, Load fetches the
 * folder's ancestors and marks the last one in the tree. Reading ObjectUID or SelectedFolder
 * reports the tree's current selection. Selection changes raise PropertyChanged for both, and the
 * subscription exists only while the control is loaded.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for FolderSelectorBig.xaml
    /// </summary>
    public partial class FolderSelectorBig : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Any session change reruns Load so that a stored UID can be marked.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(FolderSelectorBig), new UIPropertyMetadata(null, (s, e) =>
        {
            FolderSelectorBig control = s as FolderSelectorBig;
            control.Load();
        }));
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get
            {
                return (NGSession)GetValue(SessionProperty);
            }
            set
            {
                SetValue(SessionProperty, value);
            }
        }

        /// <summary>
        /// The default "" means no root is passed on, so the inner tree keeps its own root.
        /// </summary>
        public static readonly DependencyProperty RootUIDProperty =
            DependencyProperty.Register("RootUID", typeof(string), typeof(FolderSelectorBig), new UIPropertyMetadata("", (s, e) =>
        {
            FolderSelectorBig control = s as FolderSelectorBig;
            control.Load();
        }));
        [System.ComponentModel.Category("Common Properties")]
        public string RootUID
        {
            get
            {
                return (string)GetValue(RootUIDProperty);
            }
            set
            {
                SetValue(RootUIDProperty, value);
            }
        }

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(FolderSelectorBig), new UIPropertyMetadata(true));
        [System.ComponentModel.Category("Common Properties")]
        public bool IsEditable
        {
            get
            {
                return (bool)GetValue(IsEditableProperty);
            }
            set
            {
                SetValue(IsEditableProperty, value);
            }
        }

        public static readonly DependencyProperty UseNavigationStyleProperty =
            DependencyProperty.Register("UseNavigationStyle", typeof(bool), typeof(FolderSelectorBig), new UIPropertyMetadata(false));
        [System.ComponentModel.Category("Common Properties")]
        public bool UseNavigationStyle
        {
            get
            {
                return (bool)GetValue(UseNavigationStyleProperty);
            }
            set
            {
                SetValue(UseNavigationStyleProperty, value);
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Asymmetric: the setter stores the UID to mark, while the getter reports the tree's
        /// selection, which is "" when nothing is selected.
        /// </summary>
        public string ObjectUID
        {
            get
            {
                if (innerTreeView.SelectedFolder != null)
                {
                    return innerTreeView.SelectedFolder.ObjectUID;
                }
                else
                {
                    return "";
                }
            }
            set
            {
                objectUID = value;
                Load();
            }
        }


        /// <summary>
        /// UID of the folder to mark; "" means Load marks nothing.
        /// </summary>
        string objectUID = "";


        public NGFolder SelectedFolder
        {
            get
            {
                return innerTreeView.SelectedFolder;
            }
        }


        public FolderSelectorBig()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Hands a RootUID that is set to the inner tree and marks the target folder once Session
        /// and the stored UID are set. It runs again whenever any of them changes, so the order in
        /// which they are set does not matter.
        /// </summary>
        public void Load()
        {
            if (RootUID != "")
                innerTreeView.RootUID = RootUID;
            if (Session != null)
            {
                if (objectUID != "")
                {
                    this.Session.FolderController.QueueLoadAncestors(objectUID, (r) =>
                    {
                        // The last entry of the ancestor list is the folder that gets marked; for
                        // a three-entry list that is index 2.
                        NGFolder folder = this.Session.FolderController.GetFolder(r[r.Count - 1].ObjectUID);
                        innerTreeView.MarkItem(folder);
                    }, null);
                }
            }
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Hooked on Loaded and removed on Unloaded, so the tree notifies this control only
            // while it is loaded.
            innerTreeView.InnerTreeView.SelectedItemChanged += InnerTreeView_SelectedItemChanged;
        }


        /// <summary>
        /// Both public properties derive from the tree's selection, so both are announced.
        /// </summary>
        private void InnerTreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            OnPropertyChanged("ObjectUID");
            OnPropertyChanged("SelectedFolder");
        }


        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            innerTreeView.InnerTreeView.SelectedItemChanged -= InnerTreeView_SelectedItemChanged;
        }


        /// <summary>
        /// Does nothing when no one subscribes to PropertyChanged.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
