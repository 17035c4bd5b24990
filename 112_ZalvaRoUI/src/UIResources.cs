using System.Windows;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Shared styles the settings window binds to (Source={x:Static UIResources.Instance}): the
    /// medium-sized look of the style list boxes.
    /// </summary>
    public class UIResources
    {
        private static UIResources instance;

        public static UIResources Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UIResources();
                }
                return instance;
            }
        }

        /// <summary>
        /// Medium list of bullet styles.
        /// </summary>
        public Style listboxStyleMedium { get; private set; }

        /// <summary>
        /// Medium list of common ("more") styles.
        /// </summary>
        public Style commonStyleMedium { get; private set; }

        private UIResources()
        {
            listboxStyleMedium = CreateMediumStyle();
            commonStyleMedium = CreateMediumStyle();
        }

        private static Style CreateMediumStyle()
        {
            Style style = new Style(typeof(FrameworkElement));
            style.Setters.Add(new Setter(FrameworkElement.HeightProperty, 160.0));
            style.Setters.Add(new Setter(FrameworkElement.MarginProperty, new Thickness(0, 0, 0, 4)));
            style.Seal();
            return style;
        }
    }
}
