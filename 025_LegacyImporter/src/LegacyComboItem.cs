/*
 * Holds a caption and a price, starting as "" and 0.
 */
namespace LegacyImporter
{
    public class LegacyComboItem
    {
        public string Caption { get; set; }

        public double Price { get; set; }

        public LegacyComboItem()
        {
            Caption = "";
            Price = 0;
        }
    }
}
