/*
 * Holds the displayable solids of a probe: a pulser casing, an optional separate receiver casing,
 * a wedge, and one solid per transducer element, each a TransformableSolid fed with a solid model,
 * up to three contours and a transform. Phased-array and conventional constructor chains fill
 * these from business objects, and a null part becomes an empty shape. The matching UpdateGeometry
 * overloads later push new data into the same casing and wedge instances, while element lists are
 * rebuilt by disposing the old solids and swapping in new ones. RemoveGeometry blanks the
 * pulser-side shapes, and Dispose releases every solid the instance created.
 */
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Geometry;
using Minoza.Model.Tool;
using System;
using System.Collections.Generic;
namespace Minoza.Model.Probe
{

    public class ProbeGeometry : IProbeGeometry, IDisposable
    {
        /// <summary>
        /// Solids of the pulser's elements, one for each element that has a shape; a conventional
        /// transducer contributes at most one entry. The solids in this list are disposed by this
        /// class.
        /// </summary>
        private readonly LocalObservableList<ITransformableSolid> _transducerElementShapes = new LocalObservableList<ITransformableSolid>();
        /// <summary>
        /// Solids of a separate receiver's elements. The list stays empty when the receiver is
        /// absent or is the same object as the pulser, and after any conventional construction.
        /// </summary>
        private readonly LocalObservableList<ITransformableSolid> _receiverElementShapes = new LocalObservableList<ITransformableSolid>();
        private readonly TransformableSolid _transducerShape;
        /// <summary>
        /// The conventional constructor chain never assigns this field, so it stays null there and
        /// ReceiverShape then returns null.
        /// </summary>
        private readonly TransformableSolid _receiverShape;
        private readonly TransformableSolid _wedgeShape;

        public IObservableList<ITransformableSolid> TransducerElementShapes => _transducerElementShapes;

        public IObservableList<ITransformableSolid> ReceiverElementShapes => _receiverElementShapes;

        public ITransformableSolid TransducerShape => _transducerShape;

        public ITransformableSolid ReceiverShape => _receiverShape;

        public ITransformableSolid WedgeShape => _wedgeShape;

        /// <summary>
        /// Indicates whether the probe is a dual probe.
        /// A dual probe is a probe that has two transducers, one for pulsing and one for receiving.
        /// </summary>
        public bool IsDualProbe { get; private set; }

        /// <summary>
        /// The indicator properties are set from outside this class. ProbeSolids copies them once
        /// in its constructor, so a value assigned later is not seen by an existing ProbeSolids.
        /// </summary>
        public IReadonlyLineSegment3d ElevationIndicator { get; set; }

        public IReadonlyLineSegment3d PrimaryPitchIndicator { get; set; }

        public IReadonlyLineSegment3d SecondaryPitchIndicator { get; set; }

        public IReadonlyLineSegment3d SeparationIndicator { get; set; }

        public IReadonlyLineSegment3d ReversedIndicator { get; set; }

        public IReadonlyLineSegment3d RefPointDistanceIndicator { get; set; }

        public IReadonlyPoint3d FirstElementIndicator { get; set; }

        public IReadonlyPoint3d ReceiverFirstElementIndicator { get; set; }

        public IReadOnlyList<IReadonlyLineSegment3d> SquintAngleIndicator { get; set; }

        public IReadOnlyList<IReadonlyLineSegment3d> AngleIndicator { get; set; }

        public IReadOnlyList<IReadonlyLineSegment3d> RoofAngleIndicator { get; set; }

        /// <summary>Initializes a new instance of the <see cref="ProbeGeometry" /> class for a phased array probe.</summary>
        /// <param name="phasedArrayProbe">The phased array probe.</param>
        public ProbeGeometry(IPhasedArrayProbe phasedArrayProbe)
            : this(phasedArrayProbe?.Pulser, phasedArrayProbe?.Receiver, phasedArrayProbe?.Wedge)
        {
            if (phasedArrayProbe != null)
            {
                _ = phasedArrayProbe.Shape?.Transform;
            }
        }

        /// <summary>Initializes a new instance of the <see cref="ProbeGeometry" /> class for a dual phased array probe.</summary>
        public ProbeGeometry(IPhasedArrayTransducer pulser, IPhasedArrayTransducer receiver) : this(pulser, receiver, null) { }

        /// <summary>Initializes a new instance of the <see cref="ProbeGeometry" /> class for a phased array dual wedge.</summary>
        /// <param name="dualWedge">The dual wedge.</param>
        public ProbeGeometry(IPhasedArrayDualWedge dualWedge) : this(null, null, dualWedge) { }

