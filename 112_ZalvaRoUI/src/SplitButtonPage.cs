using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Split button that shows the selected page and lists the pages of a folder in the drop down
    /// </summary>
    public class SplitButtonPage : SplitButton
    {
        /// <summary>
        /// Defines the <see cref="RoutedEvent"/> <see cref="PageClickedRoutedEvent"/>
        /// </summary>
        public static readonly RoutedEvent PageClickedRoutedEvent =
            EventManager.RegisterRoutedEvent("PageClicked", RoutingStrategy.Bubble, typeof(PageClickedRoutedEventHandler), typeof(SplitButtonPage));

        /// <summary>
        /// Provide CLR accessors for the event PageClicked 
        /// </summary>
        public event PageClickedRoutedEventHandler PageClicked
        {
            add { AddHandler(PageClickedRoutedEvent, value); }
            remove { RemoveHandler(PageClickedRoutedEvent, value); }
        }

        /// <summary>
        /// Defines the <see cref="RoutedEvent"/> <see cref="ProductPageCreatingEvent"/>
        /// </summary>
        public static readonly RoutedEvent ProductPageCreatingEvent =
            EventManager.RegisterRoutedEvent("ProductPageCreating", RoutingStrategy.Bubble, typeof(ProductPageCreatingEventHandler), typeof(SplitButtonPage));

        // Provide CLR accessors for the event ProductPageCreating
        public event ProductPageCreatingEventHandler ProductPageCreating
        {
            add { AddHandler(ProductPageCreatingEvent, value); }
            remove { RemoveHandler(ProductPageCreatingEvent, value); }
        }

        /// <summary>
        /// Gets or sets the session
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="Session"/>
        /// </summary>
        public static readonly DependencyProperty SessionProperty =
            DependencyProperty.Register("Session", typeof(NGSession), typeof(SplitButtonPage),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the parent folder
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string ParentUID
        {
            get { return (string)GetValue(ParentUIDProperty); }
            set { SetValue(ParentUIDProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="ParentUID"/>
        /// </summary>
        public static readonly DependencyProperty ParentUIDProperty =
            DependencyProperty.Register("ParentUID", typeof(string), typeof(SplitButtonPage),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the page UID
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string PageUID
        {
            get { return (string)GetValue(PageUIDProperty); }
            set { SetValue(PageUIDProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="PageUID"/>
        /// </summary>
        public static readonly DependencyProperty PageUIDProperty =
            DependencyProperty.Register("PageUID", typeof(string), typeof(SplitButtonPage),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Gets or sets the current selected page
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public NGPluginPage SelectedPage
        {
            get { return (NGPluginPage)GetValue(SelectedPageProperty); }
            set { SetValue(SelectedPageProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="SelectedPage"/>
        /// </summary>
        public static readonly DependencyProperty SelectedPageProperty =
            DependencyProperty.Register("SelectedPage", typeof(NGPluginPage), typeof(SplitButtonPage),
                new UIPropertyMetadata(null));

        // Reference to stack panel in drop down menu
        private StackPanel stackPanelPopup = null;

        // Reference to top stack panel
        private StackPanel stackPanelTop = null;

        // Reference to top TextBlock
        private TextBlock textBlockTop = null;

        // List of pages
        private NGItemList<NGPluginPage> pages = null;

        /// <summary>
        /// Delegate to use for Page Clicked routed events
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        public delegate void PageClickedRoutedEventHandler(object sender, NGUIDEventArgs e);

        /// <summary>
        /// Delegate to use for Product Page creating routed events
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Event</param>
        public delegate void ProductPageCreatingEventHandler(object sender, NGUIDEventArgs e);

        /// <summary>
        /// Default constructor
        /// </summary>
        public SplitButtonPage()
        {
            // Init stack panel popup
            stackPanelPopup = new StackPanel();
            stackPanelPopup.Margin = new Thickness(3);
            DropDownContent = stackPanelPopup;

            this.UseLayoutRounding = true;

            // Init top stack panel
            stackPanelTop = new StackPanel();
            stackPanelTop.Orientation = Orientation.Horizontal;
            Content = stackPanelTop;

            // Add image
            Image image = new System.Windows.Controls.Image();
            image.Source = NGUI.FindImageInRessources(@"/16x16/Page.png");
            image.Stretch = Stretch.None;
            image.Margin = new Thickness(6, 0, 0, 0);
            stackPanelTop.Children.Add(image);

            //Add textbox
            textBlockTop = new TextBlock();
            textBlockTop.Margin = new Thickness(6, 0, 6, 0);
            stackPanelTop.Children.Add(textBlockTop);

            // Set events
            this.Opened += new RoutedEventHandler(SplitButtonPage_Opened);
            this.Click += new RoutedEventHandler(SplitButtonPage_Click);
        }

        private void SplitButtonPage_Click(object sender, RoutedEventArgs e)
        {
            // A click on the main part also opens the drop-down, because this button has no direct
            // action of its own.
            this.IsOpen = true;
        }

        private void SplitButtonPage_Opened(object sender, RoutedEventArgs e)
        {
            // Each opening reloads the page list from the server using the current ParentUID and
            // PageUID.
            NavigateToPage();
        }

        private void addPageButton_Click(object sender, RoutedEventArgs e)
        {
            AddPage();
        }

        private void addProductPageButton_Click(object sender, RoutedEventArgs e)
        {
            AddProductPage();
        }

        /// <summary>
        /// Add new product page
        /// </summary>
        public void AddProductPage()
        {
            // The fixed UID is the default value. Handlers of ProductPageCreating may replace
            // ev.ObjectUID before it is read on the next line.
            NGUIDEventArgs ev = new NGUIDEventArgs(SplitButtonPage.ProductPageCreatingEvent, "w0000000000000000000000000000024");
            RaiseEvent(ev);

            // ev is read after RaiseEvent returns, so any change a handler makes to ObjectUID
            // during routing is used here. The pages list is whatever the last load stored, and it
            // is null if no load has finished yet.
            NGPluginPage productPage = WindowAddProductPage.AddPage(Session, pages, ev.ObjectUID, this);

            if (productPage != null)
            {
                RaiseEvent(new NGUIDEventArgs(PageClickedRoutedEvent, productPage.ObjectUID));
            }
        }

        // Page Image Button Clicked
        private void pageButton_Click(object sender, RoutedEventArgs e)
        {
            IsOpen = false;
            ImageButton button = sender as ImageButton;
            if (button != null)
            {
                // Page buttons store the page UID string in Tag, not the page object as the folder
                // buttons do.
                string uid = button.Tag as string;

                if (uid != null)
                {
                    RaiseEvent(new NGUIDEventArgs(PageClickedRoutedEvent, uid));
                }
            }
        }

        /// <summary>
        /// Initializes and populates the page list.
        /// </summary>
        private void NavigateToPage()
        {
            NavigateToPage(ParentUID, PageUID, null, null);
        }

        /// <summary>
        /// Initializes and populates the page list.
        /// </summary>
        public void NavigateToPage(string parentUID, string pageUID, Action success, NGQueuedTask.ErrorDelegate error)
        {
            // These are stored even when the load is skipped, so a later opening retries with the
            // same values.
            ParentUID = parentUID;
            PageUID = pageUID;

            // An empty PageUID passes this check and means "select the first listed page". A null
            // PageUID means no load happens at all.
            if (Session != null && ParentUID != null && PageUID != null)
            {
                Session.PageController.QueueLoadChildren(ParentUID, (NGItemList<NGPluginPage> pages) =>
                {
                    bool goodPageFound = false;
                    // The list is stored so that AddPage and AddProductPage can pass the current
                    // pages to their dialogs.
                    this.pages = pages;

                    // Clear list
                    stackPanelPopup.Children.Clear();
                    SelectedPage = null;

                    foreach (NGPluginPage item in pages.Items)
                    {
                        // Check if there is no changed revision
                        if (item.RevisionUID == string.Empty)
                        {
                            // Create new button
                            ImageButton button = new ImageButton();

                            // Bind label
                            Binding b = new Binding("DisplayName");
                            b.Source = item;
                            button.SetBinding(ImageButton.ContentProperty, b);

                            button.ButtonImage = NGUI.FindImageInRessources(@"/16x16/Page.png");
                            button.Tag = item.ObjectUID;
                            // Bind click event
                            button.Click += new RoutedEventHandler(pageButton_Click);

                            // Add to stack panel
                            stackPanelPopup.Children.Add(button);
                            // Only the first match sets SelectedPage. SelectedPage is cleared
                            // before the loop, so if nothing matches it stays null.
                            if (goodPageFound == false)
                            {
                                if (PageUID == "")
                                {
                                    SelectedPage = item;
                                    goodPageFound = true;
                                }
                                else
                                {
                                    if (PageUID == item.ObjectUID)
                                    {
                                        SelectedPage = item;
                                        goodPageFound = true;
                                    }
                                }
                            }
                        }
                    }

                    // Add new page button
                    ImageButton addPageButton = new ImageButton();

                    addPageButton.ButtonImage = NGUI.FindImageInRessources(@"/16x16/AddPage.png");
                    addPageButton.Content = this.FindResource("langNewPage");
                    addPageButton.Click += new RoutedEventHandler(addPageButton_Click);

                    // The spacing depends on the full item count, including hidden revision pages,
                    // so it can add a gap with no buttons above it.
                    if (pages.Items.Count > 0)
                    {
                        addPageButton.Margin = new Thickness(0, 12, 0, 0);
                    }

                    stackPanelPopup.Children.Add(addPageButton);

                    // The product page entry is offered only for shop sessions, and it always
                    // comes after the normal "new page" entry.
                    if (Session != null && Session.IsShop)
                    {
                        // Add new product page button
                        ImageButton addProductPageButton = new ImageButton();

                        addProductPageButton.ButtonImage = NGUI.FindImageInRessources(@"/16x16/AddProduct.png");
                        addProductPageButton.Content = this.FindResource("langNewProductPage");
                        addProductPageButton.Click += new RoutedEventHandler(addProductPageButton_Click);

                        stackPanelPopup.Children.Add(addProductPageButton);
                    }

                    // If no page was ever selected, the caption shows the localised "no pages"
                    // text in italics. SetPageCaption restores the normal style.
                    if (SelectedPage == null)
                    {
                        textBlockTop.Text = (string)this.FindResource("langNoPages");
                        textBlockTop.FontStyle = FontStyles.Italic;
                    }
                    else
                    {
                        SetPageCaption();
                    }

                    // The callback runs only after a successful load. Errors go to HandleError,
                    // which does nothing, and the error argument of this method is never used.
                    if (success != null)
                    {
                        success.Invoke();
                    }
                },
                HandleError, false, true);
            }
        }

        /// <summary>
        /// Set Page caption according to the <see cref="SelectedPage"/>
        /// </summary>
        private void SetPageCaption()
        {
            Binding b = new Binding("DisplayName");
            b.Source = SelectedPage;

            // Binding to the page's DisplayName keeps the caption in step with a later rename of
            // the selected page.
            textBlockTop.SetBinding(TextBlock.TextProperty, b);
            textBlockTop.FontStyle = FontStyles.Normal;
        }

        /// <summary>
        /// Add new page
        /// </summary>
        public void AddPage()
        {
            // A null result means the dialog created nothing, so no navigation event is raised.
            NGPluginPage newPage = WindowAddPage.AddPage(Session, pages, this);

            if (newPage != null)
            {
                RaiseEvent(new NGUIDEventArgs(PageClickedRoutedEvent, newPage.ObjectUID));
            }
        }

        // Error handling
        private void HandleError(Exception error)
        {
        }
    }
}
