/*
 * Serializable snapshot of a bouquet item's resolved UID, display name and class, kept as plain
 * fields and used to rebuild a stand-alone item.
 */
using System;

namespace ZalvaRo
{
    [Serializable()]
    public class NGBouquetItemClipboard
    {
        public string DisplayName;

        public string ObjectClass;

        public string ObjectUID;

        public NGBouquetItemClipboard()
        {

        }

        public NGBouquetItemClipboard(NGBouquetItem item)
        {
            this.DisplayName = item.DisplayName;
            this.ObjectClass = item.ObjectClass;
            this.ObjectUID = item.ObjectUID;
        }

    }
}
