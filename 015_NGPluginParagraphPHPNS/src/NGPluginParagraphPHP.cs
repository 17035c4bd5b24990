/*
 * Data object for a PHP paragraph. Each property is mapped by attribute to a named field in the
 * "paragraphphp" domain; the code and head code are localized text, and the rest are plain strings
 * or a bool. The editor control reads and writes these properties, while Clone and CreatePreview
 * serve the host.
 */
using System;
using System.Windows;
using ZalvaRo;

namespace NGPluginParagraphPHPNS
{
    [NGObjectMappedAttribute("NGPluginParagraph")]
    public class NGPluginParagraphPHP : NGPluginParagraph
    {
        public const string DomainParagraphPHP = "paragraphphp";

        public NGPluginParagraphPHP()
        {
            PluginName = "NGPluginParagraphPHP";
            // These defaults match the editor's fallbacks: "allwaysboxed" is its boxed mode, and
            // an empty Cache is the continuous option in WindowCache.
            Panorama = "allwaysboxed";
            Cache = "";
            Code = "";
            HeadCode = "";
            CookieId = "";
            ShowCookieMessage = true;
        }

        [NGObjectMappedProperty("code", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPHP, Localized = true)]
        public string Code { get; set; }
        [NGObjectMappedProperty("headcode", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphPHP, Localized = true)]
        public string HeadCode { get; set; }
        [NGObjectMappedProperty("cache", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPHP)]
        public string Cache { get; set; }
        [NGObjectMappedProperty("panorama", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPHP)]
        public string Panorama { get; set; }
        [NGObjectMappedProperty("cookieid", NGProperty.PropertyTypes.TypeString, Domain = DomainParagraphPHP)]
        public string CookieId { get; set; }
        [NGObjectMappedProperty("showcookiemessage", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphPHP)]
        public bool ShowCookieMessage { get; set; }

        public override NGObjectMapped Clone()
        {
            // A fresh instance is built first so its constructor defaults are set, and then
            // CloneTo copies the mapped values over them.
            NGPluginParagraphPHP newObject = new NGPluginParagraphPHP();
            CloneTo(newObject);
            return newObject;
        }

        public override FrameworkElement CreatePreview()
        {
            return new Preview();
        }
    }
}
