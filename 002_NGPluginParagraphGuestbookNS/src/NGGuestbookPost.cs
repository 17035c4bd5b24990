/*
 * Defines a guestbook entry as a mapped object with nine backing fields. Each field is exposed as
 * a property tied by attribute to a stored name in the "gbpost" domain. Each setter compares the
 * new value with the current one and raises OnPropertyChanged only on a real change, so repeated
 * assignments of the same value notify no binding. New posts are parented to one shared data
 * folder. The owning paragraph is kept as a UID in UIDParagraph, which the controller's LoadPosts
 * filters on.
 */
using ZalvaRo;

namespace NGPluginParagraphGuestbookNS
{
    [NGObjectMapped("NGGuestbookPost")]
    public class NGGuestbookPost : NGObjectMapped
    {
        /// <summary>
        /// Prefix passed to NG.IdToUID together with "guestbook" to build the data folder UID;
        /// changing it changes both where new posts are parented and where LoadPosts searches.
        /// </summary>
        const string PrefixData = "w002";

        /// <summary>
        /// Domain shared by every post property attribute here and by the query criteria in the
        /// controller; both places must use the same value to address these properties.
        /// </summary>
        public const string DomainGuestbookPost = "gbpost";

        /// <summary>
        /// Rating kept as a plain int with no range check in this class; it starts at 0.
        /// </summary>
        int stars;
        string caption = "";
        string name = "";
        string email = "";
        string location = "";
        /// <summary>
        /// Posts start visible unless a caller sets Visible to false.
        /// </summary>
        bool visible = true;
        string uidParagraph = "";
        string message = "";
        string reply = "";

        /// <summary>
        /// Setting the parent here means every post created with new, including the one Clone
        /// builds, starts under the shared guestbook data folder.
        /// </summary>
        public NGGuestbookPost() =>
            ParentUID = UidDataFolder;

        /// <summary>
        /// Recomputed on each access from the fixed prefix and the fixed id, so every caller gets
        /// the same folder UID.
        /// </summary>
        public static string UidDataFolder => NG.IdToUID(PrefixData, "guestbook");

        /// <summary>
        /// Caption, Name, Message and Reply carry the Localized flag, while EMail, Location,
        /// Visible, UIDParagraph and Stars do not.
        /// </summary>
        [NGObjectMappedProperty("caption", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbookPost, Localized = true)]
        public string Caption
        {
            get => caption;
            set
            {
                if (caption != value)
                {
                    caption = value;
                    OnPropertyChanged(nameof(Caption));
                }
            }
        }

        [NGObjectMappedProperty("name", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbookPost, Localized = true)]
        public string Name
        {
            get => name;
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged(nameof(Name));
                }
            }
        }

        [NGObjectMappedProperty("email", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbookPost)]
        public string EMail
        {
            get => email;
            set
            {
                if (email != value)
                {
                    email = value;
                    OnPropertyChanged(nameof(EMail));
                }
            }
        }

        [NGObjectMappedProperty("location", NGProperty.PropertyTypes.TypeString, Domain = DomainGuestbookPost)]
        public string Location
        {
            get => location;
            set
            {
                if (location != value)
                {
                    location = value;
                    OnPropertyChanged(nameof(Location));
                }
            }
        }

        [NGObjectMappedProperty("visible", NGProperty.PropertyTypes.TypeBool, Domain = DomainGuestbookPost)]
        public bool Visible
        {
            get => visible;
            set
            {
                if (visible != value)
                {
                    visible = value;
                    OnPropertyChanged(nameof(Visible));
                }
            }
        }

        /// <summary>
        /// LoadPosts matches this value against the paragraph UID with an Is comparison, so a post
        /// is returned for a paragraph only when this field holds that UID.
        /// </summary>
        [NGObjectMappedProperty("uidparagraph", NGProperty.PropertyTypes.TypeText, Domain = DomainGuestbookPost)]
        public string UIDParagraph
        {
            get => uidParagraph;
            set
            {
                if (uidParagraph != value)
                {
                    uidParagraph = value;
                    OnPropertyChanged(nameof(UIDParagraph));
                }
            }
        }

        [NGObjectMappedProperty("message", NGProperty.PropertyTypes.TypeText, Domain = DomainGuestbookPost, Localized = true)]
        public string Message
        {
            get => message;
            set
            {
                if (message != value)
                {
                    message = value;
                    OnPropertyChanged(nameof(Message));
                }
            }
        }

        [NGObjectMappedProperty("reply", NGProperty.PropertyTypes.TypeText, Domain = DomainGuestbookPost, Localized = true)]
        public string Reply
        {
            get => reply;
            set
            {
                if (reply != value)
                {
                    reply = value;
                    OnPropertyChanged(nameof(Reply));
                }
            }
        }

        [NGObjectMappedProperty("stars", NGProperty.PropertyTypes.TypeInt, Domain = DomainGuestbookPost)]
        public int Stars
        {
            get => stars;
            set
            {
                if (stars != value)
                {
                    stars = value;
                    OnPropertyChanged(nameof(Stars));
                }
            }
        }

        /// <summary>
        /// Creates a fresh post through the constructor, lets CloneTo copy this instance's state
        /// onto it, and returns the copy as the base type.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGGuestbookPost post = new();
            CloneTo(post);
            return post;
        }

    }
}
