/*
 * Paragraph type for the consent plugin, storing its consent entries as one text property marked
 * Localized. That property holds the XML string produced and read by the Items collection. Clone
 * and CreatePreview supply the copy and the preview element through the base paragraph's
 * overrides.
 */
using System;
using System.Windows;

using ZalvaRo;

namespace NGPluginParagraphConsentNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphConsent : NGPluginParagraph
    {
        public const String DomainParagraphConsent = "paragraphconsent";

        //--------------------
        #region Lifecycle

        public NGPluginParagraphConsent()
            : base()
        {
            PluginName = "NGPluginParagraphConsent";
            // It starts empty, which Items.ParseString reads as a list with no entries.
            Items = "";
        }

        #endregion
        //---------------------
        #region Public Properties

        #region Items

        [NGObjectMappedPropertyAttribute("items", NGProperty.PropertyTypes.TypeText, Domain = DomainParagraphConsent, Localized = true)]
        public string Items
        {
            get;
            set;
        }

        #endregion

        #endregion
        //---------------------
        #region Public Methods

        #region Clone

        public override NGObjectMapped Clone()
        {
            // A fresh instance is filled through CloneTo, so the copy has the concrete consent
            // type rather than the base type.
            NGPluginParagraphConsent result = new NGPluginParagraphConsent();
            CloneTo(result);
            return result;
        }

        #endregion

        #region CreatePreview

        public override FrameworkElement CreatePreview()
        {
            // A new Preview element is built on every call.
            return new Preview();
        }

        #endregion            

        #endregion
    }
}
