using Minoza.BusinessCore.Setup;
using Minoza.Model.Setup;

namespace Minoza.FileAccess
{
    /// <summary>
    /// This class will provide location to access all related FileAccess classes as fields
    /// </summary>
    public class Setup
    {
        public BusinessSetup Business { get; }
        public ModelSetup Model { get; }
        /// <summary>
        /// This constructor will initialise all fields of this class from arguments
        /// </summary>
        public Setup(BusinessSetup businessSetup, ModelSetup modelSetup)
        {
            // Both arguments are stored as given, with no null check, so either property may be
            // null if a caller passes null.
            Business = businessSetup;
            Model = modelSetup;
        }
    }
}
