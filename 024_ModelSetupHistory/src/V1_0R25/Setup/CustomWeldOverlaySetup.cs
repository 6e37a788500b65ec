/*
 * Describes a custom weld overlay as an array of segments plus size, scale, rotation and three
 * placement vectors. Each segment is built from up to three points, an optional radius and an
 * optional circle flag. SetupPoint, SetupVector and SetupSegment supply typed Equals methods that
 * the overlay's Equals chains through, and Clone copies every point, vector and segment through
 * private helpers. Only the outer class overrides Equals(object) and GetHashCode.
 */
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
   /// <summary>
   /// A 2D point with exact coordinate equality. It has no Equals(object) override or hash, so
   /// object-typed comparisons fall back to reference identity.
   /// </summary>
   public class SetupPoint
   {
      public double          X;
      public double          Y;

      public bool Equals(SetupPoint other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // A derived type never equals a base instance, even with the same coordinates.
         if (other.GetType() != GetType())
         {
            return false;
         }

         // Exact ==, so a NaN coordinate makes two distinct points unequal.
         return X == other.X &&
                Y == other.Y;
      }
   }

   /// <summary>
   /// A three-component vector compared exactly, like SetupPoint. Implementing IEquatable lets
   /// default comparers call this Equals.
   /// </summary>
   public class SetupVector : IEquatable<SetupVector>
   {
      public double          X;
      public double          Y;
      public double          Z;

      public bool Equals(SetupVector other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         if (other.GetType() != GetType())
         {
            return false;
         }

         return X == other.X &&
                Y == other.Y &&
                Z == other.Z;
      }
   }

   public class SetupSegment : IEquatable<SetupSegment>
   {
      public bool Equals(SetupSegment other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         if (other.GetType() != GetType())
         {
            return false;
         }

         // Each pair of checks fails when exactly one side holds a value. Past the last pair,
         // every field is either null on both sides or set on both.
         if (FirstPoint == null && other.FirstPoint != null)
         {
            return false;
         }

         if (other.FirstPoint == null && FirstPoint != null)
         {
            return false;
         }

         if (SecondPoint == null && other.SecondPoint != null)
         {
            return false;
         }

         if (other.SecondPoint == null && SecondPoint != null)
         {
            return false;
         }

         if (Center == null && other.Center != null)
         {
            return false;
         }

         if (other.Center == null && Center != null)
         {
            return false;
         }

         if (!Radius.HasValue && other.Radius.HasValue)
         {
            return false;
         }

         if (!other.Radius.HasValue && Radius.HasValue)
         {
            return false;
         }

         if (!IsCircle.HasValue && other.IsCircle.HasValue)
         {
            return false;
         }

         if (!other.IsCircle.HasValue && IsCircle.HasValue)
         {
            return false;
         }

         // Because nullness already matches, testing only this side's field is enough. For
         // example, Radius null on both sides passes, while 2.5 against 2.5 compares equal.
         return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                (Center == null || Center.Equals(other.Center)) &&
                (!Radius.HasValue || Radius == other.Radius) &&
                (!IsCircle.HasValue || IsCircle == other.IsCircle);
      }

      public SetupPoint FirstPoint;
      public SetupPoint SecondPoint;
      public SetupPoint Center;
      public double?    Radius;
      public bool?      IsCircle;
   }

   public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
   {
      public bool Equals(CustomWeldOverlaySetup other)
      {
         if (other == null)
         {
            return false;
         }

         if (ReferenceEquals(this, other))
         {
            return true;
         }

         // Segments are compared element by element and in order. A null array or vector matches
         // only null. Width, Thickness, Scale and Rotation are compared with exact ==.
         return
            Width == other.Width &&
            Thickness == other.Thickness &&
            (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments)) &&
            (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) &&
            (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation)) &&
            (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) &&
            Scale == other.Scale &&
            Rotation == other.Rotation;
      }

      public override bool Equals(object obj)
      {
         if (obj == null)
         {
            return false;
         }

         if (ReferenceEquals(this, obj))
         {
            return true;
         }

         if (obj.GetType() != GetType())
         {
            return false;
         }

         return Equals((CustomWeldOverlaySetup) obj);
      }

      public override int GetHashCode()
      {
         // Built only from Width, Thickness, the segment count, Scale and Rotation. Vectors and
         // segment contents do not feed it, so overlays that differ only there share a hash.
         return 
            (Width.GetHashCode()*397)
            ^ Thickness.GetHashCode()
            ^ (Segments != null ? Segments.Length : 0)
            ^ Scale.GetHashCode()
            ^ Rotation.GetHashCode();
      }

      /// <summary>
      /// Copies the Segments array, each segment with its points, and the three vectors, so the
      /// clone shares no mutable objects with the source. A null array or vector stays null.
      /// </summary>
      public CustomWeldOverlaySetup Clone()
      {
         return new CustomWeldOverlaySetup
         {
            Width = Width,
            Thickness = Thickness,
            Segments = Segments == null ? null : Segments.Select(CopySegment).ToArray(),
            LocalScale = CopyVector(LocalScale),
            LocalTranslation = CopyVector(LocalTranslation),
            Translation = CopyVector(Translation),
            Rotation = Rotation,
            Scale = Scale
         };
      }

      private static SetupPoint CopyPoint(SetupPoint p)
      {
         return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
      }

      private static SetupVector CopyVector(SetupVector v)
      {
         return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
      }

      /// <summary>
      /// Keeps a null array element as null and copies the segment's three points through
      /// CopyPoint, so no point object is shared.
      /// </summary>
      private static SetupSegment CopySegment(SetupSegment s)
      {
         return s == null ? null : new SetupSegment
         {
            FirstPoint = CopyPoint(s.FirstPoint),
            SecondPoint = CopyPoint(s.SecondPoint),
            Center = CopyPoint(s.Center),
            Radius = s.Radius,
            IsCircle = s.IsCircle
         };
      }

      /// <summary>
      /// Ordered, and the order matters for Equals. Clone accepts null elements.
      /// </summary>
      public SetupSegment[] Segments;
      public double         Width;
      public double         Thickness;
      /// <summary>
      /// Each of the three vectors is compared with SetupVector.Equals, which also rejects a
      /// derived vector type.
      /// </summary>
      public SetupVector    LocalScale;
      public SetupVector    LocalTranslation;
      public SetupVector    Translation;
      public double         Scale;
      public double         Rotation;
   }
}
