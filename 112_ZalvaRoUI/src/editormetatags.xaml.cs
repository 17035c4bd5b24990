/*
 * Edits a page's meta tags. Description, keywords, language and the robots flags have dedicated
 * controls, and every other name/content pair lives in the MetaTags collection shown in
 * listViewMetaTags. ReadFromDictionary routes known keys into the controls and the rest into the
 * list, and WriteToDictionary rebuilds the dictionary from both. Add, edit, delete, copy, cut and
 * paste commands act on the list, and the clipboard carries the tags as HTML meta element text
 * through the MetaTag helpers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace ZalvaRo.UI
{
	public partial class EditorMetaTags : UserControl
	{
		/// <summary>
		/// Registered with a null default; the constructor assigns a fresh collection so the other
		/// members can use it without a null check.
		/// </summary>
		public static readonly DependencyProperty MetaTagsProperty = DependencyProperty.Register("MetaTags", typeof(ObservableCollection<MetaTag>), typeof(EditorMetaTags), new UIPropertyMetadata(null));

		private const string KeyDescription = "description";
		private const string KeyKeywords = "keywords";
		private const string KeyGenerator = "generator";
		private const string KeyRobots = "robots";
		private const string KeyLang = "w2dng.lang";

		private const string ValueNoFollow = "nofollow";
		private const string ValueNoIndex = "noindex";
		/// <summary>
		/// Yields "noindex,nofollow".
		/// </summary>
		private const string ValueNoIndexNoFollow = ValueNoIndex + "," + ValueNoFollow;

		/// <summary>
		/// Returns a snapshot copy, so DeleteItems can remove items without enumerating the live
		/// selection while it shrinks.
		/// </summary>
		private List<MetaTag> SelectedItems
		{
			get
			{
				List<MetaTag> items = new List<MetaTag>();
				foreach (MetaTag tag in listViewMetaTags.SelectedItems)
				{
					items.Add(tag);
				}
				return items;
			}
		}

		private List<MetaTag> AllItems
		{
			get
			{
				List<MetaTag> items = new List<MetaTag>();
				foreach (MetaTag tag in MetaTags)
				{
					items.Add(tag);
				}
				return items;
			}
		}

		/// <summary>
		/// Names handled by dedicated controls. They are passed to the edit dialog, and PasteItems
		/// drops pasted tags with these names. A generator key has no case in ReadFromDictionary,
		/// so it still lands in the list.
		/// </summary>
		private List<string> PredefinedTags
		{
			get { return new List<string>() { KeyDescription, KeyKeywords, KeyRobots, KeyLang, KeyGenerator }; }
		}

		public ObservableCollection<MetaTag> MetaTags
		{
			get { return (ObservableCollection<MetaTag>)GetValue(MetaTagsProperty); }
			set { SetValue(MetaTagsProperty, value); }
		}

		public EditorMetaTags()
		{
			InitializeComponent();
			MetaTags = new ObservableCollection<MetaTag>();
		}

		public void ReadFromDictionary(Dictionary<string, string> dictionary)
		{
			// Only the list is cleared; a fixed field whose key is missing from the dictionary
			// keeps its earlier value. The switch matches keys case-sensitively.
			MetaTags.Clear();
			foreach (KeyValuePair<string, string> pair in dictionary)
			{
				switch (pair.Key)
				{
					case KeyDescription:
						textBoxDescription.Text = pair.Value;
						break;
					case KeyKeywords:
						textBoxKeywords.Text = pair.Value;
						break;
					case KeyRobots:
						// Substring tests ignore case and separators: "NOINDEX, follow" checks
						// NoIndex and leaves NoFollow unchecked.
						checkBoxNoFollow.IsChecked = pair.Value.ToLowerInvariant().Contains(EditorMetaTags.ValueNoFollow);
						checkBoxNoIndex.IsChecked = pair.Value.ToLowerInvariant().Contains(EditorMetaTags.ValueNoIndex);
						break;
					case KeyLang:
						comboBoxLang.Text = pair.Value;
						break;
					default:
						MetaTags.Add(new MetaTag(pair.Key, pair.Value));
						break;
				}
			}
		}

		public void WriteToDictionary(Dictionary<string, string> dictionary)
		{
			dictionary.Clear();
			if (textBoxDescription.Text.Trim() != "")
			{
				dictionary[KeyDescription] = textBoxDescription.Text.Trim();
			}
			// Keywords are written in the form that CleanupKeywords returns, and only when that
			// result is not empty.
			if (NGUI.CleanupKeywords(textBoxKeywords.Text) != "")
			{
				dictionary[KeyKeywords] = NGUI.CleanupKeywords(textBoxKeywords.Text);
			}
			if (comboBoxLang.Text.Trim() != "")
			{
				dictionary[KeyLang] = comboBoxLang.Text.Trim();
			}
			// Both boxes checked write "noindex,nofollow"; with neither checked no robots key is
			// written.
			if (checkBoxNoFollow.IsChecked == true && checkBoxNoIndex.IsChecked == true)
			{
				dictionary[KeyRobots] = EditorMetaTags.ValueNoIndexNoFollow;
			}
			else if (checkBoxNoIndex.IsChecked == true)
			{
				dictionary[KeyRobots] = EditorMetaTags.ValueNoIndex;
			}
			else if (checkBoxNoFollow.IsChecked == true)
			{
				dictionary[KeyRobots] = EditorMetaTags.ValueNoFollow;
			}
			// List tags are written last, so a list entry with the same name as a fixed key
			// overwrites that key's value.
			foreach (MetaTag metaTag in MetaTags)
			{
				dictionary[metaTag.Name] = metaTag.Content;
			}
		}

		private void AddItem()
		{
			// A null argument asks the dialog for a new tag; a null result adds nothing, otherwise
			// the new tag becomes the only selection and is scrolled into view.
			MetaTag newTag = WindowEditMetaTag.Show(null, AllItems, PredefinedTags, this);
			if (newTag != null)
			{
				MetaTags.Add(newTag);
				listViewMetaTags.SelectedItems.Clear();
				listViewMetaTags.SelectedItem = newTag;
				listViewMetaTags.ScrollIntoView(newTag);
			}
		}

		private void EditItem()
		{
			if (listViewMetaTags.SelectedItem != null)
			{
				// Only the first selected item is edited, and the dialog's return value is not
				// used here.
				WindowEditMetaTag.Show((MetaTag)listViewMetaTags.SelectedItem, AllItems, PredefinedTags);
			}
		}

		private void DeleteItems()
		{
			foreach (MetaTag tag in SelectedItems)
			{
				MetaTags.Remove(tag);
			}
		}

		private void PasteItems()
		{
			// Each pasted tag with a predefined name is dropped. One matching an existing list
			// name, compared without case, updates that tag's Content in place. Any other is
			// appended.
			if (Clipboard.ContainsText())
			{
				foreach (MetaTag newTag in MetaTag.StringToMetaTags(Clipboard.GetText()))
				{
					bool alreadyExists = false;
					foreach (string predefinedTag in PredefinedTags)
					{
						if (predefinedTag.Equals(newTag.Name, StringComparison.InvariantCultureIgnoreCase))
						{
							alreadyExists = true;
							break;
						}
					}
					foreach (MetaTag oldTag in MetaTags)
					{
						if (oldTag.Name.Equals(newTag.Name, StringComparison.InvariantCultureIgnoreCase))
						{
							oldTag.Content = newTag.Content;
							alreadyExists = true;
							break;
						}
					}
					if (!alreadyExists)
					{
						MetaTags.Add(newTag);
					}
				}
			}
		}

		private void CopyItems()
		{
			List<MetaTag> copyItems = new List<MetaTag>();
			foreach (MetaTag tag in listViewMetaTags.SelectedItems)
			{
				copyItems.Add(tag);
			}
			Clipboard.SetText(MetaTag.MetaTagsToString(copyItems));
		}

		#region Commands

		private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			AddItem();
		}

		private void CommandBindingEdit_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			EditItem();
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteItems();
		}

		private void CommandBindingPaste_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			PasteItems();
		}

		private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CopyItems();
		}

		/// <summary>
		/// Shared CanExecute for the commands that need at least one selected row.
		/// </summary>
		private void CommandBindingNeedingSelection_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = listViewMetaTags.SelectedItems.Count > 0;
			e.Handled = true;
		}

		/// <summary>
		/// Cut copies the selection first, because deleting first would leave nothing to copy.
		/// </summary>
		private void CommandBindingCut_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CopyItems();
			DeleteItems();
		}

		#endregion

		#region Events

		private void listViewMetaTags_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			EditItem();
		}

		#endregion

		/// <summary>
		/// Raises PropertyChanged only when a value actually changes, so the list view refreshes
		/// when paste updates Content in place.
		/// </summary>
		public class MetaTag : INotifyPropertyChanged
		{
			private string name = "";
			private string content = "";

			public string Name
			{
				get { return name; }
				set
				{
					if (value != name)
					{
						name = value;
						OnPropertyChanged("Name");
					}
				}
			}

			public string Content
			{
				get { return content; }
				set
				{
					if (value != content)
					{
						content = value;
						OnPropertyChanged("Content");
					}
				}
			}

			public MetaTag(string name, string content)
			{
				Name = name;
				Content = content;
			}

			public MetaTag()
			{

			}

			private void OnPropertyChanged(string propertyName)
			{
				if (PropertyChanged != null)
				{
					PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
				}
			}

			/// <summary>
			/// The name attribute must come before content, both double-quoted and non-empty. The
			/// dot does not cross newlines, so a tag split over lines is skipped. Values are
			/// HTML-decoded: name="a" content="x &amp;amp; y" gives Content "x &amp; y". On an
			/// exception, the tags collected so far are returned.
			/// </summary>
			public static List<MetaTag> StringToMetaTags(string compiled)
			{
				List<MetaTag> newTags = new List<MetaTag>();
				try
				{
					Regex regex = new Regex(@"<meta.*?name=""(.+?)"".*?content=""(.+?)"".*?>");
					foreach (Match m in regex.Matches(compiled))
					{
						newTags.Add(new MetaTag(System.Net.WebUtility.HtmlDecode(m.Groups[1].Value), System.Net.WebUtility.HtmlDecode(m.Groups[2].Value)));
					}
				}
				catch (Exception)
				{
				}
				return newTags;
			}

			/// <summary>
			/// Writes one escaped meta element per line, in the shape StringToMetaTags parses back.
			/// </summary>
			public static string MetaTagsToString(IList<MetaTag> metaTags)
			{
				StringBuilder sb = new StringBuilder();
				foreach (MetaTag tag in metaTags)
				{
					sb.AppendFormat("<meta name=\"{0}\" content=\"{1}\" />", NG.Escape(tag.Name), NG.Escape(tag.Content));
					sb.AppendLine();
				}
				return sb.ToString();
			}

			public event PropertyChangedEventHandler PropertyChanged;
		}
	}

	/// <summary>
	/// Custom routed commands for the list's add, edit and delete actions.
	/// </summary>
	public static class EditorMetaTagsCommands
	{
		public static readonly RoutedUICommand Add = new RoutedUICommand("Add", "Add", typeof(EditorMetaTagsCommands));
		public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit", "Edit", typeof(EditorMetaTagsCommands));
		public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(EditorMetaTagsCommands));
	}
}
