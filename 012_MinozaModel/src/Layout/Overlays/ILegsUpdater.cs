using BaseUtil.Net.Collections;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Specimen;
using Minoza.Model.Display;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net;

namespace Minoza.Model.Layout.Overlays
{
    /// <summary>
    /// Updates the sizes and positions of the scan overlay legs.
    /// </summary>
    internal interface ILegsUpdater
    {       
        /// <summary>
        /// Bind to scan configuration and can subscribe to events here.
        /// </summary>
        /// <param name="legs">Current legs to observe and be populated by updater.</param>
        /// <param name="referenceAxis">The axis relative to which the legs are positioned.</param>
        /// <param name="legOrientation">The leg orientation along the reference axis.</param>
        /// <param name="specimen">The specimen with overlay and weld solid.</param>
        /// <param name="showLegs">Detects whether should show or hide legs.</param>
        /// <param name="showMultipleLegs">Detects whether only one or multiple legs will be shown.</param>
        void BindToConfiguration(
            IObservableList<Leg> legs,
            IAxis referenceAxis,
            Orientation legOrientation,
            ISpecimen specimen,
            IValueProperty<bool> showLegs,
            IValueProperty<bool> showMultipleLegs);

        /// <summary>
        /// Unbind from current configuration and can unsubscribe from events.
        /// </summary>
        void UnbindFromConfiguration();
    }
}
