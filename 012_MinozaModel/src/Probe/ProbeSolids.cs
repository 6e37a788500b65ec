/*
 * Gathers the solids and indicators of a pulser geometry, and of an optional separate receiver
 * geometry, for display behind IProbeSolids. The constructor copies references once. Shapes and
 * element lists are live objects that ProbeGeometry updates in place, while indicator values are
 * snapshots of what the pulser geometry held at that moment. Without a receiver geometry, the
 * receiver casing and elements come from the pulser geometry's own receiver members. Each instance
 * has its own visibility flags, which start true.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Geometry;
using Minoza.Model.Layout.Overlays.PolylineCursor;
using Minoza.Model.Layout.Controls;


namespace Minoza.Model.Probe
{
    /// <summary>Represents probe solids for display.</summary>
    internal sealed class ProbeSolids : IProbeSolids
    {
        #region Implementation of IProbeSolids

        /// <summary>Gets the pulser transducer casing model.</summary>
        /// <value>The pulser transducer casing model.</value>
        public ITransformableSolid PulserTransducerCasingSolid { get; }

        /// <summary>Gets the receiver transducer casing model.</summary>
        /// <value>The receiver transducer casing model.</value>
        public ITransformableSolid ReceiverTransducerCasingSolid { get; }

        /// <summary>Gets the pulser wedge model.</summary>
        /// <value>The pulser wedge model.</value>
        public ITransformableSolid PulserWedgeSolid { get; }

        /// <summary>Gets the receiver wedge model.</summary>
        /// <value>The receiver wedge model.</value>
        public ITransformableSolid ReceiverWedgeSolid { get; }

        /// <summary>Gets or sets a boolean defining weither to draw solids or not.</summary>
        public IValueProperty<bool> AreSolidsVisible { get; }

        /// <summary>
        /// Gets or sets a boolean defining weither the elements should be drawn or not.
        /// </summary>
        public IValueProperty<bool> AreElementsVisible { get; }

        /// <summary>
        /// Gets the <see cref="ITransformableSolid"/>s representing the elements of the pulser.
        /// </summary>
        public IObservableList<ITransformableSolid> PulserElementSolids { get; }

        /// <summary>
        /// Gets the <see cref="ITransformableSolid"/>s representing the elements of the receiver.
        /// </summary>
        public IObservableList<ITransformableSolid> ReceiverElementSolids { get; }

        /// <summary>
        /// Gets the elevation indicator.
        /// </summary>
        public IReadonlyLineSegment3d PulserElevationIndicator { get; }

        public IReadonlyLineSegment3d PrimaryPitchIndicator { get; }

        public IReadonlyLineSegment3d SecondaryPitchIndicator { get; }

        public IReadonlyLineSegment3d ReceiverSeparationIndicator { get; }

        public IReadonlyLineSegment3d ReversedIndicator { get; }

        public IReadonlyLineSegment3d RefPointDistanceIndicator { get; }

        public IReadonlyPoint3d FirstElementIndicator { get; }

        public IReadonlyPoint3d ReceiverFirstElementIndicator { get; }

        public IReadOnlyList<IReadonlyLineSegment3d> AngleIndicator { get; }

        public IReadOnlyList<IReadonlyLineSegment3d> SquintAngleIndicator { get; }

        public IReadOnlyList<IReadonlyLineSegment3d> RoofAngleIndicator { get; }

        /// <summary>
        /// Both cursor properties return the settable internal members and stay null until
        /// something assigns them.
        /// </summary>
        public IPolylineCursor ScanPlanFirstElementIndicator => InternalScanPlanFirstElementIndicator;

        public IPolylineCursor ScanPlanIdentifierIndicator => InternalScanPlanIdentifierIndicator;


        public Minoza.Model.Layout.Overlays.PolylineCursor.FirstElementIndicator InternalScanPlanFirstElementIndicator { get; set; }

        public ProbeIdentifierIndicator InternalScanPlanIdentifierIndicator { get; set; }

        #endregion

        /// <summary>
        /// In this single-geometry form, the receiver parts are taken from the pulser geometry's
        /// receiver members.
        /// </summary>
        public ProbeSolids(IProbeGeometry pulser)
            : this(pulser, null)
        {
        }

        public ProbeSolids(IProbeGeometry pulser, IProbeGeometry receiver)
        {
            // Only the pulser geometry is required; a null receiver geometry is handled below.
            pulser.ThrowIfNull();

            this.PulserTransducerCasingSolid = pulser.TransducerShape;
            // When a receiver geometry is given, its TransducerShape and TransducerElementShapes
            // serve as the receiver. ReceiverWedgeSolid stays null when there is no receiver
            // geometry.
            this.ReceiverTransducerCasingSolid = receiver?.TransducerShape;
            this.PulserWedgeSolid = pulser.WedgeShape;
            this.ReceiverWedgeSolid = receiver?.WedgeShape;
            this.PulserElementSolids = pulser.TransducerElementShapes;
            this.ReceiverElementSolids = receiver?.TransducerElementShapes;

            // Every indicator comes from the pulser geometry, even when a receiver geometry is
            // given, and holds the reference current at this point.
            this.PulserElevationIndicator = pulser.ElevationIndicator;
            this.PrimaryPitchIndicator = pulser.PrimaryPitchIndicator;
            this.SecondaryPitchIndicator = pulser.SecondaryPitchIndicator;

            this.AngleIndicator = pulser.AngleIndicator;
            this.SquintAngleIndicator = pulser.SquintAngleIndicator;
            this.RoofAngleIndicator = pulser.RoofAngleIndicator;
            this.ReversedIndicator = pulser.ReversedIndicator;
            this.RefPointDistanceIndicator = pulser.RefPointDistanceIndicator;

            ReceiverSeparationIndicator = pulser.SeparationIndicator;

            this.FirstElementIndicator = pulser.FirstElementIndicator;


            this.ReceiverFirstElementIndicator = pulser.ReceiverFirstElementIndicator;

            // For a single geometry, the receiver casing and elements are that geometry's receiver
            // members. For a phased-array geometry these are empty shapes when there is no
            // separate receiver. For a conventional geometry the casing is null and the element
            // list is empty.
            if (receiver == null)
            {
                this.ReceiverTransducerCasingSolid = pulser.ReceiverShape;
                this.ReceiverElementSolids = pulser.ReceiverElementShapes;
            }

            AreSolidsVisible = CreateAreSolidsVisible();
            AreElementsVisible = CreateAreElementsVisible();
        }

        /// <summary>
        /// Matches by reference on the pulser casing solid, and the object cast forces reference
        /// comparison. Because ProbeGeometry keeps the same casing object through updates, the
        /// match still holds after a geometry update. The method returns false when the assembly,
        /// its Pulser or its Geometry is null.
        /// </summary>
        public bool IsAssociatedWith(IProbeAssembly probeAssembly)
        {
            IProbeGeometry probeSolids = probeAssembly?.Pulser?.Geometry;
            if (probeSolids == null)
            {
                return false;
            }

            return (object)PulserTransducerCasingSolid == probeSolids.TransducerShape;
        }
        /// <summary>
        /// Each call captures a fresh local, so every ProbeSolids instance gets its own flag,
        /// starting at true. The getter and setter lambdas read and write that captured variable.
        /// </summary>
        private static Minoza.Model.Tool.SimpleValueProperty<bool> CreateAreSolidsVisible()
        {
            bool areSolidsVisible = true;
            return new Minoza.Model.Tool.SimpleValueProperty<bool>(
                () => areSolidsVisible,
                value => areSolidsVisible = value,
                () => false);
        }

        /// <summary>
        /// This uses the same pattern as CreateAreSolidsVisible, which gives an independent flag
        /// for element visibility.
        /// </summary>
        private static Minoza.Model.Tool.SimpleValueProperty<bool> CreateAreElementsVisible()
        {
            bool areElementsVisible = true;
            return new Minoza.Model.Tool.SimpleValueProperty<bool>(
                () => areElementsVisible,
                value => areElementsVisible = value,
                () => false);
        }
    }
}
