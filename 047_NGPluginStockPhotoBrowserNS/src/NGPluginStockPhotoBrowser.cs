/*
 * A WPF plugin for browsing stock photos. The plugin class stores the session it is given and
 * passes it, with the caller's picture list and owner window, to WindowStockPhotoBrowser.Show.
 * StockPhoto is a bindable result item, and StockPhotoService is the abstract base that search
 * providers derive from. JSONWebClient fetches a URL and parses the JSON reply into T.
 * UrlToImageSourceConverter lets bindings turn a photo's Uri into an image. SearchBox is a
 * templated control that turns a button press, or Return in its text box, into one routed Click
 * event.
 */
using System ;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using ZalvaRo;

namespace NGPluginStockPhotoBrowserNS
{
    /// <summary>
    /// Plugin entry point. Assign Session before calling the two-argument ShowConfig, because that
    /// overload passes on whatever session was last set, or null if none was.
    /// </summary>
    public class
    NGPluginStockPhotoBrowser : IPluginGenericSettings
    {
        private NGSession session;

        /// <summary>
        /// Builds the help path from the running assembly's folder and name. For example, an
        /// assembly at D:\Plugins\Foo.dll named Foo yields D:\Plugins\Foo.chm. Nothing checks
        /// whether that file exists.
        /// </summary>
        public static string HelpFile
        {
            get
            {
                string directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string libraryName = Assembly.GetExecutingAssembly().GetName().Name;
                return Path.Combine(directory, libraryName + ".chm");
            }
        }

        /// <summary>
        /// Write-only, so the session can be replaced at any time and only later ShowConfig calls
        /// see the new value.
        /// </summary>
        public NGSession Session
        {
            set { session = value; }
        }

        public bool ShowConfig(Window parentWindow)
        {
            throw new NotImplementedException();
        }

        public bool ShowConfig(NGItemList<NGPicture> pictureList, Window parentWindow)
        {
            // Returns whatever bool the browser window's Show reports, without change.
            return WindowStockPhotoBrowser.Show(pictureList, session, parentWindow);
        }
    }

