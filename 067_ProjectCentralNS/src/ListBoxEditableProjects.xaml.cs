/*
 * A WPF user control that shows the projects held by the shared NGProjectController singleton and
 * lets the user add, create sub-projects, clone, delete, reorder, search, save, export and import
 * them. The command-binding handlers gate each command on the list box's selection or item count.
 * Some Executed handlers change the shared Projects collection directly. Others raise bubbling
 * routed events (install, update, backup, clone, license) for an ancestor to act on. Add and
 * sub-project creation pass through CheckMaxProjects first, and a ServerComplete result prompts an
 * optional InstallProject event. The file dialogs share one remembered folder stored in
 * NGUserPaths under "ngprojects".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ZalvaRo.UI;
using ZalvaRo.UI.Project;
using Path = System.IO.Path;

namespace ProjectCentralNS
{
	public partial class ListBoxEditableProjects : UserControl
	{
		/// <summary>
		/// Bubble routing lets any ancestor element subscribe without holding a reference to this
		/// control. These events carry only the source, so a listener must read this control's
		/// selection properties to learn which projects are meant.
		/// </summary>
		public static readonly RoutedEvent InstallProjectRoutedEvent = EventManager.RegisterRoutedEvent("InstallProject", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxEditableProjects));
		public static readonly RoutedEvent UpdateProjectsRoutedEvent = EventManager.RegisterRoutedEvent("UpdateProjects", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxEditableProjects));
		public static readonly RoutedEvent UpdateProjectRoutedEvent = EventManager.RegisterRoutedEvent("UpdateProject", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxEditableProjects));
		public static readonly RoutedEvent BackupProjectsRoutedEvent = EventManager.RegisterRoutedEvent("BackupProjects", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxEditableProjects));
		public static readonly RoutedEvent ManageLicenseRoutedEvent = EventManager.RegisterRoutedEvent("ManageLicense", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListBoxEditableProjects));
		/// <summary>
		/// CloneProject uses its own delegate type so that listeners receive CloneProjectEventArgs
		/// carrying the source project, the destination project and the shop-data flag.
		/// </summary>
		public static readonly RoutedEvent CloneProjectRoutedEvent = EventManager.RegisterRoutedEvent("CloneProject", RoutingStrategy.Bubble, typeof(CloneProjectEventHandler), typeof(ListBoxEditableProjects));
		/// <summary>
		/// Each CLR event wrapper stores its handlers through AddHandler/RemoveHandler on the
		/// matching routed event rather than in a delegate field.
		/// </summary>
		public event RoutedEventHandler InstallProject
		{
			add { AddHandler(InstallProjectRoutedEvent, value); }
			remove { RemoveHandler(InstallProjectRoutedEvent, value); }
		}
		public event RoutedEventHandler UpdateProjects
		{
			add { AddHandler(UpdateProjectsRoutedEvent, value); }
			remove { RemoveHandler(UpdateProjectsRoutedEvent, value); }
		}
		public event RoutedEventHandler UpdateProject
		{
			add { AddHandler(UpdateProjectRoutedEvent, value); }
			remove { RemoveHandler(UpdateProjectRoutedEvent, value); }
		}
		public event RoutedEventHandler BackupProjects
		{
			add { AddHandler(BackupProjectsRoutedEvent, value); }
			remove { RemoveHandler(BackupProjectsRoutedEvent, value); }
		}

		public event RoutedEventHandler ManageLicense
		{
			add { AddHandler(ManageLicenseRoutedEvent, value); }
			remove { RemoveHandler(ManageLicenseRoutedEvent, value); }
		}
		public event CloneProjectEventHandler CloneProject
		{
			add { AddHandler(CloneProjectRoutedEvent, value); }
			remove { RemoveHandler(CloneProjectRoutedEvent, value); }
		}
		public delegate void CloneProjectEventHandler(object sender, CloneProjectEventArgs e);
		/// <summary>
		/// Written from listBoxProjects_SelectionChanged. With several items selected it holds the
		/// list box's SelectedItem, which is the first selected item.
		/// </summary>
		public static readonly DependencyProperty SelectedProjectProperty = DependencyProperty.Register("SelectedProject", typeof(NGProject), typeof(ListBoxEditableProjects), new UIPropertyMetadata(null));
		[System.ComponentModel.Category("Common Properties")]
		public NGProject SelectedProject
		{
			get { return (NGProject)GetValue(SelectedProjectProperty); }
			set { SetValue(SelectedProjectProperty, value); }
		}

		/// <summary>
		/// The default is 3. CheckMaxProjects compares it with the count of the whole shared
		/// collection, not only the projects that match the search filter.
		/// </summary>
		public static readonly DependencyProperty MaxProjectsProperty = DependencyProperty.Register("MaxProjects", typeof(int), typeof(ListBoxEditableProjects), new UIPropertyMetadata(3));
		[System.ComponentModel.Category("Common Properties")]
		public int MaxProjects
		{
			get { return (int)GetValue(MaxProjectsProperty); }
			set { SetValue(MaxProjectsProperty, value); }
		}

		/// <summary>
		/// The changed-callback keeps the save and open buttons in step with the value. The
		/// callback does not fire for the default false, so the constructor also calls
		/// UpdateSaveLoad once.
		/// </summary>
		public static readonly DependencyProperty SaveLoadEnabledProperty = DependencyProperty.Register("SaveLoadEnabled", typeof(bool), typeof(ListBoxEditableProjects), new UIPropertyMetadata(false, (s, e) => ((ListBoxEditableProjects)s).UpdateSaveLoad()));
		public bool SaveLoadEnabled
		{
			get { return (bool)GetValue(SaveLoadEnabledProperty); }
			set { SetValue(SaveLoadEnabledProperty, value); }
		}
		private void UpdateSaveLoad()
		{
			buttonSave.Visibility = NGUI.BoolToVisibilty(SaveLoadEnabled);
			buttonOpen.Visibility = NGUI.BoolToVisibilty(SaveLoadEnabled);
		}
		/// <summary>
		/// Returns the list box's own SelectedItems collection, so its contents follow the current
		/// selection.
		/// </summary>
		public IList SelectedProjects
		{
			get { return listBoxProjects.SelectedItems; }
		}

		/// <summary>
		/// Clears the result text on every project in the shared collection, including projects
		/// hidden by the search filter.
		/// </summary>
		public void ResetLastOperationResult()
		{
			foreach (var p in NGProjectController.Instance.Projects)
				p.LastOperationResult = "";
		}

		public ListBoxEditableProjects()
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it touches the named buttons that
			// InitializeComponent creates.
			UpdateSaveLoad();
			Loaded += ListBoxEditableProjects_Loaded;
			Unloaded += ListBoxEditableProjects_Unloaded;
			
		}
		private void ListBoxEditableProjects_Unloaded(object sender, RoutedEventArgs e)
		{
			// Removing on Unloaded pairs with the add in Loaded, so a control that is unloaded and
			// loaded again does not end up with two subscriptions.
			RemoveHandler(TagBubble.ClickEvent, new TagBubble.ClickRoutedEventHandler(TagBubbleClick));
		}

		private void ListBoxEditableProjects_Loaded(object sender, RoutedEventArgs e)
		{
			// Adding the handler on this control catches TagBubble clicks bubbling up from any
			// element inside it.
			AddHandler(TagBubble.ClickEvent, new TagBubble.ClickRoutedEventHandler(TagBubbleClick));
		}
		private void TagBubbleClick(object sender, TagBubble.ClickRoutedEventArgs e)
		{
			textBoxSearch.SetTag(e.Text);
		}

		private void CommandBindingManageLicense_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			RaiseEvent(new RoutedEventArgs(ManageLicenseRoutedEvent, this));
		}

		/// <summary>
		/// Handled = true stops the CanExecute query from routing further. The command stays
		/// disabled while nothing is selected.
		/// </summary>
		private void CommandBindingUpdateProjects_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = listBoxProjects.SelectedItems.Count > 0;
			e.Handled = true;
		}
		private void CommandBindingUpdateProjects_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// The selection count is checked again so the event is never raised with an empty
			// selection.
			if (listBoxProjects.SelectedItems.Count > 0)
				RaiseEvent(new RoutedEventArgs(UpdateProjectsRoutedEvent, this));
		}

		private void CommandBindingBackupProjects_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = listBoxProjects.SelectedItems.Count > 0;
			e.Handled = true;
		}
		private void CommandBindingBackupProjects_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (listBoxProjects.SelectedItems.Count > 0)
				RaiseEvent(new RoutedEventArgs(BackupProjectsRoutedEvent, this));
		}
		private void CommandBindingSelectAll_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = listBoxProjects.Items.Count > 0;
			e.Handled = true;
		}

		private void CommandBindingSelectAll_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			listBoxProjects.SelectAll();
		}

		private void CommandBindingMoveDown_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			// Reordering is delegated to NGUI helpers that work on the list box. This handler and
			// the Executed handlers below pass listBoxProjects to them, typed as NGProject.
			e.CanExecute = NGUI.CanMoveDown(listBoxProjects);
		}


		private void CommandBindingMoveToBottom_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveToBottom<NGProject>(listBoxProjects);
		}

		private void CommandBindingMoveUp_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = NGUI.CanMoveUp(listBoxProjects);
		}
		private void CommandBindingMoveToTop_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveToTop<NGProject>(listBoxProjects);
		}

		private void CommandBindingMoveDown_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveDown<NGProject>(listBoxProjects);
		}

		private void CommandBindingMoveUp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.MoveUp<NGProject>(listBoxProjects);
		}
		private void CommandBindingDelete_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			// Also guards against the named list box field still being null when CanExecute is
			// queried.
			e.CanExecute = (listBoxProjects != null) && (listBoxProjects.SelectedItems.Count > 0);
			e.Handled = true;
		}

		private void CommandBindingDelete_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			DeleteProjects();
		}
		private void CommandBindingAdd_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			AddProject();
		}
		private void listBoxProjects_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Becomes null when the selection is empty or the selected item is not an NGProject.
			SelectedProject = listBoxProjects.SelectedItem as NGProject;
		}
		private void CommandBindingSave_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			// Save works on the whole shared collection regardless of selection, so it only needs
			// at least one project to exist.
			e.CanExecute = NGProjectController.Instance.Projects.Count > 0;
		}

		private void CommandBindingSave_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Save(NGProjectController.Instance.Projects);
		}
		private void CommandBindingOpen_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Opening passes overwrite = true, while import passes false. Only the non-overwrite
			// path reports name collisions.
			Open(true);
		}
		private void listBoxProjects_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// Double-clicks whose original source is not inside a ListBoxItem are ignored, so
			// clicking empty space does not open the current selection.
			if (NGUI.GetParent<ListBoxItem>(e.OriginalSource as DependencyObject) == null)
				return;
			var project = listBoxProjects.SelectedItem as NGProject;
			if (project != null)
			{
				// Three gates in order: WindowAskForSystem must succeed, then the project window
				// must return true. Only a project that is ServerComplete after editing raises
				// UpdateProject.
				if (WindowAskForSystem.Show(project, this))
				{
					if (WindowProject.Show(project, WindowProject.Tabs.Common, this))
					{
						if (project.ServerComplete)
						{
							RaiseEvent(new RoutedEventArgs(UpdateProjectRoutedEvent, this));
						}
					}
				}
			}
		}

		private void CommandBindingCreateSubProject_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = listBoxProjects.SelectedItem != null;
		}

		private void CommandBindingCreateSubProject_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CreateSubProject();
		}
		internal void SelectAll()
		{
			listBoxProjects.SelectAll();
		}
		/// <summary>
		/// Requires a selected project, then a free slot under MaxProjects, then a non-null result
		/// from the sub-project dialog; otherwise nothing is added. The new project is selected
		/// before InstallProject is raised, so a listener that reads the selection sees the new
		/// project.
		/// </summary>
		private void CreateSubProject()
		{
			var project = listBoxProjects.SelectedItem as NGProject;
			if (project != null)
			{
				if (!CheckMaxProjects())
					return;
				var newProject = WindowCreateSubProject.Show(project);
				if (newProject != null)
				{
					NGProjectController.Instance.Projects.Add(newProject);
					listBoxProjects.SelectedItem = newProject;
					listBoxProjects.ScrollIntoView(newProject);
					if (newProject.ServerComplete)
					{
						// Replace turns literal backslash-n sequences in the resource text into
						// Windows line breaks.
						if (MessageBox.Show(((string)FindResource("installSubProject")).Replace("\\n", "\r\n"), (string)FindResource("installNowCaption"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
						{
							RaiseEvent(new RoutedEventArgs(InstallProjectRoutedEvent, this));
						}
					}

				}
			}
		}

		private void DeleteProjects()
		{
			string msg;
			// One selected item is named by its DisplayCaption in the message. Several are
			// summarised by their count, e.g. "deleteMulti" formatted with 4.
			if (listBoxProjects.SelectedItems.Count == 1)
				msg = string.Format((string)FindResource("deleteSingle"), ((NGProject)listBoxProjects.SelectedItem).DisplayCaption);
			else
				msg = string.Format((string)FindResource("deleteMulti"), listBoxProjects.SelectedItems.Count);
			if (MessageBox.Show(msg, (string)FindResource("deleteCaption"), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation) == MessageBoxResult.OK)
			{
				var toRemove = new List<NGProject>();
				// Each selected project must pass WindowAskForSystem in turn. If any one fails,
				// the method returns before removing anything, so the deletion is all or nothing.
				foreach (NGProject p in listBoxProjects.SelectedItems)
				{
					if (!WindowAskForSystem.Show(p, this))
						return;
					toRemove.Add(p);
				}
				// Projects are removed from a separate list. Removing them while iterating
				// SelectedItems would change that collection during enumeration.
				foreach (var p in toRemove)
				{
					NGProjectController.Instance.Projects.Remove(p);
				}
			}
		}

		/// <summary>
		/// Public entry to the add flow. The summary is pre-filled from the "defaultSummary" format
		/// with the current time. The project joins the collection only if the project window
		/// returns true.
		/// </summary>
		public void AddProject()
		{
			if (!CheckMaxProjects()) return;
			var project = new NGProject();
			project.Summary = string.Format((string)FindResource("defaultSummary"), DateTime.Now);
			if (WindowProject.Show(project, WindowProject.Tabs.Common, this))
			{
				NGProjectController.Instance.Projects.Add(project);
				listBoxProjects.SelectedItem = project;
				listBoxProjects.ScrollIntoView(project);
				if (project.ServerComplete)
				{
					if (MessageBox.Show(((string)FindResource("installProject")).Replace("\\n", "\r\n"), (string)FindResource("installNowCaption"), MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
					{
						RaiseEvent(new RoutedEventArgs(InstallProjectRoutedEvent, this));
					}
				}
			}
		}
		/// <summary>
		/// Refuses when the count has reached the limit. With MaxProjects 3, a count of 3 shows
		/// WindowMaxProjects and returns false, while a count of 2 allows one more project,
		/// reaching 3.
		/// </summary>
		private bool CheckMaxProjects()
		{
			if (NGProjectController.Instance.Projects.Count >= MaxProjects)
			{
				WindowMaxProjects.Show(MaxProjects, this);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Shared by "save all" and "export selected"; the caller decides which projects are
		/// written.
		/// </summary>
		private void Save(IEnumerable<NGProject> projects)
		{
			var dlg = new Microsoft.Win32.SaveFileDialog();
			dlg.DefaultExt = (string)FindResource("extensionProjects");
			dlg.Filter = (string)FindResource("filterProjects");
			dlg.InitialDirectory = NGUserPaths.Instance["ngprojects"];
			dlg.Title = (string)FindResource("saveProjects");
			dlg.FileName = (string)FindResource("filenameProjects");
			dlg.ValidateNames = true;
			if (dlg.ShowDialog(this.GetParentWindow()) == true)
			{
				// The folder is remembered before writing, so even a failed save updates the
				// stored folder.
				NGUserPaths.Instance["ngprojects"] = Path.GetDirectoryName(dlg.FileName);
				try
				{
					NGProjectController.Instance.SaveProjectsAndPreviews(projects, dlg.FileName);
				}
				catch (Exception)
				{
					// Any exception is reduced to one generic message, and its details are not
					// shown.
					MessageBox.Show((string)FindResource("errorSaveProjects"), (string)FindResource("saveProjects"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
		}
		private void Open(bool overwrite)
		{
			var dlg = new Microsoft.Win32.OpenFileDialog();
			dlg.DefaultExt = (string)FindResource("extensionProjects");
			dlg.Filter = (string)FindResource("filterProjects");
			dlg.InitialDirectory = NGUserPaths.Instance["ngprojects"];
			dlg.Title = (string)FindResource("openProjects");
			dlg.CheckFileExists = true;
			if (dlg.ShowDialog(this.GetParentWindow()) == true)
			{
				NGUserPaths.Instance["ngprojects"] = Path.GetDirectoryName(dlg.FileName);
				try
				{
					// The return value counts name collisions met while loading.
					var collisions = NGProjectController.Instance.LoadProjectsAndPreviews(dlg.FileName, overwrite);
					if (!overwrite)
					{
						// Collisions are reported only when not overwriting. A count of 0 shows
						// nothing, 1 shows the singular message, and 3 shows "importCollisions"
						// formatted with 3.
						if (collisions == 1)
							MessageBox.Show((string)FindResource("importCollision"), (string)FindResource("openProjects"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
						if (collisions > 1)
							MessageBox.Show(string.Format((string)FindResource("importCollisions"), collisions), (string)FindResource("openProjects"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
					}
				}
				catch (Exception)
				{
					MessageBox.Show(string.Format((string)FindResource("errorOpenProjects"), Path.GetFileNameWithoutExtension(dlg.FileName)), (string)FindResource("openProjects"), MessageBoxButton.OK, MessageBoxImage.Exclamation);
				}
			}
		}

		private void CommandBindingManageAbout_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			WindowAbout.ShowAbout(this);
		}

		private void CommandBindingCloneProject_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			// Enabled only when the list holds at least two items and one is selected.
			e.CanExecute = listBoxProjects.Items.Count >= 2 && listBoxProjects.SelectedItem != null;
		}

		private void CommandBindingCloneProject_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			var project = listBoxProjects.SelectedItem as NGProject;
			// The source project must pass WindowAskForSystem, and the clone window must return a
			// result. The event then carries that result's destination project and shop-data flag.
			if (WindowAskForSystem.Show(project))
			{
				var cloneResult = WindowCloneProject.Show(project);
				if (cloneResult != null)
					RaiseEvent(new CloneProjectEventArgs(CloneProjectRoutedEvent, project, cloneResult.DestinationProject, cloneResult.IncludeShopData));
			}
		}

		private void TextBoxSearch_TextChanged(object sender, TextChangedEventArgs e)
		{
			// Each text change replaces the filter on the shared collection's default view, so
			// every view that uses that default view is filtered too. The lambda reads the box's
			// text each time an item is tested.
			CollectionViewSource.GetDefaultView(NGProjectController.Instance.Projects).Filter = i =>
			{
				if (i is NGProject p)
				{
					// Matching is case-insensitive in the current culture across Caption, Tags,
					// Summary and Url. For example, "web" matches a Url containing "WEB". Empty
					// search text matches every project, because IndexOf of an empty string
					// returns 0.
					if (p.Caption.IndexOf(textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
						return true;
					if (p.Tags.IndexOf(textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
						return true;
					if (p.Summary.IndexOf(textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
						return true;
					if (p.Url.IndexOf(textBoxSearch.Text, StringComparison.CurrentCultureIgnoreCase) >= 0)
						return true;
				}
				return false;
			};
		}

		private void CommandBindingSearch_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			textBoxSearch.Focus();
		}

		private void CommandBindingSort_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGProjectController.Instance.SortProjects();
		}

		private void CommandBindingExportProjects_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			if (listBoxProjects.SelectedItems.Count > 0)
				Save(SelectedProjectsAsIEnumerable);
		}

		/// <summary>
		/// Adapts the non-generic SelectedItems to NGProject by casting each item lazily. The items
		/// are read when Save enumerates them, after its dialog has closed.
		/// </summary>
		private IEnumerable<NGProject> SelectedProjectsAsIEnumerable
		{
			get
			{
				foreach (NGProject item in SelectedProjects)
					yield return item;
			}
		}

		private void CommandBindingExportProjects_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.Handled = true;
			e.CanExecute = listBoxProjects.SelectedItems.Count > 0;
		}

		private void CommandBindingImportProjects_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Import merges into the existing projects (overwrite = false) and reports any name
			// collisions.
			Open(false);
		}
	}
}
