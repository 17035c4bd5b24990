using ZalvaRo.UI;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;

namespace ZalvaRo.UI
{
}
