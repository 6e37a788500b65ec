/*
 * Exposes a data flow switch configuration as an activatable object whose state is the
 * configuration's Enable flag. Activate and Deactivate write the flag only when it would change.
 * GetScopeDeactivation returns a disposable that pairs a disable action with a re-enable action.
 */
using Minoza.DataComponent.ProcessConfiguration;
using static Minoza.BusinessCore.Pipeline.Factory.PipelineFlowSwitches;
using Minoza.BusinessCore.Utils;
namespace Minoza.BusinessCore.Pipeline
{
    using System;
    using BaseUtil.Net.Extensions;
    using static Minoza.BusinessCore.Pipeline.Factory.PipelineFlowSwitches;

    internal class DataFlowSwitchActivatableAdapter : IActivatable
    {
        private readonly DataFlowSwitchConfiguration _dataFlowSwitchConfiguration;
        private readonly BranchDataType _branchType;

        public bool IsActivated
        {
            get { return this._dataFlowSwitchConfiguration.Enable; }
        }

        public DataFlowSwitchActivatableAdapter(DataFlowSwitchConfiguration dataFlowSwitchConfiguration, BranchDataType type)
        {
            dataFlowSwitchConfiguration.ThrowIfNull("dataFlowSwitchConfiguration");
            this._branchType = type;
            this._dataFlowSwitchConfiguration = dataFlowSwitchConfiguration;
        }

        public void Activate()
        {
            if (this.IsActivated)
            {
                return;
            }

            this._dataFlowSwitchConfiguration.Enable = true;
        }

        public void Deactivate()
        {
            if (!this.IsActivated)
            {
                return;
            }

            this._dataFlowSwitchConfiguration.Enable = false;
        }

        public IDisposable GetScopeDeactivation()
        {
            if(!this.IsActivated)
            {
                // An inactive switch gets the empty scope, so disposing it can't turn on a switch
                // that was off to begin with.
                return BaseUtil.Net.ScopeWrapper.Empty;
            }

            // The first action switches the flag off and the second sets it back on, matching the
            // active state checked above.
            return new BaseUtil.Net.ScopeWrapper(() => { this._dataFlowSwitchConfiguration.Enable = false; },
                                     () => { this._dataFlowSwitchConfiguration.Enable = true; });
        }
    }
}