    /// <summary>
    /// Every setter raises PropertyChanged only when the new value differs from the old one.
    /// Strings compare by value and Uri uses its overloaded equality, so assigning an equal but
    /// separate instance triggers no notification.
    /// </summary>
    public class
    StockPhoto : INotifyPropertyChanged
    {
        private string id;
        private Uri urlThumbnail;
        private Uri urlFull;
        private string author;
        private Uri urlAuthor;
        private Uri urlPicture;
        private Uri displayUrlThumbnail;
        private string captionPicture;
        private string description;

        public string Id
        {
            get => this.id;
            set
            {
                if (this.id != value)
                {
                    this.id = value;
                    this.OnPropertyChanged(nameof(Id));
                }
            }
        }

        public Uri UrlThumbnail
        {
            get => urlThumbnail;
            set
            {
                if (this.urlThumbnail != value)
                {
                    this.urlThumbnail = value;
                    this.OnPropertyChanged(nameof(UrlThumbnail));
                }
            }
        }

        public Uri UrlFull
        {
            get => urlFull;
            set
            {
                if (this.urlFull != value)
                {
                    this.urlFull = value;
                    this.OnPropertyChanged(nameof(this.UrlFull));
                }
            }
        }

        public string Author
        {
            get => author;
            set
            {
                if (this.author != value)
                {
                    this.author = value;
                    this.OnPropertyChanged(nameof(Author));
                }
            }
        }

        public Uri UrlAuthor
        {
            get => urlAuthor;
            set
            {
                if (this.urlAuthor != value)
                {
                    this.urlAuthor = value;
                    this.OnPropertyChanged(nameof(UrlAuthor));
                }
            }
        }

        public Uri UrlPicture
        {
            get => urlPicture;
            set
            {
                if (this.urlPicture != value)
                {
                    this.urlPicture = value;
                    this.OnPropertyChanged(nameof(UrlPicture));
                }
            }
        }

        public Uri DisplayUrlThumbnail
        {
            get => displayUrlThumbnail;
            set
            {
                if (this.displayUrlThumbnail != value)
                {
                    this.displayUrlThumbnail = value;
                    this.OnPropertyChanged(nameof(DisplayUrlThumbnail));
                }
            }
        }

        public string CaptionPicture
        {
            get => captionPicture;
            set
            {
                if (this.captionPicture != value)
                {
                    this.captionPicture = value;
                    this.OnPropertyChanged(nameof(CaptionPicture));
                }
            }
        }

        public string Description
        {
            get => description;
            set
            {
                if (this.description != value)
                {
                    this.description = value;
                    this.OnPropertyChanged(nameof(Description));
                }
            }
        }

        /// <summary>
        /// Text fields start as empty strings so bindings show nothing instead of null. Uri fields
        /// start null. urlPicture and captionPicture are not assigned here, so they keep their
        /// default of null.
        /// </summary>
        public StockPhoto()
        {
            this.id = "";
            this.urlThumbnail = null;
            this.urlFull = null;
            this.author = "";
            this.urlAuthor = null;
            this.displayUrlThumbnail = null;
            this.description = "";
        }

        private void OnPropertyChanged(string property)
        {
            // Skips raising the event when nothing has subscribed.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>
    /// Base class for search providers. Subclasses supply the name, URL and logo and implement
    /// searching and downloading.
    /// </summary>
    public abstract class StockPhotoService
    {
        public abstract string Name {get;}
        public abstract Uri Url {get;}
        public abstract ImageSource Logo { get; }

        public enum PhotoOrientation
        {
            All,
            Landscape,
            Portrait
        }

        /// <summary>
        /// Returns the matches for a query, restricted by orientation, as an awaitable list.
        /// </summary>
        public abstract Task<List<StockPhoto>> SearchStockPhotos(string query, PhotoOrientation photoOrientation);
        /// <summary>
        /// Yields a string for the downloaded photo; its meaning is defined by each subclass.
        /// </summary>
        public abstract Task<string> DownloadStockPhoto(StockPhoto stockPhoto);

        /// <summary>
        /// RateLimit and RateLimitRemaining stay at -1, set by the constructor, until a subclass
        /// records real values, so -1 reads as "not known yet".
        /// </summary>
        public int RateLimit { get; protected set; }
        public int RateLimitRemaining { get; protected set; }

        /// <summary>
        /// Result lists keyed by a string, shared with subclasses through protected access.
        /// </summary>
        protected Dictionary<string, List<StockPhoto>> queryCache = new Dictionary<string, List<StockPhoto>>();

        public StockPhotoService()
        {
            this.RateLimit = -1;
            this.RateLimitRemaining = -1;
        }

        /// <summary>
        /// Maps the Content-Type header of the client's last response to a file extension. The
        /// match is exact, so "image/jpeg; charset=binary" or "Image/JPEG" gives "". Call it only
        /// after a request on that client has completed, so that ResponseHeaders holds the response
        /// being classified.
        /// </summary>
        public static string GetExtension(WebClient webClient)
        {
            string contentType = webClient.ResponseHeaders[HttpResponseHeader.ContentType];
            if (contentType == "image/jpeg") return ".jpg";
            else if (contentType == "image/png") return ".png";
            else if (contentType == "image/gif") return ".gif";
            else return "";
        }

        /// <summary>
        /// Filters a text field down to ASCII letters, digits and the listed punctuation and
        /// accented letters, dropping every other character. Null is returned unchanged. For
        /// example, "Café №5!" with maxlength 10 keeps C, a, f, é, the space and 5, giving "Café
        /// 5".
        /// </summary>
        public static string SanitizeField(string field, int maxlength)
        {
            if (field == null)
                return null;
            char[] specialChars = new char[] { '.', ' ', ',', '"', 'ä', 'Ä', 'ö', 'Ö', 'ü', 'Ü', 'ß', 'é', 'ê', 'è', 'á', 'â', 'à', 'ó', 'ò', 'ô', '\'', '&', '-', '+', ':', '/', '\\', '(', ')', '[', ']', '_', '{', '}' };
            StringBuilder sb = new StringBuilder();
            // The character classes tested below do not overlap, so each input character is
            // appended at most once even though the checks are separate ifs.
            foreach (char c in field)
            {
                if (c >= 'a' && c <= 'z')
                    sb.Append(c);
                if (c >= 'A' && c <= 'Z')
                    sb.Append(c);
                if (c >= '0' && c <= '9')
                    sb.Append(c);
                if (specialChars.Contains(c))
                    sb.Append(c);
            }
            // The limit applies to the filtered length, and an over-long result is replaced by ""
            // rather than cut short. With maxlength 4, "Café 5" (6 characters) becomes "".
            if(sb.Length > maxlength)
                return "";
            return sb.ToString();
        }
    }

    /// <summary>
    /// Wraps a single WebClient that every Get call reuses, so calls on one instance must not
    /// overlap. Fill Headers, Query and Url before each Get; their contents are copied into the
    /// client on every call.
    /// </summary>
    public class JSONWebClient<T>
    {
        private WebClient webClient;

        public Dictionary<string, string> Headers { get; private set; }
        public Dictionary<string, string> Query { get; private set; }
        public Uri Url { get; set; }

        public JSONWebClient()
        {
            this.Headers = new Dictionary<string, string>();
            this.Query = new Dictionary<string, string>();
            // UTF-8 decoding applies to every string this client downloads, whatever charset the
            // server reports.
            this.webClient = new WebClient()
            {
                Encoding = System.Text.Encoding.UTF8
            };
        }

        public async Task<T> Get()
        {
            // Clearing first stops headers and query values from an earlier call from carrying
            // over into this request.
            this.webClient.Headers.Clear();
            foreach (KeyValuePair<string, string> item in this.Headers)
                this.webClient.Headers.Add(item.Key, item.Value);
            // Added after the caller's headers, so every request asks for JSON.
            this.webClient.Headers.Add("Accept", "application/json");

            this.webClient.QueryString.Clear();
            foreach (KeyValuePair<string, string> item in this.Query)
                this.webClient.QueryString.Add(item.Key, item.Value);

            // The query values are appended to Url when the request is sent. A failed request
            // surfaces as an exception from the awaited download, before any parsing takes place.
            return JSONParser.FromJson<T>(await this.webClient.DownloadStringTaskAsync(this.Url));
        }

        /// <summary>
        /// Headers of the most recent response. WebClient leaves them null until a response has
        /// arrived.
        /// </summary>
        public WebHeaderCollection ResponseHeaders
        {
            get
            {
                return this.webClient.ResponseHeaders;
            }
        }
    }

    /// <summary>
    /// One-way converter for image bindings. A value that is not a Uri, or is null, yields
    /// UnsetValue, so the binding falls back to its fallback or default value instead of showing a
    /// broken image.
    /// </summary>
    [ValueConversion(typeof(Uri), typeof(ImageSource))]
    class UrlToImageSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Uri url = value as Uri;
            if (url == null)
                return DependencyProperty.UnsetValue;
            // The BeginInit/EndInit pair must wrap the property assignments, because a BitmapImage
            // accepts them only during initialization.
            BitmapImage bmi = new BitmapImage();
            bmi.BeginInit();
            bmi.CacheOption = BitmapCacheOption.None;
            bmi.UriSource = url;
            bmi.EndInit();
            return bmi;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Lookless control: its template supplies parts named PART_Button, PART_TextBox,
    /// PART_ComboBoxService and PART_ComboBoxPhotoOrientation. Any part may be missing, because
    /// every use checks for null.
    /// </summary>
    public class SearchBox : Control
    {
        static SearchBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SearchBox), new FrameworkPropertyMetadata(typeof(SearchBox)));
        }

