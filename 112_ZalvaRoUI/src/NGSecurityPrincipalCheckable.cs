/*
 * Wraps a copy of an NGSecurityPrincipal with two UI flags, IsChecked and IsDefault, each of which
 * raises a property-change notice when set.
 */
using System;

namespace ZalvaRo.UI
{
    public class NGSecurityPrincipalCheckable : NGSecurityPrincipal
    {
        private Boolean isChecked;
        private Boolean isDefault;

        public Boolean IsChecked
        {
            get { return this.isChecked; }
            // Raises the notice on every set, even when the value is unchanged.
            set { this.isChecked = value; OnPropertyChanged("IsChecked"); }
        }

        public Boolean IsDefault
        {
            get { return this.isDefault; }
            // Setting IsDefault to true also checks the item, so IsChecked is notified before
            // IsDefault; setting it to false leaves IsChecked as it was.
            set { this.isDefault = value; if (this.isDefault) this.IsChecked = true; OnPropertyChanged("IsDefault"); }
        }

        public NGSecurityPrincipalCheckable(NGSecurityPrincipal objectMapped)
        {
            // Copies the fields one by one by assignment; any field of NGSecurityPrincipal not
            // listed here is not carried over.
            this.ChangeDate = objectMapped.ChangeDate;
            this.CreationDate = objectMapped.CreationDate;
            this.Error = objectMapped.Error;
            this.Grants = objectMapped.Grants;
            this.LoadState = objectMapped.LoadState;
            this.Name = objectMapped.Name;
            this.ObjectClass = objectMapped.ObjectClass;
            this.ObjectUID = objectMapped.ObjectUID;
            this.Owner = objectMapped.Owner;
            this.OwnerGroup = objectMapped.OwnerGroup;
            this.ParentUID = objectMapped.ParentUID;
            this.Permissions = objectMapped.Permissions;
            this.Properties = objectMapped.Properties;
            this.RevisionUID = objectMapped.RevisionUID;

            this.IsChecked = false;
            this.IsDefault = false;
        }
    }
}
