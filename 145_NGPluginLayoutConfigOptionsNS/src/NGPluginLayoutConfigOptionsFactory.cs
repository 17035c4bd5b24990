/*
 * Builds an NGPluginLayoutConfigOptions from an XML element. The element's caption and id
 * attributes become the plugin's. Each child element whose name matches an option kind and that
 * has an id attribute then becomes one option, in document order, with the child's text as its
 * Caption.
 */
using ZalvaRo;
using System.Xml.Linq;

namespace NGPluginLayoutConfigOptionsNS
{
    public class NGPluginLayoutConfigOptionsFactory : IPluginLayoutConfigFactory
    {
        /// <summary>
        /// This is also returned as Name.
        /// </summary>
        private const string Id = "NGPluginLayoutConfigOptions";

        public string Name
        {
            get { return Id; }
        }

        public IPluginLayoutConfig Create(XElement element, NGSession session)
        {
            var lh = new NGPluginLayoutConfigOptions();
            lh.session = session;
            lh.Caption = element.SafeAttribute("caption", "");
            lh.id = element.SafeAttribute("id", "");

            // Children with an unknown name or no id attribute are skipped. The checks are
            // separate ifs rather than else-if, but the names all differ, so a child matches at
            // most one.
            foreach (var option in element.Elements())
            {
                if (option.Name == "option" && option.Attribute("id") != null)
                {
                    // Example: <option id="showDate">Show date</option> gives an NGOptionBool with
                    // Id "showDate" and Caption "Show date", with info read through SafeAttribute
                    // with "" as the default.
                    lh.options.Add(new NGOptionBool(option.Attribute("id").Value, option.Value, option.SafeAttribute("info", "")));
                }
                if (option.Name == "text" && option.Attribute("id") != null)
                {
                    lh.options.Add(new NGOptionText(option.Attribute("id").Value, option.Value, option.SafeAttribute("info", "")));
                }
                if (option.Name == "url" && option.Attribute("id") != null)
                {
                    lh.options.Add(new NGOptionUrl(option.Attribute("id").Value, option.Value, option.SafeAttribute("info", "")));
                }
                if (option.Name == "email" && option.Attribute("id") != null)
                {
                    lh.options.Add(new NGOptionEmail(option.Attribute("id").Value, option.Value, option.SafeAttribute("info", "")));
                }
                if (option.Name == "string" && option.Attribute("id") != null)
                {
                    lh.options.Add(new NGOptionString(option.Attribute("id").Value, option.Value, option.SafeAttribute("info", "")));
                }
                if (option.Name == "radio" && option.Attribute("id") != null)
                {
                    // The "options" attribute is read through Attribute(...).Value, so a radio or
                    // combo element without it throws NullReferenceException and no plugin is
                    // returned.
                    lh.options.Add(new NGOptionRadio(option.Attribute("id").Value, option.Value, option.Attribute("options").Value, option.SafeAttribute("info", "")));
                }
                if (option.Name == "combo" && option.Attribute("id") != null)
                {
                    lh.options.Add(new NGOptionCombo(option.Attribute("id").Value, option.Value, option.Attribute("options").Value, option.SafeAttribute("info", "")));
                }
                if (option.Name == "slider" && option.Attribute("id") != null)
                {
                    // The min and max attributes are read the same way, so a slider without either
                    // one throws as well.
                    lh.options.Add(new NGOptionSlider(option.Attribute("id").Value, option.Value, NG.StringToInt(option.Attribute("min").Value), NG.StringToInt(option.Attribute("max").Value), option.SafeAttribute("info", "")));
                }
                if (option.Name == "style" && option.Attribute("id") != null)
                {
                    // The url attribute is required in the same way, while height is read through
                    // SafeAttribute with 16 as the default.
                    lh.options.Add(new NGOptionStyle(option.Attribute("id").Value, option.Value, option.Attribute("url").Value, option.SafeAttribute("height", 16), option.SafeAttribute("info", "")));
                }
                if (option.Name == "cropratio" && option.Attribute("id") != null)
                {
                    lh.options.Add(new NGOptionCropRatio(option.Attribute("id").Value, option.Value, option.SafeAttribute("info", "")));
                }

            }

            return lh;
        }
    }
}
