/*
 * Records one change to an object: its kind, who made it and when, plus the object's identity and
 * ownership at that point. Property-level and grant-level details are kept in two lists beside the
 * scalar fields.
 */
using System;
using System.Collections.Generic;


namespace ZalvaRo
{
    public class NGObjectChange
    {
        public ChangeTypes ChangeType { get; set; }
        public string ChangeUID { get; set; }
        public string ObjectUID { get; set; }
        public string RevisionUID { get; set; }
        public string ParentUID { get; set; }
        public string ObjectClass { get; set; }
        public List<NGPropertyChange> PropertyChanges { get; set; }
        public List<NGGrantChange> GrantChanges { get; set; }
        public string Owner { get; set; }
        public string OwnerGroup { get; set; }
        public string ChangeOwner { get; set; }
        public DateTime ChangeDate { get; set; }
        /// <summary>
        /// Short date and short time in the current culture, joined by one space, like
        /// NGObject.DisplayCreationDate.
        /// </summary>
        public string DisplayChangeDate { get { return this.ChangeDate.ToShortDateString() + " " + this.ChangeDate.ToShortTimeString(); } }

        /// <summary>
        /// Unchanged is 0, the value an unset ChangeTypes field holds.
        /// </summary>
        public enum ChangeTypes : int
        {
            Insert = 1,
            Update = 2,
            Delete = 3,
            Unchanged = 0
        }

        /// <summary>
        /// Sets every scalar field; PropertyChanges and GrantChanges are left null by this
        /// constructor.
        /// </summary>
        public NGObjectChange(string changeUID, ChangeTypes changeType, string changeOwner, string objectUID, string revisionUID, string parentUID, string objectClass, string owner, string ownerGroup, DateTime changeDate)
        {
            this.ChangeUID = changeUID;
            this.ChangeType = changeType;
            this.ChangeOwner = changeOwner;
            this.ObjectUID = objectUID;
            this.RevisionUID = revisionUID;
            this.ParentUID = parentUID;
            this.ObjectClass = objectClass;
            this.Owner = owner;
            this.OwnerGroup = ownerGroup;
            this.ChangeDate = changeDate;

        }


    }
}
