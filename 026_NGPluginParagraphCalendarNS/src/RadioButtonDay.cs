/*
 * A radio button for one day cell that carries the day number, whether that day has an event, and
 * a ColorCodes value, the type that ColorCodeToBrushConverter turns into a brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace NGPluginParagraphCalendarNS
{
    public class RadioButtonDay : RadioButton
    {
        #region Dependency properties

        /// <summary>
        /// These are plain values with no change callbacks, so setting them only updates whatever
        /// binds to them. The defaults are day 1, no event and Neutral.
        /// </summary>
        public static readonly DependencyProperty DayProperty = DependencyProperty.Register("Day", typeof(int), typeof(RadioButtonDay), new UIPropertyMetadata(1));
        [Category("Common Properties")]
        public int Day
        {
            get { return (int)GetValue(DayProperty); }
            set { SetValue(DayProperty, value); }
        }

        public static readonly DependencyProperty HasEventProperty = DependencyProperty.Register("HasEvent", typeof(bool), typeof(RadioButtonDay), new UIPropertyMetadata(false));
        [Category("Common Properties")]
        public bool HasEvent
        {
            get { return (bool)GetValue(HasEventProperty); }
            set { SetValue(HasEventProperty, value); }
        }

        public static readonly DependencyProperty ColorCodeProperty = DependencyProperty.Register("ColorCode", typeof(ColorCodes), typeof(RadioButtonDay), new UIPropertyMetadata(ColorCodes.Neutral));
        [Category("Common Properties")]
        public ColorCodes ColorCode
        {
            get { return (ColorCodes)GetValue(ColorCodeProperty); }
            set { SetValue(ColorCodeProperty, value); }
        }
        #endregion


        static RadioButtonDay()
        {
            // Points the default style key at this type, so a theme style for RadioButtonDay
            // replaces the plain RadioButton look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RadioButtonDay), new FrameworkPropertyMetadata(typeof(RadioButtonDay)));
        }
        public RadioButtonDay() { }
    }
}
