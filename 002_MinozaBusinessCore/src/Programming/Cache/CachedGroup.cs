/*
 * Holds one UT group's settings as plain fields and fills them with defaults taken from device
 * capabilities. The connector technology decides whether conventional or phased-array bounds are
 * used, so InitializeWithCapabilities must run after both technologies are set. Every context this
 * group creates or copies is a CachedContext, which lets GetContext cast its entries back to that
 * type. A new context's requested A-scan range comes from the points quantity and a fixed
 * resolution.
 */
using System;
using System.Linq;

using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;

using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Outputs;
using Minoza.Model.Filter;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Programming.Cache {
    /// <summary>
    /// Stores programming for a UT Group
    /// </summary>
    /// <remarks>
    /// This class is used to reference a group programmed to MxU before any insepction programming has been done (for example, performing the calibration)
    /// </remarks>
    public class CachedGroup : ContextGroupOutputSetup {
        /// <summary>
        /// The two nullable technologies below stay null until assigned, and
        /// InitializeWithCapabilities refuses to run while either one is null.
        /// </summary>
        public GroupIdentifier GroupIdentifier;
        public ProbeAssemblyIdentifier ProbeAssemblyIdentifier;
        public Technology? ConnectorTechnology;
        public Technology? GroupTechnology;
        public uint ConnectorCapabilityId;
        public double PulseWidth;
        public bool IsPulseWidthAuto;
        public TransceiverMode ReceiverMode;
        public bool AScanSynchronizedOnICrossing;
        public double Gain;
        public double RejectionLevel;
        public uint AveragingFactor;
        /// <summary>
        /// Interpolation starts enabled and the scale factor starts at 1, so a group that is never
        /// initialized still has usable values for these two.
        /// </summary>
        public bool InterpolationEnabled = true;
        public int ScaleFactor = 1;
        public bool? IsVideoFilterEnabled;
        public FilterInfo VideoFilter;
        public LawsConfiguration AppliedLawsConfiguration;
        public FormationType BeamFormationType;
        public double Velocity;
        public uint VelocityReferenceContext;
        public RectificationType Rectification;
        public int? PointsQuantity;
        public double SoftGainInDecibels;

        public const int DefaultResolution = 10;
        public const int DefaultPointsQuantity = 320;
        public const uint DefaultInterpolationFactor = 4;
        public const uint DefaultNoInterpolationFactor = 1;


        /// <summary>
        /// The requested range is points times resolution, so a null PointsQuantity gives 320 * 10
        /// = 3200, and a quantity of 500 gives 5000.
        /// </summary>
        protected override ContextOutputSetup NewContextOutputSetup() {
            return new CachedContext { RequestedAScanRange = (PointsQuantity ?? DefaultPointsQuantity) * DefaultResolution };
        }

        /// <summary>
        /// The cast throws InvalidCastException unless the context being copied is a CachedContext,
        /// which holds for contexts made by NewContextOutputSetup.
        /// </summary>
        protected override ContextOutputSetup CreateCopyContextOutputSetup(ContextOutputSetup other) {
            return new CachedContext((CachedContext)other);
        }

        public void InitializeWithCapabilities(DeviceCapabilities deviceCapabilities) {
            if (ConnectorTechnology == null || GroupTechnology == null) {
                throw new InvalidOperationException("ConnectorTechnology and GroupTechnology are not yet intialized");
            }

            // Only the connector technology is tested here; any value other than
            // ConventionalUltrasound selects the phased-array capabilities.
            UTTechnologyCapabilities capabilities = (ConnectorTechnology == Technology.ConventionalUltrasound)
                ? deviceCapabilities.ConventionalCapabilities
                : deviceCapabilities.PhasedArrayCapabilities.UTTechnologyCapabilities;

            // These values are valid for both Phase Array and Conventional modes
            Gain = capabilities.Gain.LowerBoundary;
            // A negative lower boundary is clamped, so a boundary of -3 gives a wedge delay of 0.
            WedgeDelay = Math.Max(0, capabilities.WedgeDelay.LowerBoundary);
            // The device capabilities keep pulse width in seconds but the group stores nanoseconds,
            // so a 2.5e-8 s boundary becomes 25.
            PulseWidth = UnitUtils.Convert(ConnectorTechnology.Value == Technology.ConventionalUltrasound
                ? deviceCapabilities.ConventionalCapabilities.PulseWidth.LowerBoundary
                : deviceCapabilities.PhasedArrayCapabilities.PulseWidth.LowerBoundary, UnitType.Second, UnitType.Nanosecond);
            // The pulse width is marked automatic even though a concrete minimum was just stored.
            IsPulseWidthAuto = true;
            RejectionLevel = capabilities.RejectionLevel.LowerBoundary;
            AveragingFactor = capabilities.AveragingFactor.LowerBoundary;

            // These defaults are fixed and do not depend on the capabilities.
            ReceiverMode = TransceiverMode.PulseEcho;
            AScanSynchronizedOnICrossing = false;
            Velocity = 5890;
            BeamFormationType = FormationType.Linear;

            InitializeVideoFilterByDefault(capabilities);
            InitializeInterpolationByDefault();
        }

        private void InitializeVideoFilterByDefault(UTTechnologyCapabilities capabilities) {
            // When the capabilities list no digital filters, FirstOrDefault leaves VideoFilter
            // null.
            VideoFilter = capabilities.DigitalFilters.FirstOrDefault();
        }

        private void InitializeInterpolationByDefault() {
            InterpolationEnabled = true;
        }

        /// <summary>
        /// The cast relies on every stored context being a CachedContext.
        /// </summary>
        public CachedContext GetContext(int index) {
            return (CachedContext)ContextOutputSetups[index];
        }
    }
}
