/*
 * Gives four color codes the fixed values 1 to 4, leaving zero unassigned.
 */
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphCalendarNS
{
    //--------------------------------------------------
    public enum ColorCodes
    {
        Green = 1,
        Orange = 2,
        Red = 3,
        Neutral = 4
    }
}
