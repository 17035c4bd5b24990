/*
 * Static wrappers over the Windows HTML Help API (HtmlHelpW in hhctrl.ocx) that show a topic, show
 * the table of contents, or close all help windows. Each call passes 0 as the caller window handle
 * and returns the API's result unchanged.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace ZalvaRo.UI
{
    public class HTMLHelp
    {
        protected const int HH_DISPLAY_TOPIC = 0;
        protected const int HH_CLOSE_ALL = 18;
        protected const int HH_DISPLAY_TOC = 1;

        /// <summary>
        /// Both overloads bind to the same entry point and differ only in the last argument: a
        /// string for a topic, or a number, passed as 0 here, for commands that take no data.
        /// </summary>
        [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpW", CharSet = CharSet.Unicode)]
        protected static extern int HtmlHelp(int caller, string file, uint command, string str);

        [DllImport("hhctrl.ocx", EntryPoint = "HtmlHelpW", CharSet = CharSet.Unicode)]
        protected static extern int HtmlHelp(int caller, string file, uint command, uint data);

        public static int DisplayTopic(string filename, string topic)
        {
            return HTMLHelp.HtmlHelp(0, filename, HTMLHelp.HH_DISPLAY_TOPIC, topic);
        }

        public static int CloseAll()
        {
            return HTMLHelp.HtmlHelp(0, null, HTMLHelp.HH_CLOSE_ALL, 0);
        }

        public static int DisplayTOC(string file)
        {
            return HTMLHelp.HtmlHelp(0, file, HTMLHelp.HH_DISPLAY_TOC, 0);
        }
    }
}