        /// <summary>Initializes a new instance of the <see cref="ProbeGeometry" /> class for a phased array wedge.</summary>
        /// <param name="wedge">The wedge.</param>
        public ProbeGeometry(IPhasedArrayWedge wedge) : this(null, null, wedge) { }

        /// <summary>
        /// Shared end of the phased-array constructors, where any argument may be null and yields
        /// an empty TransformableSolid for that part. A non-null pulser or receiver must have a
        /// non-null Shape and contours, and a non-null wedge a non-null Shape, because ?. guards
        /// only the part itself.
        /// </summary>
        private ProbeGeometry(IPhasedArrayTransducer pulser, IPhasedArrayTransducer receiver, IPhasedArrayWedge wedge)
        {
            // Interface operands make this a reference comparison: a probe whose pulser also
            // receives is treated as single, so no receiver shape or elements are built. Two nulls
            // also compare equal, which leaves receiver null as before.
            if (pulser == receiver)
            {
                receiver = null;
            }

            // A dual probe needs both a distinct receiver and a wedge reporting IsDual. A null
            // wedge counts as not dual, so the dual-wedge-only constructor, which passes no
            // receiver, always gives false.
            IsDualProbe = receiver != null && (wedge?.IsDual ?? false);

            //Just to simplify null check
            IObservableValue<ISolid> wedgeModel = null;
            ITransformableContour wedgeTop = null;
            ITransformableContour wedgeSide = null;
            ITransformableContour wedgeEnd = null;
            Minoza.BusinessCore.ITransformableSolid wedgeShape = null;
            if (wedge != null)
            {
                wedgeModel = wedge.Shape.Solid;
                wedgeShape = wedge.Shape;
                wedgeTop = wedge.TopContour;
                wedgeSide = wedge.SideContour;
                wedgeEnd = wedge.EndContour;
            }

            // The shape is created even for a null pulser, so TransducerShape is never null after
            // phased-array construction; the same holds for the wedge and receiver shapes below.
            _transducerShape = new TransformableSolid(
                pulser?.Shape.Solid,
                pulser?.TopContour.Contour,
                pulser?.SideContour.Contour,
                pulser?.EndContour.Contour,
                pulser?.Shape.Transform);

            _wedgeShape = new TransformableSolid(
                wedgeModel,
                wedgeTop?.Contour,
                wedgeSide?.Contour,
                wedgeEnd?.Contour,
                wedgeShape?.Transform);

            BuildPhasedArrayElements(pulser, _transducerElementShapes);

            _receiverShape = new TransformableSolid(
                receiver?.Shape.Solid,
                receiver?.TopContour.Contour,
                receiver?.SideContour.Contour,
                receiver?.EndContour.Contour,
                receiver?.Shape.Transform);

            // Because receiver was nulled above for a shared pulser, this leaves the receiver
            // element list empty in that case.
            BuildPhasedArrayElements(receiver, _receiverElementShapes);
        }

        /// <summary>Initializes a new instance of the <see cref="ProbeGeometry" /> class for a conventional probe.</summary>
        /// <param name="conventionalProbe">The conventional probe.</param>
        public ProbeGeometry(IConventionalProbe conventionalProbe)
            : this(conventionalProbe?.Pulser, conventionalProbe?.Wedge)
        {
            if (conventionalProbe != null)
            {
                _ = conventionalProbe.Shape?.Transform;
            }
        }

        /// <summary>Initializes a new instance of the <see cref="ProbeGeometry" /> class for a conventional wedge.</summary>
        /// <param name="wedge">The conventional wedge.</param>
        public ProbeGeometry(IGeometricObject wedge) : this(null, wedge) { }

        /// <summary>Initializes a new instance of the <see cref="ProbeGeometry" /> class for a conventional transducer.</summary>
        /// <param name="pulser">The pulser.</param>
        public ProbeGeometry(IConventionalTransducer pulser) : this(pulser, null) { }

        /// <summary>
        /// Shared end of the conventional constructors. It fills only the transducer shape, the
        /// wedge shape and at most one element solid, leaving IsDualProbe false and the receiver
        /// members unset.
        /// </summary>
        private ProbeGeometry(IConventionalTransducer pulser, IGeometricObject wedge)
        {
            _transducerShape = new TransformableSolid(
                pulser?.Shape.Solid,
                pulser?.TopContour.Contour,
                pulser?.SideContour.Contour,
                pulser?.EndContour.Contour,
                pulser?.Shape.Transform);

            _wedgeShape = new TransformableSolid(
                wedge?.Shape.Solid,
                wedge?.TopContour.Contour,
                wedge?.SideContour.Contour,
                wedge?.EndContour.Contour,
                wedge?.Shape.Transform);

            BuildConventionalElements(pulser);
        }

