/*
 * Provides a templated control that holds a folder path and lets the user change it with the
 * Windows Forms folder browser. Wpf32Window passes a WPF window's handle as the dialog owner, so
 * the dialog is modal to the window that hosts the control. The template's select button raises
 * SelectingPath first. It then opens the dialog, filled in from SelectedPath and Description, and
 * writes the chosen folder back only when the dialog returns OK.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace ZalvaRo.UI
{
	internal class Wpf32Window : System.Windows.Forms.IWin32Window
	{
		public IntPtr Handle { get; private set; }

		public Wpf32Window(Window wpfWindow)
		{
			// The handle is read once, and it is zero for a window whose native window has not
			// been created yet.
			Handle = new WindowInteropHelper(wpfWindow).Handle;
		}
	}

	public class PathSelector : System.Windows.Controls.Control
	{
		#region Constants
		private const string PART_TextBoxDisplay = "PART_TextBoxDisplay";
		private const string PART_ButtonSelect = "PART_ButtonSelect";
		#endregion

		#region Events
		public static readonly RoutedEvent SelectingPathEvent = EventManager.RegisterRoutedEvent(
			"SelectingPath", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PathSelector));

		public event RoutedEventHandler SelectingPath
		{
			add { AddHandler(SelectingPathEvent, value); }
			remove { RemoveHandler(SelectingPathEvent, value); }
		}
		#endregion

		#region Template Parts
		Button buttonSelect;
		#endregion

		#region Properties
		public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
			"Description", typeof(string), typeof(PathSelector), new UIPropertyMetadata(""));
		[System.ComponentModel.Category("Common Properties")]
		public string Description
		{
			get { return (string)GetValue(DescriptionProperty); }
			set { SetValue(DescriptionProperty, value); }
		}

		public static readonly DependencyProperty SelectedPathProperty = DependencyProperty.Register(
			"SelectedPath", typeof(string), typeof(PathSelector), new UIPropertyMetadata(""));
		[System.ComponentModel.Category("Common Properties")]
		public string SelectedPath
		{
			get { return (string)GetValue(SelectedPathProperty); }
			set { SetValue(SelectedPathProperty, value); }
		}
		#endregion
		
		static PathSelector()
		{
			// Sets the default style key to this type, so the theme style for PathSelector
			// supplies the template.
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(PathSelector), new FrameworkPropertyMetadata(typeof(PathSelector)));
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			if (buttonSelect!=null)
				buttonSelect.Click -= ButtonSelect_Click;
			// Unhooking the old button first keeps a re-applied template from leaving it wired. A
			// template without a Button of this name leaves no way to open the dialog.
			buttonSelect = GetTemplateChild(PART_ButtonSelect) as Button;
			if (buttonSelect != null)
				buttonSelect.Click += ButtonSelect_Click;
		}

		private void ButtonSelect_Click(object sender, RoutedEventArgs e)
		{
			// SelectingPath bubbles and its handlers run before the dialog reads SelectedPath and
			// Description, so they can still change both.
			RaiseEvent(new RoutedEventArgs(SelectingPathEvent, this));
			System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
			dialog.SelectedPath = SelectedPath;
			dialog.Description = Description;
			if (dialog.ShowDialog(new Wpf32Window(NGUI.GetParent<Window>(this))) == System.Windows.Forms.DialogResult.OK)
				SelectedPath = dialog.SelectedPath;
		}
	}
}
