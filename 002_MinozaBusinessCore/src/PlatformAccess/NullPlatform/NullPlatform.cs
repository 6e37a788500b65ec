/*
 * Supplies a platform that does nothing: its power source, temperature and display are the
 * fixed-value classes from this folder, it lists no components, and the reboot, shutdown and
 * pause-LED calls return without any effect. Its two events are raised only by
 * DoSomethingWithEventsSoThatTheCompilerStopsComplaining.
 */
using System.Collections.Generic;
using Minoza.Model.PlatformAccess;
using Minoza.BusinessCore.PlatformAccess.Interface;
using PlatformErrorEventArgs = Minoza.BusinessCore.PlatformAccess.Interface.PlatformErrorEventArgs;
using IPowerSource = Minoza.BusinessCore.PlatformAccess.Interface.IPowerSource;
using IPlatform = Minoza.BusinessCore.PlatformAccess.Interface.IPlatform;
using IDisplay = Minoza.BusinessCore.PlatformAccess.Interface.IDisplay;
using IDeviceTemperature = Minoza.BusinessCore.PlatformAccess.Interface.IDeviceTemperature;
using System;

namespace Minoza.BusinessCore.PlatformAccess.NullPlatform
{
    public class NullPlatform : IPlatform
    {

        #region Events 
        public event EventHandler ShutDownRequestRaised;

        public event EventHandler<PlatformErrorEventArgs> OnEmergencyShutDown;
        #endregion

        #region Properties

        public IPowerSource PowerSource { get; }
        public IDeviceTemperature DeviceTemperature { get; }
        public IReadOnlyList<IComponentInfo> AboutComponents { get; }

        public IDisplay Display { get; }

        #endregion
        public NullPlatform()
        {
            PowerSource = new NullPowerSource();
            DeviceTemperature = new NullDeviceTemperature();
            Display = new NullDisplay();

            AboutComponents = new List<IComponentInfo>();
        }

        /// <summary>
        /// The delay is ignored and no reboot takes place.
        /// </summary>
        public void Reboot(double delayInSecond)
        {
        }

        public void Shutdown(double delayInSecond)
        {}

        public void TurnOnPauseLed()
        { }
        public void TurnOffPauseLed()
        { }

        public void DoSomethingWithEventsSoThatTheCompilerStopsComplaining()
        {
            // Raises both events with null arguments rather than EventArgs.Empty, so a handler
            // cannot count on a non-null args object.
            ShutDownRequestRaised?.Invoke(this, null);
            OnEmergencyShutDown?.Invoke(this, null);
        }
    }
}
