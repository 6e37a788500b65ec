/*
 * Base class for business pipeline stages that are linked through NextNode; CallNext forwards a
 * cycle to the next stage, returns that stage's result and needs NextNode to be set.
 */
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Data.Process
{
    internal abstract class DataProcessChainableNode : IDataProcess, IDescriptable
    {
        public DataProcessChainableNode NextNode { get; set; }

        protected virtual bool CallNext(BusinessCycleData cycleData)
        {
            return NextNode.WriteTo(cycleData);
        }

        public abstract bool WriteTo(BusinessCycleData cycleData);

        public abstract ISerializableDescription GetDescription();
    }
}
