/*
 * Converts phased-array probe and wedge descriptions between the ProbeWedge.IO file classes and
 * the Minoza.BusinessCore model, in both directions. Reading picks a deserializer from the file
 * extension. A private GetPhasedArrayProbe overload then maps the file object into a model
 * PhasedArrayProbe. Writing goes through the public Get* methods, which build file objects from an
 * IPhasedArrayProbe. On the file side lengths are millimeters, frequencies megahertz, part
 * diameters inches and element numbers one-based; in the model they are meters, hertz, meters and
 * zero-based. Small switch helpers translate the enums between the two sides.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore;
using Minoza.BusinessCore.PhasedArray;

using System.Linq;
using ProbeWedge.IO;

using PhasedArrayProbe = Minoza.BusinessCore.PhasedArray.PhasedArrayProbe;
using PhasedArrayWedge = Minoza.BusinessCore.PhasedArray.PhasedArrayWedge;
using PhasedArrayDualWedge = Minoza.BusinessCore.PhasedArray.PhasedArrayDualWedge;

namespace Minoza.Model.Probe.Persistence.PhasedArray
{
  /// <summary>
  /// Holds no state: every method is static and builds new objects from its arguments, so the
  /// methods can be called in any order.
  /// </summary>
  public static class PhasedArrayProbeWedgeXmlFile
  {
    /// <summary>
    /// Chooses the deserializer by the extension of filePath. The dual-probe check runs before the
    /// single-matrix check, so an extension accepted by both is read as a dual matrix probe. Any
    /// extension rejected by both checks is read as a linear probe file.
    /// </summary>
    public static PhasedArrayProbe ReadPhasedArrayProbe(string filePath)
    {
      string extension = System.IO.Path.GetExtension(filePath);

      if (extension.IsDualProbeExtension())
      {
        PhasedArrayDualMatrixProbe dualMatrixProbe = PhasedArrayDualMatrixProbe.Deserialize(filePath);
        return GetPhasedArrayProbe(dualMatrixProbe);
      }
      else if (extension.IsSingleMatrixProbeExtension())
      {
        PhasedArraySingleMatrixProbe singleMatrixProbe = PhasedArraySingleMatrixProbe.Deserialize(filePath);
        return GetPhasedArrayProbe(singleMatrixProbe);
      }
      else
      {
        ProbeWedge.IO.PhasedArrayProbe phasedArrayProbe = ProbeWedge.IO.PhasedArrayProbe.Deserialize(filePath);
        return GetPhasedArrayProbe(phasedArrayProbe);
      }
    }

    /// <summary>
    /// Returns a PhasedArrayProbe that carries only a wedge, because both overloads it reaches
    /// leave Pulser and Receiver null. Dual-wedge extensions are read as dual wedges, and every
    /// other extension is read as a single wedge file.
    /// </summary>
    public static PhasedArrayProbe ReadPhasedArrayWedge(string filePath)
    {
      var extension = System.IO.Path.GetExtension(filePath);
      if (extension.IsDualWedgeExtension())
      {
        ProbeWedge.IO.PhasedArrayDualWedge dualWedge = ProbeWedge.IO.PhasedArrayDualWedge.Deserialize(filePath);
        return GetPhasedArrayProbe(dualWedge);
      }
      else
      {
        ProbeWedge.IO.PhasedArrayWedge phasedArrayWedge = ProbeWedge.IO.PhasedArrayWedge.Deserialize(filePath);
        return GetPhasedArrayProbe(phasedArrayWedge);
      }
    }

    /// <summary>
    /// Builds the linear-probe file object from the model's pulser only and never reads the
    /// receiver. This agrees with the read path, where a linear probe puts the same transducer in
    /// both roles. Lengths go from meters to millimeters and the frequency from hertz to megahertz;
    /// for example, 5,000,000 Hz is written as 5 MHz.
    /// </summary>
    public static ProbeWedge.IO.PhasedArrayProbe GetProbe(IPhasedArrayProbe probe)
    {
      // The model's UserDefinedIdentifier is written as the file's SerialNumber; the read side
      // copies it back, turning a null serial number into an empty string.
      var phasedArrayProbe = new ProbeWedge.IO.PhasedArrayProbe
      {
        Transducer = new ProbeWedge.IO.PhasedArrayLinearTransducer
        {
          Housing = probe.Pulser.Housing,
          Elevation = UnitUtils.Convert(probe.Pulser.Elevation, UnitType.Meter, UnitType.Millimeter),
          Model = probe.Pulser.Model,
          Serie = probe.Pulser.Serie,
          SerialNumber = probe.Pulser.UserDefinedIdentifier,
          Frequency = UnitUtils.Convert(probe.Pulser.InspectionFrequency, UnitType.Hertz, UnitType.Megahertz),
          CasingLength = UnitUtils.Convert(probe.Pulser.PrimaryAxis.CasingLength, UnitType.Meter, UnitType.Millimeter),
          ElementGap = UnitUtils.Convert(probe.Pulser.PrimaryAxis.ElementGap, UnitType.Meter, UnitType.Millimeter),
          ElementLength = UnitUtils.Convert(probe.Pulser.PrimaryAxis.ElementLength, UnitType.Meter, UnitType.Millimeter),
          ElementQuantity = probe.Pulser.PrimaryAxis.ElementQuantity,
          ReferencePoint = UnitUtils.Convert(probe.Pulser.PrimaryAxis.ReferencePoint, UnitType.Meter, UnitType.Millimeter),
        },
        Type = ConvertProbeType(probe.ProbeType),
      };

      // Model element numbers are zero-based and file numbers one-based, so element 0 is written
      // as Number 1. GetPhasedArrayTransducer subtracts the 1 again when reading.
      var elements = probe.Pulser.Elements
          .Select(element => new Element
          {
            Number = element.Number + 1,
            PrimaryIndex = element.PrimaryIndex,
            SecondaryIndex = element.SecondaryIndex,
            Enabled = element.Enabled
          }).ToArray();

      phasedArrayProbe.Transducer.Elements = elements;

      // The integrated wedge is written only for probes flagged as integrated. If the flag is set
      // but Wedge is null, IntegratedWedge is still assigned, as null.
      if (probe.IsIntegratedWedge)
      {
        PhasedArrayIntegratedWedge phasedArrayIntegratedWedge = null;
        if (probe.Wedge != null)
        {
          // Normal orientation is written as a Right wedge and any other orientation as Left.
          // GetTransducerOrientation maps this back, reading Left as Reverse and everything else
          // as Normal.
          phasedArrayIntegratedWedge = new PhasedArrayIntegratedWedge
          {
            Serie = probe.Wedge.Serie,
            Model = probe.Wedge.Model,
            PrimaryOffset = UnitUtils.Convert(probe.Wedge.Offset.Primary, UnitType.Meter, UnitType.Millimeter),
            SecondaryOffset = UnitUtils.Convert(probe.Wedge.Offset.Secondary, UnitType.Meter, UnitType.Millimeter),
            TertiaryOffset = UnitUtils.Convert(probe.Wedge.Offset.Tertiary, UnitType.Meter, UnitType.Millimeter),
            Velocity = probe.Wedge.Velocity,
            Width = UnitUtils.Convert(probe.Wedge.Width, UnitType.Meter, UnitType.Millimeter),
            Orientation = probe.Orientation == TransducerOrientation.Normal
              ? WedgeOrientationType.Right
              : WedgeOrientationType.Left,
          };
        }

        phasedArrayProbe.IntegratedWedge = phasedArrayIntegratedWedge;
      }

      return phasedArrayProbe;
    }

    /// <summary>
    /// Writes only single wedges. When probe.Wedge does not implement IPhasedArraySingleWedge,
    /// including when it is null, the pattern fails and the method returns null. A dual wedge has
    /// to be written through GetDualWedge instead.
    /// </summary>
    public static ProbeWedge.IO.PhasedArrayWedge GetWedge(IPhasedArrayProbe probe)
    {
      if (probe.Wedge is IPhasedArraySingleWedge asSingle)
        return new ProbeWedge.IO.PhasedArrayWedge
        {
          Model = asSingle.Model,
          Serie = asSingle.Serie,
          SerialNumber = asSingle.UserDefinedIdentifier,
          Angle = asSingle.Angle,
          Height = UnitUtils.Convert(asSingle.Height, UnitType.Meter, UnitType.Millimeter),
          Length = UnitUtils.Convert(asSingle.Length, UnitType.Meter, UnitType.Millimeter),
          Width = UnitUtils.Convert(asSingle.Width, UnitType.Meter, UnitType.Millimeter),
          PocketDepth = UnitUtils.Convert(asSingle.PocketDepth, UnitType.Meter, UnitType.Millimeter),
          Velocity = asSingle.Velocity,
          PrimaryOffset = UnitUtils.Convert(asSingle.Offset.Primary, UnitType.Meter, UnitType.Millimeter),
          SecondaryOffset = UnitUtils.Convert(asSingle.Offset.Secondary, UnitType.Meter, UnitType.Millimeter),
          TertiaryOffset = UnitUtils.Convert(asSingle.Offset.Tertiary, UnitType.Meter, UnitType.Millimeter),
          Orientation = probe.Orientation == TransducerOrientation.Normal
            ? WedgeOrientationType.Right
            : WedgeOrientationType.Left,
        };
      return null;
    }

    /// <summary>
    /// Used by GetDualMatrixProbe for both the pulser and the receiver; it maps both axis layouts
    /// and renumbers elements to one-based as GetProbe does. The matrix axis layouts get no casing
    /// length here. On reading, GetPhasedArrayAxisLayout recomputes it from gap, length and
    /// quantity.
    /// </summary>
    private static PhasedArrayMatrixTransducer GetMatrixTransducer(IPhasedArrayTransducer transducer)
    {
      var elements = transducer.Elements
          .Select(element => new Element
          {
            Number = element.Number + 1,
            PrimaryIndex = element.PrimaryIndex,
            SecondaryIndex = element.SecondaryIndex,
            Enabled = element.Enabled
          }).ToArray();
      return new PhasedArrayMatrixTransducer
      {
        Housing = transducer.Housing,
        Model = transducer.Model,
        Serie = transducer.Serie,
        SerialNumber = transducer.UserDefinedIdentifier,
        Frequency = UnitUtils.Convert(transducer.InspectionFrequency, UnitType.Hertz, UnitType.Megahertz),
        PrimaryAxisLayout = new MatrixAxisLayout
        {
          ElementGap = UnitUtils.Convert(transducer.PrimaryAxis.ElementGap, UnitType.Meter, UnitType.Millimeter),
          ElementLength = UnitUtils.Convert(transducer.PrimaryAxis.ElementLength, UnitType.Meter, UnitType.Millimeter),
          ElementQuantity = transducer.PrimaryAxis.ElementQuantity,
          ReferencePoint = UnitUtils.Convert(transducer.PrimaryAxis.ReferencePoint, UnitType.Meter, UnitType.Millimeter),
        },
        SecondaryAxisLayout = new MatrixAxisLayout
        {
          ElementGap = UnitUtils.Convert(transducer.SecondaryAxis.ElementGap, UnitType.Meter, UnitType.Millimeter),
          ElementLength = UnitUtils.Convert(transducer.SecondaryAxis.ElementLength, UnitType.Meter, UnitType.Millimeter),
          ElementQuantity = transducer.SecondaryAxis.ElementQuantity,
          ReferencePoint = UnitUtils.Convert(transducer.SecondaryAxis.ReferencePoint, UnitType.Meter, UnitType.Millimeter),
        },
        Elements = elements,
      };
    }

    /// <summary>
    /// Converts the pulser and the receiver separately and takes the file-level Model from the
    /// pulsing transducer. Separation is written as 0 at probe level; a dual wedge file carries its
    /// own Separation, set in GetDualWedge.
    /// </summary>
    public static PhasedArrayDualMatrixProbe GetDualMatrixProbe(IPhasedArrayProbe probe)
    {
      var pulsingTransducer = GetMatrixTransducer(probe.Pulser);
      var receivingTransducer = GetMatrixTransducer(probe.Receiver);
      return new PhasedArrayDualMatrixProbe
      {
        PulsingTransducer = pulsingTransducer,
        ReceivingTransducer = receivingTransducer,
        Model = pulsingTransducer.Model,
        Separation = 0,
      };
    }

    /// <summary>
    /// Returns null for a null wedge. The part diameter is written in inches and left null for a
    /// flat part, so flat wedges carry no diameter; the dual-wedge reader turns a missing diameter
    /// into 0. Geometry goes through ConvertBackGeometry, which writes unmapped part types as None.
    /// </summary>
    public static ProbeWedge.IO.PhasedArrayDualWedge GetDualWedge(IPhasedArrayDualWedge dualWedge)
    {
      if (dualWedge != null)
      {
        ProbeWedge.IO.PhasedArrayDualWedge phasedArrayDualWedge = new ProbeWedge.IO.PhasedArrayDualWedge
        {
          Model = dualWedge.Model,
          Serie = dualWedge.Serie,
          SerialNumber = dualWedge.UserDefinedIdentifier,
          WedgeAngle = dualWedge.Angle,
          Height = UnitUtils.Convert(dualWedge.Height, UnitType.Meter, UnitType.Millimeter),
          Length = UnitUtils.Convert(dualWedge.Length, UnitType.Meter, UnitType.Millimeter),
          Width = UnitUtils.Convert(dualWedge.Width, UnitType.Meter, UnitType.Millimeter),
          Velocity = dualWedge.Velocity,
          RoofAngle = dualWedge.RoofAngle,
          SquintAngle = dualWedge.SquintAngle,
          Separation = UnitUtils.Convert(dualWedge.TransducerSeparation, UnitType.Meter, UnitType.Millimeter),
          PrimaryOffset = UnitUtils.Convert(dualWedge.Offset.Primary, UnitType.Meter, UnitType.Millimeter),
          SecondaryOffset = UnitUtils.Convert(dualWedge.Offset.Secondary, UnitType.Meter, UnitType.Millimeter),
          TertiaryOffset = UnitUtils.Convert(dualWedge.Offset.Tertiary, UnitType.Meter, UnitType.Millimeter),
          PartDiameter = dualWedge.WedgePart == WedgePartType.Flat ? default(double?) : UnitUtils.Convert(dualWedge.PartDiameter, UnitType.Meter, UnitType.Inch),
          Geometry = ConvertBackGeometry(dualWedge.WedgePart)
        };
        return phasedArrayDualWedge;
      }

      return null;
    }

    /// <summary>
    /// Reads a linear probe file into one model transducer. The file has a single frequency, which
    /// fills both ProbeFrequency and InspectionFrequency after conversion from megahertz to hertz.
    /// The secondary axis is fixed at one element with normal wiring. The primary wiring direction
    /// is derived from the elements in the order the file lists them, without sorting.
    /// </summary>
    private static PhasedArrayTransducer GetPhasedArrayTransducer(ProbeWedge.IO.PhasedArrayProbe phasedArrayProbe)
    {
      var elements = new List<PhasedArrayElement>();
      // File numbers are one-based, so Number 1 in the file becomes element 0 in the model.
      foreach (var element in phasedArrayProbe.Transducer.Elements)
      {
        elements.Add(new PhasedArrayElement
        {
          Number = element.Number - 1,
          PrimaryIndex = element.PrimaryIndex,
          SecondaryIndex = element.SecondaryIndex,
          Enabled = element.Enabled,
        });
      }

      var phasedArrayTransducer = new PhasedArrayTransducer
      {
        Housing = phasedArrayProbe.Transducer.Housing,
        Model = phasedArrayProbe.Transducer.Model,
        Serie = phasedArrayProbe.Transducer.Serie,
        UserDefinedIdentifier = phasedArrayProbe.Transducer.SerialNumber ?? "",
        ProbeFrequency = UnitUtils.Convert(phasedArrayProbe.Transducer.Frequency, UnitType.Megahertz, UnitType.Hertz),
        InspectionFrequency = UnitUtils.Convert(phasedArrayProbe.Transducer.Frequency, UnitType.Megahertz, UnitType.Hertz),
        Elevation = UnitUtils.Convert(phasedArrayProbe.Transducer.Elevation, UnitType.Millimeter, UnitType.Meter),
        PrimaryAxis = new PhasedArrayAxisLayout
        {
          Type = PhasedArrayAxisLayoutType.Primary,
          CasingLength = UnitUtils.Convert(phasedArrayProbe.Transducer.CasingLength, UnitType.Millimeter, UnitType.Meter),
          ElementGap = UnitUtils.Convert(phasedArrayProbe.Transducer.ElementGap, UnitType.Millimeter, UnitType.Meter),
          ElementLength = UnitUtils.Convert(phasedArrayProbe.Transducer.ElementLength, UnitType.Millimeter, UnitType.Meter),
          ElementQuantity = phasedArrayProbe.Transducer.ElementQuantity,
          ReferencePoint = UnitUtils.Convert(phasedArrayProbe.Transducer.ReferencePoint, UnitType.Millimeter, UnitType.Meter),
          WiringDirection = ElementsUtils.GetPrimaryWiringDirectionFromOrderedList(elements),
        },
        SecondaryAxis = new PhasedArrayAxisLayout
        {
          Type = PhasedArrayAxisLayoutType.Secondary,
          ElementQuantity = 1,
          WiringDirection = WiringDirection.Normal,
        },
        ProbeConfigurationType = ProbeConfigurationType.SingleLinearArray,
        Elements = elements,
      };
      return phasedArrayTransducer;
    }

    /// <summary>
    /// Reads one side of a matrix probe, pulser or receiver, using the configuration type chosen by
    /// the caller. A null serial number becomes an empty identifier. Elevation is set to a fixed
    /// value instead of being read from the file.
    /// </summary>
    private static PhasedArrayTransducer GetPhasedArrayTransducer(
      PhasedArrayMatrixTransducer dualTransducer, ProbeConfigurationType probeConfigurationType)
    {
      var elements = GetPhasedArrayElementList(dualTransducer.Elements);

      // Wiring directions are derived from a copy without nulls, sorted by Number, while Elements
      // keeps the full list in file order. For example, elements numbered 2, 0, 1 are checked as
      // 0, 1, 2 for wiring but stored as 2, 0, 1.
      var orderedElements = elements.Where(e => e != null).OrderBy(e => e.Number).ToList();
      var primaryWiringDirection = ElementsUtils.GetPrimaryWiringDirectionFromOrderedList(orderedElements);
      var secondaryWiringDirection = ElementsUtils.GetSecondaryWiringDirectionFromOrderedList(orderedElements);

      var primaryAxis = GetPhasedArrayAxisLayout(dualTransducer.PrimaryAxisLayout,
                                                 PhasedArrayAxisLayoutType.Primary, primaryWiringDirection);
      var secondaryAxis = GetPhasedArrayAxisLayout(dualTransducer.SecondaryAxisLayout,
                                      PhasedArrayAxisLayoutType.Secondary, secondaryWiringDirection);


      var phasedArrayTransducer = new PhasedArrayTransducer
      {
        Housing = dualTransducer.Housing,
        Model = dualTransducer.Model,
        Serie = dualTransducer.Serie,
        UserDefinedIdentifier = dualTransducer.SerialNumber ?? "",
        InspectionFrequency = UnitUtils.Convert(dualTransducer.Frequency, UnitType.Megahertz, UnitType.Hertz),
        ProbeFrequency = UnitUtils.Convert(dualTransducer.Frequency, UnitType.Megahertz, UnitType.Hertz),
        Elevation = 0.000002,
        PrimaryAxis = primaryAxis,
        SecondaryAxis = secondaryAxis,
        ProbeConfigurationType = probeConfigurationType,
        Elements = elements,
      };
      return phasedArrayTransducer;
    }

    /// <summary>
    /// Converts gap and length to meters and derives the casing length as element quantity times
    /// pitch, where pitch is gap plus length. Example: a gap of 0.1 mm and a length of 0.9 mm give
    /// 0.0001 + 0.0009 = 0.001 m, and with 16 elements CasingLength is 0.016 m. The reference point
    /// is only converted, and the wiring direction comes from the caller.
    /// </summary>
    private static PhasedArrayAxisLayout GetPhasedArrayAxisLayout(MatrixAxisLayout dualAxisLayout, PhasedArrayAxisLayoutType layoutType, WiringDirection wiringDirection)
    {
      double elementGapConverted = UnitUtils.Convert(dualAxisLayout.ElementGap, UnitType.Millimeter, UnitType.Meter);
      double elementLengthConverted = UnitUtils.Convert(dualAxisLayout.ElementLength, UnitType.Millimeter, UnitType.Meter);
      double totalLengthConverted = elementGapConverted + elementLengthConverted;

      var phasedArrayAxisLayout = new PhasedArrayAxisLayout
      {
        Type = layoutType,
        ElementGap = elementGapConverted,
        ElementLength = elementLengthConverted,
        ElementQuantity = dualAxisLayout.ElementQuantity,
        CasingLength = dualAxisLayout.ElementQuantity * totalLengthConverted,
        ReferencePoint =
          UnitUtils.Convert(dualAxisLayout.ReferencePoint, UnitType.Millimeter, UnitType.Meter),
        WiringDirection = wiringDirection
      };
      return phasedArrayAxisLayout;
    }

    /// <summary>
    /// Applies the same one-based to zero-based renumbering as the linear reader to matrix element
    /// lists; the result keeps the input order.
    /// </summary>
    private static List<PhasedArrayElement> GetPhasedArrayElementList(IEnumerable<ProbeWedge.IO.Element> xmlFileElements)
    {
      var elements = new List<PhasedArrayElement>();
      foreach (var element in xmlFileElements)
      {
        elements.Add(new PhasedArrayElement()
        {
          Number = element.Number - 1,
          PrimaryIndex = element.PrimaryIndex,
          SecondaryIndex = element.SecondaryIndex,
          Enabled = element.Enabled
        });
      }

      return elements;
    }

    /// <summary>
    /// Builds a model wedge from a linear probe's integrated wedge, or returns null when the file
    /// has none. Height and length come from FindIntegratedWedgeHeightLength rather than from the
    /// file. The secondary offset and pocket depth are set to 0, the identifier is empty, and Angle
    /// is copied as stored in the file.
    /// </summary>
    private static PhasedArrayWedge GetPhasedArrayWedge(ProbeWedge.IO.PhasedArrayProbe phasedArrayProbe)
    {
      if (phasedArrayProbe.IntegratedWedge == null)
      {
        return null;
      }

      FindIntegratedWedgeHeightLength(phasedArrayProbe, out var wedgeLength, out var wedgeHeight);

      var wedge = new PhasedArrayWedge()
      {
        Model = phasedArrayProbe.IntegratedWedge.Model,
        Serie = phasedArrayProbe.IntegratedWedge.Serie,
        UserDefinedIdentifier = "",
        Angle = phasedArrayProbe.IntegratedWedge.Angle,
        Height = wedgeHeight,
        Length = wedgeLength,
        Width = UnitUtils.Convert(phasedArrayProbe.IntegratedWedge.Width, UnitType.Millimeter, UnitType.Meter),
        Velocity = phasedArrayProbe.IntegratedWedge.Velocity,
        PocketDepth = 0,
        Offset =
          new PhasedArrayWedgeOffset()
          {
            Primary = UnitUtils.Convert(phasedArrayProbe.IntegratedWedge.PrimaryOffset, UnitType.Millimeter, UnitType.Meter),
            Secondary = 0,
            Tertiary = UnitUtils.Convert(phasedArrayProbe.IntegratedWedge.TertiaryOffset, UnitType.Millimeter, UnitType.Meter)
          },
      };
      return wedge;
    }

    // Length and Height given from the wedge XML are zero, calculate them back
    private static void FindIntegratedWedgeHeightLength(ProbeWedge.IO.PhasedArrayProbe phasedArrayProbe, out double wedgeLength, out double wedgeHeight)
    {
      var phasedArrayWedge = phasedArrayProbe.IntegratedWedge;
      var phasedArrayTransducer = phasedArrayProbe.Transducer;

      // O is the element pitch in millimeters, element length plus gap, read from the linear
      // transducer. Length is the absolute primary offset plus twice the pitch projected by the
      // cosine of the wedge angle. Height is the tertiary offset plus the pitch's sine projection
      // times the element count. Example: pitch 0.6 mm, angle 30°, primary offset -10 mm, tertiary
      // offset 5 mm and 16 elements give length = 10 + 0.6 × 0.866 × 2 ≈ 11.04 mm and height = 5 +
      // 0.6 × 0.5 × 16 = 9.8 mm.
      var O = phasedArrayTransducer.ElementLength + phasedArrayTransducer.ElementGap;
      // The file angle is in degrees, but Math.Cos and Math.Sin take radians.
      var wedgeAngle = BaseUtil.Net.Math.AngleConversion.ConvertDegreesToRadians(phasedArrayWedge.Angle);
      wedgeLength = Math.Abs(phasedArrayWedge.PrimaryOffset) + O * Math.Cos(wedgeAngle) * 2;
      wedgeHeight = phasedArrayWedge.TertiaryOffset + O * Math.Sin(wedgeAngle) * phasedArrayTransducer.ElementQuantity;

      // The sums above are in millimeters; multiplying by 0.001 gives meters, so the example
      // becomes about 0.01104 m and 0.0098 m.
      wedgeLength = wedgeLength * 0.001;
      wedgeHeight = wedgeHeight * 0.001;
    }

    /// <summary>
    /// Maps the integrated wedge of a dual matrix probe, returning null when there is none, which
    /// the caller turns into IsIntegratedWedge = false. A missing separation or part diameter
    /// becomes 0. The diameter is converted from inches, so 2 in becomes 0.0508 m. The category
    /// sets ConfigurationType through ConvertProbeConfigurationType.
    /// </summary>
    private static PhasedArrayDualWedge GetPhasedArrayDualWedge(PhasedArrayIntegratedDualWedge integratedDualWedge)
    {
      if (integratedDualWedge == null)
      {
        return null;
      }

      var phasedArrayDualWedge = new PhasedArrayDualWedge()
      {
        Model = integratedDualWedge.Model,
        Serie = integratedDualWedge.Serie,
        UserDefinedIdentifier = "",
        ConfigurationType = ConvertProbeConfigurationType(integratedDualWedge.Category),
        Angle = integratedDualWedge.WedgeAngle,
        RoofAngle = integratedDualWedge.RoofAngle,
        SquintAngle = integratedDualWedge.SquintAngle,
        Height = UnitUtils.Convert(integratedDualWedge.Height, UnitType.Millimeter, UnitType.Meter),
        Length = UnitUtils.Convert(integratedDualWedge.Length, UnitType.Millimeter, UnitType.Meter),
        Width = UnitUtils.Convert(integratedDualWedge.Width, UnitType.Millimeter, UnitType.Meter),
        TransducerSeparation = !(integratedDualWedge.Separation is {} separation)
          ? 0
          : UnitUtils.Convert(separation, UnitType.Millimeter, UnitType.Meter),
        Velocity = integratedDualWedge.Velocity,
        PartDiameter = integratedDualWedge.PartDiameter != null ? UnitUtils.Convert((double)integratedDualWedge.PartDiameter, UnitType.Inch, UnitType.Meter) : 0,
        WedgePart = ConvertWedgePart(integratedDualWedge.Geometry),
        Offset =
          new PhasedArrayWedgeOffset()
          {
            Primary = UnitUtils.Convert(integratedDualWedge.PrimaryOffset, UnitType.Millimeter, UnitType.Meter),
            Secondary = UnitUtils.Convert(integratedDualWedge.SecondaryOffset, UnitType.Millimeter, UnitType.Meter),
            Tertiary = UnitUtils.Convert(integratedDualWedge.TertiaryOffset, UnitType.Millimeter, UnitType.Meter)
          },
      };

      return phasedArrayDualWedge;
    }

    /// <summary>
    /// Left means Reverse, and Right or any other value means Normal. This is the inverse of the
    /// mapping used when writing.
    /// </summary>
    private static TransducerOrientation GetTransducerOrientation(ProbeWedge.IO.WedgeOrientationType wedgeOrientation)
    {
      return wedgeOrientation == ProbeWedge.IO.WedgeOrientationType.Left
        ? TransducerOrientation.Reverse
        : TransducerOrientation.Normal;
    }

    /// <summary>
    /// Assigns the one converted transducer to both Pulser and Receiver. Orientation is always
    /// Normal on this path, ProbeType comes from the file's Type through ConvertProbeType, and
    /// IsIntegratedWedge reflects whether the file had an integrated wedge.
    /// </summary>
    private static PhasedArrayProbe GetPhasedArrayProbe(ProbeWedge.IO.PhasedArrayProbe phasedArrayProbe)
    {
      PhasedArrayTransducer phasedArrayTransducer = GetPhasedArrayTransducer(phasedArrayProbe);

      return new PhasedArrayProbe
      {
        Pulser = phasedArrayTransducer,
        Receiver = phasedArrayTransducer,
        Orientation = TransducerOrientation.Normal,
        Wedge = GetPhasedArrayWedge(phasedArrayProbe),
        ProbeType = ConvertProbeType(phasedArrayProbe.Type),
        IsIntegratedWedge = phasedArrayProbe.IntegratedWedge != null
      };
    }

    /// <summary>
    /// Reads a single wedge file into a probe with no transducers. A null serial number becomes
    /// empty, every length and offset goes from millimeters to meters, and a new empty calibration
    /// profile is attached. Orientation is read from the file.
    /// </summary>
    private static PhasedArrayProbe GetPhasedArrayProbe(ProbeWedge.IO.PhasedArrayWedge phasedArrayWedge)
    {
      var wedge = new PhasedArrayWedge()
      {
        Model = phasedArrayWedge.Model,
        Serie = phasedArrayWedge.Serie,
        UserDefinedIdentifier = phasedArrayWedge.SerialNumber ?? "",
        Angle = phasedArrayWedge.Angle,
        Height = UnitUtils.Convert(phasedArrayWedge.Height, UnitType.Millimeter, UnitType.Meter),
        Length = UnitUtils.Convert(phasedArrayWedge.Length, UnitType.Millimeter, UnitType.Meter),
        Width = UnitUtils.Convert(phasedArrayWedge.Width, UnitType.Millimeter, UnitType.Meter),
        PocketDepth = UnitUtils.Convert(phasedArrayWedge.PocketDepth, UnitType.Millimeter, UnitType.Meter),
        Velocity = phasedArrayWedge.Velocity,
        Offset =
          new PhasedArrayWedgeOffset()
          {
            Primary = UnitUtils.Convert(phasedArrayWedge.PrimaryOffset, UnitType.Millimeter, UnitType.Meter),
            Secondary = UnitUtils.Convert(phasedArrayWedge.SecondaryOffset, UnitType.Millimeter, UnitType.Meter),
            Tertiary = UnitUtils.Convert(phasedArrayWedge.TertiaryOffset, UnitType.Millimeter, UnitType.Meter)
          },
        CalibrationProfile = new PhasedArrayWedgeCalibrationProfile()
      };

      return new PhasedArrayProbe
      {
        Pulser = null,
        Receiver = null,
        Wedge = wedge,
        Orientation = GetTransducerOrientation(phasedArrayWedge.Orientation)
      };
    }

    /// <summary>
    /// Gets the configuration type from GetDualProbeConfigurationType, called once for each side
    /// with the same probe, so both transducers get the same type. ProbeType is Dual whatever the
    /// category.
    /// </summary>
    internal static PhasedArrayProbe GetPhasedArrayProbe(PhasedArrayDualMatrixProbe dualProbe)
    {
      var pulsingTransducer = GetPhasedArrayTransducer(dualProbe.PulsingTransducer, GetDualProbeConfigurationType(dualProbe));
      var receivingTransducer = GetPhasedArrayTransducer(dualProbe.ReceivingTransducer, GetDualProbeConfigurationType(dualProbe));
      var wedge = GetPhasedArrayDualWedge(dualProbe.IntegratedWedge);

      return new PhasedArrayProbe
      {
        Pulser = pulsingTransducer,
        Receiver = receivingTransducer,
        Orientation = TransducerOrientation.Normal,
        Wedge = wedge,
        ProbeType = ProbeType.Dual,
        IsIntegratedWedge = wedge != null
      };
    }

    /// <summary>
    /// A single matrix probe has one transducer, shared by pulser and receiver, no wedge, and the
    /// configuration type SingleMatrixArray. Its ProbeType is set to Dual, as for dual matrix
    /// probes.
    /// </summary>
    internal static PhasedArrayProbe GetPhasedArrayProbe(PhasedArraySingleMatrixProbe singleMatrixProbe)
    {
      var transducer = GetPhasedArrayTransducer(singleMatrixProbe.Transducer, ProbeConfigurationType.SingleMatrixArray);
      return new PhasedArrayProbe
      {
        Pulser = transducer,
        Receiver = transducer,
        Orientation = TransducerOrientation.Normal,
        Wedge = null,
        ProbeType = ProbeType.Dual,
        IsIntegratedWedge = false
      };
    }

    /// <summary>
    /// Picks the configuration in this order: an integrated wedge's category wins. Otherwise, a
    /// pulsing transducer with more than one element on its secondary axis means DualMatrixArray,
    /// and anything else means DualLinearArray. A null probe makes the lifted comparison false, so
    /// it yields DualLinearArray. Example: with no wedge, a secondary quantity of 4 gives
    /// DualMatrixArray and a quantity of 1 gives DualLinearArray.
    /// </summary>
    private static ProbeConfigurationType GetDualProbeConfigurationType(PhasedArrayDualMatrixProbe probe)
    {
      if (probe?.IntegratedWedge is { } integratedWedge)
      {
        return ConvertProbeConfigurationType(integratedWedge.Category);
      }

      if (probe?.PulsingTransducer.SecondaryAxisLayout.ElementQuantity > 1)
      {
        return ProbeConfigurationType.DualMatrixArray;
      }

      return ProbeConfigurationType.DualLinearArray;
    }

    /// <summary>
    /// Reads a dual wedge file into a probe with no transducers. A missing separation or part
    /// diameter becomes 0 before conversion, so a flat wedge written without a diameter reads back
    /// with PartDiameter 0. In the file the diameter is in inches and the other lengths in
    /// millimeters; both end up in meters.
    /// </summary>
    private static PhasedArrayProbe GetPhasedArrayProbe(ProbeWedge.IO.PhasedArrayDualWedge dualWedge)
    {
      var separation = dualWedge.Separation ?? 0;
      var partDiameter = dualWedge.PartDiameter ?? 0;

      var phasedArrayDualWedge = new PhasedArrayDualWedge()
      {
        Model = dualWedge.Model,
        Serie = dualWedge.Serie,
        UserDefinedIdentifier = dualWedge.SerialNumber ?? "",
        Angle = dualWedge.WedgeAngle,
        Height = UnitUtils.Convert(dualWedge.Height, UnitType.Millimeter, UnitType.Meter),
        Length = UnitUtils.Convert(dualWedge.Length, UnitType.Millimeter, UnitType.Meter),
        Width = UnitUtils.Convert(dualWedge.Width, UnitType.Millimeter, UnitType.Meter),
        Velocity = dualWedge.Velocity,
        RoofAngle = dualWedge.RoofAngle,
        SquintAngle = dualWedge.SquintAngle,
        TransducerSeparation = UnitUtils.Convert(separation, UnitType.Millimeter, UnitType.Meter),
        Offset =
          new PhasedArrayWedgeOffset()
          {
            Primary = UnitUtils.Convert(dualWedge.PrimaryOffset, UnitType.Millimeter, UnitType.Meter),
            Secondary = UnitUtils.Convert(dualWedge.SecondaryOffset, UnitType.Millimeter, UnitType.Meter),
            Tertiary = UnitUtils.Convert(dualWedge.TertiaryOffset, UnitType.Millimeter, UnitType.Meter)
          },
        ConfigurationType = ConvertProbeConfigurationType(dualWedge.Category),
        PartDiameter = UnitUtils.Convert(partDiameter, UnitType.Inch, UnitType.Meter),
        WedgePart = ConvertWedgePart(dualWedge.Geometry)
      };


      return new PhasedArrayProbe
      {
        Pulser = null,
        Receiver = null,
        Wedge = phasedArrayDualWedge,
        Orientation = TransducerOrientation.Normal,
        ProbeType = ProbeType.Dual,
        IsIntegratedWedge = false
      };
    }

    /// <summary>
    /// Both 2D matrix categories give DualMatrixArray, so they cannot be told apart after reading.
    /// Unlisted categories give None.
    /// </summary>
    private static ProbeConfigurationType ConvertProbeConfigurationType(ProbeWedge.IO.DualMatrixWedgeCategory category)
    {
      switch (category)
      {
        case global::ProbeWedge.IO.DualMatrixWedgeCategory.Matrix2D:
          return ProbeConfigurationType.DualMatrixArray;

        case global::ProbeWedge.IO.DualMatrixWedgeCategory.LinearPitchCatch:
          return ProbeConfigurationType.DualLinearArray;

        case global::ProbeWedge.IO.DualMatrixWedgeCategory.Matrix2DPitchCatch:
          return ProbeConfigurationType.DualMatrixArray;

        case global::ProbeWedge.IO.DualMatrixWedgeCategory.ZeroDegreeHighCatch:
          return ProbeConfigurationType.DualLinearCorrosion;

        default:
          return ProbeConfigurationType.None;
      }
    }

    /// <summary>
    /// Maps the file geometry to the model part type, and ConvertBackGeometry is its inverse for
    /// the four listed pairs. Unlisted geometries read as Flat, while unlisted part types are
    /// written as None.
    /// </summary>
    private static WedgePartType ConvertWedgePart(ProbeWedge.IO.WedgePartGeometry category)
    {
      switch (category)
      {
        case WedgePartGeometry.Cylinder:
          return WedgePartType.AxialOutsideDiameter;

        case WedgePartGeometry.Elbow:
          return WedgePartType.CircumferentialOutsideDiameter;

        case WedgePartGeometry.Flat:
          return WedgePartType.Flat;

        case WedgePartGeometry.StraightPipe:
          return WedgePartType.AxialInsideDiameter;

        default:
          return WedgePartType.Flat;
      }
    }

    private static WedgePartGeometry ConvertBackGeometry(WedgePartType category)
    {
      switch (category)
      {
        case WedgePartType.AxialOutsideDiameter:
          return WedgePartGeometry.Cylinder;

        case WedgePartType.CircumferentialOutsideDiameter:
          return WedgePartGeometry.Elbow;

        case WedgePartType.Flat:
          return WedgePartGeometry.Flat;

        case WedgePartType.AxialInsideDiameter:
          return WedgePartGeometry.StraightPipe;

        default:
          return WedgePartGeometry.None;
      }
    }


    /// <summary>
    /// Several model types share one file type, so writing and then reading back does not always
    /// return the input. AngleBeam2 reads back as Dual, and SpotWeld and Immersion2 read back as
    /// Immersion1. Unlisted types are written as Linear.
    /// </summary>
    public static ProbeWedge.IO.PhasedArrayProbeType ConvertProbeType(ProbeType type)
    {
      switch (type)
      {
        case ProbeType.Dual:
        case ProbeType.AngleBeam2:
          return ProbeWedge.IO.PhasedArrayProbeType.DualMatrix2D;

        case ProbeType.Custom:
          return ProbeWedge.IO.PhasedArrayProbeType.LinearMatrix2D;

        case ProbeType.Contact:
          return ProbeWedge.IO.PhasedArrayProbeType.Linear;

        case ProbeType.Immersion1:
        case ProbeType.SpotWeld:
        case ProbeType.Immersion2:
          //Should be save does not exist in the probe/wedge xml. Previoulsy => Linear with 1 element with Line-Scanning/Spot/AreaScan
          return ProbeWedge.IO.PhasedArrayProbeType.Capture;

        case ProbeType.AngleBeam1:
          return ProbeWedge.IO.PhasedArrayProbeType.DualLinear;

        default:
          return ProbeWedge.IO.PhasedArrayProbeType.Linear;
      }
    }

    /// <summary>
    /// Reverses the overload above; unlisted file types read as Contact, the same result as Linear.
    /// </summary>
    public static ProbeType ConvertProbeType(ProbeWedge.IO.PhasedArrayProbeType type)
    {
      switch (type)
      {
        case ProbeWedge.IO.PhasedArrayProbeType.DualMatrix2D:
          return ProbeType.Dual;

        case ProbeWedge.IO.PhasedArrayProbeType.LinearMatrix2D:
          return ProbeType.Custom;

        case ProbeWedge.IO.PhasedArrayProbeType.Linear:
          return ProbeType.Contact;

        case ProbeWedge.IO.PhasedArrayProbeType.Capture:
          return ProbeType.Immersion1;

        case ProbeWedge.IO.PhasedArrayProbeType.DualLinear:
          return ProbeType.AngleBeam1;

        default:
          return ProbeType.Contact;
      }
    }
  }
}
