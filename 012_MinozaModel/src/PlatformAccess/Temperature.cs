/*
 * Exposes the business device temperature as a read-only Celsius numeric property, built once in
 * the constructor. The property uses diagnostic property logging and a predefined 0.01 increment,
 * and reads the business DeviceTemperature as its source value.
 */
using System;

using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Diagnostic;

namespace Minoza.Model.PlatformAccess
{
    public class Temperature : IDeviceTemperature
    {
        private readonly BusinessCore.PlatformAccess.Interface.IDeviceTemperature _businessTemperature;
        private readonly NumericProperty<double> _deviceTemperature;

        #region property

        public INumericProperty<double> DeviceTemperature => _deviceTemperature;

        #endregion //property


        public Temperature(BusinessCore.PlatformAccess.Interface.IDeviceTemperature businessTemperature)
        {
            // Rejected up front because the initializer below dereferences it to obtain the source
            // value.
            if (businessTemperature is null)
            {
                throw new ArgumentNullException(nameof(businessTemperature));
            }

            _businessTemperature = businessTemperature;

            // The out parameter lets a helper method assign the readonly field, which is allowed
            // only because the call runs inside the constructor. _businessTemperature must be set
            // first because the helper reads it.
            InitializeDeviceTemperature(out _deviceTemperature);
        }

        #region Methods

        private void InitializeDeviceTemperature(out NumericProperty<double> deviceTemperatureProperty)
        {
            // The property name is passed to BuildResult, as for CombinedChargeLevel in
            // PowerSource.
            deviceTemperatureProperty = 
                PropertyBuilderPool.Instance
                    .GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging,
                        $"{nameof(InitializeDeviceTemperature)}")
                    .Reset()
                    .SetSourceValue(_businessTemperature.DeviceTemperature)
                    .SetIncrementPreDefined(
                        new PredefinedStrategy<double>(
                            new double[] { 0.01 },
                            NotificationLockProvider.Instance.PropertyChangedLock))
                    .SetUnit(UnitType.Celsius)
                    .SetReadonly(true)
                    .BuildResult(nameof(DeviceTemperature));
        }

        #endregion //Methods
    }


}
