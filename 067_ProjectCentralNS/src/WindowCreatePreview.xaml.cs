/*
 * Shows a project's web page in an embedded WebView2 browser and saves a scaled screenshot of it
 * as the project's preview image. The constructor sizes the window to the work area and starts
 * WebView2 initialisation. It uses a runtime folder beside the assembly and a data folder under
 * the application folder, both picked by process bitness. Loaded navigates to the project URL, and
 * after a successful navigation a script hides the page's scrollbars. OK leads to the asynchronous
 * capture, and that capture, not Accept, sets DialogResult, so Show returns true only after the
 * image is saved and Preview is set.
 */
namespace ProjectCentralNS
{
   using System;
   using System.IO;
   using System.Drawing;
   using System.Reflection;
   using System.Windows;
   using System.Windows.Input;
   using System.Windows.Controls;

   using ZalvaRo;
   using Microsoft.Web.WebView2.Core;
   using ZalvaRo.UI;
   using ZalvaRo.UI.Project;
   using System.Drawing.Imaging;
   using System.Drawing.Drawing2D;

   public partial class WindowCreatePreview
   {
      private NGProject project;

      public WindowCreatePreview(NGProject project)
      {
         this.project = project;

         InitializeComponent();

         // Set window size and pos

         Width = SystemParameters.WorkArea.Width - 20;
         // Width minus 20 with Left at 10 leaves a 10-pixel margin on each side of the work area,
         // and the same holds vertically.
         Height = SystemParameters.WorkArea.Height - 20;
         Left = 10;
         Top = 10;

         // Initialize WebView2

         previewBrowser.CreationProperties = new Microsoft.Web.WebView2.Wpf.CoreWebView2CreationProperties()
         {
            BrowserExecutableFolder = WebViewFolder(),
            UserDataFolder = DataFolder(),
            Language = "de",
         };

         // Not awaited, so initialisation finishes in the background; CoreWebView2 has to be ready
         // before SaveBrowserScreenshot can capture.
         previewBrowser.EnsureCoreWebView2Async();
      }

      public static bool Show(NGProject project)
      {
         return new WindowCreatePreview(project)
         {
            WindowStartupLocation = WindowStartupLocation.CenterScreen
         }.ShowDialog() == true;
      }

      public static bool Show(NGProject project, Window owner)
      {
         return new WindowCreatePreview(project)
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

      private string WebViewFolder()
      {
         // The fixed runtime is expected in a folder next to the executing assembly, and the x64
         // or x86 build is chosen to match the running process.
         return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                             Environment.Is64BitProcess ? "Microsoft.WebView2.FixedVersionRuntime.106.0.1370.47.x64" : "Microsoft.WebView2.FixedVersionRuntime.106.0.1370.47.x86");
      }

      private string DataFolder()
      {
         // Separate user-data folders per bitness keep the x64 and x86 browser profiles apart.
         return Path.Combine(NGSessionController.CreateApplicationFolder(),
                             Environment.Is64BitProcess ? "WebViewData.106.0.1370.47.x64" : "WebViewData.106.0.1370.47.x86");
      }

      private bool Accept()
      {
         if (Validate())
         {
            ReadFromControls();
         }

         // Always false: the dialog is instead closed by SaveBrowserScreenshot when its
         // asynchronous capture finishes, and buttonOK_Click ignores this value.
         return false;
      }

      private void WriteToControls()
      {
         previewBrowser.Source = new Uri(project.Url);
      }

      private void ReadFromControls()
      {
         SaveBrowserScreenshot();
      }

      /// <summary>
      /// Being async void, this returns to ReadFromControls at the first await, and its exceptions
      /// are not passed back to Accept.
      /// </summary>
      private async void SaveBrowserScreenshot()
      {
         using (MemoryStream imageStream = new MemoryStream())
         {
            await previewBrowser.CoreWebView2.CapturePreviewAsync(CoreWebView2CapturePreviewImageFormat.Png, imageStream);
            // Rewinds the stream so Image.FromStream reads the PNG from its first byte.
            imageStream.Position = 0;

            using (Bitmap renderBitmap = (Bitmap)System.Drawing.Image.FromStream(imageStream))
            {
               using (Bitmap dstBitmap = new Bitmap(800,
                                                    600))
               {
                  using (Graphics g = Graphics.FromImage(dstBitmap))
                  {
                     // Create thumbnail

                     g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                     // Scales the whole capture to exactly 800x600 whatever its aspect ratio; for
                     // example, a 1900x1000 capture is shrunk by about 0.42 horizontally and 0.6
                     // vertically.
                     g.DrawImage(renderBitmap,
                                 new Rectangle(0, 0, 800, 600),
                                 new Rectangle(0, 0, renderBitmap.Width, renderBitmap.Height),
                                 GraphicsUnit.Pixel);

                     // Save

                     string fnUID = ZalvaRo.NG.CreateLocalUIDShort() + ".jpg";
                     // The JPEG gets a new short unique name in the project store folder, and only
                     // that file name, not the full path, is stored in Preview.
                     string fqn = Path.Combine(NGProjectController.Instance.ProjectStoreFolder, fnUID);

                     dstBitmap.Save(fqn, System.Drawing.Imaging.ImageFormat.Jpeg);

                     project.Preview = fnUID;
                  }
               }
            }
         }

         // Reached only after the file is written and Preview is set; closing with true is what
         // makes Show return true.
         DialogResult = true;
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
         Accept();
      }

      private void Window_Loaded(object sender, RoutedEventArgs e)
      {
         WriteToControls();
      }
      #endregion

      private void CommandBindingHelp_Executed(object sender, ExecutedRoutedEventArgs e)
      {
         NGUI.ShowHelpForWindow(App.HelpFile, this);
      }

      private void PreviewBrowser_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
      {
         // ExecuteScriptAsync is not awaited, so this catch covers only exceptions thrown while
         // the script is being started.
         try
         {
            // On success the script forces the body to scroll and injects a style that hides
            // WebKit scrollbars, keeping them out of the captured preview.
            if (e.IsSuccess)
            {
               ((Microsoft.Web.WebView2.Wpf.WebView2)sender).ExecuteScriptAsync("document.querySelector('body').style.overflow='scroll';var style=document.createElement('style');style.type='text/css';style.innerHTML='::-webkit-scrollbar{display:none}';document.getElementsByTagName('body')[0].appendChild(style)");
            }
         }
         catch (Exception)
         {
            // Ignore script exceptions
         }
      }
   }
}
