using System;
using System.ComponentModel;
using System.Xml.Linq;
using ZalvaRo;

namespace NGPluginParagraphBlogHeadNS
{
    /// <summary>
    /// Diese Klasse stellt einen Autor der Blog-Beiträge dar
    /// </summary>
    public class Author : INotifyPropertyChanged, IComparable<Author>
    {
        /// <summary>
        /// These element names form the stored author XML; renaming one leaves existing data
        /// unreadable for that field.
        /// </summary>
        private const string NodeCaption = "caption";
        private const string NodePictureUid = "pictureuid";
        private const string NodePageUid = "pageuid";
        private const string NodeAuthor = "author";
        private const string NodeAuthorUid = "authoruid";               // eindeutige UID (wird über Datenbank, Geschäftsstelle-Trennung hinweg genutzt)

        private string caption;         // Name des Autors
        private string pictureUid;      // Porträtbild des Autors
        private string pageUid;         // Uid der Page mit mehr Infos zum Autor
        private string authorUid;

        /// <summary>
        /// Shared by every Authors list; equality by UID means all lists see one and the same
        /// default entry.
        /// </summary>
        private static Author defaultAuthor;       // Default-Autor, der satt des Autors gewählt werden, wenn alles andere nicht geht...

        /// <summary>
        /// Name des Autors
        /// </summary>
        public string Caption
        {
            get { return caption; }
            set
            {
                if (value != caption)
                {
                    caption = value;
                    OnPropertyChanged("Caption");
                }
            }
        }

        /// <summary>
        /// eindeutige UID des Autors (wird über Datenbank, Geschäftsstelle-Trennung hinweg genutzt)
        /// </summary>
        public string AuthorUid
        {
            get { return authorUid; }
        }

        /// <summary>
        /// UID des Porträtbilds des Autors
        /// </summary>
        public string PictureUid
        {
            get { return pictureUid; }
            set
            {
                if (value != pictureUid)
                {
                    pictureUid = value;
                    OnPropertyChanged("PictureUid");
                }
            }
        }

        /// <summary>
        /// UID der Page mit mehr Infos zum Autor
        /// </summary>
        public string PageUid
        {
            get { return pageUid; }
            set
            {
                if (value != pageUid)
                {
                    pageUid = value;
                    OnPropertyChanged("PageUid");
                }
            }
        }

        /// <summary>
        /// Konstruktor - legt einen leeren Autor an
        /// </summary>
        public Author() : base()
        {
            caption = "";
            pageUid = "";
            pictureUid = "";
            // Each new author gets a fresh UID; the XML constructor then replaces it with the
            // stored one.
            authorUid = ZalvaRo.NG.CreateLocalUIDLong();       // new local UID as authorUID
        }

        /// <summary>
        /// static property that returns the default author object (when no authors are avaliable)
        /// </summary>
        public static Author DefaultAuthor
        {
            get
            {
                // Lazily created once; its empty UID sets it apart from stored authors, which
                // always carry a generated UID.
                if (defaultAuthor == null)
                    defaultAuthor = new Author()
                    {
                        Caption = (string)PluginResources.Instance["defaultAuthor"],
                        authorUid = ""
                    };
                return defaultAuthor;
            }
        }

        /// <summary>
        /// Konstruktor - erzeugt einen Autor aus einem XML-Knoten
        /// </summary>
        /// <param name="authorNode"></param>
        public Author(XElement authorNode) : this()
        {
            // Missing elements become "", so an author node without a UID gets an empty UID
            // instead of keeping the generated one.
            authorUid = authorNode.Element(NodeAuthorUid).SafeValue("");
            caption = authorNode.Element(NodeCaption).SafeValue("");
            pictureUid = authorNode.Element(NodePictureUid).SafeValue("");
            pageUid = authorNode.Element(NodePageUid).SafeValue("");
        }

        /// <summary>
        /// erzeugt einen XML-Knoten für den Autor
        /// </summary>
        /// <returns></returns>
        public XElement ToNode()
        {
            XElement result = new XElement(NodeAuthor);
            result.Add(new XElement(NodeAuthorUid, authorUid));
            // Empty fields are left out of the XML; reading treats a missing element as "" again,
            // so the round trip holds.
            if (this.caption != "")
                result.Add(new XElement(NodeCaption, caption));
            if (this.pictureUid != "")
                result.Add(new XElement(NodePictureUid, pictureUid));
            if (this.pageUid != "")
                result.Add(new XElement(NodePageUid, pageUid));
            return result;
        }

        /// <summary>
        /// the property changed event required by INotifyPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// fires the property changed event
        /// </summary>
        /// <param name="propertyName">the name of the property that changed</param>
        public void OnPropertyChanged(string propertyName)
        {
            // fire the event if any listener exists
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// this just uses the authorUid to compareUid
        /// </summary>
        public override bool Equals(object obj)
        {
            // Authors count as equal when their UIDs match, whatever the caption, so two entries
            // with the same UID are treated as one.
            Author author = obj as Author;
            if (author == null)
                return false;

            return author.AuthorUid.Equals(this.AuthorUid);
        }

        /// <summary>
        /// uses the authorUid as hash code
        /// </summary>
        public override int GetHashCode()
        {
            // Must stay in step with Equals; a null UID would throw here and in Equals.
            return this.AuthorUid.GetHashCode();
        }

        /// <summary>
        /// Comparision just by caption
        /// </summary>
        /// <param name="other">other author to compare to ¯this¯</param>
        public int CompareTo(Author other)
        {
            // Sorts by caption only with culture-aware string comparison; a null other throws.
            return this.Caption.CompareTo(other.Caption);
        }
    }
}
