/*
 * Models a mapped folder with its child folders, visibility window, icon, realms, mount and
 * template UIDs and sitemap settings. Mapped properties are grouped by domain: folder, topic for
 * the template UID, and the shared SEO domain for sitemap fields. Visibility uses
 * DateTime.MinValue to mean no bound, and TimedVisibility combines both bounds with Hide, which is
 * why each of those setters also raises TimedVisibility. The children load state decides whether
 * ChildrenForTreeView hands out the real Children or a placeholder collection.
 */
using System;
using System.Collections.ObjectModel;

namespace ZalvaRo
    {
    [NGObjectMappedAttribute ("NGFolder")]
    public class NGFolder : NGObjectNamed
        {
        public NGFolder()
            {
            TemplateUID = "w1111111111111111111111111111111";
            MountTopicUID = "w1111111111111111111111111111111";
            // The placeholder holds exactly one null entry and is created once per folder, so
            // every read while children are not loaded returns the same instance.
            emptyCollection = new ObservableCollection<NGFolder>();
            emptyCollection.Add (null);
            Children = new ObservableCollection<NGFolder> ();
            // SubFolderClass starts as this class's own object class name.
            SubFolderClass = ObjectClassFolder;
            // Assigning MinValue matches the fields' default, so these two setters raise nothing
            // here.
            VisibleFrom = DateTime.MinValue;
            VisibleTo = DateTime.MinValue;
            Icon = "";
            Realms = "";
            this.SitemapChangeFreq = "";
            this.SitemapPriority = "";
            this.SitemapInclude = true;
            Hide = false;
            }

        /// <summary>
        /// The new modifier hides a base-class member of the same name.
        /// </summary>
        public new const string ObjectClassFolder = "NGFolder";

        public const string DomainFolder = "folder";

        public const string DomainTopic = "topic";

        [NGObjectMappedProperty ("subfolderclass", NGProperty.PropertyTypes.TypeString, Domain = DomainFolder)]
        public string SubFolderClass
            {
            get;
            set;
            }
        public ObservableCollection<NGFolder> Children
            {
            get;
            set;
            }

        string realms;
        [NGObjectMappedProperty ("realms", NGProperty.PropertyTypes.TypeText, Domain = DomainFolder)]
        public string Realms
            {
            get { return realms; }
            set
                {
                // Realms is mapped as text and is raised only when the value changes.
                if (realms != value)
                    {
                    realms = value;
                    OnPropertyChanged("Realms");
                    }
                }
            }

        [NGObjectMappedProperty ("templateuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainTopic)]
        public string TemplateUID
            {
            get;
            set;
            }

        [NGObjectMappedProperty("mounttopicuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainFolder)]
        public string MountTopicUID
            {
            get;
            set;
            }

        #region Sitemap
        [NGObjectMappedProperty("sitemapinclude", NGProperty.PropertyTypes.TypeBool, Domain = NG.DomainSEO)]
        public bool SitemapInclude
            {
            get;
            set;
            }

        [NGObjectMappedProperty("sitemappriority", NGProperty.PropertyTypes.TypeString, Domain = NG.DomainSEO)]
        public string SitemapPriority
            {
            get;
            set;
            }

        [NGObjectMappedProperty("sitemapchangefreq", NGProperty.PropertyTypes.TypeString, Domain = NG.DomainSEO)]
        public string SitemapChangeFreq
            {
            get;
            set;
            }
        #endregion

        /// <summary>
        /// Raised from the LoadStateChildren setter after its PropertyChanged notification, on
        /// every assignment.
        /// </summary>
        public event Action LoadStateChildrenChanged;

        DateTime visibleFrom;
        [NGObjectMappedProperty ("visiblefrom", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainFolder)]
        public DateTime VisibleFrom
            {
            get { return visibleFrom; }
            set {
                if (visibleFrom != value)
                    {
                    visibleFrom = value;
                    OnPropertyChanged("VisibleFrom");
                    OnPropertyChanged("TimedVisibility");
                    }
                }
            }

        string icon;
        [NGObjectMappedProperty ("icon", NGProperty.PropertyTypes.TypeString, Domain = DomainFolder)]
        public string Icon
            {
            get { return icon; }
            set
                {
                if (icon != value)
                    {
                    icon = value;
                    OnPropertyChanged("Icon");
                    }
                }
            }

        DateTime visibleTo;
        [NGObjectMappedProperty ("visibleto", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainFolder)]
        public DateTime VisibleTo
            {
            get { return visibleTo; }
            set {
                if (visibleTo != value)
                    {
                    visibleTo = value;
                    OnPropertyChanged("VisibleTo");
                    OnPropertyChanged("TimedVisibility");
                    }
                }
            }
        /// <summary>
        /// True when at least one bound is set and the folder is not hidden: a folder with only
        /// VisibleTo set and Hide false yields true, and setting Hide to true turns it false
        /// whatever the dates are.
        /// </summary>
        public bool TimedVisibility
            {
            get { return (visibleFrom != DateTime.MinValue || visibleTo != DateTime.MinValue) && !hide; }
            }

        bool hide;
        [NGObjectMappedProperty ("hide", NGProperty.PropertyTypes.TypeBool, Domain = DomainFolder)]
        public bool Hide
            {
            get { return hide; }
            set {
                if (hide != value)
                    {
                    hide = value;
                    OnPropertyChanged("Hide");
                    OnPropertyChanged("TimedVisibility");
                    }
                }
            }

        NGObject.LoadStates loadStateChildren;
        public NGObject.LoadStates LoadStateChildren
            {
            get { return loadStateChildren; }
            // Notifies on every assignment, even of the same state, and does not raise
            // ChildrenForTreeView itself.
            set
                {
                loadStateChildren = value;
                OnPropertyChanged("LoadStateChildren");
                if (LoadStateChildrenChanged != null)
                    LoadStateChildrenChanged();
                }
            }


        ObservableCollection<NGFolder> emptyCollection;
        /// <summary>
        /// Any load state other than Normal yields the one-null placeholder; only Normal exposes
        /// Children.
        /// </summary>
        public ObservableCollection<NGFolder> ChildrenForTreeView
            {
            get
                {
                if (this.loadStateChildren != NGObject.LoadStates.Normal)
                    return emptyCollection;

                return Children;
                }
            }


        /// <summary>
        /// Builds a fresh folder, with its own Children and placeholder from the constructor, and
        /// passes it to the inherited CloneTo.
        /// </summary>
        public override NGObjectMapped Clone()
            {
            NGFolder clone = new NGFolder();
            CloneTo(clone);
            return clone;
            }
        }
    }
