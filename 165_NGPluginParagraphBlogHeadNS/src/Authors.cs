using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace NGPluginParagraphBlogHeadNS
{
    /// <summary>
    /// Diese Klasse stellt eine Sammlung von Autoren dar.
    /// Vom Public-Interface wurde ObservableCollection abgeleitet, um direkt
    /// die Add- und Remove-*Notifications zu liefern.
    /// </summary>
    public class Authors : ObservableCollection<Author>
    {
        /// <summary>
        /// Root element of the serialized list; FromString reads only direct author children of
        /// whatever root it is given.
        /// </summary>
        private const string NodeAuthors = "authors";           // root-Knoten - XML enthält alle Autoren "unterhalb" dieses Knotens
        private const string NodeAuthor = "author";              // einzelner Knoten pro Autor

        /// <summary>
        /// stellt sicher, dass der Default-Autor enthalten ist.
        /// </summary>
        public Authors() : base()
        {
            // Der Default-Autor muss immer vorhanden sein, weswegen er im Standard-Konstruktor hinzugefügt wird.
            this.Add(Author.DefaultAuthor);
        }

        /// <summary>
        /// Konstruktor, der die Autoren anhand eines XML-strings anlegt.
        /// </summary>
        /// <param name="data">der XML-String ("" oder gültiges XML)</param>
        public Authors(string data) : this()
        {
            this.FromString(data);
        }

        /// <summary>
        /// setzt die Autoren anhand einens XML-Strings (Member aus ICollection werden überschrieben - NICHT +=)
        /// </summary>
        /// <param name="data">der XML-String ("" oder gültiges XML)</param>
        public void FromString(string data)
        {
            List<Author> newAuthors = new List<Author>();

            // Replaces the whole content; the default author is put back first so it always stays
            // at index 0.
            this.Clear();
            this.Add(Author.DefaultAuthor);
            // An empty string yields a list holding only the default author; other non-XML input
            // makes XElement.Parse throw.
            if (data == "")
                return;

            XElement parsedXML = XElement.Parse(data);
            IEnumerable<XElement> xmlAuthors = parsedXML.Elements(NodeAuthor);
            foreach (XElement authorNode in xmlAuthors)
                newAuthors.Add(new Author(authorNode));

            // sorting by caption
            newAuthors.Sort();

            // add to thsi list (alphabetical)
            foreach (Author author in newAuthors)
                this.Add(author);
        }

        /// <summary>
        /// determines if an author with given UID is contained
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public bool ContainsAuthorUid(string uid)
        {
            foreach (var author in this)
            {
                if (author.AuthorUid == uid)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// erzeugt ein XML (ohne Zeilenumbrüche), in welchem die Autoren gespeichert sind
        /// </summary>
        /// <returns>XML-String oder leerer String, falls keine Autoren enthalten sind</returns>
        public override string ToString()
        {
            // Never true after construction, since the default author is always present; a list
            // with just that author gives "<authors />".
            if (this.Count == 0)
                return "";

            XElement result = new XElement(NodeAuthors);
            foreach (var thisAuthor in this)
                if (thisAuthor != Author.DefaultAuthor)
                    result.Add(thisAuthor.ToNode());

            return (result.ToString(System.Xml.Linq.SaveOptions.DisableFormatting));
        }
    }
}
