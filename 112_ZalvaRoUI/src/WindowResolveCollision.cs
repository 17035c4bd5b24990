/*
 * Asks the user how to handle one name collision and writes the answer back into a shared
 * ResolveInfo. Show returns true without a dialog when AlwaysThisWay is already set, so a caller
 * can prompt on every collision and the user is asked only until that box is ticked. On load the
 * controls reflect the ResolveInfo, and OK copies them back before closing with true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Interaction logic for WindowResolveCollision.xaml
    /// </summary>
    public partial class WindowResolveCollision : Window
    {
        /// <summary>
        /// In and out data for one prompt: the caller supplies ObjectName and a default mode, and
        /// OK replaces ResolveMode and AlwaysThisWay.
        /// </summary>
        public class ResolveInfo
        {
            public NGDuplicateItemProblem.ResolveModes ResolveMode;
            public string ObjectName;
            public bool AlwaysThisWay;
        }

        private WindowResolveCollision.ResolveInfo resolveInfo; 
        
        #region Static Methods

        public static bool Show(WindowResolveCollision.ResolveInfo resolveInfo)
		{
            if (resolveInfo.AlwaysThisWay)
            {
                return true;
            }
			WindowResolveCollision window = new WindowResolveCollision(resolveInfo);
			window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			// Closing without OK leaves DialogResult null, so the result is false.
			return window.ShowDialog().GetValueOrDefault();
		}

        public static bool Show(WindowResolveCollision.ResolveInfo resolveInfo, Window owner)
		{
            if (resolveInfo.AlwaysThisWay)
            {
                return true;
            }
            WindowResolveCollision window = new WindowResolveCollision(resolveInfo);
			window.Owner = owner;
			window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			return window.ShowDialog().GetValueOrDefault();
		}
		
		public static bool Show(WindowResolveCollision.ResolveInfo resolveInfo, Control owner)
		{
			return WindowResolveCollision.Show(resolveInfo, NGUI.GetParentWindow(owner));
		}
		
		#endregion

		#region Constructors

        public WindowResolveCollision(WindowResolveCollision.ResolveInfo resolveInfo)
        {
            this.resolveInfo = resolveInfo;
            this.InitializeComponent();
		}
		
		#endregion
		
		#region Private Functions
		
		private bool Accept()
		{
			this.ReadFromControls();
			
			return true;
		}
		
		private void WriteToControls()
		{
			switch(this.resolveInfo.ResolveMode)
			{
				case NGDuplicateItemProblem.ResolveModes.CreateNew:
					this.radioButtonCreateNew.IsChecked = true;
					break;
				case NGDuplicateItemProblem.ResolveModes.Keep:
					this.radioButtonKeep.IsChecked = true;
					break;
				case NGDuplicateItemProblem.ResolveModes.OverWrite:
					this.radioButtonOverwrite.IsChecked = true;
					break;
			}

            // The confirm text from the layout is used as a format template whose placeholder
            // receives the object name; each Show builds a new window, so the template is fresh
            // every time.
            this.textBlockConfirm.Text = string.Format(this.textBlockConfirm.Text, this.resolveInfo.ObjectName);

            this.checkBoxAlwaysThisWay.IsChecked = this.resolveInfo.AlwaysThisWay;
        }
		
		private void ReadFromControls()
		{
			// If no radio button is checked, the earlier mode is kept.
			if(this.radioButtonCreateNew.IsChecked == true)
			{
                this.resolveInfo.ResolveMode = NGDuplicateItemProblem.ResolveModes.CreateNew;
			}
			if(this.radioButtonKeep.IsChecked == true)
			{
                this.resolveInfo.ResolveMode = NGDuplicateItemProblem.ResolveModes.Keep;
			}
			if(this.radioButtonOverwrite.IsChecked == true)
			{
                this.resolveInfo.ResolveMode = NGDuplicateItemProblem.ResolveModes.OverWrite;
			}

            this.resolveInfo.AlwaysThisWay = this.checkBoxAlwaysThisWay.IsChecked == true;
		}
		
		#endregion
		
		#region Event Handlers
		
		private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			NGUI.ShowHelpForWindow(this, false);
		}
		
		private void buttonCancel_Click(object sender, RoutedEventArgs e)
		{
		}
		
		private void buttonOK_Click(object sender, RoutedEventArgs e)
		{
			if(this.Accept())
			{
				this.DialogResult = true;
			}
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			this.WriteToControls();
		}
		
		#endregion
		
	}
}
