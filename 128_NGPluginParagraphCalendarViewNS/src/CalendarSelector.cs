using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Globalization;
using System.Media;
using ZalvaRo;
using System.Collections.Generic;
using System.Collections;

namespace NGPluginParagraphCalendarViewNS
{
    /// <summary>
    /// Control that holds the link to a calendar paragraph.
    /// </summary>
    public class CalendarSelector : Control
    {
        // internal format used for paste and copy of ZalvaRo Paragraphs
        private const string FormatParagraphCalendarLink = "NGParagraphCalendarLink";

        public static readonly DependencyProperty SessionProperty;
        public static readonly DependencyProperty CalendarUIDProperty;
        public static readonly DependencyProperty ResultProperty;

        // Static constructor - register property dependencies.
        static CalendarSelector()
        {
            // Define a dependency property for the Session
            SessionProperty = DependencyProperty.Register(
                "Session",
                typeof(NGSession),
                typeof(CalendarSelector),
                new UIPropertyMetadata(null, delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { (s as CalendarSelector).UpdateDisplay(); })
            );

            // Define a dependency property for the CalendarUID
            CalendarUIDProperty = DependencyProperty.Register(
                "CalendarUID",
                typeof(string),
                typeof(CalendarSelector),
                new UIPropertyMetadata("", delegate(DependencyObject s, DependencyPropertyChangedEventArgs e) { (s as CalendarSelector).UpdateDisplay(); })
            );

            // Define a dependency property for Result
            ResultProperty = DependencyProperty.Register(
                "Result",
                typeof(NGSession.QueueLoadParagraphAndAncestorsResult),
                typeof(CalendarSelector),
                new UIPropertyMetadata(null)
            );

            // Customize the default dependency properties for Control
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(CalendarSelector), new FrameworkPropertyMetadata(typeof(CalendarSelector)));
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CalendarSelector() : base()
        {
            // Reset shares the copy check, so it is only enabled while a calendar is linked.
            CommandBindings.Add(new CommandBinding(CalendarSelectorCommands.PasteLink, CommandBindingPasteLink_Executed, CommandBindingPasteLink_CanExecute));
            CommandBindings.Add(new CommandBinding(CalendarSelectorCommands.CopyLink, CommandBindingCopyLink_Executed, CommandBindingCopyLink_CanExecute));
            CommandBindings.Add(new CommandBinding(CalendarSelectorCommands.Reset, CommandBindingReset_Executed, CommandBindingCopyLink_CanExecute));
        }

        /// <summary>
        /// Get or show the Session for database access.
        /// </summary>
        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }
        /// <summary>
        /// Get or show the loading result for the Calendar.
        /// </summary>
        public NGSession.QueueLoadParagraphAndAncestorsResult Result
        {
            get { return (NGSession.QueueLoadParagraphAndAncestorsResult)GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        /// <summary>
        /// Get or set the UID of the linked calendar.
        /// </summary>
        public string CalendarUID
        {
            get { return (string)GetValue(CalendarUIDProperty); }
            set { SetValue(CalendarUIDProperty, value); }
        }

        /// <summary>
        /// Execute the PasteLink command.
        /// </summary>
        private void CommandBindingPasteLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            PasteLink();
        }

        /// <summary>
        /// Determine if PasteLink may be executed.
        /// </summary>
        private void CommandBindingPasteLink_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // CanExecute is left false unless the clipboard holds data in the calendar link
            // format.
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null &&
                dataObject.GetDataPresent(FormatParagraphCalendarLink))
            {
                e.CanExecute = true;
            }
        }

        /// <summary>
        /// Execute the CopyLink command.
        /// </summary>
        private void CommandBindingCopyLink_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            CopyLink();
        }

        /// <summary>
        /// Execute the Reset command.
        /// </summary>
        private void CommandBindingReset_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            Reset();
        }

        /// <summary>
        /// Set the CalendarUID to empty.
        /// </summary>
        private void Reset()
        {
            // Changing the UID runs UpdateDisplay, which clears Result for an empty UID.
            CalendarUID = "";
        }

        /// <summary>
        /// Store the CalendarUID in the clipboard.
        /// </summary>
        private void CopyLink()
        {
            // With no linked calendar the clipboard is left unchanged.
            if (CalendarUID != "")
            {
                DataObject dataObject = new DataObject(FormatParagraphCalendarLink, CalendarUID);
                Clipboard.SetDataObject(dataObject);
            }
        }

        /// <summary>
        /// Decide if the CopyLink command may be executed.
        /// </summary>
        private void CommandBindingCopyLink_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = (CalendarUID != "");
        }

        /// <summary>
        /// Store the contents of the clipboard in the CalendarUID.
        /// </summary>
        public void PasteLink()
        {
            DataObject dataObject = Clipboard.GetDataObject() as DataObject;
            if (dataObject != null &&
                dataObject.GetDataPresent(FormatParagraphCalendarLink))
            {
                // A pasted value that is not a string becomes null here.
                CalendarUID = dataObject.GetData(FormatParagraphCalendarLink) as String;
            }
            else
            {
                // A beep tells the user that the clipboard holds no calendar link.
                SystemSounds.Hand.Play();
            }
        }
        
        /// <summary>
        /// Queue loading of the linked calendar paragraph, or clear the result.
        /// </summary>
        private void UpdateDisplay()
        {
            // Runs whenever Session or CalendarUID changes, so a load starts only once both are
            // set and the UID is not empty.
            if (Session != null && CalendarUID != "")
            {
                // Loading is queued; Result is filled in later by one of the two callbacks.
                Session.QueueLoadParagraphAndAncestors(CalendarUID, CalendarLoadSuccess, CalendarLoadError);
            }
            else
            {
                Result = null;
            }
        }

        private void CalendarLoadSuccess(NGSession.QueueLoadParagraphAndAncestorsResult result)
        {
            Result = result;
        }

        private void CalendarLoadError(Exception ex)
        {
            // A failed load leaves the control showing no calendar and the exception is dropped.
            Result = null;
        }
    }
}
