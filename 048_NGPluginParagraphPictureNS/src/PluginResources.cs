using System;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;

namespace NGPluginParagraphPictureNS
{
    public class PluginResources : ResourceDictionary
    {
        private static PluginResources instance;
        private bool _contentLoaded;
        private PluginResources()
        {
            InitializeComponent();
        }
        public static PluginResources Instance
        {
            get
            {
                if (instance == null) instance = new PluginResources();
                return instance;
            }
        }
        [DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/NGPluginParagraphPicture;component/resourcedictionaries/pluginresources.xaml" +
                    "", System.UriKind.Relative);

            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}
