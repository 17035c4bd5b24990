/*
 * Factory for the default page plugin: it builds the editor and the paragraph-stream property
 * page, supplies localized captions, and creates the page's paragraph streams after it is saved.
 * The five stream definitions and the property page are set up once in the constructor and reused
 * by every save and every property page request.
 */
using System.Collections.Generic;

using ZalvaRo;

namespace NGPluginPageDefaultNS
{
    public class NGPluginPageFactoryDefault : NGPluginFactoryPage<NGPluginPageDefault>
    {
        #region Fields

        private PluginResources pluginResources = new PluginResources();
        /// <summary>
        /// Key and localized caption of each stream created for a new page, reused unchanged by
        /// every OnSaved call.
        /// </summary>
        private List<NGParagraphStreamController.ParagraphStreamCreateParameters> usedParagraphStreams = new List<NGParagraphStreamController.ParagraphStreamCreateParameters>();

        #endregion
        #region Constructors

        public NGPluginPageFactoryDefault()
        {
            // The property page is registered with a factory method, so each call to
            // CreatePropertyPageParagraphStreams builds a new control bound to Session.
            propertyPages.Add(new NGPluginPagePropertyPage((string)pluginResources["paragraphStreams"], CreatePropertyPageParagraphStreams));
            usedParagraphStreams.Add(new NGParagraphStreamController.ParagraphStreamCreateParameters("header", (string)pluginResources["header"]));
            usedParagraphStreams.Add(new NGParagraphStreamController.ParagraphStreamCreateParameters("sidebarleft", (string)pluginResources["sidebarleft"]));
            usedParagraphStreams.Add(new NGParagraphStreamController.ParagraphStreamCreateParameters("content", (string)pluginResources["content"]));
            usedParagraphStreams.Add(new NGParagraphStreamController.ParagraphStreamCreateParameters("sidebarright", (string)pluginResources["sidebarright"]));
            usedParagraphStreams.Add(new NGParagraphStreamController.ParagraphStreamCreateParameters("footer", (string)pluginResources["footer"]));
        }

        #endregion
        #region Methods

        public override NGPluginPageEditorControl CreateEditorControl()
        {
            return new EditorControlDefault(Session);
        }

        protected override void OnSaved(NGQueue queue, NGPluginPage objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, bool resolveCollisions, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter, NGObjectChange result)
        {
            // Streams are created only for pages with an empty revision UID: the page's existing
            // children are loaded first and passed with the stream list to
            // QueueCreateParagraphStreams, which also receives success and the original result.
            // Pages with a revision skip this and report success with a null change.
            if (objectToSave.RevisionUID == "")
            {
                Session.ParagraphStreamController.QueueLoadChildren(objectToSave.ObjectUID, objectToSave.RevisionUID,
                    (r) =>
                        {
                            Session.ParagraphStreamController.QueueCreateParagraphStreams(usedParagraphStreams, r, success, error, callParameter, result);
                        },
                    (x) =>
                        {
                            if (error != null)
                            {
                                // Load failures are reported with the caller's callParameter, as
                                // in the success path.
                                error(x, callParameter);
                            }
                        },
                    false, false);
            }
            else
            {
                if (success != null)
                {
                    success(null, callParameter);
                }
            }
        }

        public override string Caption
        {
            get
            {
                return (string)pluginResources["factoryCaption"];
            }
        }

        public override string Summary
        {
            get
            {
                return (string)pluginResources["factorySummary"];
            }
        }

        public override string Name
        {
            get
            {
                // Fixed rather than localized, and equal to the PluginName set by
                // NGPluginPageDefault.
                return "NGPluginPageDefault";
            }
        }

        public override string CategoryCaption
        {
            get
            {
                return (string)pluginResources["factoryCategoryCaption"];
            }
        }

        private NGPluginPagePropertyPageControl CreatePropertyPageParagraphStreams()
        {
            return new PropertyPageControlParagraphStreams(Session);
        }

        protected override string ImageRessourceURL
        {
            get
            {
                // Pack URI to the preview image embedded in the NGPluginPageDefault assembly.
                return "pack://application:,,,/NGPluginPageDefault;component/Images/PluginPreview.png";
            }
        }

        #endregion
    }
}
