using ZalvaRo;

namespace NGPluginParagraphPictureCopyrightsNS
{
  public class NGPluginParagraphFactoryPictureCopyrights : NGPluginFactoryParagraph<NGPluginParagraphPictureCopyrights>
  {
    /// <summary>
    /// Shared by the three localized text properties, and each lookup result is cast to string.
    /// </summary>
    PluginResources pluginResources = new PluginResources();

    public NGPluginParagraphFactoryPictureCopyrights() : base()
    {
    }

    public override NGPluginParagraphEditorControl CreateEditorControl()
    {
      // A new editor is created on each call, all using this factory's Session.
      return new EditorControlDefault(this.Session);
    }

    public override string Caption
    {
      get
      {
        return (string)pluginResources["factoryCaption"];
      }
    }

    public override string Summary
    {
      get
      {
        return (string)pluginResources["factorySummary"];
      }
    }

    public override string Name
    {
      get
      {
        // Same string as the PluginName that the paragraph sets in its constructor.
        return "NGPluginParagraphPictureCopyrights";
      }
    }

    public override string CategoryCaption
    {
      get
      {
        return (string)pluginResources["factoryCategoryCaption"];
      }
    }

    protected override string ImageRessourceURL
    {
      get
      {
        return "pack://application:,,,/NGPluginParagraphPictureCopyrights;component/Images/PluginPreview/PluginPreview.png";
      }
    }

    protected override string PreviewRessourceURL
    {
      get
      {
        return "pack://application:,,,/NGPluginParagraphPictureCopyrights;component/Images/PluginPreview/BigPreview.png";
      }
    }

    public override string Author
    {
      get
      {
        return "Contoso Web Tools";
      }
    }

    public override string HelpFile
    {
      get
      {
        // Built from the executing assembly's folder and name, so a plugin loaded as
        // Plugins\Foo.dll gives Plugins\Foo.chm.
        string dllLocation = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        string dllName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        return System.IO.Path.Combine(dllLocation, dllName + ".chm");
      }
    }

    public override string InitialVersion
    {
      get
      {
        return "8.0";
      }
    }
  }
}
