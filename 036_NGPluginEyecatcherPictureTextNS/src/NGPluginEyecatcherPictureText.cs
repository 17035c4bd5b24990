/*
 * Plugs the picture-with-text eyecatcher into the host. It names itself with ID, takes its caption
 * from the plugin resources and creates the edit and preview controls. It also maps the picture
 * and colour references inside a stored value to dependency keys. ExtractDependencies and
 * ApplyDependency share one key scheme: the property prefix, the picture-text suffix, then a part
 * suffix and the item's position in Data. Both parse the value with NGValuePictureText, split Data
 * on '~' into items, and split each unescaped item on '|' into fields. Items are recognised only
 * by their first field and their exact field count.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows;
using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginEyecatcherPictureTextNS
{
    public class NGPluginEyecatcherPictureText: IPluginEyecatcher, IPluginEyecatcherUI
    {
        #region Constants

        public const string ID = "NGPluginEyecatcherPictureText";

        private const string PrefixPictureText = ".picturetext";
        private const string PrefixPicture = ".picturetext";
        private const string PrefixHeading = ".heading";
        private const string PrefixText = ".text";
        private const string PrefixHyperlink = ".hyperlink";
        private const string PrefixSearchColor = ".searchcolor";
        private const string PrefixSearchBackground = ".searchbackground";
        private const string PrefixSearchBorderColor = ".searchbordercolor";

        #endregion

        #region IPluginEyecatcherUI

        #region Properties

        public string Caption
        {
            get
            {
                return (string)PluginResources.Instance["caption"];
            }
        }

        public string Name
        {
            get
            {
                return ID;
            }
        }

        public NGSession Session { get; set; }

        #endregion

        #region Methods

        public FrameworkElement CreateEditControl(PropertyItemEyecatcher propertyItem)
        {
            return new EditControl(propertyItem);
        }

        public FrameworkElement CreatePreviewControl(PropertyItemEyecatcher propertyItem)
        {
            return new PreviewControl(propertyItem);
        }

        #endregion

        #endregion

        #region IPluginEyecatcher

        #region Methods

        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list)
        {
            // Keys are built from this extended prefix. For example, prefix "p" gives the picture
            // key "p.picturetext.picturetext", and, when the third item is a heading, the key
            // "p.picturetext.heading.2".
            prefix = prefix + PrefixPictureText;

            NGValuePictureText ngValue = new NGValuePictureText(value);

            // An empty picture UID, as in the parser's defaults, adds no picture dependency.
            if (ngValue.PictureUID != "")
            {
                list.Add(NGDependency.NewPicture(module, prefix + PrefixPictureText, ngValue.PictureUID));
            }

            // Empty Data still yields one empty item, which matches no kind and adds nothing.
            string[] items = ngValue.Data.Split('~');
            int index = 0;
            foreach (string item in items)
            {
                string[] parts = NG.UnEscapeTilde(item).Split('|');
                // A 14-field head item keeps its colour in field 10. A 9-field text item keeps its
                // text and hyperlink colours in fields 6 and 7. A 15-field search item keeps
                // colour, background and border colour in fields 5, 6 and 7.
                if (parts.Length == 14 && parts[0] == "head")
                {
                    list.Add(NGDependency.NewColor(module, prefix + PrefixHeading + "." + index.ToString(), parts[10]));
                }
                else if (parts.Length == 9 && parts[0] == "text")
                {
                    list.Add(NGDependency.NewColor(module, prefix + PrefixText + "." + index.ToString(), parts[6]));
                    list.Add(NGDependency.NewColor(module, prefix + PrefixHyperlink + "." + index.ToString(), parts[7]));
                }
                else if (parts.Length == 15 && parts[0] == "search")
                {
                    list.Add(NGDependency.NewColor(module, prefix + PrefixSearchColor + "." + index.ToString(), parts[5]));
                    (new NGBackground(parts[6])).AppendToDependencyList(module, prefix + PrefixSearchBackground + "." + index.ToString(), list);
                    list.Add(NGDependency.NewColor(module, prefix + PrefixSearchBorderColor + "." + index.ToString(), parts[7]));
                }
                // The index advances for every item, recognised or not, so a key's number is the
                // item's position in Data and ApplyDependency finds it again by the same count.
                index++;
            }
        }

        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue)
        {
            string prefix = propertyId + PrefixPictureText;

            // Null is returned here, and also whenever no item matches, in place of a new value.
            if (!dependencyProperty.StartsWith(prefix))
            {
                return null;
            }

            NGValuePictureText ngValue = new NGValuePictureText(oldValue);

            // The picture key replaces only the UID and keeps the scale, override and Data.
            if (dependencyProperty == prefix + PrefixPictureText)
            {
                ngValue.PictureUID = newValue;
                return ngValue.ToString();
            }

            string[] items = ngValue.Data.Split('~');
            bool changed = false;

            // i plays the role of the index in ExtractDependencies; the first matching key
            // rewrites one field and stops the loop.
            for (int i = 0; i < items.Length; i++)
            {
                string[] parts = NG.UnEscapeTilde(items[i]).Split('|');
                if (parts.Length == 14 && parts[0] == "head")
                {
                    if (dependencyProperty == prefix + PrefixHeading + "." + i.ToString())
                    {
                        parts[10] = newValue;
                        items[i] = string.Join("|", parts);
                        changed = true;
                        break;
                    }
                }
                else if (parts.Length == 9 && parts[0] == "text")
                {
                    if (dependencyProperty == prefix + PrefixText + "." + i.ToString())
                    {
                        parts[6] = newValue;
                        items[i] = string.Join("|", parts);
                        changed = true;
                        break;
                    }
                    else if (dependencyProperty == prefix + PrefixHyperlink + "." + i.ToString())
                    {
                        parts[7] = newValue;
                        items[i] = string.Join("|", parts);
                        changed = true;
                        break;
                    }
                }
                else if (parts.Length == 15 && parts[0] == "search")
                {
                    if (dependencyProperty == prefix + PrefixSearchColor + "." + i.ToString())
                    {
                        parts[5] = newValue;
                        items[i] = string.Join("|", parts);
                        changed = true;
                        break;
                    }
                    else if (dependencyProperty.StartsWith(prefix + PrefixSearchBackground + "." + i.ToString() + "."))
                    {
                        NGBackground background = new NGBackground(parts[6]);
                        // The background keys carry a suffix (".color", ".picture", ...), so the
                        // key is matched by its prefix; the background gets the full key and picks
                        // the part by that suffix.
                        background.ApplyDependency(dependencyProperty, newValue);
                        // The changed background is serialised back into field 6 before the item
                        // is joined again with '|'.
                        parts[6] = background.ToString();
                        items[i] = string.Join("|", parts);
                        changed = true;
                        break;
                    }
                    else if (dependencyProperty == prefix + PrefixSearchBorderColor + "." + i.ToString())
                    {
                        parts[7] = newValue;
                        items[i] = string.Join("|", parts);
                        changed = true;
                        break;
                    }
                }
            }

            // Data is rebuilt by joining the items with '~' and stored back, so the returned
            // string is the whole value with one field replaced.
            if (changed)
            {
                StringBuilder newData = new StringBuilder();
                foreach (string item in items)
                {
                    if (newData.Length > 0)
                    {
                        newData.Append("~");
                    }
                    newData.Append(NG.EscapeTilde(item));
                }
                ngValue.Data = newData.ToString();
                return ngValue.ToString();
            }
            else
            {
                return null;
            }
        }
        #endregion

        #endregion
    }
}
