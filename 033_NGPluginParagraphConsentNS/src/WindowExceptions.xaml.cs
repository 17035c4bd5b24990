/*
 * A modal dialog that lets the user tick which cookies are listed as exceptions in the site
 * settings. When the window loads, it builds one checkbox per distinct cookie key found across the
 * loaded paragraph plugins, plus a fixed Google Analytics entry, and sorts them by caption. It
 * then queues a settings load and ticks each box whose key appears in the comma-separated
 * exception string. On OK, the ticked keys are joined back into that string and a save is queued.
 * The dialog closes with true only from the save success callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using ZalvaRo.UI;

namespace NGPluginParagraphConsentNS
{
    public partial class WindowExceptions : Window
    {
        /// <summary>
        /// Backs Session with a dependency property (default null), so the XAML can bind to the
        /// session.
        /// </summary>
        public static readonly DependencyProperty SessionProperty = DependencyProperty.Register("Session", typeof(ZalvaRo.NGSession), typeof(WindowExceptions), new UIPropertyMetadata(null));

        [Category("Common Properties")]
        public ZalvaRo.NGSession Session
        {
            get => (ZalvaRo.NGSession)GetValue(SessionProperty);
            set => SetValue(SessionProperty, value);
        }

        public WindowExceptions(ZalvaRo.NGSession session)
        {
            // Set before InitializeComponent, so bindings created during initialization already
            // see the session.
            Session = session;

            InitializeComponent();
        }

        /// <summary>
        /// ShowDialog returns a nullable bool, so a window closed with null or false both map to
        /// false here.
        /// </summary>
        public static bool Show(ZalvaRo.NGSession session)
        {
            return new WindowExceptions(session) { WindowStartupLocation = WindowStartupLocation.CenterScreen }.ShowDialog() == true;
        }

        public static bool Show(ZalvaRo.NGSession session, Window owner)
        {
            return new WindowExceptions(session) { Owner = owner, WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog() == true;
        }

        /// <summary>
        /// Finds the window that contains the control and centres the dialog on it.
        /// </summary>
        public static bool Show(ZalvaRo.NGSession session, Control owner)
        {
            return Show(session, NGUI.GetParentWindow(owner));
        }

        void Accept()
        {
            if (Validate())
            {
                // Write the results back to the settings document

                ReadFromControls();

                // Save the document back
    
                Session.SettingsSiteController.QueueSave((s) =>
                {
                    DialogResult = true;
                },
                (ex) =>
                {
                    NGUI.HandleException(ex);
                });
            }
        }

        void WriteToControls()
        {
            // Build a list of valid cookies

            List<KeyValuePair<string, string>> allCookies = new List<KeyValuePair<string, string>>();

            // Keys are deduplicated across plugins, and the first plugin that declares a key
            // supplies its caption. For example, if two plugins both declare "x", only the first
            // one's caption is shown.
            foreach (var plugin in Session.ParagraphController.LoadedPlugins.Values)
            {
                if (plugin.Cookies != null)
                {
                    foreach (var cookie in plugin.Cookies)
                    {
                        if (allCookies.Count(i => i.Key == cookie.Key) == 0)
                        {
                            allCookies.Add(new KeyValuePair<string, string>(cookie.Key, cookie.Value.Caption));
                        }
                    }
                }
            }

            // The caption comes from the window's resource dictionary entry "googleanalytics".
            allCookies.Add(new KeyValuePair<string, string>("googleanalytics", (string)Resources["googleanalytics"]));

            // Order and display

            allCookies.Sort((a, b) => { return a.Value.CompareTo(b.Value); });

            // Content shows the caption and Tag holds the key that is written to and matched
            // against the settings.
            foreach (var cookie in allCookies)
            {
                stackPanelCookies.Children.Add(new CheckBox { Content = cookie.Value, Tag = cookie.Key, Margin = new Thickness(24, 6, 6, 6) });
            }

            // Finally, take in the settings

            Session.SettingsSiteController.QueueLoad(
                (s) =>
            {
                // The setting is split on commas with no trimming, so "a,b" yields "a" and "b",
                // but "a, b" yields " b", which matches no Tag.
                var exceptions = Session.SettingsSiteController.Settings.CookieExcpection.Split(',');

                foreach (var child in stackPanelCookies.Children)
                {
                    // The casts rely on every child of the panel being a CheckBox with a string
                    // Tag, as the loop above creates them.
                    if (exceptions.Contains((string)((CheckBox)child).Tag))
                        ((CheckBox)child).IsChecked = true;
                }

            }, (x) =>
            {
                NGUI.HandleException(x);
                // A failed load reports the error and closes the dialog with false.
                DialogResult = false;
            });
        }

        void ReadFromControls()
        {
            List<string> exceptions = new List<string>();

            foreach (var child in stackPanelCookies.Children)
            {
                // The boxes are created two-state, so IsChecked is always true or false here.
                if (((CheckBox)child).IsChecked.Value)
                    exceptions.Add((string)((CheckBox)child).Tag);
            }

            // Ticked keys a and c become "a,c", and no ticked keys become an empty string,
            // matching the split format used when loading.
            Session.SettingsSiteController.Settings.CookieExcpection = string.Join(",", exceptions);
        }

        bool Validate()
        {
            return true;
        }

        void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
        }

        void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            Accept();
        }

        /// <summary>
        /// Controls are filled on Loaded, so the panel's children exist before the checkboxes are
        /// added.
        /// </summary>
        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteToControls();
        }
    }
}
