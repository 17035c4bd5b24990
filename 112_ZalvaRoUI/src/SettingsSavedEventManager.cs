/*
 * A weak event manager that forwards the SettingsSaved event of an NGSettingsController<T> to
 * IWeakEventListener listeners without the controller holding strong references to them.
 * AddListener and RemoveListener go through CurrentManager, and the WeakEventManager base calls
 * StartListening and StopListening to hook DeliverEvent onto SettingsSaved and detach it.
 */
namespace ZalvaRo.UI
{
    using System;
    using System.Windows;

    public class SettingsSavedEventManager<T> : WeakEventManager where T : NGSetting, new()
    {
        // Methods
        public static void AddListener(NGSettingsController<T> source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(NGSettingsController<T> source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(object source)
        {
            ((NGSettingsController<T>)source).SettingsSaved += new NGSettingsController<T>.SettingsSavedDelegate(DeliverEvent);
        }

        protected override void StopListening(object source)
        {
            ((NGSettingsController<T>)source).SettingsSaved -= new NGSettingsController<T>.SettingsSavedDelegate(DeliverEvent);
        }

        // Properties
        public static SettingsSavedEventManager<T> CurrentManager
        {
            get
            {
                // Each closed generic type, one per settings type T, is a separate manager with
                // its own registered instance, so saves of one settings type reach only that
                // type's listeners.
                Type managerType = typeof(SettingsSavedEventManager<T>);
                SettingsSavedEventManager<T> current = GetCurrentManager(managerType) as SettingsSavedEventManager<T>;
                if (current == null)
                {
                    current = new SettingsSavedEventManager<T>();
                    SetCurrentManager(managerType, current);
                }
                return current;
            }
        }
    }
}
