/*
 * Defines the Reset and Refresh routed UI commands used by the counter control's command bindings.
 */
using System.Windows;
using ZalvaRo.UI;
using System.Windows.Input;

namespace NGPluginParagraphCounterNS
{
    public static class CounterCommands
    {
        public static readonly RoutedUICommand Reset = new RoutedUICommand("Reset", "Reset", typeof(CounterCommands));
        public static readonly RoutedUICommand Refresh = new RoutedUICommand("Refresh", "Refresh", typeof(CounterCommands));
    }
}
