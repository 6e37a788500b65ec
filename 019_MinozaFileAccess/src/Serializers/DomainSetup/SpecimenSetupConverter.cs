/*
 * Converts the business specimen setup into one domain specimen with id 0, plus an optional weld
 * geometry and a custom 2D overlay from the model setup. The specimen's plate, pipe or bar
 * geometry is filled according to the part type. Each geometry converter returns null unless the
 * part type matches, so at most one of the three is set. Pipe and CurvedPlate share the Pipe
 * setup, with CurvedPlate adding an angular opening. Material and weld come from that same
 * part-specific setup, and lengths go from millimetres to metres.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.DataComponent;
using Minoza.Domain.Setup.Enums;
using Minoza.Domain.Setup.Specimen;
using Minoza.Model.Setup;
using BaseUtil.Net.Unit;
using WinUtil.Net.Linq;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    public static class SpecimenSetupConverter
    {
        // Unit conversions are not needed for angles (degrees)

        // currently, we have only one specimen in businessSetup
        public static List<Minoza.Domain.Setup.Specimen.Specimen> ConvertSpecimens(
            Minoza.BusinessCore.Setup.BusinessSetup businessSetup,
            Minoza.Model.Setup.ModelSetup modelSetup,
            string customOverlayFile)
        {
            var specimens = new List<Minoza.Domain.Setup.Specimen.Specimen>
            {
                new Minoza.Domain.Setup.Specimen.Specimen
                {
                    // Fixed id 0 is the specimenId that DataEncodingConverter writes into the
                    // discrete grid. For an unknown part type the three geometry converters return
                    // null, but ConvertWeldGeometry throws.
                    id = 0,
                    plateGeometry = ConvertPlateGeometry(businessSetup, modelSetup),
                    pipeGeometry = ConvertPipeGeometry(businessSetup, modelSetup),
                    barGeometry = ConvertBarGeometry(businessSetup, modelSetup),
                    weldGeometry = ConvertWeldGeometry(businessSetup, modelSetup),
                    customOverlay2D = ConvertCustomOverlay(modelSetup, customOverlayFile)
                }
            };            

            return specimens;
        }

        /// <summary>
        /// Returns null when the model has no custom overlay. Otherwise scale, translation,
        /// rotation, width and thickness are copied as they are, without unit conversion.
        /// </summary>
        public static CustomOverlay2D ConvertCustomOverlay(Minoza.Model.Setup.ModelSetup modelSetup, string customOverlayFile)
        {
            var imageSetup = modelSetup.Specimen.CustomOverlay;
            if (imageSetup == null)
            {
                return null;
            }

            // Example: a customOverlayFile of bracket.dxf gives filename bracket and extension
            // dxf, while a null or empty file name gives empty strings for both. The path is fixed
            // under specimen 0.
            return new CustomOverlay2D
            {
                filename = !customOverlayFile.IsNullOrEmpty() ? Path.GetFileNameWithoutExtension(customOverlayFile) : "",
                extension = !customOverlayFile.IsNullOrEmpty() ? Path.GetExtension(customOverlayFile).Substring(1) : "", //Remove the '.',
                format = "CAD",
                path = "/Domain/Specimens/0/Overlay",
                localScale = new Coordinates 
                { 
                    x = imageSetup.LocalScale.X, 
                    y = imageSetup.LocalScale.Y, 
                    z = imageSetup.LocalScale.Z
                },
                localTranslation = new Coordinates
                { 
                    x = imageSetup.LocalTranslation.X, 
                    y = imageSetup.LocalTranslation.Y, 
                    z = imageSetup.LocalTranslation.Z
                },
                translation = new Coordinates
                { 
                    x = imageSetup.Translation.X, 
                    y = imageSetup.Translation.Y, 
                    z = imageSetup.Translation.Z
                },
                scale = imageSetup.Scale,
                rotation = imageSetup.Rotation,
                width = imageSetup.Width,
                thickness = imageSetup.Thickness
            };
        }

        /// <summary>
        /// Returns null whenever GetWeldFromGeometry finds no weld, which is always the case for a
        /// bar. Lengths are converted to metres, while the fill, hot pass and root angles are
        /// copied unconverted.
        /// </summary>
        public static Minoza.Domain.Setup.Specimen.WeldGeometry ConvertWeldGeometry(Minoza.BusinessCore.Setup.BusinessSetup businessSetup, Minoza.Model.Setup.ModelSetup modelSetup)
        {
            var weldSetup = GetWeldFromGeometry(businessSetup.SpecimenSetup);
            if (weldSetup == null)
            {
                return null;
            }
            
            // Cap widths are doubled before conversion, so an UpperCapWidth of 3 mm is written as
            // 0.006 m; heights are converted without scaling.
            return new WeldGeometry
            {
                material = ConvertMaterial(businessSetup, modelSetup),
                weldAngle = ConvertAngle(businessSetup.SpecimenSetup),
                bevelShape = ConvertBevelShape(weldSetup.WeldType),
                symmetry = ConvertWeldSymmetry(weldSetup.WeldSymmetry),
                heatAffectedZoneWidth = UnitUtils.Convert(weldSetup.HazWidth, UnitType.Millimeter, UnitType.Meter),
                offset = UnitUtils.Convert(weldSetup.Offset, UnitType.Millimeter, UnitType.Meter),
                upperCap = new WeldSection
                {
                    width = UnitUtils.Convert(weldSetup.UpperCapWidth * 2, UnitType.Millimeter, UnitType.Meter),
                    height = UnitUtils.Convert(weldSetup.UpperCapHeight, UnitType.Millimeter, UnitType.Meter)
                },
                lowerCap = new WeldSection
                {
                    width = UnitUtils.Convert(weldSetup.LowerCapWidth * 2, UnitType.Millimeter, UnitType.Meter),
                    height = UnitUtils.Convert(weldSetup.LowerCapHeight, UnitType.Millimeter, UnitType.Meter)
                },
                fills = new List<AngularWeldSection>
                {
                    new AngularWeldSection
                    {
                        // The fills list always holds this one section built from the single Fill
                        // setup, and the land section carries only a height.
                        angle = weldSetup.Fill.Angle,
                        height = UnitUtils.Convert(weldSetup.Fill.Height, UnitType.Millimeter, UnitType.Meter)
                    }
                },
                hotPass = new AngularWeldSection
                {
                    angle = weldSetup.HotPass.Angle,
                    height = UnitUtils.Convert(weldSetup.HotPass.Height, UnitType.Millimeter, UnitType.Meter)
                },
                land = new WeldSection
                {
                    height = UnitUtils.Convert(weldSetup.LandForCrossPenetration.Height, UnitType.Millimeter, UnitType.Meter)
                },
                root = new AngularWeldSection
                {
                    angle = weldSetup.Root.Angle,
                    height = UnitUtils.Convert(weldSetup.Root.Height, UnitType.Millimeter, UnitType.Meter)
                }
            };
        }

        /// <summary>
        /// The result depends only on whether a Pipe setup exists, not on PartType. Without one the
        /// angle is 0; with one it is 0 for circumferential scans and 90 for any other orientation.
        /// </summary>
        public static double ConvertAngle(Minoza.BusinessCore.Setup.SpecimenSetup specimenSetup)
        {
            if (specimenSetup.Pipe == null)
            {
                return 0; //doesn't matter in the weld on plate setup
            }

            return specimenSetup.Pipe.ScanOrientation == Minoza.BusinessCore.Setup.Enums.ScanOrientation.Circumferential ? 0 : 90;
        }

        /// <summary>
        /// Maps each of the three business weld symmetries to one domain symmetry. Any other value
        /// throws ArgumentOutOfRangeException naming the parameter and carrying the value.
        /// </summary>
        public static Minoza.Domain.Setup.Enums.Symmetry ConvertWeldSymmetry(WeldSymmetry weldSymmetry)
        {
            switch (weldSymmetry)
            {
                case Minoza.BusinessCore.Setup.Enums.WeldSymmetry.Symmetric:
                    return Minoza.Domain.Setup.Enums.Symmetry.DoubleVBevel;
                case Minoza.BusinessCore.Setup.Enums.WeldSymmetry.StraightLeft:
                    return Minoza.Domain.Setup.Enums.Symmetry.DoubleUBevel;
                case Minoza.BusinessCore.Setup.Enums.WeldSymmetry.StraightRight:
                    return Minoza.Domain.Setup.Enums.Symmetry.Single;
                default:
                    throw new ArgumentOutOfRangeException(nameof(weldSymmetry), weldSymmetry, null);
            }
        }

        /// <summary>
        /// Only VShape maps to BackToBack; every other weld type is written as CrossPenetration.
        /// </summary>
        public static Minoza.Domain.Setup.Enums.BevelShape ConvertBevelShape(Minoza.BusinessCore.Setup.Enums.WeldType weldType)
        {
            return weldType == Minoza.BusinessCore.Setup.Enums.WeldType.VShape ? Minoza.Domain.Setup.Enums.BevelShape.BackToBack : Minoza.Domain.Setup.Enums.BevelShape.CrossPenetration;
        }

        /// <summary>
        /// Shared by ConvertWeldGeometry and by DomainSetupConverter, which picks the weld scenario
        /// when this returns non-null. A plate reads Plate.Weld, a pipe or curved plate reads
        /// Pipe.Weld, a bar has no weld, and any other part type throws.
        /// </summary>
        public static Minoza.BusinessCore.Setup.WeldSetup GetWeldFromGeometry(Minoza.BusinessCore.Setup.SpecimenSetup specimenSetup)
        {
            switch (specimenSetup.PartType)
            {
                case Minoza.BusinessCore.Setup.Enums.PartType.Plate:
                    return specimenSetup.Plate.Weld;
                case Minoza.BusinessCore.Setup.Enums.PartType.Bar:
                    return null;
                case Minoza.BusinessCore.Setup.Enums.PartType.Pipe:
                case Minoza.BusinessCore.Setup.Enums.PartType.CurvedPlate:
                    return specimenSetup.Pipe.Weld;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Both Pipe and CurvedPlate use the Pipe setup. Thickness is the radius difference:
        /// OuterRadius 50 mm and InnerRadius 45 mm give 0.005 m.
        /// </summary>
        public static Minoza.Domain.Setup.Specimen.PipeGeometry ConvertPipeGeometry(Minoza.BusinessCore.Setup.BusinessSetup businessSetup, Minoza.Model.Setup.ModelSetup modelSetup)
        {
            var specimenSetup = businessSetup.SpecimenSetup;
            if (specimenSetup.PartType != Minoza.BusinessCore.Setup.Enums.PartType.Pipe && specimenSetup.PartType != Minoza.BusinessCore.Setup.Enums.PartType.CurvedPlate)
            {
                return null;
            }

            var pipeSetup = specimenSetup.Pipe;
            // angularOpening is set only for a curved plate and is copied in its own units. For a
            // pipe it is null, so DomainSetupSerializer leaves it out of the JSON.
            return new Minoza.Domain.Setup.Specimen.PipeGeometry
            {
                material = ConvertMaterial(businessSetup, modelSetup),
                length = UnitUtils.Convert(pipeSetup.Length, UnitType.Millimeter, UnitType.Meter),
                outerRadius = UnitUtils.Convert(pipeSetup.OuterRadius, UnitType.Millimeter, UnitType.Meter),
                thickness = UnitUtils.Convert(pipeSetup.OuterRadius - pipeSetup.InnerRadius, UnitType.Millimeter, UnitType.Meter),
                angularOpening = specimenSetup.PartType == Minoza.BusinessCore.Setup.Enums.PartType.CurvedPlate ? specimenSetup.Pipe.AngularOpening : (double?)null,
                surfaces = new List<Surface>
                {
                    new Surface
                    {
                        // Surface id 0 is the surfaceId that DataEncodingConverter references.
                        // Pipes and bars expose one full surface, whereas plates expose a Top
                        // surface.
                        id = 0,
                        name = SurfaceType.FullSurface
                    }
                }
            };
        }

        /// <summary>
        /// Stores a diameter rather than a radius, so a Radius of 10 mm becomes 0.02 m.
        /// </summary>
        public static Minoza.Domain.Setup.Specimen.BarGeometry ConvertBarGeometry(Minoza.BusinessCore.Setup.BusinessSetup businessSetup, Minoza.Model.Setup.ModelSetup modelSetup)
        {
            var specimenSetup = businessSetup.SpecimenSetup;
            if (specimenSetup.PartType != Minoza.BusinessCore.Setup.Enums.PartType.Bar)
            {
                return null;
            }

            var barSetup = specimenSetup.Bar;
            return new Minoza.Domain.Setup.Specimen.BarGeometry
            {
                material = ConvertMaterial(businessSetup, modelSetup),
                length = UnitUtils.Convert(barSetup.Length, UnitType.Millimeter, UnitType.Meter),
                diameter = UnitUtils.Convert(barSetup.Radius * 2, UnitType.Millimeter, UnitType.Meter),
                surfaces = new List<Surface>
                {
                    new Surface
                    {
                        id = 0,
                        name = SurfaceType.FullSurface
                    }
                }
            };
        }

        /// <summary>
        /// Width, length and thickness are converted from millimetres to metres without scaling.
        /// Unlike pipe and bar, the plate's single surface is named Top.
        /// </summary>
        public static Minoza.Domain.Setup.Specimen.PlateGeometry ConvertPlateGeometry(Minoza.BusinessCore.Setup.BusinessSetup businessSetup, Minoza.Model.Setup.ModelSetup modelSetup)
        {
            var specimenSetup = businessSetup.SpecimenSetup;
            if (specimenSetup.PartType != Minoza.BusinessCore.Setup.Enums.PartType.Plate)
            {
                return null;
            }

            var plateSetup = specimenSetup.Plate;
            return new Minoza.Domain.Setup.Specimen.PlateGeometry
            {
                material = ConvertMaterial(businessSetup, modelSetup),
                width = UnitUtils.Convert(plateSetup.Width, UnitType.Millimeter, UnitType.Meter),
                length = UnitUtils.Convert(plateSetup.Length, UnitType.Millimeter, UnitType.Meter),
                thickness = UnitUtils.Convert(plateSetup.Thickness, UnitType.Millimeter, UnitType.Meter),
                surfaces = new List<Surface>
                {
                    new Surface
                    {
                        id = 0,
                        name = SurfaceType.Top,
                    }
                }
            };
        }

        /// <summary>
        /// Reads the material from the part-specific setup. A null shear wave velocity becomes 0
        /// through GetValueOrDefault, and velocities, attenuation coefficients and density are
        /// copied without unit conversion.
        /// </summary>
        public static Minoza.Domain.Setup.Specimen.Material ConvertMaterial(Minoza.BusinessCore.Setup.BusinessSetup businessSetup, Minoza.Model.Setup.ModelSetup modelSetup)
        {
            var materialSetup = GetMaterialFromGeometry(businessSetup.SpecimenSetup);

            return new Minoza.Domain.Setup.Specimen.Material
            {
                name = materialSetup.Key,
                longitudinalWave = new WaveInformation
                {
                    nominalVelocity = materialSetup.LongitudinalWaveVelocity,
                    attenuationCoefficient = materialSetup.LongitudinalWaveAttenuationCoefficient
                },
                transversalVerticalWave = new WaveInformation
                {
                    nominalVelocity = materialSetup.ShearWaveVelocity.GetValueOrDefault(),
                    attenuationCoefficient = materialSetup.ShearWaveAttenuationCoefficient
                },
                density = materialSetup.Density
            };
        }

        /// <summary>
        /// Uses the same dispatch as GetWeldFromGeometry, except that a bar supplies its own
        /// material. CurvedPlate reads the Pipe setup's material, and an unknown part type throws.
        /// </summary>
        public static Minoza.BusinessCore.Setup.MaterialSetup GetMaterialFromGeometry(Minoza.BusinessCore.Setup.SpecimenSetup specimenSetup)
        {
            switch (specimenSetup.PartType)
            {
                case Minoza.BusinessCore.Setup.Enums.PartType.Plate:
                    return specimenSetup.Plate.Material;
                case Minoza.BusinessCore.Setup.Enums.PartType.Bar:
                    return specimenSetup.Bar.Material;
                case Minoza.BusinessCore.Setup.Enums.PartType.Pipe:
                case Minoza.BusinessCore.Setup.Enums.PartType.CurvedPlate:
                    return specimenSetup.Pipe.Material;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
