/*
 * Displays a URL through a templated hyperlink and opens it when clicked. OnApplyTemplate finds
 * the element named hyperlinkUrl in the control template and attaches the click handler, so the
 * template has to provide a Hyperlink with that name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ProjectCentralNS
{
    /// <summary>
    /// URL display.
    /// </summary>
    public class UrlLabel : Control
    {
        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        static UrlLabel()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(UrlLabel), new FrameworkPropertyMetadata(typeof(UrlLabel)));
        }

        #endregion // Constructors

        /// <summary>
        /// URL
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public string Url
        {
            get { return (string)GetValue(UrlProperty); }
            set { SetValue(UrlProperty, value); }
        }
        /// <summary>
        /// Defaults to an empty string, which the click handler treats as nothing to open.
        /// </summary>
        public static readonly DependencyProperty UrlProperty = DependencyProperty.Register("Url", typeof(string), typeof(UrlLabel), new UIPropertyMetadata(""));


        #region Base class overrides

        /// <inheritdoc />
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            hyperlinkUrl = GetTemplateChild("hyperlinkUrl") as Hyperlink;
            hyperlinkUrl.Click += hyperlinkUrl_Click;
        }

        private void hyperlinkUrl_Click(object sender, RoutedEventArgs e)
        {
            try {

                // Null or empty URLs are ignored, and any exception from opening is swallowed, so
                // a failed open gives the user no feedback.
                if (!string.IsNullOrEmpty(Url))
                {
                    ZalvaRo.UI.NGUI.OpenUrl(Url);
                }
            }
            catch (Exception)
            {
            }
        }

        private Hyperlink hyperlinkUrl;
        #endregion // Base class overrides
    }
}
