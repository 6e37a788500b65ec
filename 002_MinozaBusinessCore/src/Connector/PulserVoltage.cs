/*
 * Holds a connector's pulser voltage and keeps it within a list of allowed voltages unless the
 * connector was built unlimited. Every change to Value goes through AdjustVoltage, then is pushed
 * to the hardware configuration through ProgramPulserVoltage, and then a setup-changed event is
 * raised. The peak-to-peak property, the fallback method and the setup-apply method all route
 * through Value, so they share that path. The default voltage is stored with the same adjustment
 * but is never programmed and raises no event.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.Setup;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Connector
{
    internal class PulserVoltage : IPulserVoltage
    {
        private double _pulserVoltage;

        private double _defaultPulserVoltage;

        private readonly List<double> _availablePulserVoltages;

        /// <summary>
        /// True when the constructor's adjustToDeviceCapabilities is false; AdjustVoltage then
        /// passes any value through unchanged.
        /// </summary>
        private readonly bool _isVoltageUnlimited;

        private readonly IConfigurationParameter _configParams;

        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;

        private readonly IConnectorServices _connectorServices;

        private readonly Technology _connectorTechnology;

        /// <summary>
        /// The value of the <see cref="IPulserVoltage" />.
        /// </summary>
        public double Value
        {
            get
            {
                return _pulserVoltage;
            }
            set
            {
                double newValue = AdjustVoltage(value);

                // An approximately equal value returns early, so no programming call or
                // setup-changed event happens for repeated assignments.
                if (Comparison.AreApproximatelyEqual(_pulserVoltage, newValue))
                {
                    return;
                }

                _pulserVoltage = newValue;

                // Programming runs before the event, so handlers see hardware that already holds
                // the new voltage.
                ProgramPulserVoltage();

                _setupChangedEventRaiser.RaiseSetupChangedEvent();
            }
        }

        public double PeakToPeakPulserVoltage
        {
            // Value is treated as half the peak-to-peak amplitude; setting 200 stores 100 (subject
            // to AdjustVoltage).
            get => Value * 2;
            set => Value = value / 2;
        }

        /// <summary>
        /// The default value of the <see cref="IPulserVoltage" />.
        /// </summary>
        public double DefaultPulserVoltage
        {
            get
            {
                return _defaultPulserVoltage;
            }
            set
            {
                double newValue = AdjustVoltage(value);

                if (Comparison.AreApproximatelyEqual(_defaultPulserVoltage, newValue))
                {
                    return;
                }

                _defaultPulserVoltage = newValue;
            }
        }

        /// <summary>
        /// The collections of available pulser voltages.
        /// </summary>
        public IReadOnlyList<double> AvailablePulserVoltages => _availablePulserVoltages;

        /// <summary>
        /// A null sequence leaves the list null, and an empty one leaves the voltage at 0;
        /// otherwise the first entry becomes the starting voltage.
        /// </summary>
        public PulserVoltage(IEnumerable<double> availablePulserVoltages, bool adjustToDeviceCapabilities, IConfigurationParameter configurationParameter, ISetupChangedEventRaiser setupChangedEventRaiser, IConnectorServices connectorServices, Technology connectorTechnology)
        {
            _configParams = configurationParameter;
            _isVoltageUnlimited = !adjustToDeviceCapabilities;
            _connectorTechnology = connectorTechnology;

            List<double> availablePulserVoltagesList = availablePulserVoltages?.ToList();
            if (availablePulserVoltagesList != null)
            {
                _availablePulserVoltages = new List<double>(availablePulserVoltagesList);

                if (availablePulserVoltagesList.Any())
                {
                    _pulserVoltage = _availablePulserVoltages[0];
                }
            }

            _setupChangedEventRaiser = setupChangedEventRaiser;
            _connectorServices = connectorServices;
        }

        /// <summary>
        /// In limited mode a value approximately matching an allowed entry is kept; any other value
        /// snaps to the first entry. With {50, 100}, a request of 75 yields 50. This mode relies on
        /// the list holding at least one voltage.
        /// </summary>
        private double AdjustVoltage(double voltage)
        {
            if (_isVoltageUnlimited)
            {
                return voltage;
            }

            foreach (double availablePulserVoltage in _availablePulserVoltages)
            {
                if (Comparison.AreApproximatelyEqual(availablePulserVoltage, voltage))
                {
                    return voltage;
                }
            }

            return _availablePulserVoltages[0];
        }

        /// <summary>
        /// Programs the pulser voltage.
        /// </summary>
        public void ProgramPulserVoltage()
        {
            IContextGroup firstGroup = _connectorServices.GetFirstGroup(_connectorTechnology);

            // Note: It's ok for this to be null. This happens if we are in a BaseConfiguration state. If we are on the 
            // Acquisition screen, changing the pulser voltage raises this event, which will get us here.
            if (firstGroup?.GroupIdentifier == null)
            {
                return;
            }

            int groupIndex = (int)firstGroup.GroupIdentifier.ProgrammingIndex;

            // The connector's technology picks the conventional path; otherwise the first group's
            // own technology decides between the full matrix capture setter, which takes no group
            // index, and the phased array setter.
            if (_connectorTechnology == Technology.ConventionalUltrasound)
            {
                _configParams.DataProgramming.Configuration.Pulser.SetConventionalPulserVoltage(groupIndex, _pulserVoltage);
            }
            else if (firstGroup.GroupTechnology == Technology.FullMatrixCaptureUltrasound)
            {
                _configParams.DataProgramming.Configuration.TotalFocusingMethod.SetPulserVoltageForFullMatrixCapture(_pulserVoltage);
            }
            else
            {
                _configParams.DataProgramming.Configuration.Pulser.SetPhasedArrayPulserVoltage(groupIndex, _pulserVoltage);
            }
        }

        public void FallBackToDefaultVoltage()
        {
            // Assigning through Value reuses the adjustment, programming and event, none of which
            // happen when the default already matches.
            Value = _defaultPulserVoltage;
        }

        public void ApplySetupPulserVoltage(double pulserVoltage)
        {
            Value = pulserVoltage;
        }
    }
}
