using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// This is the internal implementation of a builder capable of constructing a <see cref="ConventionalWedgeOffset" />.
    /// Use this class to create an instance of a <see cref="ConventionalWedgeOffset" /> and access all editable data associated with it.
    /// You can only create one instance of a <see cref="ConventionalWedgeOffset" /> at a time.
    /// </summary>
    internal class ConventionalWedgeOffsetBuilder : IConventionalWedgeOffsetBuilder
    {
        internal const double DistanceResolution = 0.000001;
        /// <summary>
        /// The primary offset must stay negative; -1 um is its default maximum, which
        /// OverridePrimaryLimits can replace.
        /// </summary>
        internal const double MinimumPrimaryOffset = -99999999999999.0;
        internal const double MaximumPrimaryOffset = -0.000001;
        internal const double MinimumSecondaryOffset = 0.0;
        internal const double MaximumSecondaryOffset = double.MaxValue;
        internal const double MinimumTertiaryOffset = 0.0;
        internal const double MaximumTertiaryOffset = double.MaxValue;

        /// <summary>
        /// Keeps any override so Reset goes back to the overridden maximum and not to the built-in
        /// one.
        /// </summary>
        private double _effectivePrimaryOffsetMaximum;

        /// <summary>
        /// This event is raised when any of the value is modified. You can then rebuild the <see cref="ConventionalWedgeOffset" /> using the <see cref="BuildResult()" /> method.
        /// </summary>
        public event ProbeChanged Changed;

        /// <summary>Gives access to the primary offset.</summary>
        internal BoundedValue<double> Primary { get; }
        /// <summary>Gives access to the secondary offset.</summary>
        internal BoundedValue<double> Secondary { get; }
        /// <summary>Gives access to the tertiary offset.</summary>
        internal BoundedValue<double> Tertiary { get; }

        IBoundedValue<double> IConventionalWedgeOffsetBuilder.Primary => Primary;
        IBoundedValue<double> IConventionalWedgeOffsetBuilder.Secondary => Secondary;
        IBoundedValue<double> IConventionalWedgeOffsetBuilder.Tertiary => Tertiary;

        /// <summary>
        /// Instantiates a new builder capable of constructing a <see cref="ConventionalWedgeOffset" />.
        /// Use this class to create an instance of a <see cref="ConventionalWedgeOffset" /> and access all editable data associated with it.
        /// </summary>
        public ConventionalWedgeOffsetBuilder()
        {
            _effectivePrimaryOffsetMaximum = MaximumPrimaryOffset;
            BoundedValueBuilder<double> builder = new BoundedValueBuilder<double>(".ctor");
            Primary = builder.Reset()
                .SetFullBoundary(MinimumPrimaryOffset, _effectivePrimaryOffsetMaximum)
                .SetValue(MaximumPrimaryOffset)
                .SetCallback((double v1, double v2) => RaiseChanged(true))
                .SetFixedResolution(DistanceResolution)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalWedgeOffsetBuilder.Primary");
            Secondary = builder.Reset()
                .SetMinimumBoundary(MinimumSecondaryOffset)
                .SetValue(0.0)
                .SetCallback((double v1, double v2) => RaiseChanged(true))
                .SetFixedResolution(DistanceResolution)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalWedgeOffsetBuilder.Secondary");
            Tertiary = builder.Reset()
                .SetMinimumBoundary(MinimumTertiaryOffset)
                .SetValue(0.0)
                .SetCallback((double v1, double v2) => RaiseChanged(true))
                .SetFixedResolution(DistanceResolution)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalWedgeOffsetBuilder.Tertiary");
        }

        /// <summary>
        /// This is called by the probe enhancement setter only. This method is internal to Minoza.BusinessCore.
        /// </summary>
        /// <param name="maximum">The maximum to be used instead of the original primary offset maximum.</param>
        public void OverridePrimaryLimits(double maximum)
        {
            _effectivePrimaryOffsetMaximum = maximum;
            // Changing the bound may clamp the current value, depending on BoundedValue.
            Primary.Maximum = maximum;
        }

        /// <summary>
        /// Builds the result. The <see cref="ConventionalWedgeOffset" /> that will be returned represents the current values of the builder's editable values. If you want to build another <see cref="ConventionalWedgeOffset" /> after modifying the values, you will need to call this method again and the <see cref="ConventionalWedgeOffset" /> you will receive back will have its new values set.
        /// </summary>
        /// <returns>The built result.</returns>
        public ConventionalWedgeOffset BuildResult()
        {
            ConventionalWedgeOffset conventionalWedgeOffset = new ConventionalWedgeOffset
            {
                Primary = Primary.Value,
                Secondary = Secondary.Value,
                Tertiary = Tertiary.Value
            };

            return conventionalWedgeOffset;
        }
        /// <summary>
        /// Initializes the offset with an existing one.
        /// </summary>
        /// <param name="offset">The existing offset from which information will be used to populate the builder.</param>
        public void Initialize(IConventionalWedgeOffset offset)
        {
            if (offset == null)
            {
                throw new ArgumentNullException(nameof(offset));
            }

            Primary.Value = offset.Primary;
            Secondary.Value = offset.Secondary;
            Tertiary.Value = offset.Tertiary;
        }

        /// <summary>
        /// Also known as the "factory default" of the current conventional wedge offset.
        /// </summary>
        public void Reset()
        {
            // The default primary offset is the effective maximum, the offset closest to zero that
            // is allowed.
            Primary.Value = _effectivePrimaryOffsetMaximum;
            Secondary.Value = 0.0;
            Tertiary.Value = 0.0;
        }

        /// <summary>
        /// Determines whether the specified conventional wedge offset is valid.
        /// </summary>
        /// <param name="offset">The conventional wedge offset to validate.</param>
        /// <param name="primaryOffsetOverridenMaximum"></param>
        /// <returns>
        ///   <c>true</c> if the conventional wedge offset is valid, <c>false</c> otherwise.
        /// </returns>
        public static bool IsValid(IConventionalWedgeOffset offset, double primaryOffsetOverridenMaximum)
        {
            if (offset == null)
            {
                return false;
            }

            // Primary is checked against the maximum given by the caller, not against this
            // builder's own bound, so overridden limits can be validated.
            if (offset.Primary < MinimumPrimaryOffset || offset.Primary > primaryOffsetOverridenMaximum ||
                offset.Secondary < MinimumSecondaryOffset || offset.Secondary > MaximumSecondaryOffset ||
                offset.Tertiary < MinimumTertiaryOffset || offset.Tertiary > MaximumTertiaryOffset)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Used by the wedge builder, which raises its own event after the whole geometry update.
        /// </summary>
        public void SetPrimaryOffsetWithoutRaisingChange(double primaryOffset)
        {
            _canRaiseChanged = false;
            Primary.Value = primaryOffset;
            _canRaiseChanged = true;
        }

        /// <summary>
        /// Starts on so edits made from outside notify listeners; only
        /// SetPrimaryOffsetWithoutRaisingChange turns it off.
        /// </summary>
        private bool _canRaiseChanged = true;

        private void RaiseChanged(bool shapeChanged)
        {
            if (_canRaiseChanged)
            {
                Changed?.Invoke(shapeChanged);
            }
        }
    }
}
