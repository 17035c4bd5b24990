/*
 * Lets the user pick an author from a list kept in the blog head settings, and add, edit or delete
 * authors through modal dialogs. Setting Session creates a settings controller and queues a load.
 * The load fills AllAuthors from the stored Authors value, or with an empty list on failure, and
 * then checks AuthorUid against it. The same controller is handed to both dialogs, which write the
 * changed list back through it. Until that load finishes AllAuthors is null, and the three buttons
 * return early.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphBlogHeadNS
{
	/// <summary>
	/// Interaction logic for AuthorSelector.xaml
	/// </summary>
	public partial class AuthorSelector : UserControl
	{
		public static readonly DependencyProperty AllAuthorsProperty =
			DependencyProperty.Register("AllAuthors", typeof(Authors), typeof(AuthorSelector),
			new UIPropertyMetadata(null));

        [System.ComponentModel.Category("Common Properties")]
        public Authors AllAuthors
        {
            get { return (Authors)GetValue(AllAuthorsProperty); }
            set { SetValue(AllAuthorsProperty, value); }
        }


        /// <summary>
        /// The change callback starts the settings load, so assigning Session is what fills the
        /// author list.
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
			DependencyProperty.Register("Session", typeof(NGSession), typeof(AuthorSelector),
			new UIPropertyMetadata(null, new PropertyChangedCallback((s, e) => { ((AuthorSelector)s).OnSesseionChanged(); } )));

        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

		/// <summary>
		/// The change callback re-checks the new uid, but only once AllAuthors is loaded; the load
		/// callbacks call FixAuthorUid again for uids set before then.
		/// </summary>
		public static readonly DependencyProperty AuthorUidProperty =
			DependencyProperty.Register("AuthorUid", typeof(string), typeof(AuthorSelector),
			new UIPropertyMetadata(null, new PropertyChangedCallback((s, e) => { ((AuthorSelector)s).FixAuthorUid(); } )));

        [System.ComponentModel.Category("Common Properties")]
        public string AuthorUid
        {
            get { return (string)GetValue(AuthorUidProperty); }
            set { SetValue(AuthorUidProperty, value); }
        }

		private NGSettingsController<NGBlogHeadSettings> settingsController;

        /// <summary>
        /// A uid missing from the list moves the combo box to the default author's uid; while
        /// AllAuthors is null the selection is left alone.
        /// </summary>
        private void FixAuthorUid()
        {
            if (AllAuthors != null)
            {
                if (!AllAuthors.ContainsAuthorUid(AuthorUid))
                {
                    comboBoxAuthor.SelectedValue = Author.DefaultAuthor.AuthorUid;
                }
            }
        }

        private void comboBoxAuthor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty-string selected value disables both edit and delete.
            buttonEditAuthor.IsEnabled = (string)comboBoxAuthor.SelectedValue != "";
            buttonDeleteAuthor.IsEnabled = (string)comboBoxAuthor.SelectedValue != "";
        }

        private void buttonAddAuthor_Click(object sender, RoutedEventArgs e)
        {
            if (AllAuthors == null) return;

            // A null author makes the dialog create a new one; it returns null on cancel, so the
            // selection only moves to an author that was saved.
            Author r = WindowEditAuthor.Show(Session, null, AllAuthors, settingsController);
            if (r != null)
            {
                comboBoxAuthor.SelectedItem = r;
            }
		}

        private void buttonEditAuthor_Click(object sender, RoutedEventArgs e)
        {
            if (AllAuthors == null) return;
            WindowEditAuthor.Show(Session, (Author)comboBoxAuthor.SelectedItem, AllAuthors, settingsController);
        }

        private void buttonDeleteAuthor_Click(object sender, RoutedEventArgs e)
        {
            if (AllAuthors == null) return;
            // After a confirmed delete the selection moves to the default author, because the
            // removed one is no longer in the list.
            if (WindowDeleteAuthor.Show(settingsController, (Author)comboBoxAuthor.SelectedItem, AllAuthors, this))
            {
                comboBoxAuthor.SelectedItem = Author.DefaultAuthor;
            }
        }

		/// <summary>
		/// Each non-null session gets a new controller. The error path still assigns an empty
		/// Authors, so the buttons work even when loading fails.
		/// </summary>
		private void OnSesseionChanged()
		{
			if (Session != null)
			{
				settingsController = new NGSettingsController<NGBlogHeadSettings>(Session);
				settingsController.QueueLoad(
					delegate(NGBlogHeadSettings s)
					{
						AllAuthors = new Authors(s.Authors);
						FixAuthorUid();
					},
					delegate(Exception x)
					{
						AllAuthors = new Authors();
						FixAuthorUid();
					}
					);
			}
		}

		public AuthorSelector()
		{
			this.InitializeComponent();
			
		}
	}
}
