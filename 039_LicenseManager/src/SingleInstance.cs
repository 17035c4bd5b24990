using System;

namespace LicenseManager
{
    /// <summary>
    /// The single instance control class: holds a named mutex for as long as the instance lives.
    /// </summary>
    class SingleInstance
    {
        /// <summary>
        /// The single instance mutex.
        /// </summary>
        private System.Threading.Mutex mutex;

        /// <summary>
        /// Is owning mutex.
        /// </summary>
        private readonly bool ownsMutex;

        /// <summary>
        /// Creates a class instance.
        /// </summary>
        public SingleInstance(string id)
        {
            mutex = new System.Threading.Mutex(true, id, out ownsMutex);
        }
    }
}
