/*
 * A WPF user control loads a picture through the session's picture controller and lets the user
 * adjust brightness, gamma, saturation, red, green, blue and rotation with sliders, commands and
 * the mouse wheel. Setting Session or Picture queues an image load. Its callback sets Source and
 * restores the sliders from the picture's stored edit-settings string. Slider values round-trip
 * through EditSettings as integers scaled by 100. LoadState enables or disables the controls and
 * raises LoadStateChanged. QueueApplyEditSettings renders the edited image off-screen, writes it
 * to a temp file and queues a save through the controller.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;

namespace ZalvaRo.UI
{
	/// <summary>
	/// Routed commands whose names match the CommandBinding handlers in PictureEditTool; each uses
	/// its field name as both text and name, with this class as owner.
	/// </summary>
	public static class ColorAdjustmentCommands
	{
		public static readonly RoutedUICommand ResetAll
			= new RoutedUICommand("ResetAll", "ResetAll", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand IncreaseBrightness
			= new RoutedUICommand("IncreaseBrightness", "IncreaseBrightness", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand DecreaseBrightness
			= new RoutedUICommand("DecreaseBrightness", "DecreaseBrightness", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand ResetBrightness
			= new RoutedUICommand("ResetBrightness", "ResetBrightness", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand IncreaseGamma
			= new RoutedUICommand("IncreaseGamma", "IncreaseGamma", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand DecreaseGamma
	= new RoutedUICommand("DecreaseGamma", "DecreaseGamma", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand ResetGamma
= new RoutedUICommand("ResetGamma", "ResetGamma", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand IncreaseSaturation
	= new RoutedUICommand("IncreaseSaturation", "IncreaseSaturation", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand DecreaseSaturation
= new RoutedUICommand("DecreaseSaturation", "DecreaseSaturation", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand ResetSaturation
= new RoutedUICommand("ResetSaturation", "ResetSaturation", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand Desaturate
= new RoutedUICommand("Desaturate", "Desaturate", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand Sepia
= new RoutedUICommand("Sepia", "Sepia", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand RotateCW
= new RoutedUICommand("RotateCW", "RotateCW", typeof(ColorAdjustmentCommands));

		public static readonly RoutedUICommand RotateCCW
= new RoutedUICommand("RotateCCW", "RotateCCW", typeof(ColorAdjustmentCommands));
	}

	/// <summary>
	/// Interaction logic for PictureEditTool.xaml
	/// </summary>
	public partial class PictureEditTool : UserControl
	{
		/// <summary>
		/// Holds the off-screen Image built by the most recent CreateEditedPicture call; a new one
		/// replaces it on every call.
		/// </summary>
		private Image imageSave;

		public PictureEditTool()
		{
			InitializeComponent();
		}
		#region Properties and Events

		/// <summary>
		/// Both Session and Picture call UpdatePicture on change, so a load starts once both are
		/// non-null, whichever of them is set last.
		/// </summary>
		public static readonly DependencyProperty SessionProperty
			= DependencyProperty.Register
		(
			"Session",
			typeof(NGSession),
			typeof(PictureEditTool),
			new UIPropertyMetadata(null,
			(s, e) =>
			{
				(s as PictureEditTool).UpdatePicture();
			}
			)
		);

		public static readonly DependencyProperty PictureProperty
			= DependencyProperty.Register
		(
			"Picture",
			typeof(NGPicture),
			typeof(PictureEditTool),
			new UIPropertyMetadata(null,
			(s, e) =>
			{
				(s as PictureEditTool).UpdatePicture();
			}
			)
		);

		/// <summary>
		/// A Source change only toggles borderInner, which stays hidden while Source is null, for
		/// example during a load because UpdatePicture clears Source first.
		/// </summary>
		public static readonly DependencyProperty SourceProperty
			= DependencyProperty.Register
		(
			"Source",
			typeof(BitmapSource),
			typeof(PictureEditTool),
			new UIPropertyMetadata(null,
			(s, e) =>
			{
				(s as PictureEditTool).UpdatePictureSource();
			}
			)
		);

		[Category("Common Properties")]
		public NGSession Session
		{
			get { return (NGSession)GetValue(SessionProperty); }
			set { SetValue(SessionProperty, value); }
		}


		[Category("Common Properties")]
		public NGPicture Picture
		{
			get { return (NGPicture)GetValue(PictureProperty); }
			set { SetValue(PictureProperty, value); }
		}

		[Category("Common Properties")]
		public BitmapSource Source
		{
			get { return (BitmapSource)GetValue(SourceProperty); }
			set { SetValue(SourceProperty, value); }
		}

		private void UpdatePictureSource()
		{
			this.borderInner.Visibility = Source == null ? Visibility.Hidden : Visibility.Visible;
		}

		void UpdatePicture()
		{
			if (Picture != null && Session != null)
			{
				// The picture is captured so the callbacks can detect that Picture changed while
				// the load was queued.
				NGPicture picture = Picture;
				Source = null;
				LoadState = NGObject.LoadStates.Loading;
				Session.PictureController.QueueGetImage(
					Picture.File, 1920, 1920,
					(r) =>
					{
						// A stale result for a picture that is no longer shown is dropped, so a
						// slow earlier load cannot overwrite a newer picture's Source or sliders.
						if (Picture != picture)
						{
							return;
						}
						Source = r;
						// Applied after Source is set, so the sliders take the new picture's
						// stored values rather than keeping the previous picture's.
						PictureEditSettings = picture.EditSettings;
						LoadState = NGObject.LoadStates.Normal;
					},
					(x) =>
					{
						if (Picture != picture)
						{
							return;
						}
						LoadState = NGObject.LoadStates.Error;
					});
			}
			else
			{
				// Without both a session and a picture, the controls are disabled and no spinner
				// is shown.
				LoadState = NGObject.LoadStates.NotInitialized;
				Source = null;
			}
		}

		private NGObject.LoadStates loadState = NGObject.LoadStates.NotInitialized;
		/// <summary>
		/// A plain CLR property, not a dependency property. The setter updates the UI on every
		/// assignment, but LoadStateChanged fires only when the value actually changes. Loading and
		/// Saving show the spinner and disable input. NotInitialized disables input without the
		/// spinner. Normal and Error both re-enable input. Any other enum value leaves the UI
		/// unchanged.
		/// </summary>
		public NGObject.LoadStates LoadState
		{
			get
			{
				return loadState;
			}

			set
			{
				NGObject.LoadStates oldValue = loadState;
				loadState = value;
				switch (loadState)
				{
					case NGObject.LoadStates.Loading:
					case NGObject.LoadStates.Saving:
						waitSpinner.Visibility = Visibility.Visible;
						gridControls.IsEnabled = false;
						borderOuter.IsEnabled = false;
						break;
					case NGObject.LoadStates.NotInitialized:
						waitSpinner.Visibility = Visibility.Hidden;
						gridControls.IsEnabled = false;
						borderOuter.IsEnabled = false;
						break;
					case NGObject.LoadStates.Normal:
						waitSpinner.Visibility = Visibility.Hidden;
						gridControls.IsEnabled = true;
						borderOuter.IsEnabled = true;
						break;
					case NGObject.LoadStates.Error:
						waitSpinner.Visibility = Visibility.Hidden;
						gridControls.IsEnabled = true;
						borderOuter.IsEnabled = true;
						break;
				}
				if (oldValue != loadState && LoadStateChanged != null)
				{
					LoadStateChanged(oldValue, loadState);
				}
			}
		}

		public delegate void LoadStateChangedDelegate(NGObject.LoadStates oldValue, NGObject.LoadStates newValue);
		public event LoadStateChangedDelegate LoadStateChanged;

		#endregion
		/// <summary>
		/// The reset handlers use the same neutral values as ResetAll: 0 for the colour offsets and
		/// brightness, 1 for saturation and gamma.
		/// </summary>
		private void resetRed_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.sliderRed.Value = 0;
		}

		private void resetGreen_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.sliderGreen.Value = 0;
		}

		private void resetBlue_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.sliderBlue.Value = 0;
		}

		private void resetSat_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.sliderSaturation.Value = 1;
		}

		private void resetGamma_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.sliderGamma.Value = 1;
		}

		private void resetBri_MouseDown(object sender, MouseButtonEventArgs e)
		{
			this.sliderBrightness.Value = 0;
		}

		#region Serialized EditSettings

		/// <summary>
		/// Each field holds a slider value multiplied by 100, or the rotation in whole degrees. The
		/// defaults of 100 for gamma and saturation correspond to slider value 1, and the other
		/// defaults of 0 match the reset values.
		/// </summary>
		public class EditSettings : NGSerializable
		{
			/*
			 * <picture editSettings="{&quot;red&quot;:0,&quot;green&quot;:0,&quot;blue&quot;:0,&quot;saturation&quot;:150,&quot;gamma&quot;:100,&quot;brightness&quot;:15}"/>
			 * 
			 */

			[NGSerializableProperty("brightness", 0)]
			public int brightness { get; set; }

			[NGSerializableProperty("gamma", 100)]
			public int gamma { get; set; }

			[NGSerializableProperty("saturation", 100)]
			public int saturation { get; set; }

			[NGSerializableProperty("red", 0)]
			public int red { get; set; }

			[NGSerializableProperty("green", 0)]
			public int green { get; set; }

			[NGSerializableProperty("blue", 0)]
			public int blue { get; set; }

			[NGSerializableProperty("rotation", 0)]
			public int rotation { get; set; }

			public EditSettings()
			{
			}

			public EditSettings(string value)
				: base(value)
			{
			}
		}

		public string PictureEditSettings
		{
			get
			{
				// The (int) casts truncate toward zero, so anything below hundredths is lost. For
				// example, brightness 0.157 is stored as 15 and reads back as 0.15, and -0.157 is
				// stored as -15.
				EditSettings edits = new EditSettings()
				{
					brightness = (int)(sliderBrightness.Value * 100),
					gamma = (int)(sliderGamma.Value * 100),
					saturation = (int)(sliderSaturation.Value * 100),
					red = (int)(sliderRed.Value * 100),
					green = (int)(sliderGreen.Value * 100),
					blue = (int)(sliderBlue.Value * 100),
					rotation = (int)RotationAngle
				};
				return edits.ToString();
			}

			set
			{
				// Parsing is done by the NGSerializable string constructor. Each integer is
				// divided by 100.0 back to slider units, so a stored gamma of 100 becomes 1.0.
				EditSettings edits = new EditSettings(value);
				sliderBrightness.Value = edits.brightness / 100.0;
				sliderGamma.Value = edits.gamma / 100.0;
				sliderSaturation.Value = edits.saturation / 100.0;
				sliderRed.Value = edits.red / 100.0;
				sliderGreen.Value = edits.green / 100.0;
				sliderBlue.Value = edits.blue / 100.0;
				RotationAngle = edits.rotation;
			}
		}

		/// <summary>
		/// Requires imageEdit.LayoutTransform to be a RotateTransform; otherwise the as-cast yields
		/// null and both accessors throw.
		/// </summary>
		public double RotationAngle
		{
			get
			{
				return (imageEdit.LayoutTransform as RotateTransform).Angle;
			}
			set
			{
				(imageEdit.LayoutTransform as RotateTransform).Angle = value;
			}
		}
		#endregion

		#region CommandBinding
		/// <summary>
		/// Restores every slider and the rotation to the neutral values that EditSettings uses as
		/// defaults.
		/// </summary>
		private void CommandBindingResetAll_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.sliderRed.Value = 0;
			this.sliderGreen.Value = 0;
			this.sliderBlue.Value = 0;
			this.sliderSaturation.Value = 1;
			this.sliderGamma.Value = 1;
			this.sliderBrightness.Value = 0;
			this.RotationAngle = 0;
		}

		private void CommandBindingIncreaseBrightness_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Steps by 0.1 but clamps at Maximum. With Maximum 1 and value 0.95, the result is
			// 1.0, after which CanExecute turns false.
			this.sliderBrightness.Value = Math.Min(this.sliderBrightness.Value + 0.1, this.sliderBrightness.Maximum);
		}

		private void CommandBindingIncreaseBrightness_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.sliderBrightness.Value < this.sliderBrightness.Maximum;
		}

		private void CommandBindingDecreaseBrightness_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Steps by 0.1 and clamps at Minimum; the matching CanExecute disables the command
			// once Minimum is reached.
			this.sliderBrightness.Value = Math.Max(this.sliderBrightness.Value - 0.1, this.sliderBrightness.Minimum);
		}

		private void CommandBindingDecreaseBrightness_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.sliderBrightness.Value > this.sliderBrightness.Minimum;
		}

		private void CommandBindingResetBrightness_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.sliderBrightness.Value = 0;
		}

		private void CommandBindingIncreaseGamma_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			// Gamma and saturation use the same 0.1 step with clamping and CanExecute checks as
			// brightness.
			this.sliderGamma.Value = Math.Min(this.sliderGamma.Value + 0.1, this.sliderGamma.Maximum);
		}

		private void CommandBindingIncreaseGamma_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.sliderGamma.Value < this.sliderGamma.Maximum;
		}

		private void CommandBindingDecreaseGamma_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.sliderGamma.Value = Math.Max(this.sliderGamma.Value - 0.1, this.sliderGamma.Minimum);
		}

		private void CommandBindingDecreaseGamma_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.sliderGamma.Value > this.sliderGamma.Minimum;
		}

		private void CommandBindingResetGamma_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.sliderGamma.Value = 1;
		}


		private void CommandBindingIncreaseSaturation_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.sliderSaturation.Value = Math.Min(this.sliderSaturation.Value + 0.1, this.sliderSaturation.Maximum);
		}

		private void CommandBindingIncreaseSaturation_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.sliderSaturation.Value < this.sliderSaturation.Maximum;
		}

		private void CommandBindingDecreaseSaturation_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.sliderSaturation.Value = Math.Max(this.sliderSaturation.Value - 0.1, this.sliderSaturation.Minimum);
		}

		private void CommandBindingDecreaseSaturation_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = this.sliderSaturation.Value > this.sliderSaturation.Minimum;
		}

		private void CommandBindingResetSaturation_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			this.sliderSaturation.Value = 1;
		}

		private void CommandBindingCopy_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			CopyEditedPictureToClipboard();
		}

		private void CommandBindingDesaturate_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Desaturate();
		}

		/// <summary>
		/// Sets saturation to 0 and clears all three colour offsets.
		/// </summary>
		private void Desaturate()
		{
			sliderSaturation.Value = 0;
			sliderRed.Value = 0;
			sliderGreen.Value = 0;
			sliderBlue.Value = 0;
		}

		private void CommandBindingSepia_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Sepia();
		}
		/// <summary>
		/// Like Desaturate, sets saturation to 0, but leaves red at 0.2 and green at 0.1 instead of
		/// clearing them.
		/// </summary>
		private void Sepia()
		{
			sliderSaturation.Value = 0;
			sliderRed.Value = 0.2;
			sliderGreen.Value = 0.1;
			sliderBlue.Value = 0;
		}

		private void CommandBindingRotateCW_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			RotateCW();
		}

		private void CommandBindingRotateCCW_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			RotateCCW();
		}

		/// <summary>
		/// The plain wheel adjusts brightness, Shift alone adjusts gamma, and Control alone adjusts
		/// saturation. Because Modifiers is compared for equality, combinations such as
		/// Shift+Control fall back to brightness.
		/// </summary>
		private void Border_MouseWheel(object sender, MouseWheelEventArgs e)
		{
			Slider slider = sliderBrightness;
			if (Keyboard.Modifiers == ModifierKeys.Shift)
			{
				slider = sliderGamma;
			}
			if (Keyboard.Modifiers == ModifierKeys.Control)
			{
				slider = sliderSaturation;
			}
			// Delta is scaled by 1/1000, so a Delta of 120 adds 0.12. The result is then clamped
			// into the slider's range.
			double value = slider.Value + e.Delta / 1000.0;
			if (value < slider.Minimum)
			{
				value = slider.Minimum;
			}
			if (value > slider.Maximum)
			{
				value = slider.Maximum;
			}
			slider.Value = value;
		}
		#endregion

		#region Copy or Save Image
		void CopyEditedPictureToClipboard()
		{
			Clipboard.SetImage(CreateEditedPicture());
		}

		void SaveEditedPicture(string filename)
		{
			CreateEditedPicture();
		}



		/// <summary>
		/// Requires Source to be non-null. A new Image is given the shown image's Effect and
		/// LayoutTransform and is laid out at its full pixel size, so the output matches what the
		/// user sees at full resolution.
		/// </summary>
		RenderTargetBitmap CreateEditedPicture()
		{
			imageSave = new Image();
			imageSave.Source = Source;
			imageSave.Stretch = Stretch.None;
			imageSave.Width = Source.PixelWidth;
			imageSave.Height = Source.PixelHeight;
			imageSave.Effect = imageEdit.Effect;
			imageSave.LayoutTransform = imageEdit.LayoutTransform;

			// Measuring with unbounded space and arranging is needed because the element is never
			// placed in a window. Without it, DesiredSize would stay zero. Because the
			// LayoutTransform takes part in layout, a 1920×1080 source rotated 90 degrees measures
			// 1080×1920.
			imageSave.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
			imageSave.Arrange(new Rect(imageSave.DesiredSize));

			// At 96 DPI one device-independent unit equals one pixel, so the bitmap's pixel size
			// equals the measured size.
			RenderTargetBitmap bmp = new RenderTargetBitmap(
					(int)imageSave.DesiredSize.Width,
					(int)imageSave.DesiredSize.Height,
					96, 96, PixelFormats.Pbgra32);


			// The Image is drawn through a VisualBrush into a DrawingVisual, and that visual is
			// what gets rendered into the bitmap.
			DrawingVisual dv = new DrawingVisual();
			using (DrawingContext dc = dv.RenderOpen())
			{
				VisualBrush vb = new VisualBrush(imageSave);
				dc.DrawRectangle(vb, null, new Rect(0, 0, imageSave.DesiredSize.Width, imageSave.DesiredSize.Height));
			}

			bmp.Render(dv);

			return bmp;
		}

		#endregion

		#region Rotation
		void RotateCW()
		{
			// Adds 90 degrees; any result above 360 wraps to 90. The sequence is 0, 90, 180, 270,
			// 360, 90, and so on, so 360 is reached rather than 0.
			double a = RotationAngle;
			a += 90;
			if (a > 360)
			{
				a = 90;
			}
			RotationAngle = a;
		}

		void RotateCCW()
		{
			// Subtracts 90 degrees; a negative result wraps to 270. So 0 goes to 270, and 90 goes
			// to 0.
			double a = RotationAngle;
			a -= 90;
			if (a < 0)
			{
				a = 270;
			}
			RotationAngle = a;
		}
		#endregion

		#region Update NGPicture

		/// <summary>
		/// Apply Edit Settings to photo
		/// </summary>
		public void QueueApplyEditSettings(NGQueuedTask.SuccessDelegate<NGObjectChange> success, NGQueuedTask.ErrorDelegate error)
		{
			// Acts only on a loaded picture in the Normal state. Otherwise it returns without
			// invoking either callback. Switching to Saving first disables input while the save is
			// pending.
			if (Picture != null && LoadState == NGObject.LoadStates.Normal)
			{
				LoadState = NGObject.LoadStates.Saving;
				// The settings string is stored on the picture before rendering, so the saved
				// record keeps the slider values alongside the rendered file.
				Picture.EditSettings = PictureEditSettings;
				string tmpName = NG.GetTempFileName();
				// GIF and PNG pictures are written with SavePNG; every other type is written with
				// SaveJPEG.
				switch (Picture.PictureType)
				{
					case NGPicture.PictureTypes.GIF:
					case NGPicture.PictureTypes.PNG:
						NGPictureHelper.SavePNG(tmpName, CreateEditedPicture());
						break;
					default:
						NGPictureHelper.SaveJPEG(tmpName, CreateEditedPicture(), 80);
						break;
				}
				// The temp file is handed to the controller before the save is queued. Both
				// callbacks return the control to Normal, even after an error, and then forward
				// the result to the caller's delegate if one was given.
				Session.PictureController.UpdateEditedPicture(tmpName, Picture);
				Session.PictureController.QueueSave(Picture, true, false, false, (r) =>
				{
					LoadState = NGObject.LoadStates.Normal;
					success?.Invoke(r);
				},
				(x) =>
				{
					LoadState = NGObject.LoadStates.Normal;
					error?.Invoke(x);
				});
			}
		}
		#endregion

	}
}
