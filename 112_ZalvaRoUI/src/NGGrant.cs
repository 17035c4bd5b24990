/*
 * Describes one grant entry as a WPF DependencyObject, so each of its six values can be bound and
 * notifies bindings when it changes. Each public property is a thin wrapper over a static
 * DependencyProperty registered with a default. The only constructor sets all six values, so the
 * registered defaults matter only after a value is cleared. Being a DependencyObject, an instance
 * belongs to the thread that created it.
 */
using System.Windows;

namespace ZalvaRo.UI
{
    public class NGGrant : DependencyObject
    {
        #region Properties
        /// <summary>
        /// Registered with NGGrant as owner; registering the same name twice for one owner throws,
        /// so each name must appear only once.
        /// </summary>
        public static readonly DependencyProperty SecurityPrincipalTypeProperty =
            DependencyProperty.Register("SecurityPrincipalType",
                typeof(LabelSecurityPrincipal.SecurityPrincipalTypes), typeof(NGGrant),
                new UIPropertyMetadata(LabelSecurityPrincipal.SecurityPrincipalTypes.Undefined));

        /// <summary>
        /// CategoryAttribute only groups the property in a designer's property grid and has no
        /// effect at run time.
        /// </summary>
        [System.ComponentModel.Category("Common Properties")]
        public LabelSecurityPrincipal.SecurityPrincipalTypes SecurityPrincipalType
        {
            // Bindings and XAML call GetValue and SetValue directly and bypass this wrapper, so
            // logic added to get or set here would not always run.
            get { return (LabelSecurityPrincipal.SecurityPrincipalTypes)GetValue(SecurityPrincipalTypeProperty); }
            set { SetValue(SecurityPrincipalTypeProperty, value); }
        }


        /// <summary>
        /// Defaults to an empty string rather than null; a null caption passed to the constructor
        /// is still stored as null.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption",
                typeof(string), typeof(NGGrant),
                new UIPropertyMetadata(""));

        [System.ComponentModel.Category("Common Properties")]
        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }


        /// <summary>
        /// Defaults to Any, not to a neutral value; code reading an unset grant sees an allowing
        /// entry.
        /// </summary>
        public static readonly DependencyProperty AccessProperty =
            DependencyProperty.Register("Access",
                typeof(NGObject.GrantAccess), typeof(NGGrant),
                new UIPropertyMetadata(NGObject.GrantAccess.Any));

        [System.ComponentModel.Category("Common Properties")]
        public NGObject.GrantAccess Access
        {
            get { return (NGObject.GrantAccess)GetValue(AccessProperty); }
            set { SetValue(AccessProperty, value); }
        }


        /// <summary>
        /// Defaults to true, so an entry reports itself as editable unless told otherwise.
        /// </summary>
        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable",
                typeof(bool), typeof(NGGrant),
                new UIPropertyMetadata(true));

        [System.ComponentModel.Category("Common Properties")]
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }


        public static readonly DependencyProperty ObjectUIDProperty =
            DependencyProperty.Register("ObjectUID",
                typeof(string), typeof(NGGrant),
                new UIPropertyMetadata(""));

        [System.ComponentModel.Category("Common Properties")]
        public string ObjectUID
        {
            get { return (string)GetValue(ObjectUIDProperty); }
            set { SetValue(ObjectUIDProperty, value); }
        }


        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register("Action",
                typeof(NGObject.GrantAction), typeof(NGGrant),
                new UIPropertyMetadata(NGObject.GrantAction.Undefined));

        [System.ComponentModel.Category("Common Properties")]
        public NGObject.GrantAction Action
        {
            get { return (NGObject.GrantAction)GetValue(ActionProperty); }
            set { SetValue(ActionProperty, value); }
        }

        #endregion Properties
        
        /// <summary>
        /// Sets every property in turn; no property has a change callback, so the order of
        /// assignment does not matter and no value is validated beyond its type.
        /// </summary>
        public NGGrant(string caption, LabelSecurityPrincipal.SecurityPrincipalTypes securityPrincipalType, NGObject.GrantAccess access, string objectUID, bool isEditable, NGObject.GrantAction action)
        {
            Caption = caption;
            SecurityPrincipalType = securityPrincipalType;
            Access = access;
            IsEditable = isEditable;
            ObjectUID = objectUID;
            Action = action;
        }
    }
}
