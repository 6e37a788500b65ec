/*
 * Works out the point on the probe from which one beam of a phased-array group is emitted, as a
 * depth, scan and index position in meters. GetEmissionPoint first asks GetMiddleElementIndex for
 * the beam's central element, which picks a linear, sectorial or compound rule from the group's
 * formation type. It then reads that element's centroid from the pulser geometry, averaging it
 * with its neighbour when the active aperture is even. The result is shifted by the pulser's scan
 * and index offsets, and the sign of its index follows the mechanical skew. The ray-traced lines
 * and the formation settings reference are captured once in the constructor, but their values are
 * read anew on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.BusinessCore.Data;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.Probe;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using BaseUtil.Net.Math;
using VolumePosition = Minoza.Model.Data.VolumePosition;

namespace Minoza.Model.Layout.Overlays
{
    internal class EmissionPointCalculator
    {
        #region Readonly Fields

        private readonly IInternalGroup _group;
        private readonly InspectionType _inspectionType;
        /// <summary>
        /// Divides the wedge tertiary offset in the compound calculation to bring it into
        /// millimeters.
        /// </summary>
        private readonly double _displayUnitConversionFactor;
        /// <summary>
        /// Ray-traced lines per beam; null when the group has no
        /// BusinessPhasedArrayConventionalGroup. Only the mirrored linear-at-zero case and the
        /// compound path read it.
        /// </summary>
        private readonly IObservableReadOnlyList<IReadOnlyList<IAScanLeg>> _beams;
        private readonly IFormationSettings _formationSettings;
        /// <summary>
        /// Element centroids are in millimeters and multiplying by this gives meters, e.g. 12.5 mm
        /// becomes 0.0125.
        /// </summary>
        private const double MillimeterToMeterFactor = 0.001;

        #endregion Readonly Fields

        #region Constructors

        public EmissionPointCalculator(IInternalGroup group, InspectionType inspectionType, double displayUnitConversionFactor)
        {
            _group = group;
            _inspectionType = inspectionType;
            _displayUnitConversionFactor = displayUnitConversionFactor;
            _beams = group.BusinessPhasedArrayConventionalGroup?.RayTracing.Lines;
            _formationSettings = group.FormationSettings;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Returns default(VolumePosition), with no offsets applied, when the middle element is not
        /// a rectangular prism. Throws NotSupportedException for formation types other than linear,
        /// linear-at-zero, sectorial and compound, because GetMiddleElementIndex runs first.
        /// </summary>
        public VolumePosition GetEmissionPoint(int beamIndex)
        {
            var middleElementIndex = GetMiddleElementIndex(beamIndex);
            var volumePosition = default(VolumePosition);
            var aperture = GetActiveAperture();

            var probe = _group.InternalProbeAssembly;
            var shapes = probe.InternalPulser.Geometry.TransducerElementShapes[middleElementIndex].Solid.Value as FoundationCLI.Geometry3D.RectangularPrism;
            if (shapes == null)
            {
                return volumePosition;
            }

            // For an even aperture the middle index is the upper of the two central elements, so
            // its centroid is averaged with the element before it. For example, centroid Y values
            // of 2 and 4 mm give Depth -(2+4)/2 * 0.001 = -0.003 m.
            if (IsEven(aperture))
            {
                var anotherShape = probe.InternalPulser.Geometry.TransducerElementShapes[middleElementIndex - 1].Solid.Value as FoundationCLI.Geometry3D.RectangularPrism;

                if (anotherShape != null)
                {
                    // Geometry Y becomes depth with its sign flipped, Z becomes scan and X becomes
                    // index.
                    volumePosition = new VolumePosition
                    {
                        Depth = -(shapes.Centroid.Y + anotherShape.Centroid.Y) / 2 * MillimeterToMeterFactor,
                        Scan = (shapes.Centroid.Z + anotherShape.Centroid.Z) / 2 * MillimeterToMeterFactor,
                        Index = (shapes.Centroid.X + anotherShape.Centroid.X) / 2 * MillimeterToMeterFactor
                    };
                }
                else
                {
                    // When the neighbour is not a rectangular prism, the middle element's own
                    // centroid is used alone.
                    volumePosition = new VolumePosition
                    {
                        Depth = -shapes.Centroid.Y * MillimeterToMeterFactor,
                        Scan = shapes.Centroid.Z * MillimeterToMeterFactor,
                        Index = shapes.Centroid.X * MillimeterToMeterFactor
                    };
                }
            }
            else
            {
                volumePosition = new VolumePosition
                {
                    Depth = -shapes.Centroid.Y * MillimeterToMeterFactor,
                    Scan = shapes.Centroid.Z * MillimeterToMeterFactor,
                    Index = shapes.Centroid.X * MillimeterToMeterFactor
                };
            }

            // Scan always gets the pulser scan offset. The index coordinate is kept as is for a
            // 90-degree skew and mirrored otherwise, before the index offset is added.
            var probePosition = probe.InternalBusinessProbeAssemblyParameters.PulserPositioning;
            volumePosition.Scan += probePosition.ScanOffset.Value;
            volumePosition.Index = IsSkew90() ? volumePosition.Index + probePosition.IndexOffset.Value : -volumePosition.Index + probePosition.IndexOffset.Value;

            return volumePosition;
        }

        /// <summary>
        /// Reads the element count of the active aperture from the formation block that matches the
        /// current type; any other type throws NotSupportedException.
        /// </summary>
        public int GetActiveAperture()
        {
            switch (_formationSettings.Type.Value)
            {
                case FormationType.Linear:
                case FormationType.LinearAtZero:
                    return _formationSettings.Linear.Value.ElementAperture.Value;
                case FormationType.Sectorial:
                    return _formationSettings.Sectorial.Value.ElementAperture.Value;
                case FormationType.Compound:
                    return _formationSettings.Compound.Value.ElementAperture.Value;
                default:
                    throw new NotSupportedException();
            }
        }

        #endregion

        #region Middle Element Calculations

        /// <summary>
        /// The sectorial rule does not use the beam index, so every sectorial beam resolves to the
        /// same element.
        /// </summary>
        private int GetMiddleElementIndex(int beamIndex)
        {
            switch (_formationSettings.Type.Value)
            {
                case FormationType.Linear:
                case FormationType.LinearAtZero:
                    return GetLinearMiddleElementIndex(beamIndex);
                case FormationType.Sectorial:
                    return GetSectorialMiddleElementIndex();
                case FormationType.Compound:
                    return GetCompoundMiddleElement(beamIndex);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Moves the aperture along the array by ElementStep per beam; FirstElement is one-based,
        /// hence the minus one. Example: first element 1, step 2, beam 3 and aperture 16 give 0 + 6
        /// + 8 = 14.
        /// </summary>
        private int GetLinearMiddleElementIndex(int beamIndex)
        {
            var aperture = _formationSettings.Linear.Value.ElementAperture.Value;
            var step = _formationSettings.Linear.Value.ElementStep.Value;
            var firstElement = _formationSettings.Linear.Value.FirstElement.Value - 1;

            // For linear-at-zero raster inspection at a 270-degree skew the beam order is
            // reversed, e.g. with 10 lines beam 3 maps to 6.
            if (IsLinearAtZero() && IsRaster() && IsSkew270())
            {
                beamIndex = _beams.Count - 1 - beamIndex;
            }

            return (int)(firstElement + step * beamIndex) + aperture / 2;
        }

        /// <summary>
        /// Finds the element under a compound beam. It traces, through the wedge, the rays for the
        /// first and last beam angles from the centres of the first and last apertures, and
        /// intersects them. It then projects the current beam's exit angle from that intersection
        /// back onto the element array, giving a distance l along it.
        /// </summary>
        private int GetCompoundMiddleElement(int beamIndex)
        {
            var probe = _group.InternalProbeAssembly.InternalPulser;
            var wedge = probe.ConfiguredWedge.Value.MultiElementWedge;
            var tertiaryOffsetInMm = wedge.TertiaryOffset.Value / _displayUnitConversionFactor;
            // A zero wedge angle is replaced by a tiny value so that the divisions by tan and sin
            // below stay finite.
            var angle = Math.Abs(wedge.Angle.Value) < double.Epsilon ? 0.0000000001 : wedge.Angle.Value.ConvertDegreesToRadians();

            ICompoundFormation formation = _formationSettings.Compound.Value;
            var lastElement = formation.LastElement.Value;
            var firstElement = formation.FirstElement.Value;
            var aperture = formation.ElementAperture.Value;

            var phasedArrayProbe = probe.PhasedArrayBusinessProbe;
            var pitch = phasedArrayProbe.Pulser.PrimaryAxis.ElementPitch;
            var wedgeVelocity = phasedArrayProbe.Wedge.Velocity;
            var materialVelocity = _group.BusinessPhasedArrayConventionalGroup.Velocity.TotalVelocity.Value;
            var firstSkewAngle = formation.FirstBeamAngle.Value.ConvertDegreesToRadians();
            var lastSkewAngle = formation.LastBeamAngle.Value.ConvertDegreesToRadians();

            var sinTheta = Math.Sin(angle);
            // x positions of the centres of the first and last apertures, each offset by the
            // tertiary offset and scaled by the sine of the wedge angle. The last aperture starts
            // at LastElement - aperture + 1.
            var xfirst = tertiaryOffsetInMm + (firstElement + (aperture / 2.0)) * pitch * sinTheta;
            var lastdevice = lastElement - aperture + 1;
            var xlast = tertiaryOffsetInMm + (lastdevice + (aperture / 2.0)) * pitch * sinTheta;
            var tanTheta = Math.Tan(angle);
            var zfirst = xfirst / tanTheta;
            var zlast = xlast / tanTheta;
            // Snell's law: sin(wedge angle) = wedgeVelocity / materialVelocity * sin(material
            // angle), applied to the first and last beam angles.
            var ratio = wedgeVelocity / materialVelocity;
            var firstRefraction = Math.Asin(ratio * Math.Sin(firstSkewAngle));
            var lastRefraction = Math.Asin(ratio * Math.Sin(lastSkewAngle));
            var ztrue = tertiaryOffsetInMm / sinTheta;
            var tanRefractedFirst = Math.Tan(firstRefraction);
            var tanRefractedLast = Math.Tan(lastRefraction);
            // Solves the lines z = zfirst - (x - xfirst) tanFirst and z = zlast - (x - xlast)
            // tanLast for their common point.
            var xintersect = (zfirst - zlast + (xfirst * tanRefractedFirst) - xlast * tanRefractedLast) / (tanRefractedFirst - tanRefractedLast);
            var zintersect = zfirst - (xintersect - xfirst) * tanRefractedFirst;
            // The current beam's angle comes from the refracted angle of the first leg of its
            // ray-traced line.
            var exitAngle = Math.Asin(ratio * Math.Sin(_beams[beamIndex].First().RefractedAngle.ConvertDegreesToRadians()));

            var z = xintersect * Math.Tan(exitAngle);
            var l = (Math.Cos(exitAngle) / Math.Cos(exitAngle - angle)) * (zintersect + z);

            int middleElementIndex;

            // Even apertures round the element position before half the aperture is removed, odd
            // ones after. With (l - ztrue) / pitch = 20.3, aperture 8 gives trunc(20 - 4) = 16 and
            // aperture 7 gives trunc(20.3 - 3.5 + 0.5) = 17; both become index 19 below.
            if (aperture % 2 == 0)
            {
                middleElementIndex = (int)Math.Truncate(Math.Truncate((l - ztrue) / pitch + 0.5) - (aperture / 2d));
            }
            else
            {
                middleElementIndex = (int)Math.Truncate((l - ztrue) / pitch - (aperture / 2d) + 0.5);
            }

            // Turns the computed aperture start into the middle index used by GetEmissionPoint:
            // aperture/2 elements further in, less one.
            return middleElementIndex - 1 + aperture / 2;
        }

        /// <summary>
        /// Example: first element 1 and aperture 16 give 1 + 8 - 1 = 8. In zero-based numbering
        /// that is the upper of the two central elements, 7 and 8.
        /// </summary>
        private int GetSectorialMiddleElementIndex()
        {
            var firstElement = _formationSettings.Sectorial.Value.FirstElement.Value;

            var aperture = _formationSettings.Sectorial.Value.ElementAperture.Value;
            return firstElement + aperture / 2 - 1;
        }

        #endregion

        #region VolumePosition Calculations

        private static bool IsEven(int number)
        {
            return number % 2 == 0;
        }

        /// <summary>
        /// Both skew checks pass the probe assembly's mechanical skew angle to SkewUtils.
        /// </summary>
        private bool IsSkew90()
        {
            return SkewUtils.IsSkew90(_group.InternalProbeAssembly.InternalMechanicalSettings.SkewAngle.Value);
        }

        private bool IsSkew270()
        {
            return SkewUtils.IsSkew270(_group.InternalProbeAssembly.InternalMechanicalSettings.SkewAngle.Value);
        }

        #endregion

        #region Formation Checks

        private bool IsLinearAtZero()
        {
            return _formationSettings.Type.Value == FormationType.LinearAtZero;
        }

        private bool IsRaster()
        {
            return _inspectionType == InspectionType.Raster;
        }

        #endregion Formation Checks
    }
}
