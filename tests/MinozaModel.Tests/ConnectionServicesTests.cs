/*
 * Builds both connection services on a machine without Wi-Fi or a cloud link and checks that they
 * report no signal and no cloud. ConnectionServicesStatus needs display settings, so a RealProxy
 * implements the whole IDisplaySettings interface. It answers each member with a small application
 * settings object when that object's type fits.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Services;
using Xunit;

namespace MinozaModel.Tests
{
    public class ConnectionServicesTests
    {
        [Fact]
        public void BothServicesReportNoWifiAndNoCloudOnAMachineWithoutThem()
        {
            var services = new ConnectionServices();
            Assert.Equal(WifiConnection.WIFI_SIG_NOSIG, services.WifiStatus.Value);
            Assert.Equal(CloudConnection.NoWifi, services.CloudStatus.Value);

            var application = new ApplicationSettings();
            var display = (IDisplaySettings)new InterfaceProxy(typeof(IDisplaySettings), application).GetTransparentProxy();
            // The using block disposes the status object once its values are read.
            using (var status = new ConnectionServicesStatus(display))
            {
                Assert.Equal(WifiConnection.WIFI_SIG_NOSIG, status.WifiStatus.Value);
                Assert.Equal(CloudConnection.NoWifi, status.CloudStatus.Value);
            }
        }

        private sealed class ApplicationSettings : IApplicationDisplaySettings
        {
            public IChoiceProperty<UnitSystem> CurrentUnitSystem => null;
            public IChoiceProperty<ThemeType> Theme => null;
            public bool IsScanPlanApp { get; set; }
        }

        /// <summary>
        /// Answers every member of a large interface with one value of the member's type, else null.
        /// </summary>
        private sealed class InterfaceProxy : RealProxy
        {
            private readonly object _value;

            public InterfaceProxy(Type type, object value) : base(type)
            {
                _value = value;
            }

            /// <summary>
            /// Every call, property getters included, returns _value when it is an instance of the
            /// return type and null otherwise; arguments are ignored and no out parameters are set.
            /// </summary>
            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                var returnType = ((System.Reflection.MethodInfo)call.MethodBase).ReturnType;
                return new ReturnMessage(returnType.IsInstanceOfType(_value) ? _value : null, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
