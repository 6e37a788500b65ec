using Minoza.DataComponent;

namespace Minoza.BusinessCore.Data.Process
{
	/// <summary>
	/// Represent an object capable of manipulating (adding, removing, etc) a set of data points.
	/// </summary>
	internal interface IDataProcess: IDescriptable
    {
        /// <summary>
        /// Print the data manipulated by the process to the cycle data according to the contextual information.
        /// </summary>
        bool WriteTo(BusinessCycleData cycleData);
    }
}
