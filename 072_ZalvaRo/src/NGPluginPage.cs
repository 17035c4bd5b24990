/*
 * Models a mapped page rendered by a plugin, carrying plugin name and category, SEO data such as
 * meta tags, HTML snippets, title and sitemap settings, a visibility window, hide and on-hidden
 * settings, forwarding text, SSL mode and hidden paragraph streams. Two values exist twice, as a
 * typed form for code and a string form for mapping: SSLMode with SSLModeVerbose, and
 * HiddenParagraphStreams with HiddenParagraphStreamsValue. Unmapped state such as IsIndex, set by
 * NGItemList, the plugin factory, plugin load state and plugin error lives only in memory, and
 * CloneTo adds the factory reference to what the base class copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalvaRo
    {
    [NGObjectMappedAttribute ("NGPluginPage")]
    public class NGPluginPage : NGObjectNamedSummaryPicture
        {
        /// <summary>
        /// Keep is 0, so a page whose SSLMode is never assigned is in Keep mode.
        /// </summary>
        public enum SSLModes
            {
            Keep = 0, 
            SSl,
            Http
            }

        /// <summary>
        /// Several fields are written directly rather than through setters, so construction raises
        /// no change notifications for them; MetaTags and HTMLCode start as empty dictionaries and
        /// the hidden streams as an empty list.
        /// </summary>
        public NGPluginPage()
            {
            PluginName = "";
            PluginCategory = "";
            revisionName = "";
            productUID = "";
            IsIndex = false;

            MetaTags = new Dictionary<string, string>();
            HTMLCode = new Dictionary<string, string>();
            VisibleFrom = DateTime.MinValue;
            VisibleTo = DateTime.MinValue;
            Hide = false;
            onHidden = "";
            hiddenParagraphStreams = new List<string>();
            hasRevisions = false;
            ErrorPlugin = null;
            this.SitemapChangeFreq = "";
            this.SitemapPriority = "";
            this.SitemapInclude = true;
            this.Forward = "";
            this.HideCaption = false;
            this.FTS = true;
            this.Title = "";
            }

        public new const string ObjectClassPluginPage = "NGPluginPage";

        DateTime visibleFrom;
        DateTime visibleTo;

        public const string DomainPage = "page";
        /// <summary>
        /// Mapped properties are stored under the page domain unless they name the shared SEO
        /// domain.
        /// </summary>
        [NGObjectMappedProperty ("pluginname", NGProperty.PropertyTypes.TypeString, Domain = DomainPage)]
        public string PluginName
            {
            get;
            set;
            }

        [NGObjectMappedProperty ("plugincategory", NGProperty.PropertyTypes.TypeString, Domain = DomainPage)]
        public string PluginCategory
            {
            get;
            set;
            }

        [NGObjectMappedProperty("hidecaption", NGProperty.PropertyTypes.TypeBool, Domain = DomainPage)]
        public bool HideCaption
            {
            get;
            set;
            }

        /// <summary>
        /// Mapped as a dictionary of text values and marked as localized, unlike HTMLCode, which is
        /// a dictionary but not localized.
        /// </summary>
        [NGObjectMappedProperty("metatags", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = NG.DomainSEO, Localized = true)]
        public Dictionary<string, string> MetaTags
            {
            get;
            set;
            }

        [NGObjectMappedProperty("htmlcode", NGProperty.PropertyTypes.TypeText, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.Dictionary, Domain = NG.DomainSEO)]
        public Dictionary<string, string> HTMLCode
            {
            get;
            set;
            }

        [NGObjectMappedProperty("title", NGProperty.PropertyTypes.TypeString, Domain = NG.DomainSEO, Localized = true)]
        public string Title
            {
            get;
            set;
            }

        [NGObjectMappedProperty ("fts", NGProperty.PropertyTypes.TypeBool, Domain = DomainPage)]
        public bool FTS
            {
            get;
            set;
            }

        string productUID;
        [NGObjectMappedProperty ("productuid", NGProperty.PropertyTypes.TypeUID, Domain = DomainPage)]
        public string ProductUID
            {
            get { return productUID; }
            set
                {
                if (productUID != value)
                    {
                    productUID = value;
                    }
                OnPropertyChanged("ProductUID");
                }
            }

        [NGObjectMappedProperty("visiblefrom", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainPage)]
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

        string forward;
        [NGObjectMappedProperty ("forward", NGProperty.PropertyTypes.TypeText, Domain = DomainPage)]
        public string Forward {
            get { return forward; }
            // Forward is raised on every assignment, changed or not.
            set
                {
                forward = value;
                OnPropertyChanged("Forward");
                }
            }

        [NGObjectMappedProperty("visibleto", NGProperty.PropertyTypes.TypeDateTime, Domain = DomainPage)]
        public DateTime VisibleTo
            {
            get { return visibleTo; }
            set
                {
                if (visibleTo != value)
                    {
                    visibleTo = value;
                    OnPropertyChanged("VisibleTo");
                    OnPropertyChanged("TimedVisibility");
                    }
                }
            }

        bool hide;
        [NGObjectMappedProperty("hide", NGProperty.PropertyTypes.TypeBool, Domain = DomainPage)]
        public bool Hide
            {
            get { return hide; }
            set
                {
                if (hide != value)
                    {
                    hide = value;
                    OnPropertyChanged("Hide");
                    OnPropertyChanged("TimedVisibility");
                    }
                }
            }

        string onHidden;
        [NGObjectMappedProperty("onhidden", NGProperty.PropertyTypes.TypeString, Domain = DomainPage)]
        public string OnHidden {
            get { return onHidden; }
            set
                {
                if (onHidden != value)
                    {
                    onHidden = value;
                    OnPropertyChanged("OnHidden");
                    }
                }
            }
        /// <summary>
        /// Same rule as the folder: true when either bound differs from MinValue and Hide is false,
        /// so a page with only VisibleFrom set shows true until hidden.
        /// </summary>
        public bool TimedVisibility
            {
            get { return (visibleFrom != DateTime.MinValue || visibleTo != DateTime.MinValue) && !hide; }
            }

        string revisionName;
        [NGObjectMappedProperty("revisioname", NGProperty.PropertyTypes.TypeString, Domain = DomainPage, Localized = true)]
        public string RevisionName
            {
            get { return revisionName; }
            set
                {
                // Keeps the old value so a notification is raised only for a real change.
                string oldValue = revisionName;
                revisionName = value;
                if (oldValue != revisionName)
                    OnPropertyChanged("RevisionName");
                }
            }

        /// <summary>
        /// Backing list shared by the two stream properties, so a change through either is visible
        /// through both.
        /// </summary>
        List<string> hiddenParagraphStreams;
        [NGObjectMappedProperty ("hiddenparagraphstreams", NGProperty.PropertyTypes.TypeString, Domain = DomainPage)]
        public string HiddenParagraphStreamsValue
            {
            // The mapped form is the list joined with commas: entries a and b give "a,b", and an
            // empty list gives an empty string.
            get
                {
                return string.Join (",", hiddenParagraphStreams);
                }
            // Splitting gives one entry per comma-separated piece, and an empty string gives a
            // single empty entry. The notification uses the list property's name, so listeners of
            // HiddenParagraphStreams see changes from both setters.
            set
                {
                hiddenParagraphStreams = value.Split (new char[] { ',' }).ToList ();
                OnPropertyChanged("HiddenParagraphStreams");
                }
            }

        public List<string> HiddenParagraphStreams
            {
            get { return hiddenParagraphStreams; }
            set
                {
                hiddenParagraphStreams = value;
                OnPropertyChanged("HiddenParagraphStreams");
                }
            }

        bool isIndex;
        /// <summary>
        /// Not mapped; NGItemList sets it from its IndexUID, and it notifies only on a real change.
        /// </summary>
        public bool IsIndex
            {
            get { return isIndex; }
            set {
                if (value != isIndex)
                    {
                    isIndex = value;

                    OnPropertyChanged("IsIndex");
                    }
                }
            }

        bool hasRevisions;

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
        /// Not mapped itself; it is stored through SSLModeVerbose.
        /// </summary>
        public NGPluginPage.SSLModes SSLMode
            {
            get;
            set;
            }

        [NGObjectMappedProperty("sslmode", NGProperty.PropertyTypes.TypeString, Domain = DomainPage)]
        public string SSLModeVerbose
            {
            // Keep maps to the empty string, SSl to "ssl" and Http to "http".
            get
                {
                switch (SSLMode)
                    {
                    case SSLModes.SSl:
                        return "ssl";
                    case SSLModes.Http:
                        return "http";

                    default:
                        return "";
                    }
                }
            set
                {
                // Matching is exact and case-sensitive, so "ssl" selects SSl while "SSL", an empty
                // string, null or any other text falls back to Keep.
                switch (value)
                    {
                    case "ssl":
                        SSLMode = SSLModes.SSl;
                        break;
                    case "http":
                        SSLMode = SSLModes.Http;
                        break;

                    default:
                        SSLMode = SSLModes.Keep;
                        break;
                    }
                }
            }



        /// <summary>
        /// Gives an empty caption while no factory is assigned, otherwise the factory's caption.
        /// </summary>
        public string PluginCaption
            {
            get
                {
                if (Factory == null)
                    return "";

                return Factory.Caption;
                }
            }

        public IPluginPageFactory Factory
            {
            get;
            set;
            }

        NGObject.LoadStates loadStatePlugin;
        public NGObject.LoadStates LoadStatePlugin
            {
            get { return loadStatePlugin; }
            // LoadStatePlugin is raised on every assignment, including the same state.
            set
                {
                loadStatePlugin = value;
                OnPropertyChanged("LoadStatePlugin");
                }
            }



        public bool HasRevisions
            {
            get { return hasRevisions; }
            // Compares against the previous value so HasRevisions is raised only on a real change.
            set
                {
                bool oldValue = hasRevisions;
                hasRevisions = value;

                if (oldValue != hasRevisions)
                    OnPropertyChanged("HasRevisions");
                }
            }

        /// <summary>
        /// Set to null in the constructor and raises no notification.
        /// </summary>
        public Exception ErrorPlugin
            {
            get;
            set;
            }



        /// <summary>
        /// Runs the base copy first, then copies the factory reference when the target is a page;
        /// any other target only gets the base copy.
        /// </summary>
        public override void CloneTo(NGObjectMapped targetObject)
            {
            base.CloneTo(targetObject);

            NGPluginPage page = targetObject as NGPluginPage;
            if (page != null)
                {
                page.Factory = this.Factory;
                }
            }

        /// <summary>
        /// Creates an empty page and fills it through the overriding CloneTo, so the factory is
        /// carried over.
        /// </summary>
        public override NGObjectMapped Clone()
            {
            NGPluginPage clone = new NGPluginPage();
            CloneTo(clone);
            return clone;
            }
        }
    }