        /// <summary>Updates the transducer and wedge shapes.</summary>
        /// <param name="phasedArrayProbe">The phased array probe.</param>
        /// <param name="updateTransducer">Whether the transducer shape should be updated.</param>
        /// <param name="updateWedge">Whether the wedge shape should be updated.</param>
        public void UpdateGeometry(IPhasedArrayProbe phasedArrayProbe, bool updateTransducer, bool updateWedge)
        {
            // Unlike the constructors, this path needs a complete probe: Pulser and Wedge are
            // dereferenced without null checks and must be non-null.
            phasedArrayProbe.ThrowIfNull();

            IPhasedArrayTransducer pulser = phasedArrayProbe.Pulser;
            // Equals is used here rather than the constructor's reference comparison, so an
            // overridden Equals decides whether the receiver counts as separate. A null Receiver
            // stays null either way.
            IPhasedArrayTransducer receiver = pulser.Equals(phasedArrayProbe.Receiver) ? null : phasedArrayProbe.Receiver;

            // IsDualProbe is recomputed on every call, whatever the two flags are.
            IsDualProbe = receiver != null && phasedArrayProbe.Wedge.IsDual;

            Minoza.BusinessCore.ITransformableSolid wedgeShape = phasedArrayProbe.Wedge.Shape;
            ITransformableContour wedgeTop = phasedArrayProbe.Wedge.TopContour;
            ITransformableContour wedgeSide = phasedArrayProbe.Wedge.SideContour;
            ITransformableContour wedgeEnd = phasedArrayProbe.Wedge.EndContour;

            _ = phasedArrayProbe.Shape.Transform;

            // Casing shapes are updated in place, so the objects exposed through TransducerShape
            // and ReceiverShape, and those copied into ProbeSolids, keep showing current data.
            // _receiverShape must exist, so the instance must have come from a phased-array
            // constructor.
            if (updateTransducer)
            {
                _transducerShape.Update(
                    pulser.Shape.Solid,
                    pulser.TopContour.Contour,
                    pulser.SideContour.Contour,
                    pulser.EndContour.Contour,
                    pulser.Shape.Transform);

                _receiverShape.Update(
                    receiver?.Shape.Solid,
                    receiver?.TopContour.Contour,
                    receiver?.SideContour.Contour,
                    receiver?.EndContour.Contour,
                    receiver?.Shape.Transform);

                // Element lists are rebuilt rather than updated: the old solids are disposed and
                // new instances swapped in.
                BuildPhasedArrayElements(pulser, _transducerElementShapes);
                BuildPhasedArrayElements(receiver, _receiverElementShapes);
            }

            // With updateWedge alone, element solids are not rebuilt. Instead they are refreshed
            // in place from each element's current Solid and Transform, and the list keeps the
            // same items.
            if (updateWedge)
            {
                // Each list is skipped when its count differs from the transducer's element count,
                // for example after an element without a shape was left out of the list.
                ConformTransducerShapeToWedge(pulser, _transducerElementShapes);
                ConformTransducerShapeToWedge(receiver, _receiverElementShapes);
                _wedgeShape.Update(
                    wedgeShape.Solid,
                    wedgeTop.Contour,
                    wedgeSide.Contour,
                    wedgeEnd.Contour,
                    wedgeShape.Transform);
            }
        }

        /// <summary>Updates the conventional transducer and wedge shapes.</summary>
        /// <param name="conventionalProbe">The conventional probe containing the transducer and wedge data.</param>
        public void UpdateGeometry(IConventionalProbe conventionalProbe)
        {
            // The conventional update always refreshes both the transducer and the wedge. Pulser
            // and Wedge must be non-null and have their Shape and contours set.
            conventionalProbe.ThrowIfNull();

            IConventionalTransducer transducer = conventionalProbe.Pulser;
            IConventionalWedge wedge = conventionalProbe.Wedge;

            _ = conventionalProbe.Shape.Transform;

            _transducerShape.Update(
                transducer.Shape.Solid,
                transducer.TopContour.Contour,
                transducer.SideContour.Contour,
                transducer.EndContour.Contour,
                transducer.Shape.Transform);

            _wedgeShape.Update(
                wedge.Shape.Solid,
                wedge.TopContour.Contour,
                wedge.SideContour.Contour,
                wedge.EndContour.Contour,
                wedge.Shape.Transform);

            // The element list is rebuilt on every call, so the single element solid is a new
            // instance after each update.
            BuildConventionalElements(transducer);
        }

