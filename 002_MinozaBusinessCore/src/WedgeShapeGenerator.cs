/*
 * Builds 3D geometry for a probe wedge: a solid plus side, top and end contours. Wedge sizes are
 * converted from millimetres to metres, and a curvature is taken from the specimen or the wedge.
 * Each constructor turns one wedge kind (conventional, phased-array single or dual) into the same
 * measure and offset structures, so the generate methods work alike for all three. Every generate
 * call first works out the curvature, then hashes measures, offsets and curvature into a key. If
 * that key matches the caller's previous pair, the previous pair is returned unchanged, so
 * geometry is rebuilt only when an input changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Unit;
    using Model.Probe;
    using Model.Specimen;
    using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
    using PhasedArray;
    using Math = System.Math;

    internal class WedgeShapeGenerator
    {
        /// <summary>
        /// Measure and Offsets are fixed at construction, so within one instance only the curvature
        /// can change the key.
        /// </summary>
        private GeometryUtils.WedgeMeasure Measure { get; }
        private GeometryUtils.WedgeOffsets Offsets { get; }
        
        public WedgeShapeGenerator(IConventionalWedge wedge, IConventionalWedgeOffset offsets)
        {
            Measure = GetMeasures(wedge);
            Offsets = GetOffsets(offsets);
        }

        public WedgeShapeGenerator(IPhasedArraySingleWedge wedge, IPhasedArrayWedgeOffset offsets)
        {
            Measure = GetMeasures(wedge);
            Offsets = GetOffsets(offsets);
        }

        public WedgeShapeGenerator(IPhasedArrayDualWedge dualWedge, IPhasedArrayWedgeOffset offsets)
        {
            Measure = GetMeasures(dualWedge);
            Offsets = GetOffsets(offsets);
        }
        
        public KeyValuePair<string, ISolid> GenerateSolid(ISpecimen specimen,IProbePositioning probePositioning, KeyValuePair<string, ISolid> previous)
        {
            var curvature = GetPipeCurvature(specimen, probePositioning, Measure);
            var key = ComputeKey(curvature); 
            // The key does not record which shape was built, so the previous pair must come from
            // the same method. With unchanged inputs, a side contour passed to GenerateTopContour
            // comes back as is. A default pair has a null key and never matches, so the first call
            // always builds.
            if (previous.Key == key)
                return previous;

            return new KeyValuePair<string, ISolid>(key, GeometryUtils.CreateWedgeGeometry(Measure, Offsets, curvature));
        }

        public KeyValuePair<string, IContour> GenerateSideContour(ISpecimen specimen,IProbePositioning probePositioning, KeyValuePair<string, IContour> previous)
        {
            var curvature = GetPipeCurvature(specimen, probePositioning, Measure);
            var key = ComputeKey(curvature);
            if (previous.Key == key)
                return previous;

            return new KeyValuePair<string, IContour>(key, GeometryUtils.CreateWedgeSideContour(Measure, Offsets, curvature));
        }

        public KeyValuePair<string, IContour> GenerateTopContour(ISpecimen specimen,IProbePositioning probePositioning, KeyValuePair<string, IContour> previous)
        {
            var curvature = GetPipeCurvature(specimen, probePositioning, Measure);
            var key = ComputeKey(curvature);
            if (previous.Key == key)
                return previous;
            
            return new KeyValuePair<string, IContour>(key, GeometryUtils.CreateWedgeTopContour(Measure, Offsets, curvature));
        }

        public KeyValuePair<string, IContour> GenerateEndContour(ISpecimen specimen,IProbePositioning probePositioning, KeyValuePair<string, IContour> previous)
        {
            var curvature = GetPipeCurvature(specimen, probePositioning, Measure);
            var key = ComputeKey(curvature);
            if (previous.Key == key)
                return previous;
            
            return new KeyValuePair<string, IContour>(key, GeometryUtils.CreateWedgeEndContour(Measure, Offsets, curvature));
        }

        private static GeometryUtils.WedgeMeasure GetMeasures(IConventionalWedge wedge)
        {
            // The factor scales millimetres to metres, so a 40 mm width is stored as 0.04.
            var factor = UnitUtils.GetConversionFactor(UnitType.Millimeter, UnitType.Meter);
            var axial = wedge.IsCenteredAtZero;
            // Pocket depth is the inset plus delay times velocity, scaled together. Only this
            // conventional measure sets CenteredAtZero, and it leaves WedgePart and Radius at
            // their defaults.
            return new GeometryUtils.WedgeMeasure
            {
                Angle = wedge.WedgeAngle,
                Width = wedge.Width * factor,
                Height = wedge.Height * factor,
                Length = wedge.Length * factor,
                PocketDepth = (wedge.Inset + wedge.Delay * wedge.Velocity) * factor,
                CenteredAtZero = axial
            };
        }

        private static GeometryUtils.WedgeMeasure GetMeasures(IPhasedArraySingleWedge wedge)
        {
            var factor = UnitUtils.GetConversionFactor(UnitType.Millimeter, UnitType.Meter);
            // The radius is half the part diameter in metres, so a 100 mm diameter gives 0.05.
            return new GeometryUtils.WedgeMeasure
            {
                Angle = wedge.Angle,
                Width = wedge.Width * factor,
                Height = wedge.Height * factor,
                Length = wedge.Length * factor,
                PocketDepth = wedge.PocketDepth * factor,
                WedgePart = wedge.WedgePart,
                Radius = (wedge.PartDiameter / 2.0) * factor
            };
        }

        private static GeometryUtils.WedgeMeasure GetMeasures(IPhasedArrayDualWedge dualWedge)
        {
            var distanceFactor = UnitUtils.GetConversionFactor(UnitType.Millimeter, UnitType.Meter);
            var angleFactor = UnitUtils.GetConversionFactor(UnitType.Degree, UnitType.Radian);
            // The height is lowered by half the width times the tangent of the roof angle, which
            // is converted to radians only for Math.Tan. For example, width 20 mm and roof 10
            // degrees remove about 1.76 mm. The pocket depth is 0 and IsDual is set.
            return new GeometryUtils.WedgeMeasure
            {
                Angle = dualWedge.Angle,
                Width = dualWedge.Width * distanceFactor,
                Height = (dualWedge.Height - 0.5 * dualWedge.Width * Math.Tan(dualWedge.RoofAngle * angleFactor)) * distanceFactor,
                Length = dualWedge.Length * distanceFactor,
                WedgePart = dualWedge.WedgePart,
                Radius = (dualWedge.PartDiameter / 2.0) * distanceFactor,
                PocketDepth = 0.0,
                RoofAngle = dualWedge.RoofAngle,
                IsDual = true
            };
        }

        /// <summary>
        /// Both offset kinds get the same millimetre-to-metre scaling of their three values.
        /// </summary>
        private static GeometryUtils.WedgeOffsets GetOffsets(IPhasedArrayWedgeOffset offset)
        {
            var factor = UnitUtils.GetConversionFactor(UnitType.Millimeter, UnitType.Meter);
            return new GeometryUtils.WedgeOffsets
            {
                Primary = offset.Primary * factor,
                Secondary = offset.Secondary * factor,
                Tertiary = offset.Tertiary * factor
            };
        }

        private static GeometryUtils.WedgeOffsets GetOffsets(IConventionalWedgeOffset offset)
        {
            var factor = UnitUtils.GetConversionFactor(UnitType.Millimeter, UnitType.Meter);
            return new GeometryUtils.WedgeOffsets
            {
                Primary = offset.Primary * factor,
                Secondary = offset.Secondary * factor,
                Tertiary = offset.Tertiary * factor
            };
        }
        
        /// <summary>
        /// Flat and CircumferentialOutsideDiameter wedges take their radius from the wedge measure.
        /// Any other wedge part uses the specimen's pipe, curved plate or bar radius. The result is
        /// null when there is no specimen or the part is of another type.
        /// </summary>
        private static GeometryUtils.PipeCurvature? GetPipeCurvature(ISpecimen specimen, IProbePositioning probePositioning, GeometryUtils.WedgeMeasure measure)
        {
            var wedgePartType = measure.WedgePart;
            switch (wedgePartType)
            {
                case WedgePartType.Flat:
                    return GetFlatSamplePipeCurvature(specimen, measure);
                case WedgePartType.CircumferentialOutsideDiameter:
                    return GetDualSamplePipeCurvature(specimen, measure);
                default:
                    if (specimen != null)
                    {
                        switch (specimen.PartType.Value)
                        {
                            case PartType.Pipe:
                            case PartType.CurvedPlate:
                                // IsAlongPrimaryAxis is true when "axial scan" and "skew at 90 or
                                // 270" agree. Axial with skew 0 gives false, axial with skew 90
                                // gives true, and circumferential with skew 0 gives true. A
                                // missing positioning counts as skew 0, and the skew is truncated
                                // to int, so 90.7 becomes 90.
                                return new GeometryUtils.PipeCurvature
                                {
                                    OuterRadius = specimen.Pipe.OuterRadius.ValueIn(UnitType.Meter),
                                    IsAlongPrimaryAxis = (specimen.Pipe.ScanOrientation.Value == ScanOrientation.Axial) == Is90Or270Degree((int)(probePositioning?.Skew.Value ?? 0))
                                };
                            case PartType.Bar:
                                return new GeometryUtils.PipeCurvature
                                {
                                    OuterRadius = specimen.Bar.Radius.ValueIn(UnitType.Meter),
                                    IsAlongPrimaryAxis = (specimen.Bar.ScanOrientation.Value== ScanOrientation.Axial) == Is90Or270Degree((int)(probePositioning?.Skew.Value ?? 0))

                                };
                        }
                    }
                    // A null curvature still yields a key; it simply adds nothing to the hash.
                    return null;    
            }
        }

        private static GeometryUtils.PipeCurvature? GetFlatSamplePipeCurvature(ISpecimen specimen, GeometryUtils.WedgeMeasure measure)
        {
            // PartRadius is set only for an axial pipe and takes the pipe's OuterRadius.Value as
            // is. IsAlongPrimaryAxis is false in both branches.
            return specimen != null && specimen.IsAxialPipe()
                ? new GeometryUtils.PipeCurvature()
                {
                    OuterRadius = measure.Radius,
                    IsAlongPrimaryAxis = false,
                    PartRadius = specimen.Pipe.OuterRadius.Value
                }
                : new GeometryUtils.PipeCurvature()
                {
                    OuterRadius = measure.Radius,
                    IsAlongPrimaryAxis = false
                };
        }

        private static GeometryUtils.PipeCurvature? GetDualSamplePipeCurvature(ISpecimen specimen, GeometryUtils.WedgeMeasure measure)
        {
            // This has the same body as GetFlatSamplePipeCurvature, so both wedge parts build
            // identical curvatures.
            return specimen != null && specimen.IsAxialPipe()
                ? new GeometryUtils.PipeCurvature()
                {
                    OuterRadius = measure.Radius,
                    IsAlongPrimaryAxis = false,
                    PartRadius = specimen.Pipe.OuterRadius.Value
                }
                : new GeometryUtils.PipeCurvature()
                {
                    OuterRadius = measure.Radius,
                    IsAlongPrimaryAxis = false
                };
        }

        private static bool Is90Or270Degree(int angle)
        {
            // The angle is brought into 0 to 360. For example, -90 becomes 270 and gives true, 450
            // becomes 90 and gives true, and 180 and 360 give false. Any angle that is not a
            // multiple of 90, such as 45, throws NotSupportedException, which propagates out of
            // every generate call.
            while (angle < 0)
                angle += 360;
            while (angle > 360)
                angle -= 360;
            if (angle % 90 != 0) throw new NotSupportedException();
            return angle % 180 != 0;
        }

        private string ComputeKey(GeometryUtils.PipeCurvature? curvature)
        {
            // The writer feeds the CryptoStream, which writes its output into the memory stream.
            // The 4096 is only an initial capacity; the stream grows as needed.
            using (var stream = new MemoryStream(4096))
            using (var md5 = MD5.Create())
            using (var cs = new CryptoStream(stream, md5, CryptoStreamMode.Write))
            using (var sw = new StreamWriter(cs))
            {
                Measure.ComputeHash(sw);
                Offsets.ComputeHash(sw);
                curvature?.ComputeHash(sw);
                // Closing the writer flushes it and closes the CryptoStream, which completes the
                // final block. ToArray still works on a closed MemoryStream, so the key is the
                // Base64 of everything written, and equal inputs give equal keys.
                sw.Close();
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
