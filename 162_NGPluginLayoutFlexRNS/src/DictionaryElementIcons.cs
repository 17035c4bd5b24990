/*
 * Maps each footer element type to a 16x16 icon loaded from pack resources, kept in one shared
 * table that is built on first use. The private constructor fills all six entries at once, so the
 * static shortcut properties only index Instance by type.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Imaging;

namespace NGPluginLayoutFlexRNS
{
    public class DictionaryElementIcons : Dictionary<Type, BitmapSource>
    {
        private static DictionaryElementIcons instance;
        public static DictionaryElementIcons Instance
        {
            get
            {
                if (instance == null) {
                    instance = new DictionaryElementIcons();
                }
                return instance;
            }
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so each element type must
        /// appear only once in this list.
        /// </summary>
        private DictionaryElementIcons()
        {
            this.Add(typeof(NGCustomFooterElementText), GetImage("Text.png"));
            this.Add(typeof(NGCustomFooterElementPicture), GetImage("Picture.png"));
            this.Add(typeof(NGCustomFooterElementPages), GetImage("Page.png"));
            this.Add(typeof(NGCustomFooterElementFoldersAndPages), GetImage("Folder.png"));
            this.Add(typeof(NGCustomFooterElementContact), GetImage("Contact.png"));
            this.Add(typeof(NGCustomFooterElementLine), GetImage("Line.png"));
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for any type not added in the constructor.
        /// </summary>
        public static BitmapSource NGCustomFooterElementText => Instance[typeof(NGCustomFooterElementText)];
        public static BitmapSource NGCustomFooterElementPicture => Instance[typeof(NGCustomFooterElementPicture)];
        public static BitmapSource NGCustomFooterElementPages => Instance[typeof(NGCustomFooterElementPages)];
        public static BitmapSource NGCustomFooterElementFoldersAndPages => Instance[typeof(NGCustomFooterElementFoldersAndPages)]; //Folder.png
        public static BitmapSource NGCustomFooterElementContact => Instance[typeof(NGCustomFooterElementContact)];
        public static BitmapSource NGCustomFooterElementLine => Instance[typeof(NGCustomFooterElementLine)];

        private BitmapSource GetImage(string name)
        {
            var bimap = new BitmapImage();
            bimap.BeginInit();
            bimap.UriSource = new Uri("pack://application:,,,/NGPluginLayoutFlexR;component/Images/16x16/" + name);
            bimap.EndInit();
            // Freezing makes the bitmap read-only, so the single instance stored in the shared
            // table can be used from any thread.
            bimap.Freeze();
            return bimap;
        }

    }

}
