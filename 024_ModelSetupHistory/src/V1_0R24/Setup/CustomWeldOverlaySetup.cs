/*
 * Describes a weld overlay as an array of segments plus width, thickness, scale, rotation and
 * three 3D vectors. SetupPoint, SetupVector and SetupSegment compare field by field, with exact
 * equality on doubles. CustomWeldOverlaySetup builds its own Equals from them, comparing segments
 * in order and vectors with null handling. Clone walks the same tree through private static copy
 * helpers, so the copy shares no point, vector, segment or array with the source.
 */
using System;
using System.Linq;

namespace ModelSetupHistory.V1_0R24.Setup
{
    /// <summary>
    /// A 2D point that compares by coordinates only through this typed overload; it neither
    /// implements IEquatable nor overrides Equals(object), so object.Equals and hashed collections
    /// see reference identity.
    /// </summary>
    [Serializable]
    public class SetupPoint
    {
        #region Fields

        public double X;
        public double Y;

        #endregion Fields

        #region Methods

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
            if (other.GetType() != GetType())
            {
                return false;
            }
            // Doubles are compared exactly: 0.0 equals -0.0, and a NaN coordinate makes two
            // separate points unequal.
            return X == other.X && Y == other.Y;
        }

        #endregion Methods
    }

    /// <summary>
    /// A 3D vector compared exactly by X, Y and Z; Equals(object) and GetHashCode remain the
    /// reference-based ones from object.
    /// </summary>
    [Serializable]
    public class SetupVector : IEquatable<SetupVector>
    {
        #region Fields

        public double X;
        public double Y;
        public double Z;

        #endregion Fields

        #region Methods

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
            return X == other.X && Y == other.Y && Z == other.Z;
        }

        #endregion Methods
    }

    /// <summary>
    /// A segment of up to three optional points, an optional radius and an optional circle flag;
    /// any field may be null, and two nulls match.
    /// </summary>
    [Serializable]
    public class SetupSegment : IEquatable<SetupSegment>
    {
        #region Fields

        public SetupPoint FirstPoint;
        public SetupPoint SecondPoint;
        public SetupPoint Center;
        public double? Radius;
        public bool? IsCircle;

        #endregion Fields

        #region Methods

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
            // These pairing checks reject a field that is set on one side and null on the other.
            // The value checks below skip a null on this side, so without these checks a null here
            // would match anything there.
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
            if (Radius == null && other.Radius != null)
            {
                return false;
            }
            if (other.Radius == null && Radius != null)
            {
                return false;
            }
            if (IsCircle == null && other.IsCircle != null)
            {
                return false;
            }
            if (other.IsCircle == null && IsCircle != null)
            {
                return false;
            }

            // Pairing is settled by this point, so a value comparison runs only where both sides
            // are set; points compare through SetupPoint's typed Equals.
            if (FirstPoint != null && !FirstPoint.Equals(other.FirstPoint))
            {
                return false;
            }
            if (SecondPoint != null && !SecondPoint.Equals(other.SecondPoint))
            {
                return false;
            }
            if (Center != null && !Center.Equals(other.Center))
            {
                return false;
            }
            // Lifted nullable != compares the wrapped values, e.g. 2.5 against 2.5 passes and 2.5
            // against 3.0 fails.
            if (Radius != null && Radius != other.Radius)
            {
                return false;
            }
            if (IsCircle != null && IsCircle != other.IsCircle)
            {
                return false;
            }
            return true;
        }

        #endregion Methods
    }

    [Serializable]
    public class CustomWeldOverlaySetup : IEquatable<CustomWeldOverlaySetup>
    {
        #region Fields

        /// <summary>
        /// May be null; Equals, GetHashCode and Clone each handle a null array.
        /// </summary>
        public SetupSegment[] Segments;
        public double Width;
        public double Thickness;
        public SetupVector LocalScale;
        public SetupVector LocalTranslation;
        public SetupVector Translation;
        public double Scale;
        public double Rotation;

        #endregion Fields

        #region Methods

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
            // Segments go through SequenceEqual, whose default comparer uses SetupSegment's
            // IEquatable overload, so two arrays match only when they have the same length and
            // each pair is equal in order. A null vector here matches only a null there, and a
            // non-null one returns false against null.
            return Width == other.Width && Thickness == other.Thickness &&
                (Segments == null ? other.Segments == null : other.Segments != null && Segments.SequenceEqual(other.Segments)) &&
                (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) &&
                (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation))
                && (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) && Scale == other.Scale && Rotation == other.Rotation;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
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
            return Equals((CustomWeldOverlaySetup)obj);
        }

        /// <summary>
        /// The hash draws on Width, Thickness, the segment count, Scale and Rotation, so overlays
        /// that differ only in segment contents or vectors get the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // A null Segments array adds 0 to the hash. Only Thickness is mixed
                // in with the 397 multiplier; the later terms are plain xor.
                int hashCode = Width.GetHashCode();
                hashCode = (hashCode * 397) ^ Thickness.GetHashCode();
                hashCode = hashCode ^ (Segments != null ? Segments.Length : 0);
                // The vectors have no value hash of their own, so they are left out.
                hashCode = hashCode ^ Scale.GetHashCode();
                hashCode = hashCode ^ Rotation.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Copies the Segments array, each segment with its points, and the three vectors, so the
        /// clone shares no mutable objects with the original. A null array or vector stays null.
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

        /// <summary>
        /// Null stays null; otherwise this returns a fresh point with the same coordinates.
        /// </summary>
        private static SetupPoint CopyPoint(SetupPoint p)
        {
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        private static SetupVector CopyVector(SetupVector v)
        {
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        /// <summary>
        /// Copies each point through CopyPoint. Radius and IsCircle are nullable value types, so
        /// assignment copies them, and a null segment in the array stays null.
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

        #endregion Methods
    }
}
