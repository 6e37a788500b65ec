/*
 * Shared probe vocabulary. It defines enums for probe and wedge configuration, element,
 * orientation, wiring, geometry, connector, polarity, skew and wedge part types, plus the
 * ProbeChanged delegate. It also holds string constants for default and reserved names, and
 * interfaces for probe data sources, single-element transducers, transducer axes and elements.
 * Several enum members carry Description attributes that hold caption keys.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// The first four members share their values with WedgeConfigurationType, but None is 7 here
    /// and 5 there. A plain cast between the two enums therefore does not map None to None.
    /// </summary>
    public enum ProbeConfigurationType
    {
        SingleLinearArray,
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,
        SingleElement,
        DualElement,
        SingleMatrixArray,
        /// <summary>No configuration: the catalogue skips it and unknown wedge categories map to it.</summary>
        None,
    }

    public enum ProbeElementType
    {
    SingleElement,
    MultiElements
    }

    public enum TransducerOrientation
    {
    /// <summary>
    /// The Description strings are caption keys, not display text.
    /// </summary>
    [System.ComponentModel.Description("Wedge_Orientation_Normal_Caption")]
        Normal,
    [System.ComponentModel.Description("Wedge_Orientation_Reverse_Caption")]
        Reverse
    }

    public enum DualLinearElementPattern
    {
        Even,
        Odd
    }

    public enum WiringAxis
    {
        Primary,
        Secondary
    }

    public enum WiringDirection
    {
        Normal,
        Reversed
    }

    public enum GeometryType
    {
        [System.ComponentModel.Description("Probe_Geometry_Rectangle_Caption")]
        Rectangular,
        [System.ComponentModel.Description("Probe_Geometry_Circular_Caption")]
        Round,
        [System.ComponentModel.Description("Probe_Geometry_DShape_Caption")]
        DShape
    }

    public enum ConnectorType
    {
    SingleElementConnector,
    MultiElementConnector
    }

    public enum PulserPolarityType
    {
        UnipolarNegative,
        UnipolarPositive,
        Bipolar
    }

    /// <summary>
    /// Each member's value is its angle in degrees, so casting to int gives 0, 90, 180 or 270.
    /// </summary>
    public enum ProbeSkewAngle
    {
        Skew0 = 0,
        Skew90 = 90,
        Skew180 = 180,
        Skew270 = 270
    }

    public enum WedgeConfigurationType
    {
        SingleLinearArray,
        DualLinearArray,
        DualLinearCorrosion,
        DualMatrixArray,
        Conventional,
        /// <summary>No configuration: the catalogue skips it.</summary>
        None
    }

    public enum WedgePartType
    {
        Flat,
        AxialOutsideDiameter,
        CircumferentialOutsideDiameter,
        AxialInsideDiameter,
        CircumferentialInsideDiameter
    }

    /// <summary>
    /// The flag tells handlers whether the shape changed.
    /// </summary>
    public delegate void ProbeChanged(bool shapeChanged);

    public static class ProbeConstants
    {
        public const string ContactModel = "Contact";
        public const string WaterModel = "Water";
        public const string DefaultModel = "Unknown";
        public const string DefaultSerie = "Default";
        /// <summary>
        /// DefaultHousing reuses the DefaultSerie string, so the two always compare equal.
        /// </summary>
        public const string DefaultHousing = DefaultSerie;
        /// <summary>
        /// ProbeKey treats a user-defined identifier equal to this value as the default one.
        /// </summary>
        public const string DefaultUserDefinedIdentifier = "";
    }

    public interface IProbeDataSources
    {
        IProbeFactory ProbeFactory { get; }
        IProbeCollection FactorySource { get; }

        IProbeCollection UserSource { get; }

        IProbeCollection AllProbes { get; }
        IProbeCollection SpecialProbes { get; }
        void RemoveUnusedWedges(IReadOnlyList<UltrasoundTechnology.IGroup> groups);
    }

    public interface ISingleElementTransducer
    {
        IChoiceProperty<GeometryType> ElementGeometry { get; }
        IValueProperty<string> SerialNumber { get; }
        INumericProperty<double> InspectionFrequency { get; }
        INumericProperty<double> ProbeFrequency { get; }
        INumericProperty<double> SideOneLength { get; }
        INumericProperty<double> SideTwoLength { get; }
        INumericProperty<double> Diameter { get; }

        ITransducerElement Element { get; }
    }

    public interface ITransducerAxis
    {
        INumericProperty<double> ReferencePoint { get; }
        INumericProperty<int> ElementQuantity { get; }
        INumericProperty<double> ElementLength { get; }
        /// <summary>
        /// An IReadOnlyNumericProperty, unlike the other axis values.
        /// </summary>
        IReadOnlyNumericProperty<double> TotalAperture { get; }
    }

    public interface ITransducerElement
    {
        IValueProperty<bool> IsEnabled { get; }
        IValueProperty<int> Number { get; }
        /// <summary>
        /// Each element carries a Number as well as primary and secondary indices.
        /// </summary>
        IValueProperty<int> PrimaryIndex { get; }
        IValueProperty<int> SecondaryIndex { get; }
    }
}
