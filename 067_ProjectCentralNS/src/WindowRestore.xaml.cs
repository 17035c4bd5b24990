/*
 * Lets the user pick a backup folder to restore a project from, and stores that folder in the
 * project's BackupFolder. Loaded shows the current BackupFolder in the path selector. OK validates
 * that the folder holds the expected data file and that the user confirms, then writes the path
 * back to the project. Show returns true only when the dialog closes with DialogResult true.
 */
namespace ProjectCentralNS
{
   using System.Windows;
   using System.Windows.Controls;
   using System.Windows.Input;
   using System.IO;

   using ZalvaRo.UI;
   using ZalvaRo.UI.Project;

   public partial class WindowRestore
   {
      private NGProject project;

      public WindowRestore(NGProject project)
      {
         this.project = project;

         InitializeComponent();
      }

      public static bool Show(NGProject project)
      {
         return new WindowRestore(project)
         {
            WindowStartupLocation = WindowStartupLocation.CenterScreen
         }.ShowDialog() == true;
      }

      public static bool Show(NGProject project, Window owner)
      {
         return new WindowRestore(project)
         {
            Owner = owner,
            WindowStartupLocation = WindowStartupLocation.CenterOwner
         }.ShowDialog() == true;
      }

      public static bool Show(NGProject project, Control owner)
      {
         return Show(project,
                     owner.GetParentWindow());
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
         pathSelector.SelectedPath = project.BackupFolder;
      }

      private void ReadFromControls()
      {
         // Runs only after Validate passed and the user confirmed, so cancelling leaves
         // BackupFolder unchanged.
         project.BackupFolder = pathSelector.SelectedPath;
      }

      private bool Validate()
      {
         // A folder holding data.v2.sdf passes; one holding only data.sdf is rejected with the
         // legacyProject message, and one with neither file gets noProject.
         if (!File.Exists(Path.Combine(pathSelector.SelectedPath, "data.v2.sdf")))
         {
            if (!File.Exists(Path.Combine(pathSelector.SelectedPath, "data.sdf")))
            {
               MessageBox.Show((string)Resources["noProject"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
               return false;
            }
            else
            {
               MessageBox.Show((string)Resources["legacyProject"], Title, MessageBoxButton.OK, MessageBoxImage.Warning);
               return false;
            }
         }

         // Cancel is the default button of this confirmation, so the restore goes ahead only on an
         // explicit OK.
         if (MessageBox.Show((string)FindResource("confirm"),
                             Title,
                             MessageBoxButton.OKCancel,
                             MessageBoxImage.Warning,
                             MessageBoxResult.Cancel) == MessageBoxResult.Cancel)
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
