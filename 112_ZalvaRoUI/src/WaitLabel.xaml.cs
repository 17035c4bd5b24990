/*
 * A wait indicator control whose code only loads its layout and declares a Fader flag.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZalvaRo.UI
{
    public partial class WaitLabel : UserControl
    {
        #region Fader
        /// <summary>Fader</summary>
        public bool Fader
        {
            get { return (bool)GetValue(FaderProperty); }
            set { SetValue(FaderProperty, value); }
        }
        /// <summary>
        /// Fader defaults to false, and nothing in this class reads it, so any effect comes from
        /// whatever binds to it.
        /// </summary>
        public static readonly DependencyProperty FaderProperty = DependencyProperty.Register(
            "Fader",
            typeof(bool),
            typeof(WaitLabel),
            new UIPropertyMetadata(false)
            );
        #endregion

        public WaitLabel()
        {
            InitializeComponent();
        }

    }
}
