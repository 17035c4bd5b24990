/*
 * Wraps a comparable key with a caption, and shows the caption as its text in list controls.
 */
using System;

namespace NGPluginParagraphBannerNS
{
    public class ComboBoxEnumItem<T> where T : IComparable
    {
        public T Key { get; set; }
        public string Caption { get; set; }

        public ComboBoxEnumItem(T key, string caption)
        {
            Key = key;
            Caption = caption;
        }

        public override string ToString()
        {
            return Caption;
        }
    }
}
