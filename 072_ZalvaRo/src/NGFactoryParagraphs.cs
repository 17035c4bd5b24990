/*
 * Generic factory base that creates, loads and saves plugin paragraphs of type T, plus the
 * property-page types those paragraphs use. Persistence goes through one NGObjectController<T>,
 * whose Session is also the factory's Session, so the session is set before loading or saving.
 * Saving is chained: the object is queued first, then file properties still missing on the server
 * are uploaded one at a time, and the caller's success runs only after the last upload.
 * NGPluginParagraphFactoryUnknown is a concrete factory for the base paragraph type that has no
 * images.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace ZalvaRo
{
    public abstract class NGPluginFactoryParagraph<T> : IPluginParagraphFactory where T : NGPluginParagraph, new()
    {
        //Properties that have to be shadowed

        public abstract string Caption { get; }
        public abstract string Summary { get; }
        public abstract string Author { get; }
        public abstract string Name { get; }
        public abstract string CategoryCaption { get; }

        //Local member data
        protected NGObjectController<T> paragraphController = new NGObjectController<T>();
        /// <summary>
        /// PropertyPages returns this same list, so pages added here are what callers see.
        /// </summary>
        protected List<NGPluginParagraphPropertyPage> propertyPages = new List<NGPluginParagraphPropertyPage>();

        protected abstract string ImageRessourceURL { get; }
        protected abstract string PreviewRessourceURL { get; }
        /// <summary>
        /// Null means no language dictionary is registered when the session is set.
        /// </summary>
        protected virtual string LanguageResourceDictionaryURL { get { return null; } }
        /// <summary>
        /// Cache for Image; it stays null while ImageRessourceURL is null.
        /// </summary>
        private BitmapImage pluginImage = null;
        private BitmapImage pluginPreview = null;
        public abstract string InitialVersion { get; }
        public virtual Dictionary<string, string> StandardPages
        {
            get
            {
                return null;
            }
        }
        public virtual Dictionary<string, string> StandardTopics
        {
            get
            {
                return null;
            }
        }
        public virtual Dictionary<string, NGCookie> Cookies
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Factory is assigned before the configuration dialog runs, so OnShowConfigGUI sees a
        /// complete paragraph. With displayGUI false the paragraph is returned at once. With true
        /// it is returned only if OnShowConfigGUI returns true, otherwise null, so callers must
        /// treat null as a cancelled creation.
        /// </summary>
        public NGPluginParagraph CreateNew(bool displayGUI)
        {
            T paragraph = new T();
            paragraph.Factory = this;
            if (!displayGUI || (displayGUI && OnShowConfigGUI(paragraph, Session)))
                return paragraph;
            else
                return null;
        }

        public virtual bool OnShowConfigGUI(T paragraph, NGSession session)
        {
            return true;
        }
        // Properties

        public BitmapSource Image
        {
            get
            {
                // The image is built once on first access and then reused. A null URL returns null
                // without caching, so the URL is checked again on the next read.
                if (pluginImage == null)
                {
                    if (ImageRessourceURL != null)
                    {
                        pluginImage = new BitmapImage();
                        // For BitmapImage to load from UriSource, it must be set between BeginInit
                        // and EndInit.
                        pluginImage.BeginInit();
                        pluginImage.UriSource = new Uri(ImageRessourceURL);
                        pluginImage.EndInit();
                    }
                    else
                        return null;
                }
                return pluginImage;
            }
        }

        public NGSession Session
        {
            get
            { 
                return paragraphController.Session;
            }
            set
            {
                // The old value is captured before the controller is updated, so OnSessionChanged
                // can receive both values.
                NGSession lastValue = paragraphController.Session;
                paragraphController.Session = value;
                // Session reads back from the controller, which now holds the new value, so the
                // dictionary is registered with the session just set; this happens on every
                // assignment.
                if (LanguageResourceDictionaryURL != null)
                    Session.LanguageRessourceController.AddURL(LanguageResourceDictionaryURL);
                OnSessionChanged(lastValue, value);
            }
        }

        public virtual void OnSessionChanged(NGSession oldValue, NGSession newValue)
        {
        }

        // Save & Load

        public virtual void QueueSave(NGQueue queue, NGPluginParagraph objectToSave, bool saveProperties, bool saveGrants, bool changeOwner, bool resolveCollisions, 
            NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
        {
            // The controller's success is wrapped so that file uploads run after the object is
            // saved. The caller's success is passed on to QueueUploadFiles and receives the
            // NGObjectChange from this first step.
            paragraphController.QueueSave(queue, (T)objectToSave, saveProperties, saveGrants, changeOwner, false,
                (NGObjectChange result, object parameter) =>
                {
                    QueueUploadFiles(queue, objectToSave, success, error, callParameter, result);
                }, error, callParameter);
        }

        /// <summary>
        /// Finds the first file property whose local cache is Complete and whose server state is
        /// Missing, queues its upload and returns. The upload's success callback calls this method
        /// again, which rescans from the start. When a scan finds no such property, success gets
        /// the saved object's change. Example: two pending files lead to three passes, two uploads,
        /// then success. An upload error goes to error and ends the chain.
        /// </summary>
        private void QueueUploadFiles(NGQueue queue, NGPluginParagraph paragraphToSave, NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter, NGObjectChange result)
        {
            foreach (NGProperty f in paragraphToSave.Properties)
            {
                if (f.Type == NGProperty.PropertyTypes.TypeFile && f.FileData.StateLocalCache == NGFileData.States.Complete && f.FileData.StateServer == NGFileData.States.Missing)
                {
                    paragraphController.QueueUploadFile(queue, (T)paragraphToSave, f.FileData,
                        delegate (bool r)
                        {
                            QueueUploadFiles(queue, paragraphToSave, success, error, callParameter, result);
                        },
                        delegate (Exception x)
                        {
                            if (error != null)
                                error(x, callParameter);
                        },
                        null, null);
                    // Stops the scan so only one upload is queued at a time; the rest wait for the
                    // callback.
                    return;
                };
            }
            if (success != null)
                success(result, callParameter);
        }

        public virtual void QueueLoad(NGQueue queue, string objectUID, string revisionUID, bool loadProperties, bool loadGrants, bool loadPermissions,
            NGQueuedTask.SuccessDelegateWithParameters<NGPluginParagraph> success, NGQueuedTask.ErrorDelegateWithParameters error, object callParameter)
        {
            // Adapts the controller's typed T callback to the factory's NGPluginParagraph callback
            // and skips a null success.
            paragraphController.QueueLoad(queue, objectUID, revisionUID, loadProperties, loadGrants, loadPermissions,
                (T r, object p) => {
                    if (success != null)
                        success(r, p);
                }, error, callParameter);
        }

        public List<NGPluginParagraphPropertyPage> PropertyPages
        {
            get { return propertyPages; }
        }

        public virtual NGPluginParagraphEditorControl CreateEditorControl()
        {
            return null;
        }

        public virtual string HelpFile
        {
            get { return ""; /* Overwrite in factory class !*/}
        }

        public virtual int HandleDragOver(IDataObject draggedObject)
        {
            return -1;
        }

        public Type TypeOfCreatedParagraphs
        {
            get { return typeof(T); }
        }

        public virtual void ApplyDraggedData(IDataObject draggedObject)
        {
        }

        public BitmapSource Preview
        {
            get
            {
                // Uses the same lazy, cache-on-success pattern as Image.
                if (pluginPreview == null)
                {
                    if (PreviewRessourceURL != null)
                    {
                        pluginPreview = new BitmapImage();
                        pluginPreview.BeginInit();
                        pluginPreview.UriSource = new Uri(PreviewRessourceURL);
                        pluginPreview.EndInit();
                    }
                    else
                        return null;
                }
                return pluginPreview;
            }
        }
    }

    /// <summary>
    /// Fallback factory for the base NGPluginParagraph type; both image URLs are null, so Image and
    /// Preview always return null.
    /// </summary>
    public class NGPluginParagraphFactoryUnknown : NGPluginFactoryParagraph<NGPluginParagraph>
    {
        public override string Caption
        {
            get { return "(Unbekannt)"; }
        }

        public override string Summary
        {
            get { return ""; }
        }

        public override string Name
        {
            get { return "NGPluginParagraph"; }
        }

        public override string CategoryCaption
        {
            get { return ""; }
        }

        public override string Author
        {
            get { return ""; }
        }

        protected override string ImageRessourceURL
        {
            get { return null; }
        }

         protected override string PreviewRessourceURL
        {
            get { return null; }
        }

         public override string InitialVersion
        {
            get { return "1.0"; }
        }
    }

    /// <summary>
    /// Pairs a page caption with a delegate that builds its control; CreateControl invokes the
    /// delegate on every call and caches nothing.
    /// </summary>
    public class NGPluginParagraphPropertyPage
    {
        private string caption;
        Func<NGPluginParagraphPropertyPageControl> createControlDelegate;

        public string Caption
        {
            get { return caption; }
        }

        public NGPluginParagraphPropertyPageControl CreateControl()
        {
            return createControlDelegate();
        }

        public NGPluginParagraphPropertyPage(string caption, Func<NGPluginParagraphPropertyPageControl> createControlDelegate)
        {
            this.caption = caption;
            this.createControlDelegate = createControlDelegate;
        }
    }

    /// <summary>
    /// Base control for one property page; like the editor control, its defaults leave the
    /// paragraph unchanged and accept all input.
    /// </summary>
    public class NGPluginParagraphPropertyPageControl : UserControl
    {
        public static readonly DependencyProperty SessionProperty =
                DependencyProperty.Register("Session", typeof(NGSession), typeof(NGPluginParagraphPropertyPageControl),
                    new UIPropertyMetadata(null));

        public NGSession Session
        {
            get { return (NGSession)GetValue(SessionProperty); }
            set { SetValue(SessionProperty, value); }
        }

        public virtual void WriteToControls(NGPluginParagraph paragraph)
        {
        }

        public virtual void ReadFromControls(NGPluginParagraph paragraph)
        {
        }

        public virtual bool Validate(bool displayWarnings)
        {
            return true;
        }
    }
}
