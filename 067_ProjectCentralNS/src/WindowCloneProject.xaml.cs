/*
 * Lets the user choose another project to clone a source project into, and whether shop data is
 * included. A static Show overload builds the modal dialog, and its Loaded handler fills the list
 * with every project except the source. The OK handler runs Accept, which passes a selection
 * check, a confirmation box and a WindowAskForSystem prompt before ReadFromControls copies the
 * choices into the result. Show returns that result only when the dialog closes with DialogResult
 * true, and null otherwise.
 */
namespace ProjectCentralNS
{
   using System.IO;
   using System.Linq;
   using System.Windows;
   using System.Windows.Input;
   using System.Windows.Controls;

   using ZalvaRo.UI;
   using ZalvaRo.UI.Project;

   public partial class WindowCloneProject
   {
      /// <summary>
      /// Returned by Show on an accepted OK: DestinationProject is the selected list item and
      /// IncludeShopData is the checkbox state.
      /// </summary>
      public class WindowCloneProjectResult
      {
         public NGProject DestinationProject;
         public bool IncludeShopData;
      }

      private NGProject sourceProject;
      /// <summary>
      /// Stays null until ReadFromControls runs, so a cancelled or otherwise closed dialog makes
      /// Show return null.
      /// </summary>
      private WindowCloneProjectResult result;

      public WindowCloneProject(NGProject sourceProject)
      {
         this.sourceProject = sourceProject;

         InitializeComponent();

         // When collapsed outside shop mode, the checkbox is still read by Validate and
         // ReadFromControls, so its current state still picks the confirmation text and
         // IncludeShopData.
         checkBoxIncludeShop.Visibility = App.IsShop ? Visibility.Visible : Visibility.Collapsed;
      }

      public static WindowCloneProjectResult Show(NGProject sourceProject)
      {
         WindowCloneProject dlg = new WindowCloneProject(sourceProject);

         dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;

         if (dlg.ShowDialog() == true)
         {
            return dlg.result;
         }

         return null;
      }

      public static WindowCloneProjectResult Show(NGProject sourceProject, Window owner)
      {
         WindowCloneProject dlg = new WindowCloneProject(sourceProject);

         dlg.Owner = owner;
         dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

         if (dlg.ShowDialog() == true)
         {
            return dlg.result;
         }

         return null;
      }

      public static WindowCloneProjectResult Show(NGProject sourceProject, Control owner)
      {
         // Resolves the window that hosts the control and uses the owner-centred overload.
         return Show(sourceProject, owner.GetParentWindow());
      }

      private bool Accept()
      {
         if (Validate())
         {
            ReadFromControls();

            return true;
         }

         return false;
      }

      private void WriteToControls()
      {
         // The source is excluded by reference so it cannot be its own destination; ToList takes a
         // snapshot, so later changes to the controller's collection do not show while the dialog
         // is open.
         listBoxDestinationProject.ItemsSource = (from p in NGProjectController.Instance.Projects
                                                  where p != sourceProject
                                                  select p).ToList();
      }

      private void ReadFromControls()
      {
         // Built only after Validate passed, so SelectedItem is non-null and the as-cast yields
         // the chosen project.
         result = new WindowCloneProjectResult { DestinationProject = listBoxDestinationProject.SelectedItem as NGProject,
                                                 IncludeShopData = (bool)checkBoxIncludeShop.IsChecked };
      }

      private bool Validate()
      {
         if (listBoxDestinationProject.SelectedItem == null)
         {
            MessageBox.Show((string)Resources["NoProject"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
            return false;
         }

         // The resource key follows the checkbox, "Confirm" with shop data and "ConfirmNoShop"
         // without, and the destination's DisplayCaption is formatted into the text; Cancel is the
         // default button, so pressing Enter aborts.
         if (MessageBox.Show(string.Format((string)Resources[checkBoxIncludeShop.IsChecked.Value ? "Confirm" : "ConfirmNoShop"], ((NGProject)listBoxDestinationProject.SelectedItem).DisplayCaption),
                             Title,
                             MessageBoxButton.OKCancel,
                             MessageBoxImage.Warning,
                             MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
         {
            return false;
         }

         // A false answer from this prompt keeps the dialog open without building a result.
         if (!WindowAskForSystem.Show((NGProject)listBoxDestinationProject.SelectedItem))
         {
            return false;
         }

         return true;
      }

      #region Event handlers
      private void buttonCancel_Click(object sender, RoutedEventArgs e)
      {
      }

      private void buttonOK_Click(object sender, RoutedEventArgs e)
      {
         if (Accept())
         {
            // Setting DialogResult closes the modal window and makes ShowDialog return true; when
            // Accept fails, the dialog stays open for another try.
            DialogResult = true;
         }
      }

      private void Window_Loaded(object sender, RoutedEventArgs e)
      {
         WriteToControls();
      }

      private void pathSelector_SelectingPath(object sender, RoutedEventArgs e)
      {
         PathSelector selector = sender as PathSelector;

         if (selector != null && selector.SelectedPath == "")
         {
            // An empty selector defaults to a folder named by the backupFolder resource under the
            // user's Documents folder, which is created first if it is missing.
            DirectoryInfo di = new DirectoryInfo(System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), (string)FindResource("backupFolder")));

            if (!di.Exists)
            {
               di.Create();
            }

            selector.SelectedPath = di.FullName;
         }
      }
      #endregion

      private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         NGUI.ShowHelpForWindow(App.HelpFile, this);
      }
   }
}
