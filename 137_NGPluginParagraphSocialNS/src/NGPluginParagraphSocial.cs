/*
 * Holds one social paragraph's settings as six boolean flags: show and permission for each of
 * three networks. Each flag is mapped by key within the "paragraphsocial" domain. The constructor
 * sets every flag to true and PreviewData to "ftg", which is the string ReadFromControls would
 * build with all three networks shown. CreatePreview returns a Preview control bound to this
 * object's PreviewData.
 */
using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using ZalvaRo;
using ZalvaRo.UI;

namespace NGPluginParagraphSocialNS
{
    [NGObjectMapped("NGPluginParagraph")]
    public class NGPluginParagraphSocial : NGPluginParagraph
    {
        /// <summary>
        /// The defaults keep PreviewData in step with the show flags. If a default show flag
        /// changes, the letter string must change to match.
        /// </summary>
        public NGPluginParagraphSocial()
        {
            PluginName = "NGPluginParagraphSocial";

            ShowFacebook = true;
            ShowTwitter = true;
            ShowGooglePlus = true;
            PermFacebook = true;
            PermGooglePlus = true;
            PermTwitter = true;

            PreviewData = "ftg";

        }


        #region Properties
        [NGObjectMappedProperty("showfacebook", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSocial)]
        public bool ShowFacebook { get; set; }
       
        [NGObjectMappedProperty("showtwitter", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSocial)]
        public bool ShowTwitter { get; set; }

        [NGObjectMappedProperty("showgoogleplus", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSocial)]
        public bool ShowGooglePlus { get; set; }

        [NGObjectMappedProperty("permfacebook", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSocial)]
        public bool PermFacebook { get; set; }

        [NGObjectMappedProperty("permtwitter", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSocial)]
        public bool PermTwitter { get; set; }
        
        [NGObjectMappedProperty("permgoogleplus", NGProperty.PropertyTypes.TypeBool, Domain = DomainParagraphSocial)]
        public bool PermGooglePlus { get; set; }

        /// <summary>
        /// This domain is shared by all six mapped properties.
        /// </summary>
        public const String DomainParagraphSocial = "paragraphsocial";
        #endregion

        /// <summary>
        /// The new instance starts from the constructor defaults, and CloneTo then fills it from
        /// this instance.
        /// </summary>
        public override NGObjectMapped Clone()
        {
            NGPluginParagraphSocial resultClone = new NGPluginParagraphSocial();
            CloneTo(resultClone);
            return resultClone;
        }

        public override FrameworkElement CreatePreview()
        {
            Preview preview = new Preview();
            
            // The binding uses this paragraph as its source, so the preview reads PreviewData
            // through the binding rather than holding a fixed string.
            Binding binding = new Binding("PreviewData");
            binding.Source = this;

            preview.SetBinding(Preview.PreviewDataProperty, binding);

            return preview;
        }

    }
}
