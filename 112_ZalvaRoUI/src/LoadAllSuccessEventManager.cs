/*
 * A weak event manager that forwards the LoadAllSuccess event of an NGObjectNamedController<T> to
 * IWeakEventListener listeners without the controller keeping them alive. AddListener and
 * RemoveListener go through CurrentManager, and the WeakEventManager base calls StartListening and
 * StopListening to hook DeliverEvent onto LoadAllSuccess and detach it.
 */
namespace ZalvaRo.UI
{
    using System;
    using System.Windows;

    public class LoadAllSuccessEventManager<T> : WeakEventManager where T : NGObjectNamed, new()
    {
        // Methods
        public static void AddListener(NGObjectNamedController<T> source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(NGObjectNamedController<T> source, IWeakEventListener listener)
        {
            CurrentManager.ProtectedRemoveListener(source, listener);
        }

        protected override void StartListening(object source)
        {
            ((NGObjectNamedController<T>)source).LoadAllSuccess += new Action<object, EventArgs>(DeliverEvent);
        }

        protected override void StopListening(object source)
        {
            ((NGObjectNamedController<T>)source).LoadAllSuccess -= new Action<object, EventArgs>(DeliverEvent);
        }

        // Properties
        public static LoadAllSuccessEventManager<T> CurrentManager
        {
            get
            {
                // Each closed generic type, one per T, is registered separately, so controllers of
                // different element types keep separate listener lists.
                Type managerType = typeof(LoadAllSuccessEventManager<T>);
                LoadAllSuccessEventManager<T> current = GetCurrentManager(managerType) as LoadAllSuccessEventManager<T>;
                if (current == null)
                {
                    current = new LoadAllSuccessEventManager<T>();
                    SetCurrentManager(managerType, current);
                }
                return current;
            }
        }
    }
}
