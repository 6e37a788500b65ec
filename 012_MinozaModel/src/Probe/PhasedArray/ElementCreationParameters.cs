/*
 * Presents three boolean flags (receiver mirrored, primary axis flipped, secondary axis flipped)
 * as value properties that translate to and from wiring directions on a pulser transducer builder
 * and an optional receiver builder. The flags hold no state of their own: every read recomputes
 * from the builders and every write pushes new directions into them. Mirroring means the
 * receiver's secondary-axis direction differs from the pulser's. Flipping a pulser axis keeps the
 * receiver in step: the primary direction is copied, and the secondary direction is copied or
 * inverted so an existing mirror relation survives.
 */
using System;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Tool;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe.PhasedArray
{
    /// <summary>
    /// Holds parameters used for creating elements (pulser and receiver)
    /// </summary>
    internal sealed class ElementCreationParameters : IElementCreationParameters
    {       
        /// <summary>
        /// Pulser builder, never null; its axis directions are what the flip flags read.
        /// </summary>
        private readonly IPhasedArrayTransducerBuilder _transducerBuilder;
        /// <summary>
        /// Null means a single (non-dual) configuration; every receiver path checks it before
        /// touching the receiver.
        /// </summary>
        private readonly IPhasedArrayTransducerBuilder _receiverBuilderOrNull;
        
        public IValueProperty<bool> IsReceiverMirrored { get; }

        public IValueProperty<bool> IsPrimaryAxisFlipped { get; }

        public IValueProperty<bool> IsSecondaryAxisFlipped { get; }
        
        public ElementCreationParameters(IPhasedArrayTransducerBuilder transducerBuilder,
                                         IPhasedArrayTransducerBuilder receiverBuilderOrNull = null)
        {
            _transducerBuilder = transducerBuilder ?? throw new ArgumentNullException(nameof(transducerBuilder));
            _receiverBuilderOrNull = receiverBuilderOrNull;

            // The third delegate is true only when there is no receiver, the same case in which
            // the getter reports false and the setter throws.
            IsReceiverMirrored = new SimpleValueProperty<bool>(GetIsReceiverMirrored, 
                                                               SetIsReceiverMirrored,
                                                               () => _receiverBuilderOrNull == null);
            
            IsPrimaryAxisFlipped = new SimpleValueProperty<bool>(GetIsPrimaryAxisFlipped,
                                                                 SetIsPrimaxyAxisFlipped, 
                                                                 () => false);
            
            IsSecondaryAxisFlipped = new SimpleValueProperty<bool>(GetIsSecondaryAxisFlipped, 
                                                                   SetIsSecondaryAxisFlipped,
                                                                   () => false);
        }

        /// <summary>
        /// Compares only secondary axes, e.g. pulser Normal and receiver Reversed gives true, both
        /// Reversed gives false.
        /// </summary>
        private bool GetIsReceiverMirrored()
        {
            if (_receiverBuilderOrNull == null)
            {
                return false;
            }
            
            return _transducerBuilder.SecondaryAxisBuilder.WiringDirection.Value 
                   != _receiverBuilderOrNull.SecondaryAxisBuilder.WiringDirection.Value;
        }

        /// <summary>
        /// Writes only the receiver's secondary axis and leaves the pulser alone, e.g. mirrored
        /// with a Reversed pulser sets the receiver to Normal.
        /// </summary>
        private void SetIsReceiverMirrored(bool isReceiverMirrored)
        {
            if (_receiverBuilderOrNull == null)
            {
                throw new InvalidOperationException("Cannot set receiver parameters in non-dual configuration.");
            }

            WiringDirection receiverWiringDirection = isReceiverMirrored 
                                                      ? GetInvertedWiringDirection(_transducerBuilder.SecondaryAxisBuilder.WiringDirection.Value)
                                                      : _transducerBuilder.SecondaryAxisBuilder.WiringDirection.Value;
            
            _receiverBuilderOrNull.SecondaryAxisBuilder.WiringDirection.Value = receiverWiringDirection;
        }
        
        /// <summary>
        /// Only Reversed counts as flipped; any other direction reads as not flipped.
        /// </summary>
        private bool GetIsPrimaryAxisFlipped()
        {
            WiringDirection transducerPrimaryWiringDirection = _transducerBuilder.PrimaryAxisBuilder.WiringDirection.Value;
            
            return transducerPrimaryWiringDirection == WiringDirection.Reversed;
        }
        
        /// <summary>
        /// The receiver's primary axis always gets the same direction as the pulser, so there is no
        /// mirrored state on this axis.
        /// </summary>
        private void SetIsPrimaxyAxisFlipped(bool isAxisFlipped)
        {
            WiringDirection newWiringDirection = isAxisFlipped ? WiringDirection.Reversed : WiringDirection.Normal;
            
            _transducerBuilder.PrimaryAxisBuilder.WiringDirection.Value = newWiringDirection;

            if (_receiverBuilderOrNull != null) // Align receiver
            {
                _receiverBuilderOrNull.PrimaryAxisBuilder.WiringDirection.Value = newWiringDirection;
            }
        }
        
        private bool GetIsSecondaryAxisFlipped()
        {
            WiringDirection transducerSecondaryWiringDirection = _transducerBuilder.SecondaryAxisBuilder.WiringDirection.Value;
            
            return transducerSecondaryWiringDirection == WiringDirection.Reversed;
        }
        
        private void SetIsSecondaryAxisFlipped(bool isAxisFlipped)
        {
            // The mirror relation must be captured before the pulser direction changes, because
            // GetIsReceiverMirrored compares the two builders and would give a wrong answer after
            // the write below. Example: pulser Normal, receiver Reversed (mirrored); flipping sets
            // the pulser to Reversed and the receiver to Normal, so it is still mirrored.
            bool wasReceiverMirrored = _receiverBuilderOrNull != null && GetIsReceiverMirrored();
            
            WiringDirection newWiringDirection = isAxisFlipped ? WiringDirection.Reversed : WiringDirection.Normal;
            
            _transducerBuilder.SecondaryAxisBuilder.WiringDirection.Value = newWiringDirection;

            if (_receiverBuilderOrNull != null) // Align receiver
            {
                WiringDirection receiverWiringDirection = wasReceiverMirrored 
                                                           ? GetInvertedWiringDirection(newWiringDirection) 
                                                           : newWiringDirection;
                
                _receiverBuilderOrNull.SecondaryAxisBuilder.WiringDirection.Value = receiverWiringDirection;
            }
        }
        
        /// <summary>
        /// Any value other than Normal maps to Normal.
        /// </summary>
        private static WiringDirection GetInvertedWiringDirection(WiringDirection wiringDirection)
        {
            return wiringDirection == WiringDirection.Normal ? WiringDirection.Reversed : WiringDirection.Normal;
        }
    }
}
