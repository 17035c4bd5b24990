/*
 * Keeps one settings object of type T for a session and loads and saves it through an
 * NGObjectController, either directly or through the session's primary queue. The load state on
 * the settings instance coordinates the queued calls. QueueLoad either starts a load, defers to a
 * load already in flight, or answers at once from an object that is already loaded. QueueSave
 * marks the object as saving until the server replies. A not-found reply counts as success and
 * leaves the current settings in place.
 */
#region Using directives

using System;

#endregion

namespace ZalvaRo
{
    public class NGSettingsController<T> where T : NGSetting, new()
    {
        public delegate void SettingsSavedDelegate(object sender, EventArgs args);
        public event SettingsSavedDelegate SettingsSaved;

        private T settings;
        private NGObjectController<T> settingsController;
        public T Settings
        {
            get { return this.settings; }
        }

        protected NGSession session;

        public NGSettingsController(NGSession session)
        {
            this.session = session;
            this.settingsController = new NGObjectController<T>(session);
            // A fresh T exists from the start, so Settings is not null before any load. Its
            // ObjectUID is the one Load and QueueLoad request.
            settings = new T();
        }

        public T Load()
        {
            try
            {
                // Replaces the settings field with the loaded object, unlike QueueLoad, which
                // keeps the same instance.
                settings = settingsController.Load(settings.ObjectUID, "", true, false, false);
            }
            catch (NGRestNotFoundException)
            {
            }
            // When the server reports not found, the existing settings are returned unchanged.
            return settings;
        }

        public void QueueLoad(NGQueuedTask.SuccessDelegate<T> success, NGQueuedTask.ErrorDelegate error)
        {
            switch (settings.LoadState)
            {
                case NGObject.LoadStates.Loading:
                    // A load is already pending, so ReQueueLoad is added to the same PrimaryQueue
                    // the pending load went to. When it runs, it reports whatever outcome that
                    // load left behind.
                    session.PrimaryQueue.Add(new NGSimpleQueuedTask<NGQueuedTask.SuccessDelegate<T>, NGQueuedTask.ErrorDelegate>(ReQueueLoad, success, error));
                    break;
                case NGObject.LoadStates.Normal:
                    if (success != null)
                        success(settings);
                    break;
                // Any state other than Loading and Normal, Error and Saving included, starts a
                // fresh load.
                default:
                    settings.LoadState = NGObject.LoadStates.Loading;
                    settingsController.QueueLoad(session.PrimaryQueue, settings.ObjectUID, "", true, false, false,
                        r =>
                        {
                            // The result is given to r.CloneTo together with the existing
                            // instance, instead of replacing the field. A reference taken from
                            // Settings earlier therefore remains the object that gets updated.
                            r.CloneTo(settings);
                            settings.LoadState = NGObject.LoadStates.Normal;
                            if (success != null)
                                success(settings);
                        },
                        x =>
                        {
                            // Not found is treated as success: the state becomes Normal and
                            // success receives the settings as they were.
                            if (x is NGRestNotFoundException)
                            {
                                settings.LoadState = NGObject.LoadStates.Normal;
                                if (success != null)
                                    success(settings);
                            }
                            else
                            {
                                settings.LoadState = NGObject.LoadStates.Error;
                                if (error != null)
                                    error(x);
                            }
                        });
                    break;
            }
        }

        /// <summary>
        /// Reports only settled states. If the state is still Loading, or any state other than
        /// Normal and Error, neither callback runs.
        /// </summary>
        public void ReQueueLoad(NGQueuedTask.SuccessDelegate<T> success, NGQueuedTask.ErrorDelegate error)
        {
            switch (settings.LoadState)
            {
                case NGObject.LoadStates.Normal:
                    if (success != null)
                        success(settings);
                    break;
                case NGObject.LoadStates.Error:
                    if (error != null)
                        error(settings.Error);
                    break;
            }
        }

        public void QueueSave(NGQueuedTask.SuccessDelegate<NGObjectChange> success, NGQueuedTask.ErrorDelegate error)
        {
            // Saving makes a later QueueLoad start a new load. The error path below leaves this
            // state in place.
            settings.LoadState = NGObject.LoadStates.Saving;
            settingsController.QueueSave(session.PrimaryQueue, settings, true, false, false, false,
                r =>
                {
                    settings.LoadState = NGObject.LoadStates.Normal;
                    // SettingsSaved fires before the caller's success callback, with null event
                    // arguments.
                    if (this.SettingsSaved != null)
                        this.SettingsSaved(this, null);
                    if (success != null)
                        success(r);
                },
                x =>
                {
                    if (error != null)
                        error(x);
                });
        }

        public void SaveToFile(string filename, T settingToSave, string version)
        {
            // The arguments are reordered for the inner controller, which takes the setting, then
            // the version, then the filename.
            settingsController.SaveToFile(settingToSave, version, filename);
        }

        public void LoadFromFile(string filename, T settingToLoad, string version)
        {
            settingsController.LoadFromFile(settingToLoad, version, filename);
        }

        public void QueueLoadFromFile(T settingToLoad, string version, string filename, NGQueuedTask.SuccessDelegate<T> success, NGQueuedTask.ErrorDelegate error)
        {
            // Forwards straight to the object controller. Neither the settings field nor its load
            // state is touched here.
            settingsController.QueueLoadFromFile(session.PrimaryQueue, settingToLoad, version, filename, success, error);
        }

    }
}
