/*
 * Rich text box with a bindable Html dependency property. Each change rebuilds the document
 * through TokenTextBox.HtmlToFlowDocument.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public class TokenTextViewer : RichTextBox
    {
        static TokenTextViewer()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TokenTextViewer), new FrameworkPropertyMetadata(typeof(TokenTextViewer)));
        }


        public string Html 
        {
            get { return (string)GetValue(HtmlProperty); } 
            set { SetValue(HtmlProperty, value); }
        }
        

        /// <summary>
        /// The callback runs only when the value changes, so the default empty string never touches
        /// the initial document.
        /// </summary>
        public static readonly DependencyProperty HtmlProperty = DependencyProperty.Register("Html", typeof(string), typeof(TokenTextViewer), new UIPropertyMetadata("",    
            new PropertyChangedCallback((s,e) =>
                {
                    TokenTextBox.HtmlToFlowDocument(((TokenTextViewer)s).Document, (string)e.NewValue);
                })));
    }
}
