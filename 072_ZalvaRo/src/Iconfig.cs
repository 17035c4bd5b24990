/*
 * Declares the contracts that plugins implement for the host: each interface pairs display data
 * such as captions, names and images with operations the host calls. Eyecatcher, navigation and
 * layout-config plugins share one dependency pattern, where ExtractDependencies fills a list of
 * NGDependency owned by the caller. Page and paragraph factories create objects, editors and
 * property pages, and load or save them through an NGQueue with success and error delegates.
 * Several interfaces carry an NGSession through a Session property.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Xml.Linq;


namespace ZalvaRo
{

    //
    // ---------------------------------------------
    //
    public interface IPluginEyecatcher
    {
        String Caption { get; }
        String Name { get; }
        /// <summary>
        /// Returns nothing, so results come back only through the supplied list, which lets one
        /// list gather entries across several calls.
        /// </summary>
        void ExtractDependencies(String value, String module, String prefix, List<NGDependency> list);
        String ApplyDependency(String propertyId, String dependencyProperty, String oldValue, String newValue);
    }

    //
    // ---------------------------------------------
    //
    public interface IPluginGenericSettings {
        Boolean ShowConfig(Window parentWindow);
        /// <summary>
        /// The second overload also receives an NGItemList of NGPicture items. Both overloads
        /// report a Boolean outcome.
        /// </summary>
        Boolean ShowConfig(NGItemList<NGPicture> pictureList, Window parentWindow);
        /// <summary>
        /// Write-only, so the host can give the plugin a session but cannot read it back through
        /// this interface.
        /// </summary>
        NGSession Session {set;}
    }

    //
    // ---------------------------------------------
    //

    public interface IPluginLayout
    {
        
        NGSession Session { get; set; }
        Boolean ShowConfigUI(Window parent);
        String Caption { get; }
        String Name { get; }
        
        System.Windows.Media.Imaging.BitmapSource Image { get; }

        /// <summary>
        /// Both queue methods return void and report completion only through the success Action or
        /// the error delegate, so follow-up work belongs in the success callback.
        /// </summary>
        void QueueLoadLayoutSettingsFromFile(String filename, System.Action success, NGQueuedTask.ErrorDelegate error);
        void QueueApplyLayoutSettings(System.Action success, NGQueuedTask.ErrorDelegate error);
        /// <summary>
        /// Keyed by NGLayoutStyleImporter.NGDependecyId, so each id maps to at most one
        /// NGDependency.
        /// </summary>
        void ApplyDependencies(System.Collections.Generic.Dictionary<NGLayoutStyleImporter.NGDependecyId, NGDependency> dependencies);
    }

    //
    // ---------------------------------------------
    //

    public interface IPluginLayoutConfig
    {
        String Caption { get; }
        /// <summary>
        /// Unlike the eyecatcher variant, the input is a dictionary of string settings instead of a
        /// single value, and there is no prefix. Results go into the caller's list.
        /// </summary>
        void ExtractDependencies(String module, System.Collections.Generic.Dictionary<String, String> settings, System.Collections.Generic.List<NGDependency> dependencies);

    }
    public interface IPluginLayoutConfigFactory
    {
        String Name { get; }
        IPluginLayoutConfig Create(XElement element, NGSession session);

    }


    //
    // ---------------------------------------------
    //
    public interface IPluginNavigation
    {
        String Caption { get; }
        String Name { get; }
        NGPluginNavigation.Orientations Orientation { get; }
        /// <summary>
        /// IPluginParagraphFactory exposes string-to-string dictionaries with these same names.
        /// </summary>
        System.Collections.Generic.Dictionary<String, String> StandardPages { get; }
        System.Collections.Generic.Dictionary<String, String> StandardTopics { get; }

        /// <summary>
        /// Same pair of signatures as on IPluginEyecatcher.
        /// </summary>
        void ExtractDependencies(String value, String module, String prefix, System.Collections.Generic.List<NGDependency> list);
        String ApplyDependency(String propertyId, String dependencyProperty, String oldValue, String newValue);
    }

    /// <summary>
    /// Callback takes no arguments and returns nothing, so any state it needs must live in the
    /// implementing object.
    /// </summary>
    public interface IQueueable
    {
        void Callback();
    }

    //
    // ---------------------------------------------
    //
    public interface IPluginPageFactory
    {
        String Caption { get; }
        String Summary { get; }
        String Name { get; }            // unique name for each page factory
        String CategoryCaption { get; } // caption for the category for gallery
        System.Windows.Media.Imaging.BitmapSource Image { get; }

        NGPluginPage CreateNew();

        NGSession Session { get; set; }

        /// <summary>
        /// The NGObjectChange arrives through the success delegate instead of a return value, and
        /// callParameter is an untyped Object handed in with the request.
        /// </summary>
        void QueueSave(NGQueue queue, NGPluginPage objectToSave, Boolean saveProperties, Boolean saveGrants, Boolean changeOwner, Boolean resolveCollisions,
            NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, Object callParameter);

        /// <summary>
        /// Synchronous counterpart of QueueSave that returns the NGObjectChange directly and adds
        /// an updateObjectProperties flag the queued version lacks.
        /// </summary>
        NGObjectChange Save(NGPluginPage objectToSave, Boolean saveProperties, Boolean saveGrants, Boolean changeOwner, Boolean resolveCollisions, Boolean updateObjectProperties);

        /// <summary>
        /// Identifies the object by both object UID and revision UID, and the loaded NGPluginPage
        /// arrives through the success delegate.
        /// </summary>
        void QueueLoad(NGQueue queue, String objectUID, String revisionUID, Boolean loadProperties, Boolean loadGrants, Boolean loadPermissions,
            NGQueuedTask.SuccessDelegateWithParameters<NGPluginPage> success, NGQueuedTask.ErrorDelegateWithParameters error, Object callParameter);

        System.Collections.Generic.List<NGPluginPagePropertyPage> PropertyPages { get; }

        NGPluginPageEditorControl CreateEditorControl();
    }

    //
    // ---------------------------------------------
    public interface IPluginParagraphFactory
    {
        String Caption { get; }
        String Summary { get; }
        String Name { get; }
        String Author { get; }
        String CategoryCaption { get; } // caption for the category for gallery
        String InitialVersion { get; }
        System.Windows.Media.Imaging.BitmapSource Image { get; }
        System.Windows.Media.Imaging.BitmapSource Preview { get; }
        NGPluginParagraph CreateNew(Boolean displayGUI);

        NGSession Session { get; set; }

        /// <summary>
        /// The paragraph factory offers only queued save and load, with no synchronous Save like
        /// IPluginPageFactory has.
        /// </summary>
        void QueueSave(NGQueue queue, NGPluginParagraph objectToSave, Boolean saveProperties, Boolean saveGrants, Boolean changeOwner, Boolean resolveCollisions,
            NGQueuedTask.SuccessDelegateWithParameters<NGObjectChange> success, NGQueuedTask.ErrorDelegateWithParameters error, Object callParameter);

        void QueueLoad(NGQueue queue, String objectUID, String revisionUID, Boolean loadProperties, Boolean loadGrants, Boolean loadPermissions,
            NGQueuedTask.SuccessDelegateWithParameters<NGPluginParagraph> success, NGQueuedTask.ErrorDelegateWithParameters error, Object callParameter);

        System.Collections.Generic.List<NGPluginParagraphPropertyPage> PropertyPages { get; }

        NGPluginParagraphEditorControl CreateEditorControl();

        String HelpFile { get; }
        Int32 HandleDragOver(IDataObject draggedObject);
        System.Collections.Generic.Dictionary<String, String> StandardPages { get; }
        System.Collections.Generic.Dictionary<String, String> StandardTopics { get; }
        System.Collections.Generic.Dictionary<String, NGCookie> Cookies  { get; }
        System.Type TypeOfCreatedParagraphs { get; }
    }

    //
    // ---------------------------------------------
    //
    public interface IPluginPayment
    {
        String Caption { get; }
        String Summary { get; }
        String Author { get; }
        String Name { get; }
        Boolean ProviderRequired { get; }

        NGSession Session { get; set; }
        /// <summary>
        /// A payment plugin supplies its single property page through a method, whereas page and
        /// paragraph factories expose a PropertyPages list.
        /// </summary>
        NGPluginPaymentPropertyPage CreatePropertyPage();
        String DefaultSummary { get; }
        String DefaultCaption { get; }
        String LanguageResourceDictionaryURL { get; }
        String HelpFile { get; }
    }

    //
    // ---------------------------------------------
    //
    public interface IPluginTeaser
    {
        String Caption { get; }
        String Name { get; }
        String Author { get; }
        Boolean IsConfigurable { get; }
        NGSession Session { get ; set ; }
        DataTemplate PreviewTemplate { get; }
        Int32 Merit { get; }
        Boolean ShowConfigUI(System.Collections.Generic.Dictionary<String, String> configuration, Window owner);
    }

    /// <summary>
    /// Declares the same members as IPluginTeaser but is a separate type, so an object implementing
    /// one cannot be used as the other unless it implements both.
    /// </summary>
    public interface IPluginShopTeaser
    {
        String Caption { get; }
        String Name { get; }
        String Author { get; }
        Boolean IsConfigurable { get; }
        NGSession Session { get; set; }
        DataTemplate PreviewTemplate { get; }
        Int32 Merit { get; }
        Boolean ShowConfigUI(System.Collections.Generic.Dictionary<String, String> configuration, Window owner);
    }
}
