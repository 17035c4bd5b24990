using System;

namespace ProjectCentralNS {
    /// <summary>
    /// The single instance control class: holds a named mutex for as long as the instance lives.
    /// </summary>
    class SingleInstance {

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
        public SingleInstance(string id) {
            // ownsMutex is true only when this call created the named mutex, meaning no other
            // instance holds it.
            mutex = new System.Threading.Mutex(true, id, out ownsMutex);
        }

        /// <summary>
        /// Returns if this is the first instance running.
        /// </summary>
        public bool IsFirstInstance {
            get { return ownsMutex; }
        }
    }
}
