using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphColorHeadlineNS
{
    /// <summary>
    /// Factory that registers the colour headline paragraph type with the designer and supplies its
    /// editor, preview images, help file and captions.
    /// </summary>
    public class NGPluginParagraphFactoryColorHeadline : NGPluginFactoryParagraph<NGPluginParagraphColorHeadline>
    {
        /// <summary>
        /// Interne Klasse zur Auslieferung von Ressourcen wie Icon, Bezeichnung etc.
        /// Diese entsprechen immer den in der Datei plugin.properties im Verzeichnis
        /// \Plugins\[PluginName]\Resources befindlichen Einstellungen.
        /// Falls diese Datei nicht existiert, können die Ressourcen auch direkt
        /// in dieser Klasse als Strings definiert werden.
        /// </summary>
        private PluginResources pluginResources = new PluginResources();

        /// <summary>
        /// der Standard-Konstruktor (der einfachheit halber wegen
        /// Debugging vorhanden!)
        /// </summary>
        public NGPluginParagraphFactoryColorHeadline() : base() { }

        /// <summary>
        /// diese Methode legt fest, welches EditorControl für diese Klasse
        /// verwendet werden soll.
        /// </summary>
        /// <returns></returns>
        public override NGPluginParagraphEditorControl CreateEditorControl()
        {
            // The editor receives the factory's session so it can hand it to its base class before
            // any Read or Write call.
            return new EditorControlDefault(Session);
        }

        /// <summary>
        /// gibt den Pfad der mitzuliefernden Vorschaugrafik des
        /// Plugins an
        /// </summary>
        protected override string ImageRessourceURL
        {
            get
            {
                // Pack URI into this assembly's own resources; the assembly name in it must match
                // the built assembly or the image fails to load.
                return "pack://application:,,,/NGPluginParagraphColorHeadline;component/Images/PluginPreview/PluginPreview.png";
            }
        }

        /// <summary>
        /// gibt den Pfad eines größeren Vorschaubilds des Plugins an.
        /// </summary>
        protected override string PreviewRessourceURL
        {
            get
            {
                return "pack://application:,,,/NGPluginParagraphColorHeadline;component/Images/PluginPreview/BigPreview.png";
            }
        }

        /// <summary>
        /// optionale Angabe der Dokumentation nach Maßgabe der Plugin-
        /// Entwicklungsrichtlinie (Stand 03.08.2017)
        /// </summary>
        public override string HelpFile
        {
            get
            {
                // The help file is expected next to the plugin assembly and named after it, e.g. a
                // folder holding NGPluginParagraphColorHeadline.dll gives
                // NGPluginParagraphColorHeadline.chm there.
                string path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                string file = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                return System.IO.Path.Combine(path, file + ".chm");
            }
        }

        /// <summary>
        /// optionale Angabe der Siquando Version, in der das Plugin zum ersten Mal ausgeliefert wurde
        /// </summary>
        public override string InitialVersion
        {
            get { return "6.0"; }
        }

        /// <summary>
        /// gibt den Kategorienamen, der in NewsroomGold angezeigt wird,
        /// zurück.
        /// </summary>
        public override string CategoryCaption
        {
            // Caption texts come from the plugin resources by key; a missing key gives whatever
            // the resource lookup returns for it, cast to string.
            get { return (string)pluginResources["factoryCategoryCaption"]; }
        }

        /// <summary>
        /// gibt die Bezeichnung des Factory-Plugins (etwa Absatztyp,
        /// Output-Typ) zurück.
        /// </summary>
        public override string Caption
        {
            get { return (string)pluginResources["factoryCaption"]; }
        }

        /// <summary>
        /// gibt eine Kurzbeschreibung des Factory-Plugins zurück
        /// </summary>
        public override string Summary
        {
            get { return (string)pluginResources["factorySummary"]; }
        }

        /// <summary>
        /// gibt den Namen der Factory zurück, der zugleich der
        /// Dateiname der Factory (ohne Dateiendung!) ohne Pfad sein
        /// muss
        /// </summary>
        public override string Name
        {
            // Must equal the factory's file name without extension and path, and matches the
            // PluginName set in the paragraph constructor.
            get { return "NGPluginParagraphColorHeadline"; }
        }

        /// <summary>
        /// gibt den Verfasser der Factory zurück
        /// </summary>
        public override string Author
        {
            get { return "Example Software GmbH"; }
        }
    }
}
