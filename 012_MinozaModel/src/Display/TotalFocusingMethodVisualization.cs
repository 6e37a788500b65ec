/*
 * Exposes the total focusing method formation's computation zone and aim, or null for both when
 * the formation type is anything else, along with a flag for whether the aim is shown. Both values
 * are read in the constructor and refreshed only when UpdateFormationType is called. Each setter
 * raises its event only when the value really changes.
 */
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Display
{
    internal sealed class TotalFocusingMethodVisualization : ITotalFocusingMethodVisualization
    {
        private readonly IInternalFormationSettings _formationSettings;

        private IComputationZone _computationZone;
        private IAim _aim;
        private bool _isAimVisible;

        public event System.Action IsAimVisibleChanged;
        public event System.Action AimChanged;
        public event System.Action ComputationZoneChanged;

        public IComputationZone TotalFocusingMethodComputationZone
        {
            get { return _computationZone; }
            // Interface references are compared with ==, so assigning the same object again raises
            // no event.
            private set
            {
                if (value == _computationZone)
                {
                    return;
                }

                _computationZone = value;
                ComputationZoneChanged?.Invoke();
            }
        }

        public IAim Aim
        {
            get { return _aim; }
            private set
            {
                if (value == _aim)
                {
                    return;
                }

                _aim = value;
                AimChanged?.Invoke();
            }
        }

        public bool IsAimVisible
        {
            get => _isAimVisible;
            set
            {
                if (_isAimVisible == value)
                {
                    return;
                }

                _isAimVisible = value;
                IsAimVisibleChanged?.Invoke();
            }
        }

        /// <summary>
        /// Fields are set directly rather than through the properties, so construction raises no
        /// events. The aim starts hidden.
        /// </summary>
        public TotalFocusingMethodVisualization(IInternalFormationSettings formationSettings)
        {
            BaseUtil.Net.Extensions.Extensions.ThrowIfNull(formationSettings, nameof(formationSettings));

            _formationSettings = formationSettings;

            var totalFocusingMethodFormation = GetTotalFocusingMethodFormation();

            _isAimVisible = false;
            _computationZone = totalFocusingMethodFormation?.ComputationZone;
            _aim = totalFocusingMethodFormation?.Aim;
        }

        /// <summary>
        /// Switching away from TotalFocusingMethod sets both values to null, which raises
        /// ComputationZoneChanged and then AimChanged if they were set.
        /// </summary>
        public void UpdateFormationType()
        {
            var totalFocusingMethodFormation = GetTotalFocusingMethodFormation();

            TotalFocusingMethodComputationZone = totalFocusingMethodFormation?.ComputationZone;
            Aim = totalFocusingMethodFormation?.Aim;
        }

        private ITotalFocusingMethodFormation GetTotalFocusingMethodFormation()
        {
            return _formationSettings.Type.Value != FormationType.TotalFocusingMethod ?
                null : _formationSettings.TotalFocusingMethod.Value;
        }
    }
}
