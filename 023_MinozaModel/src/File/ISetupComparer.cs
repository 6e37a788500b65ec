using Minoza.BusinessCore.Setup;
using Minoza.Model.Setup;

namespace Minoza.Model.File
{
    /// <summary>
    /// Compares the current setup with another one.
    /// </summary>
    public interface ISetupComparer
    {
        /// <summary>
        /// The setup later changes are detected against.
        /// </summary>
        void SetLastLoadedSetup(ModelSetup modelSetup, BusinessSetup businessSetup);
    }
}
