/*
 * The factory for the teaser paragraph plugin supplies its name, localized captions, image and
 * help paths, creates its editor, and judges whether a drag can become a teaser. ShowDragSource is
 * a public field that each editor this factory creates both reads and writes, so the setting is
 * shared across those editors.
 */
using System.Windows;
using System.IO;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphTeaserNS {
    public class NGPluginParagraphFactoryTeaser : ZalvaRo.NGPluginFactoryParagraph<
	NGPluginParagraphTeaserNS.NGPluginParagraphTeaser> {
	    private PluginResources pluginResources = new PluginResources();
	    public bool ShowDragSource = true;

	    public NGPluginParagraphFactoryTeaser()
		: base() {
	    }

    public override string Author { get { return @"Example Vendor"; } }

	/// <summary>
	/// Caption, Summary and CategoryCaption are looked up in pluginResources by key and cast to
	/// string.
	/// </summary>
	public override string Caption { get { return ((string)pluginResources[@"factoryCaption"]); } }

	public override string Summary { get { return ((string)pluginResources[@"factorySummary"]); } }

    public override string Name { get { return @"NGPluginParagraphTeaser"; } }

	public override string CategoryCaption { get { return ((string)pluginResources[@"factoryCategoryCaption"]); } }

	    protected override string ImageRessourceURL {
		get {
		    return "pack://application:,,,/NGPluginParagraphTeaser;component/Images/Preview/PluginPreview.png";
		}
	    }

		protected override string LanguageResourceDictionaryURL {
		    get {
			return "classes/plugins/ngpluginparagraph/ngpluginparagraphteaser/language/langteaser.xml";
		    }
		}
	    protected override string PreviewRessourceURL {
		get {
		    return "pack://application:,,,/NGPluginParagraphTeaser;component/Images/Preview/BigPreview.png";
		}
	    }

	    /// <summary>
	    /// The editor gets this factory so that it can read and write ShowDragSource.
	    /// </summary>
	    public override NGPluginParagraphEditorControl CreateEditorControl() {
		return new EditorControlDefault(this.Session, this);
	    }

    /// <summary>
    /// A dragged topic wrapped in DragDataMovable scores 100; anything else, including null data,
    /// gets -1. ApplyDraggedData on the paragraph handles the same case.
    /// </summary>
    public override int HandleDragOver(IDataObject draggedObject) {
	    if (draggedObject != null) {
		DragDataMovable dataMovable = draggedObject.GetData(typeof(DragDataMovable)) as DragDataMovable;
		if (dataMovable != null) {
		    if (dataMovable.MovedObject is ZalvaRo.NGTopic) {
			return 100;
		    }
		}
	    }
	    return -1;
    }

    /// <summary>
    /// The help file sits beside the executing assembly and is named after it; for example, an
    /// assembly Foo.dll in folder D gives D\Foo.chm.
    /// </summary>
    public override string HelpFile {get {
        string pluginPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        string pluginName= System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        return System.IO.Path.Combine(pluginPath, pluginName + ".chm");
    }}

	public override string InitialVersion {get{ return "1.0"; } }
    }
}
