/*
 * A weak event manager that forwards NGPicture.CropChanged to IWeakEventListener listeners without
 * the picture holding strong references to them. AddListener and RemoveListener go through the
 * shared CurrentManager. The WeakEventManager base calls StartListening and StopListening per
 * source to hook DeliverEvent onto CropChanged and detach it.
 */
namespace ZalvaRo.UI
{
    using System;
    using System.Windows;

    public class CropChangedEventManager : WeakEventManager
    {
        // Methods
        public static void AddListener(NGPicture source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(NGPicture source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(object source)
        {
            ((NGPicture)source).CropChanged += new NGPicture.CropChangedDelegate(DeliverEvent);
        }

        protected override void StopListening(object source)
        {
            ((NGPicture)source).CropChanged -= new NGPicture.CropChangedDelegate(DeliverEvent);
        }

        // Properties
        public static CropChangedEventManager CurrentManager
        {
            get
            {
                Type managerType = typeof(CropChangedEventManager);
                // Created lazily on first use and registered with SetCurrentManager, so later
                // calls reuse the same instance.
                CropChangedEventManager current = GetCurrentManager(managerType) as CropChangedEventManager;
                if (current == null)
                {
                    current = new CropChangedEventManager();
                    SetCurrentManager(managerType, current);
                }
                return current;
            }
        }
    }
}
