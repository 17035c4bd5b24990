/*
 * Hosts the XAML preview element that the paragraph returns from CreatePreview.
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
 /// Interaction logic for Preview.xaml
 /// </summary>
 public partial class Preview : UserControl
 {
  public Preview()
  {
   InitializeComponent();
  }
 }
}
