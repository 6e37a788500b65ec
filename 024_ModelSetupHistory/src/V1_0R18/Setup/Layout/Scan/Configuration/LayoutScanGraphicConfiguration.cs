/*
 * Graphic settings of a scan view: one configuration per axis and a rotation angle. The axes list
 * starts null until assigned.
 */
using System.Collections.Generic;
using ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Descriptors;
using ModelSetupHistory.V1_0R18.Setup.Enums;
using ModelSetupHistory.V1_0R18.Setup.Layout.NodeDefinitions;
using ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Configuration;

namespace ModelSetupHistory.V1_0R18.Setup.Layout.Scan.Configuration
{
    public class LayoutScanGraphicConfiguration
    {
        public List<LayoutAxisConfiguration> AxesConfiguration;

        public double RotationAngle;
    }
}
