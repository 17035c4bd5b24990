/*
 * A weak event manager that forwards NGFileData.FileUpdated to IWeakEventListener listeners
 * without the file data keeping them alive. AddListener and RemoveListener go through the shared
 * CurrentManager, and the WeakEventManager base calls StartListening and StopListening to hook
 * DeliverEvent onto FileUpdated and detach it.
 */
namespace ZalvaRo.UI
{
    using System;
    using System.Windows;

    public class UpdatePictureEventManager : WeakEventManager
    {
        // Methods
        public static void AddListener(NGFileData source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(NGFileData source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(object source)
        {
            ((NGFileData)source).FileUpdated += new NGFileData.FileUpdatedDelegate(DeliverEvent);
        }

        protected override void StopListening(object source)
        {
            ((NGFileData)source).FileUpdated -= new NGFileData.FileUpdatedDelegate(DeliverEvent);
        }

        // Properties
        public static UpdatePictureEventManager CurrentManager
        {
            get
            {
                Type managerType = typeof(UpdatePictureEventManager);
                // Created lazily on first use and registered with SetCurrentManager, so later
                // calls reuse the same instance.
                UpdatePictureEventManager current = GetCurrentManager(managerType) as UpdatePictureEventManager;
                if (current == null)
                {
                    current = new UpdatePictureEventManager();
                    SetCurrentManager(managerType, current);
                }
                return current;
            }
        }
    }
}
