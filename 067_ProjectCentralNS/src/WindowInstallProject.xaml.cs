/*
 * Asks whether a project installation should be forced and returns a nullable answer. ShowWindow
 * returns the forceInstall flag read from the checkbox when OK closes the dialog. It returns null
 * when the dialog is cancelled or closed any other way, so callers can tell a normal install
 * (false) from cancellation (null).
 */
namespace ProjectCentralNS
{
   using System.Windows;
   using System.Windows.Controls;

   using ZalvaRo.UI;

   public partial class WindowInstallProject
   {
      /// <summary>
      /// Set only by ReadFromControls after OK.
      /// </summary>
      private bool forceInstall;

      public WindowInstallProject()
      {
         InitializeComponent();
      }

      public static bool? ShowWindow()
      {
         WindowInstallProject dlg = new WindowInstallProject();

         dlg.WindowStartupLocation = WindowStartupLocation.CenterScreen;

         if (dlg.ShowDialog() == true)
         {
            return dlg.forceInstall;
         }

         return null;
      }

      public static bool? ShowWindow(Window owner)
      {
         WindowInstallProject dlg = new WindowInstallProject();

         dlg.Owner = owner;
         dlg.WindowStartupLocation = WindowStartupLocation.CenterOwner;

         if (dlg.ShowDialog() == true)
         {
            return dlg.forceInstall;
         }

         return null;
      }

      public static bool? ShowWindow(Control owner)
      {
         return ShowWindow(owner.GetParentWindow());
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
      }

      private void ReadFromControls()
      {
         // Comparing with true maps both unchecked and indeterminate (null) to false.
         forceInstall = checkBoxForceInstall.IsChecked == true;
      }

      private bool Validate()
      {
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
            // Setting DialogResult closes the dialog so ShowWindow returns the flag instead of
            // null.
            DialogResult = true;
         }
      }

      private void Window_Loaded(object sender, RoutedEventArgs e)
      {
         WriteToControls();
      }
      #endregion
   }
}
