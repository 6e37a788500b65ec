/*
 * Defines the patch bounds for filtering cycles outside a patch. These are a minimum and a maximum
 * position in patch-index units, with one encoder definition per position component, plus a flag
 * that turns filtering on. The constructor copies the definitions and validates everything, so a
 * new instance already satisfies the rules. ChangePatchSize later replaces both bounds after the
 * same checks and then passes the new values to OnPatchSizeChanged subscribers. A single lock
 * guards the bounds, the encoder list and subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.DataComponent.ProcessConfiguration.Shared;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class OutOfPatchFilterConfiguration : IConfiguration<OutOfPatchFilterConfiguration>
    {
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();
        private readonly object _lock = new object();
        private List<EncoderDefinition> _encoderDefinitions;

        /// <summary>
        /// Because clones share this holder object, subscribing through any copy adds to the one
        /// list that ChangePatchSize on any copy invokes.
        /// </summary>
        private readonly SharedAction<Position,Position> _patchSizeChangedAction = new SharedAction<Position,Position>();
        /// <summary>
        /// Current bounds; ChangePatchSize replaces both under _lock, and clones share these
        /// holders, so the new bounds are visible through every copy.
        /// </summary>
        private readonly SharedCloneable<Position> _minimumPosition;
        private readonly SharedCloneable<Position> _maximumPosition;
        /// <summary>
        /// Defaults to 0 from the constructor, is never validated and cannot change after
        /// construction.
        /// </summary>
        private readonly int _indexQuantity;

        internal event Action<Position,Position> OnPatchSizeChanged
        {
            add
            {
                // Subscriptions take the same lock as ChangePatchSize, so a handler added from
                // another thread waits until a running notification finishes.
                lock ( _lock )
                {
                    _patchSizeChangedAction.Action += value;
                }
            }

            remove
            {
                lock ( _lock )
                {
                    if ( _patchSizeChangedAction != null )
                    {
                        _patchSizeChangedAction.Action -= value;
                    }
                }
            }

        }
        public Position MinimumPosition
        {
            get
            {
                lock ( _lock )
                {
                    // Reads under the lock that ChangePatchSize holds, then hands out
                    // Position.Clone() of the stored bound instead of the stored object.
                    return _minimumPosition.Value.Clone();
                }
            }
        }
        
        public Position MaximumPosition
        {
            get
            {
                lock ( _lock )
                {
                    return _maximumPosition.Value.Clone();
                }
            }
        }
        public bool ActivateOverlapSupport { get; set; } = true;
        /// <summary>
        /// Set only by the constructor; reported in the description.
        /// </summary>
        public bool FilterOutOfPatchCycles{ get; private set; }
        public IReadOnlyList<EncoderDefinition> EncoderDefinitions
        {
            get
            {
                lock ( _lock )
                {
                    // Returns the internal list itself; the lock only guards taking the reference,
                    // not later reads through it.
                    return _encoderDefinitions;
                }
            }
            set
            {
                // The new definitions are not validated here. A count that no longer matches the
                // position components is caught only by a later Validate or ChangePatchSize.
                lock ( _lock )
                {
                    if ( value == null )
                    {
                        throw new ArgumentNullException(nameof(value));
                    }
                    // Clear then AddRange keeps the same list instance; Clone gives the copy its
                    // own list, so the other copy keeps its definitions.
                    _encoderDefinitions.Clear();
                    _encoderDefinitions.AddRange( value );
                }
            }
        }
        public int IndexQuantity => _indexQuantity;

        /// <summary>
        /// AddRange throws on null encoderDefinitions, and the final Validate call makes
        /// construction fail on any rule checked below.
        /// </summary>
        public OutOfPatchFilterConfiguration( Position minimumPosition, Position maximumPosition, IReadOnlyList<EncoderDefinition> encoderDefinitions, bool filterOutOfPatchCycles, int indexQuantity =0)
        {
            _encoderDefinitions = new List<EncoderDefinition>();
            _encoderDefinitions.AddRange( encoderDefinitions );
            _minimumPosition = new SharedCloneable<Position>(minimumPosition);
            _maximumPosition = new SharedCloneable<Position>(maximumPosition);
            _indexQuantity = indexQuantity;
            FilterOutOfPatchCycles = filterOutOfPatchCycles;
            Validate();
        }

        public void ChangePatchSize(Position minimumPosition, Position maximumPosition)
        {
            lock (_lock)
            {
                // All checks run before either bound is stored, so a rejected pair leaves the
                // previous bounds in place.
                ValidatePosition(minimumPosition);
                ValidatePosition(maximumPosition);
                ValidateDimensions(minimumPosition,maximumPosition,_encoderDefinitions);

                _minimumPosition.Value = minimumPosition;
                _maximumPosition.Value = maximumPosition;
        
                // Subscribers run while _lock is held. A handler on another thread that reads
                // MinimumPosition blocks until this returns, while a handler on this thread
                // re-enters the lock. An exception from a handler surfaces after the bounds are
                // already stored.
                _patchSizeChangedAction?.Invoke(minimumPosition,maximumPosition);
            }
        }
        
        public void Validate()
        {
            lock ( _lock )
            {
                // Uses the cloning getters, so each check works on a fresh copy; re-entering _lock
                // from the same thread does not block.
                ValidatePosition(MinimumPosition);
                ValidatePosition(MaximumPosition);
                ValidateEncoderDefinitions( _encoderDefinitions );
                ValidateDimensions(MinimumPosition,MaximumPosition,_encoderDefinitions);
            }
        }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the lock, the watcher, the shared
        /// positions and the subscriber action with the original, but gets its own encoder list.
        /// </summary>
        public OutOfPatchFilterConfiguration Clone()
        {
            // Since clones share the watcher, a clone has the same owning thread as its source.
            ValidateThread();
            var clone = this.MemberwiseClone() as OutOfPatchFilterConfiguration;
            clone._encoderDefinitions = new List<EncoderDefinition>( _encoderDefinitions );
            return clone;
        }
        public ISerializableDescription GetDescription()
        {
            lock ( _lock )
            {
                string typeName = nameof( OutOfPatchFilterConfiguration );

                // Each bound becomes one string per index component; for example, a minimum of (0,
                // 5) gives the values "0" and "5".
                var leaves = new Dictionary<string, IReadOnlyCollection<string>>()
                {
                    { nameof(MinimumPosition),  MinimumPosition.Index.Select( index => $"{index}" ).ToArray() },
                    { nameof(MaximumPosition),  MaximumPosition.Index.Select( index => $"{index}" ).ToArray() },
                    { nameof(FilterOutOfPatchCycles), new []{$"{FilterOutOfPatchCycles}"}},
                    {
                        nameof( EncoderDefinitions ),
                        _encoderDefinitions.Select( encoder => $"ID: {encoder.EncoderId}, Step/PatchPosition: {encoder.StepCount}" ).ToArray()
                    }
                };
                return new SerializableDescription( typeName, leaves, null );
            }
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }
        
        private void ValidateThread()
        {
            if ( !_watcher.IsOwnedByCurrentThread() )
            {
                throw new InvalidOperationException( "Caller thread must be the owner thread" );
            }
        }
        /// <summary>
        /// Rejects null, any unit other than PatchIndex, and positions whose IsValid is false.
        /// </summary>
        private static void ValidatePosition( Position position)
        {
            if ( position == null )
            {
                throw new ArgumentNullException(nameof(position));
            }

            if ( position.Unit != PositionUnitType.PatchIndex )
            {
                throw new ArgumentException($"{nameof(Position)} unit must be in {PositionUnitType.PatchIndex}");
            }

            if ( position.IsValid == false )
            {
                throw new ArgumentException( $"Position can not be empty" );
            }
        }
        private static void ValidateEncoderDefinitions( List<EncoderDefinition> encoderDefinitions )
        {
            // Accepts one to three definitions, one more axis than EncoderPlacementConfiguration
            // allows.
            if ( encoderDefinitions.Count > 3 )
            {
                throw new NotSupportedException( $"No more than 3 dimensions is supported for now" );
            }

            if ( encoderDefinitions.Count <= 0 )
            {
                throw new ArgumentException( $"Configuration cannot have zero encoder" );
            }

            foreach ( EncoderDefinition encoderDefinition in encoderDefinitions )
            {
                // The double.Epsilon comparison rejects 0 and any negative StepCount.
                if ( encoderDefinition.StepCount <= double.Epsilon )
                {
                    throw new ArgumentException( $"StepCount can not be zero" );
                }
            }
        }
        /// <summary>
        /// Besides the null and unit checks, the bounds must share a dimension, have one component
        /// per encoder definition and be ordered component by component. For example, with two
        /// encoders, a minimum of (0, 10) and a maximum of (5, 8) fail at index 1 because 10 &gt;
        /// 8.
        /// </summary>
        private static void ValidateDimensions(IPosition minimumPosition, IPosition maximumPosition ,IReadOnlyList<EncoderDefinition> encoderDefinitions)
        {
            if ( minimumPosition == null )
            {
                throw new ArgumentNullException(nameof(minimumPosition));
            }
            if ( maximumPosition == null )
            {
                throw new ArgumentNullException(nameof(maximumPosition));
            }
            if ( minimumPosition.Unit != PositionUnitType.PatchIndex || maximumPosition.Unit != PositionUnitType.PatchIndex )
            {
                throw new ArgumentException( $"Position unit must be in {PositionUnitType.PatchIndex}" );
            }

            if ( minimumPosition.Dimension == PositionDimension.Empty || maximumPosition.Dimension == PositionDimension.Empty )
            {
                throw new ArgumentException( $"Position can not be empty" );
            }
            if ( minimumPosition.Dimension != maximumPosition.Dimension )
            {
                throw new ArgumentException( $"{nameof(MinimumPosition)} and {nameof(MaximumPosition)} should have the same dimension" );
            }
            if ( encoderDefinitions.Count != minimumPosition.Index.Count )
            {
                throw new ArgumentException( $"Must have the same number of Encoder Definition than dimensions in Positions" );
            }
            for ( int i = 0; i < minimumPosition.Index.Count; i++ )
            {
                var minValue = minimumPosition.Index[i];
                var maxValue = maximumPosition.Index[i];
                if ( minValue > maxValue )
                {
                    throw new ArgumentException( $"{nameof(MinimumPosition)}[{i}] is greater than {nameof(MaximumPosition)}[{i}] (e.g. {minValue} > {maxValue})" );
                }
            }
        }
    }
}
