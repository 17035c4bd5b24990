/*
 * Connects the gallery eyecatcher to the host by supplying its caption, the ID used as its name,
 * and its edit and preview controls. It also exposes the gallery's three colours as named
 * dependencies, so they can be listed and later replaced inside the stored value string.
 */
using NGPluginEyecatcherGalleryNS;
using ZalvaRo;
using ZalvaRo.UI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace NGPluginEyecatcherGalleryNS {
    public class NGPluginEyecatcherGallery : IPluginEyecatcher, IPluginEyecatcherUI {

        public const string ID = "NGPluginEyecatcherGallery";

        private const string PrefixGallery = ".gallery";
        private const string PrefixColor = ".color";
        private const string PrefixColorHover = ".colorhover";
        private const string PrefixColorSelected = ".colorselected";

        public string Caption {
            get {
                return (string)pluginResources["caption"];
            }
        }

        public string Name {
            get {
                return ID;
            }
        }

        public NGSession Session { get; set; }

        private PluginResources pluginResources = new PluginResources();

        public FrameworkElement CreateEditControl(PropertyItemEyecatcher propertyItem) {
            return new EditControl(propertyItem);
        }

        public FrameworkElement CreatePreviewControl(PropertyItemEyecatcher propertyItem) {
            return new PreviewControl(propertyItem);
        }

        /// <summary>
        /// Appends three colour entries named prefix.gallery.color, .colorhover and .colorselected.
        /// An unreadable value still yields three entries, holding NGValueGallery's defaults.
        /// </summary>
        public void ExtractDependencies(string value, string module, string prefix, List<NGDependency> list) {
            prefix = prefix + PrefixGallery;
            var gallery = new NGValueGallery(value);
            list.Add(NGDependency.NewColor(module, prefix + PrefixColor, gallery.Color));
            list.Add(NGDependency.NewColor(module, prefix + PrefixColorHover, gallery.ColorHover));
            list.Add(NGDependency.NewColor(module, prefix + PrefixColorSelected, gallery.ColorSelected));
        }

        public string ApplyDependency(string propertyId, string dependencyProperty, string oldValue, string newValue) {
            var id = propertyId + PrefixGallery;
            // Returns null when the dependency does not belong to this property's gallery. For
            // example, with propertyId p1 only names starting with p1.gallery are handled.
            if (!dependencyProperty.StartsWith(id)) {
                return null;
            } else {
                var ng = new NGValueGallery(oldValue);
                // Exact comparisons are needed because p1.gallery.color is also a prefix of the
                // hover and selected names, and an unknown suffix falls through to null. The
                // fallback colour passed for each field matches the one the NGValueGallery parser
                // uses.
                if (dependencyProperty == id + PrefixColor) {
                    ng.Color = NGColor.ConvertWebColorToRGB(newValue, Colors.White);
                    return ng.ToString();
                } else if (dependencyProperty == id + PrefixColorHover) {
                    ng.ColorHover = NGColor.ConvertWebColorToRGB(newValue, Color.FromRgb(240, 240, 240));
                    return ng.ToString();
                } else if (dependencyProperty == id + PrefixColorSelected) {
                    ng.ColorSelected = NGColor.ConvertWebColorToRGB(newValue, Color.FromRgb(221, 221, 221));
                    return ng.ToString();
                }
                return null;
            }
        }
    }
}