        /// <summary>
        /// Bubbling event raised with the SearchBox as source, either when the template's button is
        /// clicked or when Return is pressed in the text box.
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(SearchBox));
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        public static readonly DependencyProperty ItemsSourceServiceProperty = DependencyProperty.Register("ItemsSourceService", typeof(System.Collections.IEnumerable), typeof(SearchBox));
        public System.Collections.IEnumerable ItemsSourceService
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourceServiceProperty); }
            set { SetValue(ItemsSourceServiceProperty, value); }
        }

        public static readonly DependencyProperty SelectedItemServiceProperty = DependencyProperty.Register("SelectedItemService", typeof(object), typeof(SearchBox));
        public object SelectedItemService
        {
            get { return GetValue(SelectedItemServiceProperty); }
            set { SetValue(SelectedItemServiceProperty, value); }
        }

        public class PhotoOrientationInfo
        {
            public StockPhotoService.PhotoOrientation PhotoOrientation { get; set; }
            public string Caption { get; set; }
            public System.Windows.Media.Brush Icon { get; set; }
        }

        public static readonly DependencyProperty ItemsSourcePhotoOrientationProperty = DependencyProperty.Register("ItemsSourcePhotoOrientation", typeof(System.Collections.IEnumerable), typeof(SearchBox));
        public System.Collections.IEnumerable ItemsSourcePhotoOrientation
        {
            get { return (System.Collections.IEnumerable)GetValue(ItemsSourcePhotoOrientationProperty); }
            set { SetValue(ItemsSourcePhotoOrientationProperty, value); }
        }

        /// <summary>
        /// Defaults to All, so a search runs unfiltered until the user picks an orientation.
        /// </summary>
        public static readonly DependencyProperty SelectedItemPhotoOrientationProperty = DependencyProperty.Register("SelectedItemPhotoOrientation", typeof(StockPhotoService.PhotoOrientation), typeof(SearchBox), new PropertyMetadata(StockPhotoService.PhotoOrientation.All));
        public StockPhotoService.PhotoOrientation SelectedItemPhotoOrientation
        {
            get { return (StockPhotoService.PhotoOrientation)GetValue(SelectedItemPhotoOrientationProperty); }
            set { SetValue(SelectedItemPhotoOrientationProperty, value); }
        }

        /// <summary>
        /// Each instance gets its own orientation list, with captions and icons looked up by key in
        /// CommonResources. The three entries follow the enum order All, Landscape, Portrait.
        /// </summary>
        public SearchBox()
        {
            this.ItemsSourcePhotoOrientation = new List<PhotoOrientationInfo>
            {
                new PhotoOrientationInfo() { PhotoOrientation = StockPhotoService.PhotoOrientation.All, Caption = (string)CommonResources.Instance["TextAll"], Icon = (System.Windows.Media.Brush)CommonResources.Instance["IconAll"] },
                new PhotoOrientationInfo() { PhotoOrientation = StockPhotoService.PhotoOrientation.Landscape, Caption = (string)CommonResources.Instance["TextLandscape"], Icon = (System.Windows.Media.Brush)CommonResources.Instance["IconLandscape"] },
                new PhotoOrientationInfo() { PhotoOrientation = StockPhotoService.PhotoOrientation.Portrait, Caption = (string)CommonResources.Instance["TextPortrait"], Icon = (System.Windows.Media.Brush)CommonResources.Instance["IconPortrait"] }
            };
        }

        public static readonly DependencyProperty QueryProperty = DependencyProperty.Register("Query", typeof(string), typeof(SearchBox), new PropertyMetadata(""));
        public string Query
        {
            get { return (string)GetValue(QueryProperty); }
            set { SetValue(QueryProperty, value); }
        }

        Button button;
        TextBox textBox;
        ComboBox comboBoxService;
        ComboBox comboBoxPhotoOrientation;
        /// <summary>
        /// Remembers a focus request made before the template supplied a text box. OnApplyTemplate
        /// honours it once the text box exists.
        /// </summary>
        bool setFocus;
        /// <summary>
        /// For each part, handlers are removed from the previous element before the new one is
        /// looked up. This order stops a re-applied template from leaving handlers on discarded
        /// elements or attaching them twice.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (this.button != null)
                this.button.Click -= Button_Click;
            this.button = this.GetTemplateChild("PART_Button") as Button;
            if (this.button != null)
                this.button.Click += Button_Click;

            if (this.comboBoxService != null)
                this.comboBoxService.SelectionChanged -= ComboBox_SelectionChanged;
            this.comboBoxService = this.GetTemplateChild("PART_ComboBoxService") as ComboBox;
            if (this.comboBoxService != null)
                this.comboBoxService.SelectionChanged += ComboBox_SelectionChanged;

            if (this.comboBoxPhotoOrientation != null)
                this.comboBoxPhotoOrientation.SelectionChanged -= ComboBox_SelectionChanged;
            this.comboBoxPhotoOrientation = this.GetTemplateChild("PART_ComboBoxPhotoOrientation") as ComboBox;
            if (this.comboBoxPhotoOrientation != null)
                this.comboBoxPhotoOrientation.SelectionChanged += ComboBox_SelectionChanged;

            if (this.textBox != null)
                this.textBox.PreviewKeyDown -= TextBox_KeyDown;
            if (this.textBox != null)
                this.textBox.TextChanged -= TextBox_TextChanged;
            this.textBox = this.GetTemplateChild("PART_TextBox") as TextBox;
            if (this.textBox != null)
            {
                this.textBox.PreviewKeyDown += TextBox_KeyDown;
                this.textBox.TextChanged += TextBox_TextChanged;
                if (this.setFocus)
                {
                    Keyboard.Focus(this.textBox);
                    this.setFocus = false;
                }
            }

            // Sets the button's starting state from the current text, since TextChanged will only
            // fire on later edits.
            if (this.textBox != null && this.button != null)
                this.button.IsEnabled = this.textBox.Text != "";
        }
        /// <summary>
        /// Keeps the button disabled while the text box is empty; any character, even a space,
        /// enables it.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.button != null)
                this.button.IsEnabled = this.textBox.Text != "";
        }

        /// <summary>
        /// Hooked to PreviewKeyDown so Return is caught before the TextBox processes it. Marking it
        /// handled stops the key from travelling further.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                e.Handled = true;
                this.RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            }
        }

        /// <summary>
        /// After the user picks a service or orientation, focus returns to the text box so typing
        /// can continue straight away.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.textBox != null)
                this.textBox.Focus();
        }

        /// <summary>
        /// Forwards focus to the inner text box. If the template has not been applied yet, it
        /// records the request for OnApplyTemplate instead.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            if (this.textBox == null)
            {
                this.setFocus = true;
                return;
            }
            Keyboard.Focus(this.textBox);
        }

        /// <summary>
        /// Re-raises the inner button's click as this control's own Click, so handlers never need
        /// to know about the template parts.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.RaiseEvent(new RoutedEventArgs(ClickEvent, this));
        }
    }
}
