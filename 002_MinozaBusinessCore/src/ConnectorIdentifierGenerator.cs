/*
 * Hands out uint connector identifiers from three separate ranges (conventional root, phased-array
 * root and child), each with its own IdGenerator and its own HashSet of identifiers already handed
 * out. The GetNext methods check that the range has room, take the generator's next value and
 * register it. CreateFromExistingId picks the range that contains a given id, registers the id and
 * moves that generator forward to the highest id registered this way. Registering an id that
 * equals one already in the set throws. Each Reset method clears a range's set, its generator and
 * its highest-id marker together.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Id;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Generates root and child connector identifiers, each unique within this generator.
    /// </summary>
    public class ConnectorIdentifierGenerator
    {
        /// <summary>
        /// With the defaults, conventional roots use 1..500 and phased-array roots use 501..1000.
        /// Child identifiers use 1001..uint.MaxValue, so the three default ranges are contiguous
        /// and do not overlap.
        /// </summary>
        public const uint DefaultMinConventionalRootConnectorIdentifier = 1;
        public const uint DefaultMaxConventionalRootConnectorIdentifier = 500;
        public const uint DefaultMinPhasedArrayRootConnectorIdentifier = DefaultMaxConventionalRootConnectorIdentifier + 1;
        public const uint DefaultMaxPhasedArrayRootConnectorIdentifier = 1000;
        private const uint DefaultMinChildConnectorIdentifier = DefaultMaxPhasedArrayRootConnectorIdentifier + 1;
        private const uint DefaultMaxChildConnectorIdentifier = uint.MaxValue;

        private readonly IdGenerator<uint> _rootConventionalConnectorIdGenerator;
        private readonly IdGenerator<uint> _rootPhasedArrayConnectorIdGenerator;
        private readonly IdGenerator<uint> _childConnectorIdGenerator;

        /// <summary>
        /// Each set holds every identifier handed out in its range since the last reset of that
        /// range. Add returning false on an equal identifier is what makes duplicates throw.
        /// </summary>
        private readonly HashSet<ConnectorIdentifier> _createdConventionalRootConnectorIdentifiers;
        private readonly HashSet<ConnectorIdentifier> _createdPhasedArrayRootConnectorIdentifiers;
        private readonly HashSet<ConnectorIdentifier> _createdChildConnectorIdentifiers;

        /// <summary>
        /// The limits are stored so CreateFromExistingId can route an id to its range and so its
        /// error message can state the ranges.
        /// </summary>
        private readonly uint _lowerConventionalRootIdentifierLimit;
        private readonly uint _upperConventionalRootIdentifierLimit;
        private readonly uint _lowerPhasedArrayRootIdentifierLimit;
        private readonly uint _upperPhasedArrayRootIdentifierLimit;
        private readonly uint _lowerChildIdentifierLimit;
        private readonly uint _upperChildIdentifierLimit;

        /// <summary>
        /// Each stays null until CreateFromExistingId registers an id in that range, and is set
        /// back to null by that range's reset.
        /// </summary>
        private uint? _highestSetConventionalRootIdentifier;
        private uint? _highestSetPhasedArrayRootIdentifier;
        private uint? _highestSetChildIdentifier;

        public ConnectorIdentifierGenerator()
            : this(DefaultMinConventionalRootConnectorIdentifier, DefaultMaxConventionalRootConnectorIdentifier,
                DefaultMinPhasedArrayRootConnectorIdentifier, DefaultMaxPhasedArrayRootConnectorIdentifier,
                DefaultMinChildConnectorIdentifier, DefaultMaxChildConnectorIdentifier)
        {
        }

        /// <summary>
        /// The limits are stored as given and passed to the three IdGenerators.
        /// CreateFromExistingId tests the ranges in the order conventional, phased array, child, so
        /// if custom ranges overlap, the earlier range takes a shared id.
        /// </summary>
        public ConnectorIdentifierGenerator(uint lowerConventionalRootIdentifierLimit, uint upperConventionalRootIdentifierLimit,
            uint lowerPhasedArrayRootIdentifierLimit, uint upperPhasedArrayRootIdentifierLimit,
            uint lowerChildIdentifierLimit, uint upperChildIdentifierLimit)
        {
            _lowerConventionalRootIdentifierLimit = lowerConventionalRootIdentifierLimit;
            _upperConventionalRootIdentifierLimit = upperConventionalRootIdentifierLimit;
            _lowerPhasedArrayRootIdentifierLimit = lowerPhasedArrayRootIdentifierLimit;
            _upperPhasedArrayRootIdentifierLimit = upperPhasedArrayRootIdentifierLimit;
            _lowerChildIdentifierLimit = lowerChildIdentifierLimit;
            _upperChildIdentifierLimit = upperChildIdentifierLimit;

            _rootConventionalConnectorIdGenerator = new IdGenerator<uint>(lowerConventionalRootIdentifierLimit, upperConventionalRootIdentifierLimit,
                IdGenerator<uint>.UintIncrementHandler);
            _rootPhasedArrayConnectorIdGenerator = new IdGenerator<uint>(lowerPhasedArrayRootIdentifierLimit, upperPhasedArrayRootIdentifierLimit,
                IdGenerator<uint>.UintIncrementHandler);
            _childConnectorIdGenerator = new IdGenerator<uint>(lowerChildIdentifierLimit, upperChildIdentifierLimit,
                IdGenerator<uint>.UintIncrementHandler);

            _createdChildConnectorIdentifiers = new HashSet<ConnectorIdentifier>();
            _createdConventionalRootConnectorIdentifiers = new HashSet<ConnectorIdentifier>();
            _createdPhasedArrayRootConnectorIdentifiers = new HashSet<ConnectorIdentifier>();
        }

        /// <summary>
        /// Compares against the default constants 1..500, not against the limits an instance was
        /// built with. For example, 500 gives true and 501 gives false.
        /// </summary>
        public static bool IsUtUt(uint id)
        {
            return id <= DefaultMaxConventionalRootConnectorIdentifier && id >= DefaultMinConventionalRootConnectorIdentifier;
        }

        public ConnectorIdentifier GetNextConventionalRootConnectorIdentifier(string debugName = "",
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int lineNumber = 0)
        {
            // This check comes before GetNext, so a full range raises InvalidOperationException
            // here and GetNext is not called. Only a reset of this range frees values again.
            if (_rootConventionalConnectorIdGenerator.IsGetNextGoingToBustUpperLimit())
            {
                throw new InvalidOperationException("You have reached the maximum number of root connector identifier. Try resetting this generator.");
            }
            var idToTry = _rootConventionalConnectorIdGenerator.GetNext();
            // If the value is already in the set, for example because it was registered through
            // CreateFromExistingId, this call throws InvalidOperationException.
            return CreateConventionalRootConnectorIdentifier(idToTry, debugName, callerMemberName, callerFilePath, lineNumber);
        }

        public ConnectorIdentifier GetNextPhasedArrayRootConnectorIdentifier(string debugName = "",
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int lineNumber = 0)
        {
            if (_rootPhasedArrayConnectorIdGenerator.IsGetNextGoingToBustUpperLimit())
            {
                throw new InvalidOperationException("You have reached the maximum number of root connector identifier. Try resetting this generator.");
            }
            var idToTry = _rootPhasedArrayConnectorIdGenerator.GetNext();
            return CreatePhasedArrayRootConnectorIdentifier(idToTry, debugName, callerMemberName, callerFilePath, lineNumber);
        }

        /// <summary>
        /// Works the same as the root variants, but on the child range and its own set, so a child
        /// id never collides with a root id under the default ranges.
        /// </summary>
        public ConnectorIdentifier GetNextChildConnectorIdentifier(string debugName = "", 
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int lineNumber = 0)
        {
            if (_childConnectorIdGenerator.IsGetNextGoingToBustUpperLimit())
            {
                throw new InvalidOperationException("You have reached the maximum number of child connector identifier. Try resetting this generator.");
            }
            var idToTry = _childConnectorIdGenerator.GetNext();
            return CreateChildConnectorIdentifier(idToTry, debugName, callerMemberName, callerFilePath, lineNumber);
        }

        /// <summary>
        /// Moves the generator to the id only when it is the highest id registered this way.
        /// </summary>
        private static void SetCurrentIfHighest(IdGenerator<uint> generator, ref uint? highestSetIdentifier, uint id)
        {
            // The ref parameter lets one helper update whichever range's marker field is passed
            // in. Example: registering 10 and then 5 moves the generator to 10 and leaves it
            // there, because 5 is not higher than 10.
            if (!highestSetIdentifier.HasValue || id > highestSetIdentifier.Value)
            {
                generator.SetCurrent(id);
                highestSetIdentifier = id;
            }
        }

        /// <summary>
        /// Registers an id that already exists and moves the matching generator's current value
        /// forward to it when it is the highest id registered this way, so later GetNext calls
        /// continue after the highest such id.
        /// </summary>
        public ConnectorIdentifier CreateFromExistingId(uint id, string debugName = "",
            [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int lineNumber = 0)
        {
            // Example with the defaults: 750 fails this test and is taken by the phased-array
            // branch, 2000 goes to the child branch, and 0 matches none and throws
            // ArgumentException.
            if (_lowerConventionalRootIdentifierLimit <= id && id <= _upperConventionalRootIdentifierLimit)
            {
                // Registration runs before SetCurrentIfHighest, so a duplicate id throws before
                // the generator or the highest-id marker changes.
                var conventionalRootConnectorIdentifier = CreateConventionalRootConnectorIdentifier(id, debugName, callerMemberName, callerFilePath, lineNumber);
                SetCurrentIfHighest(_rootConventionalConnectorIdGenerator, ref _highestSetConventionalRootIdentifier, id);
                return conventionalRootConnectorIdentifier;
            }
            if (_lowerPhasedArrayRootIdentifierLimit <= id && id <= _upperPhasedArrayRootIdentifierLimit)
            {
                var phasedArrayRootConnectorIdentifier = CreatePhasedArrayRootConnectorIdentifier(id, debugName, callerMemberName, callerFilePath, lineNumber);
                SetCurrentIfHighest(_rootPhasedArrayConnectorIdGenerator, ref _highestSetPhasedArrayRootIdentifier, id);
                return phasedArrayRootConnectorIdentifier;
            }
            if (_lowerChildIdentifierLimit <= id && id <= _upperChildIdentifierLimit)
            {
                var childConnectorIdentifier = CreateChildConnectorIdentifier(id, debugName, callerMemberName, callerFilePath, lineNumber);
                SetCurrentIfHighest(_childConnectorIdGenerator, ref _highestSetChildIdentifier, id);
                return childConnectorIdentifier;
            }
            // The message reports the root range as the conventional lower limit to the
            // phased-array upper limit, which is 1..1000 with the defaults.
            throw new ArgumentException($"Given Id is out of range. Should be between {_lowerConventionalRootIdentifierLimit}" +
                $" and {_upperPhasedArrayRootIdentifierLimit} for a root Connectoridentifier or between {_lowerChildIdentifierLimit}" +
                $" and {_upperChildIdentifierLimit} for a child ConnectorIdentifier.");
        }
        /// <summary>
        /// All three parts are cleared together. If the set were left full, reissued values would
        /// throw as taken. If the marker were left set, lower existing ids could no longer move the
        /// generator.
        /// </summary>
        public void ResetConventionalRootConnectorIdentifierGenerator()
        {
            _createdConventionalRootConnectorIdentifiers.Clear();
            _rootConventionalConnectorIdGenerator.Reset();
            _highestSetConventionalRootIdentifier = null;
        }

        public void ResetPhasedArrayRootConnectorIdentifierGenerator()
        {
            _createdPhasedArrayRootConnectorIdentifiers.Clear();
            _rootPhasedArrayConnectorIdGenerator.Reset();
            _highestSetPhasedArrayRootIdentifier = null;
        }

        public void ResetChildConnectorIdentifierGenerator()
        {
            _createdChildConnectorIdentifiers.Clear();
            _childConnectorIdGenerator.Reset();
            _highestSetChildIdentifier = null;
        }

        /// <summary>
        /// Resets the three ranges one after another, so earlier ids in every range can be handed
        /// out again.
        /// </summary>
        public void ResetGenerators()
        {
            ResetConventionalRootConnectorIdentifierGenerator();
            ResetPhasedArrayRootConnectorIdentifierGenerator();
            ResetChildConnectorIdentifierGenerator();
        }

        private ConnectorIdentifier CreateChildConnectorIdentifier(uint id, string debugName = "",
           [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "",
           [CallerLineNumber] int lineNumber = 0)
        {
            var childConnectorIdentifier = new ConnectorIdentifier(id, debugName, callerMemberName,
                callerFilePath, lineNumber);
            // Uniqueness is checked only within the child set, through ConnectorIdentifier
            // equality.
            if (!_createdChildConnectorIdentifiers.Add(childConnectorIdentifier))
            {
                throw new InvalidOperationException($"This child ConnectorIdentifier is taken.");
            }
            return childConnectorIdentifier;
        }

        private ConnectorIdentifier CreateConventionalRootConnectorIdentifier(uint id, string debugName = "",
           [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "",
           [CallerLineNumber] int lineNumber = 0)
        {
            var rootConnectorIdentifier = new ConnectorIdentifier(id, debugName, callerMemberName,
                callerFilePath, lineNumber);
            // Only the conventional root set is checked here, so uniqueness holds per range and
            // not across ranges.
            if (!_createdConventionalRootConnectorIdentifiers.Add(rootConnectorIdentifier))
            {
                throw new InvalidOperationException($"This root ConnectorIdentifier is taken.");
            }
            return rootConnectorIdentifier;
        }

        private ConnectorIdentifier CreatePhasedArrayRootConnectorIdentifier(uint id, string debugName = "",
           [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "",
           [CallerLineNumber] int lineNumber = 0)
        {
            var rootConnectorIdentifier = new ConnectorIdentifier(id, debugName, callerMemberName,
                callerFilePath, lineNumber);
            // Uses its own set, separate from the conventional root set, even though both report
            // the same taken message.
            if (!_createdPhasedArrayRootConnectorIdentifiers.Add(rootConnectorIdentifier))
            {
                throw new InvalidOperationException($"This root ConnectorIdentifier is taken.");
            }
            return rootConnectorIdentifier;
        }
    }
}
