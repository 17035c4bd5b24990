/*
 * Declares three kinds of calendar event: single, multiple and repeat.
 */
using System;
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphCalendarNS
{
    //--------------------------------------------------
    public enum CalendarEventTypes
    {
        Single,
        Multiple,
        Repeat,
    }
}
