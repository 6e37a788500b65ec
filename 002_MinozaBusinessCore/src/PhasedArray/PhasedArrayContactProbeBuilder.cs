/*
 * Builds a contact phased-array probe from a single-linear-array transducer builder and a wedge
 * builder whose fields are locked read-only and filled from the transducer. The constructor writes
 * fixed wedge constants and subscribes to the transducer's casing lengths and reference points.
 * Whenever one of their Value properties changes, SynchronizeWedge rebuilds the transducer and
 * copies its minimal wedge length, width and primary offset, plus its secondary reference point,
 * into the wedge. BuildResult builds the wedge first, uses its offset and angle to set the
 * transducer's wedge transform, and only then builds the transducer. It then assembles a probe
 * that uses the one transducer as both pulser and receiver. IsValid checks an existing probe
 * against the same derived and fixed values.
 */
using System;
using System.ComponentModel;
using Minoza.Model.Probe;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.PhasedArray
{
    internal class PhasedArrayContactProbeBuilder : IPhasedArrayContactProbeBuilder
    {
        #region IPhasedArrayContactProbeBuilder

        public PhasedArrayTransducerBuilder TransducerBuilder { get; }
        IPhasedArrayTransducerBuilder IPhasedArrayContactProbeBuilder.TransducerBuilder => this.TransducerBuilder;

        public PhasedArrayWedgeBuilder WedgeBuilder { get; }
        IPhasedArrayWedgeBuilder IPhasedArrayContactProbeBuilder.WedgeBuilder => this.WedgeBuilder;

        /// <summary>
        /// The wedge fields are marked read-only before DefaultWedgeValues and SynchronizeWedge
        /// write them through SetValue.
        /// </summary>
        private PhasedArrayContactProbeBuilder(PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            if (connectorCapabilities == null)
            {
                throw new ArgumentNullException(nameof(connectorCapabilities));
            }

            // Create builders
            this.TransducerBuilder = new PhasedArrayTransducerBuilder(ProbeConfigurationType.SingleLinearArray, connectorCapabilities);
            this.WedgeBuilder = PhasedArrayWedgeBuilder.Create();

            // Readonly settings
            this.WedgeBuilder.Model.IsReadOnly = true;
            this.WedgeBuilder.Serie.IsReadOnly = true;
            this.WedgeBuilder.UserDefinedIdentifier.IsReadOnly = true;
            this.WedgeBuilder.Angle.IsReadOnly = true;
            this.WedgeBuilder.Height.IsReadOnly = true;
            this.WedgeBuilder.Length.IsReadOnly = true;
            this.WedgeBuilder.Width.IsReadOnly = true;
            this.WedgeBuilder.Velocity.IsReadOnly = true;
            this.WedgeBuilder.OffsetBuilder.Primary.IsReadOnly = true;
            this.WedgeBuilder.OffsetBuilder.Secondary.IsReadOnly = true;
            this.WedgeBuilder.OffsetBuilder.Tertiary.IsReadOnly = true;

            // Register event handler
            this.TransducerBuilder.PrimaryAxisBuilder.CasingLength.PropertyChanged += this.OnTransducerChanged;
            this.TransducerBuilder.SecondaryAxisBuilder.CasingLength.PropertyChanged += this.OnTransducerChanged;
            this.TransducerBuilder.PrimaryAxisBuilder.ReferencePoint.PropertyChanged += this.OnTransducerChanged;
            this.TransducerBuilder.SecondaryAxisBuilder.ReferencePoint.PropertyChanged += this.OnTransducerChanged;

            // Set default values
            DefaultWedgeValues();
            // Runs once here so the wedge dimensions match the initial transducer before any
            // change event has fired.
            SynchronizeWedge();
        }

        public static PhasedArrayContactProbeBuilder Create(PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            return new PhasedArrayContactProbeBuilder(connectorCapabilities);
        }

        public static PhasedArrayContactProbeBuilder CreateDefault(PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            return new PhasedArrayContactProbeBuilder(connectorCapabilities);
        }

        public void Reset()
        {
            this.TransducerBuilder.Reset(ProbeConfigurationType.SingleLinearArray);
            this.SynchronizeWedge();
        }

        public void Initialize(IPhasedArrayProbe probe, bool isEditable = false)
        {
            // Only the probe's pulser is read. The wedge is then derived from that transducer
            // rather than copied from the probe.
            this.Initialize(probe.Pulser);
        }

        public void Initialize(IPhasedArrayTransducer transducer)
        {
            this.TransducerBuilder.Initialize(transducer);
            // Resynchronizes after the transducer is loaded, so the wedge follows the newly
            // initialized transducer.
            this.SynchronizeWedge();
        }

        public PhasedArrayProbe BuildResult()
        {
            // Wedge
            PhasedArrayWedge wedge = this.WedgeBuilder.BuildResult();

            // In contact the primary offset of the wedge is driven by the transducer reference point.
            if (wedge.Model == "Contact")
            {
                wedge.Offset.Primary = this.TransducerBuilder.PrimaryAxisBuilder.ReferencePoint.Value;
            }

            // Update the transducer wedge transform
            PhasedArrayWedgeOffset offset = wedge.Offset;
            // Offsets are scaled by 1000 and the tertiary offset is negated before the rotation
            // about Y by the wedge angle is applied. For example, offsets (0.012, 0.003, 0) with
            // angle 0 give a pure translation of (12, 3, -0).
            this.TransducerBuilder.WedgeTransform = TransformationMatrix.CreateTranslation(new Vector(offset.Primary * 1000, offset.Secondary * 1000, -offset.Tertiary * 1000)) *
                                                                 TransformationMatrix.CreateRotationAroundYAxis(Angle.FromDegrees(this.WedgeBuilder.Angle.Value));

            // Update the transducer transformation delegate to access the wedge transformation
            this.TransducerBuilder.TransformDelegate = () => { return wedge.Shape.Transform; };

            // Transducer
            PhasedArrayTransducer transducer = this.TransducerBuilder.BuildResult();

            // Probe
            PhasedArrayProbe probe = new PhasedArrayProbe
            {
                Orientation = TransducerOrientation.Normal,
                Pulser = transducer,
                Receiver = transducer,
                Wedge = wedge,
                ProbeType = ProbeType.Contact
            };

            // Shape: Solid part of the wedge, but through a transformation sensitive to the probe.
            probe.Shape = new TransformableSolidDelegated(() => probe.Wedge.Shape.Solid, () => probe.Wedge.Shape.Transform);
            // The shape delegates read probe.Wedge on every call, so assigning a different wedge
            // to the probe later changes the shape it reports.
            return probe;
        }

        /// <summary>
        /// Accepts a probe only if every check passes. The wedge must be single and non-dual, the
        /// receiver must be null or equal to the pulser, and the wedge must be a "Contact" wedge of
        /// the pulser's Serie. Its length, width and primary and secondary offsets must match what
        /// SynchronizeWedge computes from the pulser. Angle, height and tertiary offset must be 0.0
        /// and velocity 25.0, all compared approximately.
        /// </summary>
        public bool IsValid(IPhasedArrayProbe probe)
        {
            if (probe == null) return false;
            if (probe.Wedge.IsDual) return false;

            // Validation of Pulser
            if (!this.TransducerBuilder.IsValid(probe.Pulser)) return false;

            // Validation of Receiver
            if ((probe.Receiver != null) && !probe.Receiver.Equals(probe.Pulser)) return false;

            // Validation of Wedge
            if (!(PhasedArrayWedgeBuilder.IsValid(probe.Wedge as IPhasedArraySingleWedge, "Contact", probe.Pulser.Serie) &&
                  probe.Pulser.CalculateMinimalWedgeLength().AreApproximatelyEqual(probe.Wedge.Length) &&
                  probe.Pulser.CalculateMinimalWedgeWidth().AreApproximatelyEqual(probe.Wedge.Width) &&
                  probe.Pulser.CalculateMinimalWedgePrimaryOffset().AreApproximatelyEqual(probe.Wedge.Offset.Primary) &&
                  probe.Pulser.SecondaryAxis.ReferencePoint.AreApproximatelyEqual(probe.Wedge.Offset.Secondary) &&
                  0.0.AreApproximatelyEqual(probe.Wedge.Angle) &&
                  0.0.AreApproximatelyEqual(probe.Wedge.Height) &&
                  25.0.AreApproximatelyEqual(probe.Wedge.Velocity) &&
                  0.0.AreApproximatelyEqual(probe.Wedge.Offset.Tertiary))) return false;
            return true;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// These constants are the same values IsValid requires. Length, width and the primary and
        /// secondary offsets are left to SynchronizeWedge.
        /// </summary>
        private void DefaultWedgeValues()
        {
            this.WedgeBuilder.Model.SetValue("Contact");
            this.WedgeBuilder.Serie.SetValue("Default");
            this.WedgeBuilder.UserDefinedIdentifier.SetValue("");
            this.WedgeBuilder.Angle.SetValue(0.0);
            this.WedgeBuilder.Height.SetValue(0.0);
            this.WedgeBuilder.Velocity.SetValue(25.0);
            this.WedgeBuilder.OffsetBuilder.Tertiary.SetValue(0.0);
        }

        private void SynchronizeWedge()
        {
            // Builds a complete transducer just to read its derived wedge sizes. This is called
            // from the constructor, Reset, Initialize and every watched Value change.
            PhasedArrayTransducer transducer = this.TransducerBuilder.BuildResult();
            this.WedgeBuilder.Length.SetValue(transducer.CalculateMinimalWedgeLength());
            this.WedgeBuilder.Width.SetValue(transducer.CalculateMinimalWedgeWidth());
            this.WedgeBuilder.OffsetBuilder.Primary.SetValue(transducer.CalculateMinimalWedgePrimaryOffset());
            this.WedgeBuilder.OffsetBuilder.Secondary.SetValue(transducer.SecondaryAxis.ReferencePoint);
        }

        private void OnTransducerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property notifications, such as IsReadOnly, are ignored, so only real value
            // edits resize the wedge.
            if (e.PropertyName != nameof(ObservableValue<double>.Value))
            {
                return;
            }

            this.SynchronizeWedge();
        }

        #endregion
    }
}
