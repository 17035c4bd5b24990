using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace ZalvaRo
{
    [NGObjectMappedAttribute("NGSettingsPalette")]
    public class NGSettingsPalette : NGSetting
    {
        /// <summary>
        /// Der Delegate attribuiert ihn bei Änderung einer Farbe.
        /// </summary>
        public delegate void ColorChangedDelegate(int index, Color newColor);
        /// <summary>
        /// Fixed length set in the constructor; indexes outside it throw.
        /// </summary>
        private Color[] colors;

        /// <summary>
        /// Dieses Ereignis wird bei der Änderung einer Farbe ausgelöst.
        /// </summary>
        public event ColorChangedDelegate ColorChanged;

        /// <summary>
        /// DOMain
        /// </summary>
        public const string DomainPalette = "palette";

        /// <summary>
        /// Zugriff auf die einzelnen Felder der Farbpalette
        /// </summary>
        /// <param name="index">Aktuelle Paletteneintragsnummer</param>
        /// <returns></returns>
        public Color this[int index]
        {
            // Reads the stored colour; the index must lie within the array.
            get { return colors[index]; }
            set { 
                // Stores first, then notifies, so handlers see the new value via the indexer.
                colors[index] = value;
                if (ColorChanged != null) ColorChanged(index, value);
            }
        }

        /// <summary>
        /// Returns the array itself, so writes through it raise no ColorChanged.
        /// </summary>
        public Color[] Items
        {
            get { return this.colors; }
        }

        /// <summary>
        /// Konstruktor für alle Felder der NGSettingsPalette: Sechs wählbare Farben.
        /// </summary>
        public NGSettingsPalette()
            : base()
        {
            // Six colours, indexes 0 to 5.
            this.colors = new Color[] {
                Color.FromRgb(31,73,125),
                Color.FromRgb(79,129,189),
                Color.FromRgb(192,80,77),
                Color.FromRgb(155,187,89),
                Color.FromRgb(128,100,162),
                Color.FromRgb(247,150,70)
            };
            this.Id = "Palette";
        }


        /// <summary>
        /// Accessor für alle Felder der NGSettingsPalette
        /// </summary>
        [NGObjectMappedProperty("colorvalue", NGProperty.PropertyTypes.TypeString, Domain = DomainPalette, Multiplicity = NGObjectMappedPropertyAttribute.PropertyMultiplicity.List)]
        public List<string> colorValue
        {
            get
            {
                // Builds a new list on each read, so editing the result does not change the
                // palette.
                List<string> newColors = new List<string>();
                foreach (Color currentColor in this.colors)
                {
                    // Adds a leading "#" to each converted colour.
                    newColors.Add("#" + NGColor.ConvertRGBToWebColor(currentColor));
                }
                return newColors;
            }
            set
            {
                // Writes in order from index 0; unreadable entries become white. Writes bypass the
                // indexer, so no ColorChanged is raised.
                int index = 0;
                foreach (string currentColor in value)
                {
                    this.colors[index] = NGColor.ConvertWebColorToRGB(currentColor, Colors.White);
                    index++;
                }
            }
        }
        /// <summary>
        /// Kompakte Methode um eine Kopie der NGSettingsPalette zu erstellen. Erstellt eine neue Instanz mit denselben
        /// Feldern wie die original NGSettingsPalette-Instanz.
        /// </summary>
        /// <returns></returns>
        public override NGObjectMapped Clone()
        {
            NGSettingsPalette newSettings = new NGSettingsPalette();
            this.CloneTo(newSettings);
            return newSettings;
        }

        /// <summary>
        /// Applies only dependencies whose module is NGSettingsPalette and whose property parses as
        /// an integer index.
        /// </summary>
        internal void ApplyDependencies(Dictionary<NGLayoutStyleImporter.NGDependecyId, NGDependency> dependencies)
        {
            NGDependency currentDependency;
            int currentdependencyIndex;
            foreach (KeyValuePair<NGLayoutStyleImporter.NGDependecyId, NGDependency> kvp in dependencies)
            {
                currentDependency = kvp.Value;
                if ((currentDependency.Module == "NGSettingsPalette") 
                    && int.TryParse(currentDependency.Property, out currentdependencyIndex))
                {
                    // sichern und validieren
                    Color copyOfCurrentColor = NGColor.ConvertWebColorToRGB(currentDependency.Value, Colors.Transparent);
                    if (copyOfCurrentColor != Colors.Transparent)
                    {   // Acessor auslösen
                        // Goes through the indexer so ColorChanged fires for each applied colour.
                        this[currentdependencyIndex] = copyOfCurrentColor;
                    }
                }
            }
        }
    }
}
