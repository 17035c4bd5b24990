/*
 * Holds one stored object's identity, ownership, access rights and load state, and raises change
 * notifications for anything listening. Grants maps each action to per-key access levels, while
 * Permissions holds one flag per action. The constructor fills both for the five concrete actions,
 * so the protection checks and clone methods can index them without missing keys. CloneTo copies
 * grants and permissions into the target's existing dictionaries and then the scalar fields.
 * Setting LoadState always raises PropertyChanged and then LoadStateChanged, and static helpers
 * compare grants and ownership field by field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalvaRo {
        public class NGObject : INotifyPropertyChanged {

            // Event and handler for load state changes.
            public event Action LoadStateChanged;


            #region Property Members

            public string ObjectUID {     get;set;  }

            public string ParentUID {     get;set;    }

            public string RevisionUID {     get;set;   }

            public string ChangeUID {     get;set;   }

            public string ObjectClass {     get;set;  }

            public List<NGProperty> Properties {     get;set; }

            /// <summary>
            /// The outer key is the action and the inner dictionary maps a string key to the access
            /// level for that action. CompareGrants and CopyGrants walk both levels entry by entry.
            /// </summary>
            public Dictionary<GrantAction, Dictionary<string, GrantAccess>> Grants { get;set; }

            /// <summary>
            /// IsWriteProtected and IsReadProtected index this dictionary directly, so a missing
            /// action key throws KeyNotFoundException instead of reading as false.
            /// </summary>
            public Dictionary<GrantAction, bool> Permissions {    get;set; }

            public string Owner {    get;set; }

            public string OwnerGroup {    get;set; }

            public DateTime CreationDate {    get;set;}

            /// <summary>
            /// Joins the current culture's short date and short time patterns with one space, so
            /// the text differs from culture to culture.
            /// </summary>
            public string DisplayCreationDate { get { return this.CreationDate.ToShortDateString()+" "+this.CreationDate.ToShortTimeString(); }}

            private LoadStates loadState;

            public LoadStates LoadState
            {
                get { return this.loadState; }
                // The value is not checked against the current one: each assignment notifies both
                // listeners, and both see the new value already stored.
                set
                {
                    this.loadState = value; 
                        OnPropertyChanged("LoadState");

                    if(this.LoadStateChanged != null)
                    {
                        this.LoadStateChanged();
                    }

                }
            }

            private Exception error;

            public Exception Error
            {
                get { return this.error; }
                set { this.error = value; OnPropertyChanged("Error");  }
            }

            /// <summary>
            /// ChangeDate is a plain field, so setting it raises no PropertyChanged; CloneTo still
            /// copies it.
            /// </summary>
            public DateTime ChangeDate;

            /// <summary>
            /// Public so that property setters in derived classes, such as Name and Caption, can
            /// raise notifications; with no handler attached it does nothing.
            /// </summary>
            public void OnPropertyChanged (string propertyName)
            {
                if (this.PropertyChanged != null)
                {
                    PropertyChanged (this, new PropertyChangedEventArgs (propertyName));
                }
            }

            #endregion

            #region Constructors

            /// <summary>
            /// Strings start empty, and CreationDate and ChangeDate keep default(DateTime), which
            /// is DateTime.MinValue.
            /// </summary>
            public NGObject ()
            {
                this.ObjectUID = "";
                this.ParentUID = "";
                this.RevisionUID = "";
                this.ObjectClass = "";
                this.ChangeUID = "";

                this.Properties = new List<NGProperty> ();

                this.Owner = "";
                this.OwnerGroup = "";

                this.loadState = LoadStates.NotInitialized;
                this.error = null;

                // One empty inner dictionary per concrete action; GrantAction.Undefined gets no
                // entry.
                this.Grants = new Dictionary<GrantAction, Dictionary<string, GrantAccess>> 
                    { { GrantAction.View, new Dictionary<string, GrantAccess> ()},
                      { GrantAction.Modify, new Dictionary<string, GrantAccess> ()},
                      { GrantAction.Add, new Dictionary<string, GrantAccess> ()},
                      { GrantAction.Delete, new Dictionary<string, GrantAccess> ()},
                      { GrantAction.Admin, new Dictionary<string, GrantAccess> ()}
                    };

                // All five actions start allowed, so a new object is neither write- nor
                // read-protected until a flag is set to false.
                this.Permissions = new Dictionary<GrantAction, bool> 
                    { { GrantAction.View, true },
                      { GrantAction.Modify, true },
                      { GrantAction.Add, true },
                      { GrantAction.Delete, true },
                      { GrantAction.Admin, true }
                    };


            }

            /// <summary>
            /// Chains to the parameterless constructor first, so the dictionaries and empty strings
            /// are in place before the four identifiers are overwritten. ChangeUID, Owner and
            /// OwnerGroup stay "".
            /// </summary>
            public NGObject (string objectUID, string parentUID, string revisionUID, string objectClass) : this()
            {
                this.ObjectUID = objectUID;
                this.ParentUID = parentUID;
                this.RevisionUID = revisionUID;
                this.ObjectClass = objectClass;
            }

        #endregion

            #region Properties

            /// <summary>
            /// True when either Delete or Modify is denied; for example Modify=false with
            /// Delete=true gives true. Add and Admin are not consulted.
            /// </summary>
            public bool IsWriteProtected
            {
                get
                {
                    if (!this.Permissions[GrantAction.Delete])
                    {
                        return true;
                    }
                    if (!this.Permissions[GrantAction.Modify])
                    {
                        return true;
                    }
                    return false;
                }
            }

            /// <summary>
            /// Only the View flag is consulted.
            /// </summary>
            public bool IsReadProtected
            {
                get
                {
                    if (!this.Permissions[GrantAction.View])
                    {
                        return true;
                    }
                    return false;
                }
            }



        #endregion

        #region Enumerations

        public enum GrantAccess : int
        {
            Undefined = 0,
            Deny = 1,
            Owner = 2,
            OwnerGroup = 3,
            Any = 4
        }

        /// <summary>
        /// Undefined is -1 and has no slot in the Grants or Permissions dictionaries built by the
        /// constructor.
        /// </summary>
        public enum GrantAction : int
        {
            View = 0,
            Modify = 1,
            Add = 2,
            Delete = 3,
            Admin = 4,
            Undefined = -1
        }

        /// <summary>
        /// Failure states are numbered from 900, apart from the working states 0 to 6.
        /// </summary>
        public enum LoadStates : int
        {
            NotInitialized = 0,
            Normal = 1,
            Loading = 2,
            Saving = 3,
            Deleting = 4,
            Moving = 5,
            Cancelled = 6,

            Error = 900,
            AccessDenied = 901,
            NotFound = 902
        }

        #endregion

        #region Event members

    /// <summary>
    /// Declared to satisfy INotifyPropertyChanged; in this class it is raised only through
    /// OnPropertyChanged.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Grant Class methods

        /// <summary>
        /// Fills the passed-in targetGrants in place with a two-level copy: each inner dictionary
        /// is new, so later edits to the source's inner dictionaries do not reach the target. With
        /// a null sourceGrants the method returns without touching the caller's dictionary.
        /// </summary>
        public static void CopyGrants (Dictionary<GrantAction, Dictionary<string, GrantAccess>> sourceGrants, Dictionary<GrantAction, Dictionary<string, GrantAccess>> targetGrants)
        {
            if (sourceGrants == null)
            {
                targetGrants = null;
                return;
            }


            if (targetGrants == null)
            {
                targetGrants = new Dictionary<GrantAction, Dictionary<string, GrantAccess>> ();
            }

            // Clearing first drops actions that exist only in the old target; for example a target
            // holding View and Admin, copied from a source holding only View, ends with only View.
            targetGrants.Clear ();

            foreach (KeyValuePair<GrantAction, Dictionary<string, GrantAccess>> gc in sourceGrants)
            {
                targetGrants[gc.Key] = new Dictionary<string, GrantAccess>();

                foreach (KeyValuePair<string, GrantAccess> g in gc.Value)
                {
                    // Add would throw on a duplicate key, but the keys come from one source
                    // dictionary, so they are distinct.
                    targetGrants[gc.Key].Add(g.Key, g.Value);
                }
            }

        }

        public void CloneGrantsTo(Dictionary<GrantAction, Dictionary<string, GrantAccess>> targetGrants)
        {
            CopyGrants (this.Grants, targetGrants);
        }

        /// <summary>
        /// Clears and refills the target in place, so targetPermissions must be non-null, and code
        /// holding that dictionary reference sees the new values.
        /// </summary>
        public void ClonePermissionsTo (Dictionary<GrantAction, bool> targetPermissions)
        {
            targetPermissions.Clear ();
            foreach (KeyValuePair<GrantAction, bool> p in this.Permissions)
            {
                targetPermissions[p.Key] = p.Value;
            }
        }


        /// <summary>
        /// Copies identity, ownership, dates, state and access data; the Properties list is not
        /// copied here. Grants and permissions go into the target's existing dictionaries, and
        /// Error is copied as the same exception reference.
        /// </summary>
        public void CloneTo (NGObject targetObject) 
        {
            CloneGrantsTo (targetObject.Grants);
            ClonePermissionsTo (targetObject.Permissions);

            targetObject.ObjectUID = this.ObjectUID;
            targetObject.ObjectClass = this.ObjectClass;
            targetObject.ParentUID = this.ParentUID;
            targetObject.RevisionUID = this.RevisionUID;
            targetObject.ChangeUID = this.ChangeUID;
            targetObject.Owner = this.Owner;
            targetObject.OwnerGroup = this.OwnerGroup;
            targetObject.ChangeDate = this.ChangeDate;
            targetObject.CreationDate = this.CreationDate;
            // Assigned through the property, so the target's PropertyChanged and LoadStateChanged
            // handlers fire even when the state does not change.
            targetObject.LoadState = this.LoadState;
            targetObject.Error = this.Error;


        }

        public bool CompareGrantsTo (NGObject targetObject)
        {
            return CompareGrants (this.Grants, targetObject.Grants);
        }
 
        public bool CompareOwnershipTo (NGObject targetObject)
        {
            return CompareOwnership (this, targetObject);
        }

        /// <summary>
        /// Both Owner and OwnerGroup must match under ordinal string equality; two nulls count as
        /// equal.
        /// </summary>
        public static bool CompareOwnership (NGObject objectA, NGObject objectB)
        {
            if (objectA.Owner != objectB.Owner)
            {
                return false;
            }
            if (objectA.OwnerGroup != objectB.OwnerGroup)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True only when both maps hold the same actions and, for each action, the same keys with
        /// the same access values; key order is ignored. For example, A={View:{k:Deny}} and
        /// B={View:{k:Any}} match in counts and keys but fail on the value. Neither argument may be
        /// null, since Count is read at once.
        /// </summary>
        public static bool CompareGrants (Dictionary<GrantAction, Dictionary<string, GrantAccess>> grantsA, Dictionary<GrantAction, Dictionary<string, GrantAccess>> grantsB)
        {
            // Equal counts, together with every key of A being found in B, mean B has no extra
            // keys, so one direction of iteration is enough.
            if (grantsA.Count == grantsB.Count)
            {
                foreach (KeyValuePair<GrantAction, Dictionary<string, GrantAccess>> gc in grantsA)
                {
                    if (grantsB.ContainsKey(gc.Key))
                    {
                        if (gc.Value.Count == grantsB[gc.Key].Count)
                        {
                            foreach (KeyValuePair<string, GrantAccess> g in gc.Value)
                            {
                                if (grantsB[gc.Key].ContainsKey (g.Key))
                                {
                                    if (g.Value != grantsB[gc.Key][g.Key])
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }

            }
            else
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps the identifier in braces; for example ObjectUID "abc" gives "{abc}". Derived
        /// classes override it.
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                return "{" + this.ObjectUID + "}";
            }
        }

        #endregion

    }
    
}
