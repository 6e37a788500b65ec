/*
 * Describes a custom weld overlay as an array of segments plus width, thickness, scale,
 * translation and rotation, built from small point, vector and segment types. Each type compares
 * its doubles through Comparison.AreApproximatelyEqual, and the overlay's Equals delegates to the
 * segment and vector Equals methods, so geometry that differs only by rounding counts as equal.
 * Clone copies every segment, point and vector through three private helpers that keep nulls as
 * null, so a clone can be edited without touching the source.
 */
using System.Linq;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// A 2D point that defines only the typed Equals overload, so a comparison made through object,
    /// or through a collection relying on object.Equals, falls back to reference equality.
    /// </summary>
    public class SetupPoint
    {
        public double X;
        public double Y;

        #region IEquatable Interface

        /// <summary>
        /// Null returns false and the same reference returns true without comparing coordinates.
        /// </summary>
        public bool Equals(SetupPoint other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else if (other.GetType() != GetType())
            {
                // Reached when other has a different runtime type, such as a derived class.
                return false;
            }
            else
            {
                // Both coordinates must be approximately equal for the points to match.
                return Comparison.AreApproximatelyEqual(X, other.X) &&
                    Comparison.AreApproximatelyEqual(Y, other.Y);
            }
        }
        #endregion
    }

    public class SetupVector : System.IEquatable<SetupVector>
    {
        public double X;
        public double Y;
        public double Z;

        #region IEquatable Interface

        public bool Equals(SetupVector other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else if (other.GetType() != GetType())
            {
                return false;
            }
            else
            {
                // All three components are compared approximately, so vectors that differ only by
                // rounding count as equal.
                return Comparison.AreApproximatelyEqual(X, other.X) &&
                    Comparison.AreApproximatelyEqual(Y, other.Y) &&
                    Comparison.AreApproximatelyEqual(Z, other.Z);

            }
        }
        #endregion
    }

    /// <summary>
    /// A segment with two end points plus an optional center, radius and circle flag, any of which
    /// may be null or unset.
    /// </summary>
    public class SetupSegment : System.IEquatable<SetupSegment>
    {
        public SetupPoint FirstPoint;
        public SetupPoint SecondPoint;
        public SetupPoint Center;
        public double? Radius;
        public bool? IsCircle;

        #region IEquatable Interface

        public bool Equals(SetupSegment other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }
            else if (other.GetType() != GetType())
            {
                return false;
            }
            else
            {
                // The checks below reject any member that is null or unset on one side only.
                if (FirstPoint == null &&
                    other.FirstPoint != null)
                {
                    return false;
                }
                else if (other.FirstPoint == null &&
                         FirstPoint != null)
                {
                    return false;
                }
                else if (SecondPoint == null &&
                         other.SecondPoint != null)
                {
                    return false;
                }
                else if (other.SecondPoint == null &&
                         SecondPoint != null)
                {
                    return false;
                }
                else if (Center == null &&
                         other.Center != null)
                {
                    return false;
                }
                else if (other.Center == null &&
                         Center != null)
                {
                    return false;
                }
                else if (!Radius.HasValue &&
                         other.Radius.HasValue)
                {
                    return false;
                }
                else if (!other.Radius.HasValue &&
                         Radius.HasValue)
                {
                    return false;
                }
                else if (!IsCircle.HasValue &&
                         other.IsCircle.HasValue)
                {
                    return false;
                }
                else if (!other.IsCircle.HasValue &&
                         IsCircle.HasValue)
                {
                    return false;
                }
                else
                {
                    // After those checks each pair is either unset on both sides or set on both,
                    // so a member is compared only when this side has it. Example: a null Radius
                    // on both sides passes, while 2.0 against null was already rejected above.
                    return (FirstPoint == null || FirstPoint.Equals(other.FirstPoint)) &&
                           (SecondPoint == null || SecondPoint.Equals(other.SecondPoint)) &&
                           (Center == null || Center.Equals(other.Center)) &&
                           (!Radius.HasValue || Comparison.AreApproximatelyEqual(Radius, other.Radius)) &&
                           (!IsCircle.HasValue || IsCircle == other.IsCircle);
                }
            }
        }
        #endregion
    }

    public class CustomWeldOverlaySetup : System.IEquatable<CustomWeldOverlaySetup>
    {
        /// <summary>
        /// May be null; Clone keeps it null and GetHashCode then returns 0.
        /// </summary>
        public SetupSegment[] Segments;
        public double Width;
        public double Thickness;
        public SetupVector LocalScale;
        public SetupVector LocalTranslation;
        public SetupVector Translation;
        public double Scale;
        public double Rotation;

        #region IEquatable Interface

        public bool Equals(CustomWeldOverlaySetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            else if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Doubles compare approximately and vectors by their own Equals. SequenceEqual
            // compares segments in order. A null array or vector matches only null.
            return Comparison.AreApproximatelyEqual(Width, other.Width) &&
                   Comparison.AreApproximatelyEqual(Thickness, other.Thickness) &&
                   Utils.AreListEquals(Segments, other.Segments) &&
                   (LocalScale == null ? other.LocalScale == null : LocalScale.Equals(other.LocalScale)) &&
                   (LocalTranslation == null ? other.LocalTranslation == null : LocalTranslation.Equals(other.LocalTranslation)) &&
                   (Translation == null ? other.Translation == null : Translation.Equals(other.Translation)) &&
                   Comparison.AreApproximatelyEqual(Scale, other.Scale) &&
                   Comparison.AreApproximatelyEqual(Rotation, other.Rotation);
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
                // The runtime types must match exactly before the typed comparison runs.
                return false;
            }

            return Equals((CustomWeldOverlaySetup)obj);
        }

        public override int GetHashCode()
        {
            // The other members are compared with a tolerance, so only the segment count is hashed.
            return Segments != null ? Segments.Length : 0;
        }

        #endregion

        #region ObjectClone
        /// <summary>
        /// Copies the segments with their points and the three vectors, so editing the clone
        /// leaves the original unchanged. A null array or vector stays null.
        /// </summary>
        public CustomWeldOverlaySetup Clone()
        {
            return new CustomWeldOverlaySetup()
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
            // Returns a new point with the same coordinates, or null for null.
            return p == null ? null : new SetupPoint { X = p.X, Y = p.Y };
        }

        private static SetupVector CopyVector(SetupVector v)
        {
            // Same pattern as CopyPoint, applied to all three components.
            return v == null ? null : new SetupVector { X = v.X, Y = v.Y, Z = v.Z };
        }

        private static SetupSegment CopySegment(SetupSegment s)
        {
            // Each point goes through CopyPoint, so the copy shares no point objects with the
            // source; Radius and IsCircle are nullable values and are copied as they are.
            return s == null ? null : new SetupSegment
            {
                FirstPoint = CopyPoint(s.FirstPoint),
                SecondPoint = CopyPoint(s.SecondPoint),
                Center = CopyPoint(s.Center),
                Radius = s.Radius,
                IsCircle = s.IsCircle
            };
        }
        #endregion
    }
}