        /// <summary>
        /// Elements whose Shape is null are skipped, so the list can be shorter than
        /// transducer.Elements. With 16 elements and one lacking a shape, 15 solids are built, and
        /// ConformTransducerShapeToWedge then leaves all of them untouched. Element solids get no
        /// contours, and a null transducer or null Elements gives an empty list.
        /// </summary>
        private static void BuildPhasedArrayElements(IPhasedArrayTransducer? transducer, LocalObservableList<ITransformableSolid> elementSolids)
        {
            // The previous solids are disposed before the new ones are built, so nothing should
            // keep using the old list items after this call.
            DisposeElements(elementSolids);

            List<TransformableSolid> list = new List<TransformableSolid>();

            if (transducer?.Elements != null)
            {
                foreach (var element in transducer.Elements)
                {
                    if (element.Shape != null)
                    {
                        list.Add(new TransformableSolid(element.Shape.Solid, null, null, null, element.Shape.Transform));
                    }
                }
            }

            elementSolids.Swap(list);
        }

        /// <summary>
        /// The method assumes solid i came from element i. Equal counts mean no element was skipped
        /// when the list was built from the same transducer, which keeps that pairing. The cast
        /// relies on the list holding the TransformableSolid instances built in this class.
        /// </summary>
        private static void ConformTransducerShapeToWedge(IPhasedArrayTransducer? transducer, ObservableList<ITransformableSolid> elementSolids)
        {
            if (!IsNumberOfElementsEqual(transducer, elementSolids))
            {
                return;
            }

            for (int index = 0; index < elementSolids.Count; index++)
            {
                var items = (TransformableSolid)elementSolids[index];
                var element = transducer!.Elements[index];
                // An element whose shape has since become null keeps its previous solid data.
                if (element.Shape != null)
                {
                    items.Update(element.Shape.Solid, null, null, null, element.Shape.Transform);
                }
            }
        }

        private static bool IsNumberOfElementsEqual(IPhasedArrayTransducer? transducer, System.Collections.ICollection elementSolids)
        {
            // A null transducer answers false, so conforming a missing receiver does nothing. A
            // non-null transducer must have non-null Elements here.
            return transducer != null && elementSolids.Count == transducer.Elements.Count;
        }

        /// <summary>
        /// A conventional transducer contributes one element solid at most: the rectangular element
        /// is used when it has a shape, otherwise the round one.
        /// </summary>
        private void BuildConventionalElements(IConventionalTransducer? transducer)
        {
            DisposeElements(_transducerElementShapes);

            // This test also covers a null transducer, in which case the list stays as
            // DisposeElements emptied it.
            if (transducer?.RectangularElement == null && transducer?.RoundElement == null)
            {
                return;
            }

            List<TransformableSolid> list = new List<TransformableSolid>();

            // If a rectangular element exists but has no shape, the round element's shape is used
            // instead.
            if (transducer.RectangularElement?.Shape != null)
            {
                list.Add(new TransformableSolid(transducer.RectangularElement.Shape.Solid, null, null, null, transducer.RectangularElement.Shape.Transform));
            }
            else if (transducer.RoundElement?.Shape != null)
            {
                list.Add(new TransformableSolid(transducer.RoundElement.Shape.Solid, null, null, null, transducer.RoundElement.Shape.Transform));
            }

            // When neither element has a shape, an empty list is swapped in.
            _transducerElementShapes.Swap(list);
        }

        /// <summary>
        /// Only items that are TransformableSolid are disposed. The list is then emptied so
        /// observers are not left holding disposed solids.
        /// </summary>
        private static void DisposeElements(LocalObservableList<ITransformableSolid>? elementSolids)
        {
            if (elementSolids == null)
            {
                return;
            }

            foreach (var item in elementSolids)
            {
                (item as TransformableSolid)?.Dispose();
            }

            elementSolids.Swap(new List<ITransformableSolid>(0));
        }

        /// <summary>
        /// Blanks the pulser casing, the wedge and the pulser elements, but leaves the receiver
        /// casing and receiver elements as they are. The shape objects stay alive and
        /// UpdateGeometry can fill them again.
        /// </summary>
        public void RemoveGeometry()
        {
            DisposeElements(_transducerElementShapes);
            _transducerShape.Update(null, null, null, null, null);
            _wedgeShape.Update(null, null, null, null, null);
        }

        /// <summary>
        /// Disposes all element solids and the three shapes. The null-conditionals cover the
        /// receiver shape that conventional construction leaves null, and both lists end up empty.
        /// </summary>
        public void Dispose()
        {
            DisposeElements(_transducerElementShapes);
            DisposeElements(_receiverElementShapes);
            _transducerShape?.Dispose();
            _wedgeShape?.Dispose();
            _receiverShape?.Dispose();
        }
    }
}
