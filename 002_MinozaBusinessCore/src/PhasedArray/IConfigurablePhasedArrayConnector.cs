using Minoza.BusinessCore.Connector;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.PhasedArray
{
    /// <summary>
    /// Defines the parts of a phased array connector that only the capability has to know about, but not the user.
    /// </summary>
    internal interface IConfigurablePhasedArrayConnector : IPhasedArrayConnector
    {
        /// <summary>
        /// Raised when the configured element offset changes, including after a limit update.
        /// </summary>
        event ConfiguredElementOffsetChangeHandler ConfiguredElementOffsetChanged;

        /// <summary>
        /// Updates the maximum value of the element offset and reprograms if necessary
        /// </summary>
        void UpdateElementOffsetLimits(int lastUsedElement);
    }
}
