using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ZalvaRo.UI
{
    /// <summary>
    /// Button that shows its Content as face and opens a popup with DropDownContent below it.
    /// Derived controls (SplitButton) hand an action button to <see cref="Button"/>; its clicks
    /// raise <see cref="Click"/> and execute <see cref="Command"/>.
    /// </summary>
    public class DropDownButton : ContentControl, ICommandSource
    {
        static DropDownButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownButton),
                new FrameworkPropertyMetadata(typeof(DropDownButton)));
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="DropDownContent"/>
        /// </summary>
        public static readonly DependencyProperty DropDownContentProperty =
            DependencyProperty.Register("DropDownContent", typeof(object), typeof(DropDownButton),
                new UIPropertyMetadata(null, (s, e) => ((DropDownButton)s).OnDropDownContentChanged(e.OldValue, e.NewValue)));

        /// <summary>
        /// Content shown in the popup
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="IsOpen"/>
        /// </summary>
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(DropDownButton),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    (s, e) => ((DropDownButton)s).OnIsOpenChanged((bool)e.NewValue)));

        /// <summary>
        /// Gets or sets whether the popup is open
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="PopupMaxWidth"/>
        /// </summary>
        public static readonly DependencyProperty PopupMaxWidthProperty =
            DependencyProperty.Register("PopupMaxWidth", typeof(double), typeof(DropDownButton),
                new UIPropertyMetadata(double.PositiveInfinity));

        /// <summary>
        /// Maximum width of the popup
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public double PopupMaxWidth
        {
            get { return (double)GetValue(PopupMaxWidthProperty); }
            set { SetValue(PopupMaxWidthProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="RoutedEvent"/> <see cref="Opened"/>
        /// </summary>
        public static readonly RoutedEvent OpenedEvent =
            EventManager.RegisterRoutedEvent("Opened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DropDownButton));

        /// <summary>
        /// Raised when the popup opens
        /// </summary>
        public event RoutedEventHandler Opened
        {
            add { AddHandler(OpenedEvent, value); }
            remove { RemoveHandler(OpenedEvent, value); }
        }

        /// <summary>
        /// Defines the <see cref="RoutedEvent"/> <see cref="Click"/>
        /// </summary>
        public static readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DropDownButton));

        /// <summary>
        /// Raised when the action button is clicked
        /// </summary>
        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="Command"/>
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(DropDownButton), new UIPropertyMetadata(null));

        /// <summary>
        /// Command executed when the action button is clicked
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="CommandParameter"/>
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(DropDownButton), new UIPropertyMetadata(null));

        /// <summary>
        /// Parameter passed to <see cref="Command"/>
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Defines the <see cref="DependencyProperty"/> <see cref="CommandTarget"/>
        /// </summary>
        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(DropDownButton), new UIPropertyMetadata(null));

        /// <summary>
        /// Target of <see cref="Command"/>
        /// </summary>
        public IInputElement CommandTarget
        {
            get { return (IInputElement)GetValue(CommandTargetProperty); }
            set { SetValue(CommandTargetProperty, value); }
        }

        private Button button;

        /// <summary>
        /// Action button of the template, set by derived controls
        /// </summary>
        protected Button Button
        {
            get { return button; }
            set
            {
                if (button != null)
                    button.Click -= button_Click;
                button = value;
                if (button != null)
                    button.Click += button_Click;
            }
        }

        /// <summary>
        /// The popup content is a logical child, so it finds resources and names of the page
        /// </summary>
        protected override IEnumerator LogicalChildren
        {
            get
            {
                List<object> children = new List<object>();
                IEnumerator baseChildren = base.LogicalChildren;
                if (baseChildren != null)
                    while (baseChildren.MoveNext())
                        children.Add(baseChildren.Current);
                if (DropDownContent != null)
                    children.Add(DropDownContent);
                return children.GetEnumerator();
            }
        }

        private void OnDropDownContentChanged(object oldContent, object newContent)
        {
            RemoveLogicalChild(oldContent);
            AddLogicalChild(newContent);
        }

        private void OnIsOpenChanged(bool isOpen)
        {
            if (isOpen)
                RaiseEvent(new RoutedEventArgs(OpenedEvent, this));
        }

        private void button_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            RaiseEvent(new RoutedEventArgs(ClickEvent, this));
            ICommand command = Command;
            if (command == null)
                return;
            RoutedCommand routedCommand = command as RoutedCommand;
            if (routedCommand != null)
            {
                IInputElement target = CommandTarget ?? this;
                if (routedCommand.CanExecute(CommandParameter, target))
                    routedCommand.Execute(CommandParameter, target);
            }
            else if (command.CanExecute(CommandParameter))
                command.Execute(CommandParameter);
        }
    }
}
