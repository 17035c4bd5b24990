using ZalvaRo.UI.Project;
using System.Windows;

namespace ProjectCentralNS
{
    /// <summary>
    /// Data for the clone project routed event.
    /// </summary>
    public class CloneProjectEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Get the source project.
        /// </summary>
        public NGProject SourceProject { get; private set; }

        /// <summary>
        /// Get the destination project.
        /// </summary>
        public NGProject DestinationProject { get; private set; }

        /// <summary>
        /// Include shop data.
        /// </summary>
        public bool IncludeShopData { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="routedEvent">Routed event.</param>
        /// <param name="sourceProject">The source project.</param>
        /// <param name="destinationProject">The destination project.</param>
        public CloneProjectEventArgs(RoutedEvent routedEvent, NGProject sourceProject, NGProject destinationProject, bool includeShopData) : base(routedEvent)
        {
            // The event carries both projects and the shop flag with private setters, so handlers
            // along the route read them but cannot change them.
            SourceProject = sourceProject;
            DestinationProject = destinationProject;
            // Whether shop data is copied as well is fixed when the event is raised.
            this.IncludeShopData = includeShopData;
        }

    } // class CloneProjectEventArgs
} // namespace ProjectCentralNS
