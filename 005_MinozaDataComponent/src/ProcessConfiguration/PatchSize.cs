using System;
using System.Collections.Generic;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Offsets around a script position that bound a patch. The minimum must not exceed the maximum
    /// on any axis.
    /// </summary>
    public class PatchSize : ICloneable<PatchSize>
    {
        /// <summary>
        /// The MinimumPosition contains the offset to use from the script position in the patch
        /// </summary>
        public Position MinimumPosition { get; internal set; }

        /// <summary>
        /// The MaximumPosition contains the offset to use from the script position in the patch
        /// </summary>
        public Position MaximumPosition { get; internal set; }

        /// <summary>The <see cref="PositionDimension"/> in <see cref="MinimumPosition"/> and <see cref="MaximumPosition"/></summary>
        public PositionDimension Dimension => MinimumPosition?.Dimension ?? PositionDimension.Invalid;

        public PatchSize(Position minPatchPosition, Position maxPatchPosition)
        {
            // Clone calls dereference both arguments, so a null position throws
            // NullReferenceException here, before Validate is ever reached.
            MinimumPosition = minPatchPosition.Clone();
            MaximumPosition = maxPatchPosition.Clone();
        }

        /// <summary>Validates the current PatchSize</summary>
        /// <param name="encoderDefinitions">The encoder definitions in scan plan configurations. Null to skip the check on <see cref="MinimumPosition"/> & <see cref="MaximumPosition"/> encoder dimension size</param>
        /// <exception cref="ArgumentNullException">One of the provided argument is null</exception>
        /// <exception cref="ArgumentException">
        /// One of the provided argument is invalid</para>
        /// - <see cref="MinimumPosition"/> or <see cref="MaximumPosition"/> are invalid/empty<para/>
        /// - <see cref="MinimumPosition"/> and <see cref="MaximumPosition"/> have a different <see cref="PositionDimension"/><para/>
        /// - <see cref="MinimumPosition"/> is greater than <see cref="MaximumPosition"/><para/>
        /// - <paramref name="encoderDefinitions"/> count is different than the number of dimensions in <see cref="MinimumPosition"/> or <see cref="MaximumPosition"/>
        /// </exception>
        public void Validate(IReadOnlyList<EncoderDefinition> encoderDefinitions = null)
        {
            // The order matters: null and empty checks run first, so the dimension and index
            // comparisons below can dereference both positions.
            ValidatePatchPosition(MinimumPosition);
            ValidatePatchPosition(MaximumPosition);
            ValidateDimensions(MinimumPosition, MaximumPosition);
            // With encoderDefinitions null this step returns at once, so only the shape of the
            // positions is checked.
            ValidateWithEncoders(MinimumPosition, MaximumPosition, encoderDefinitions);
        }

        /// <summary>
        /// Clones the PatchSize
        /// </summary>
        /// <returns>Returns the current PatchSize cloned/</returns>
        public PatchSize Clone()
        {
            // Shallow copy: the clone shares the same Position objects, and an internal setter on
            // either PatchSize does not affect the other.
            return (PatchSize)MemberwiseClone();
        }

        /// <summary>
        /// Validates if the given <paramref name="position"/> can be considered a patch position
        /// Meaning that the <paramref name="position"/> is not null nor empty.
        /// </summary>
        internal static void ValidatePatchPosition(Position position)
        {
            if (position == null)
            {
                throw new ArgumentNullException(nameof(position));
            }

            if (!position.IsValid)
            {
                throw new ArgumentException("Position can not be empty");
            }
        }

        /// <summary>
        /// Validates the dimensions of the given <paramref name="minimumPosition"/> and <paramref name="maximumPosition"/>
        /// </summary>
        /// <param name="minimumPosition">The minimum Position</param>
        /// <param name="maximumPosition">The maximum Position</param>
        /// <exception cref="ArgumentNullException">
        /// One of the provided argument is null
        /// </exception>
        /// <exception cref="ArgumentException">
        /// One of the provided argument is invalid</para>
        /// - <paramref name="minimumPosition"/> or <paramref name="maximumPosition"/> are empty<para/>
        /// - <paramref name="minimumPosition"/> and <paramref name="maximumPosition"/> have a different <see cref="PositionDimension"/><para/>
        /// - <paramref name="minimumPosition"/> is greater than <paramref name="maximumPosition"/>
        /// </exception>
        private static void ValidateDimensions(Position minimumPosition, Position maximumPosition)
        {
            if (minimumPosition == null)
            {
                throw new ArgumentNullException(nameof(minimumPosition));
            }

            if (maximumPosition == null)
            {
                throw new ArgumentNullException(nameof(maximumPosition));
            }

            // The empty check is repeated here so ValidateDimensions also holds when it is called
            // without ValidatePatchPosition first.
            if (minimumPosition.Dimension == PositionDimension.Empty || maximumPosition.Dimension == PositionDimension.Empty)
            {
                throw new ArgumentException("Position can not be empty");
            }

            if (minimumPosition.Dimension != maximumPosition.Dimension)
            {
                throw new ArgumentException("MinimumPosition and MaximumPosition should have the same dimension");
            }

            // The loop uses the minimum's index count. After the equal-dimension check above, the
            // maximum is expected to have the same number of entries.
            for (var indexInPosIndex = 0; indexInPosIndex < minimumPosition.Index.Count; indexInPosIndex++)
            {
                var minValue = minimumPosition.Index[indexInPosIndex];
                var maxValue = maximumPosition.Index[indexInPosIndex];

                // Equal values are allowed, so a patch can have zero extent on an axis. For
                // example, min 2 and max 2 passes, but min 3 and max 2 throws.
                if (minValue > maxValue)
                {
                    throw new ArgumentException(
                        $"MinimumPosition[{indexInPosIndex}] is greater than MaximumPosition[{indexInPosIndex}] (e.g. {minValue} > {maxValue})");
                }
            }
        }

        /// <summary>
        /// Validates the <paramref name="encoderDefinitions"/> count is the same 
        /// as the number of dimensions in <paramref name="minimumPosition"/> and <paramref name="maximumPosition"/>
        /// </summary>
        /// <param name="minimumPosition">The minimum Position</param>
        /// <param name="maximumPosition">The maximum Position</param>
        /// <param name="encoderDefinitions">The encoder definitions in scan plan configurations. Can be Null</param>
        /// <exception cref="ArgumentException">
        /// One of the provided argument is invalid</para>
        /// - <paramref name="encoderDefinitions"/> count is different than the number of dimensions in <paramref name="minimumPosition"/> or <paramref name="maximumPosition"/>
        /// </exception>
        private static void ValidateWithEncoders(Position minimumPosition, Position maximumPosition, IReadOnlyList<EncoderDefinition> encoderDefinitions)
        {
            if (encoderDefinitions == null)
            {
                return;
            }

            // Each position axis needs exactly one encoder definition. For example, two encoders
            // with a three-axis position throws.
            if (encoderDefinitions.Count != minimumPosition.Index.Count)
            {
                throw new ArgumentException("Must have the same number of Encoder Definition than dimensions in Positions");
            }

            if (encoderDefinitions.Count != maximumPosition.Index.Count)
            {
                throw new ArgumentException("Must have the same number of Encoder Definition than dimensions in Positions");
            }
        }
    }
}
