/*
 * Loads the plugin's XAML resource dictionary, which the factory reads for its localized captions.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ZalvaRo;

namespace NGPluginParagraphXmasCalendarNS
{
 /// <summary>
 /// Interaction logic for PluginResources.xaml
 /// </summary>
 public partial class PluginResources : ResourceDictionary
 {
  public PluginResources()
  {
   this.InitializeComponent();
  }
 }
}
