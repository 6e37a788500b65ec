/*
 * Hands out unique connector identifiers from three uint ranges: conventional roots, phased-array
 * roots and children. Each range pairs an IdGenerator<uint> counter with a HashSet of the
 * identifiers already handed out. Ids come either from a counter through the GetNext methods or
 * from the caller through CreateFromExistingId. Both paths end in a private create method that
 * rejects duplicates. Registering an existing id can move that range's counter, guided by a
 * nullable highest-registered value. Each Reset method clears one range's set, counter and highest
 * value together and leaves the other two ranges untouched.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Id;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// This class is used to generate UTUT or PAUT connector identifier and automatically increment
    /// to avoid identifier duplication.
    /// It can generate root connector and child identifiers.
    /// </summary>
    public class ConnectorIdentifierGenerator
    {
        /// <summary>
        /// Default ranges are conventional roots 1 to 500, phased-array roots 501 to 1000 and
        /// children 1001 to uint.MaxValue. With the parameterless constructor, every uint except 0
        /// falls in exactly one range, so CreateFromExistingId(0) matches none and throws
        /// ArgumentException.
        /// </summary>
        public const uint DefaultMinConventionalRootConnectorIdentifier = 1;
        public const uint DefaultMaxConventionalRootConnectorIdentifier = 500;
        public const uint DefaultMinPhasedArrayRootConnectorIdentifier = 501;
        public const uint DefaultMaxPhasedArrayRootConnectorIdentifier = 1000;
        /// <summary>
        /// The child defaults are private, so a caller who wants another child range must pass it
        /// to the six-argument constructor.
        /// </summary>
        private const uint DefaultMinChildConnectorIdentifier = 1001;
        private const uint DefaultMaxChildConnectorIdentifier = uint.MaxValue;

        /// <summary>
        /// There is one counter per range. Each is built over its own range's limits, is moved by
        /// GetNext and SetCurrentIfHighest, and is moved back only by its own Reset method.
        /// </summary>
        private readonly IdGenerator<uint> _rootConventionalConnectorIdGenerator;
        private readonly IdGenerator<uint> _rootPhasedArrayConnectorIdGenerator;
        private readonly IdGenerator<uint> _childConnectorIdGenerator;

        /// <summary>
        /// These sets hold every identifier handed out or registered in each range. HashSet.Add
        /// returning false is what detects a duplicate, judged by ConnectorIdentifier's own
        /// equality and hash code.
        /// </summary>
        private readonly HashSet<ConnectorIdentifier> _createdConventionalRootConnectorIdentifiers;
        private readonly HashSet<ConnectorIdentifier> _createdPhasedArrayRootConnectorIdentifiers;
        private readonly HashSet<ConnectorIdentifier> _createdChildConnectorIdentifiers;

        /// <summary>
        /// The constructor limits are copied here because CreateFromExistingId picks a range by
        /// testing the id against these fields; the counters are never asked for their limits.
        /// </summary>
        private readonly uint _lowerConventionalRootIdentifierLimit;
        private readonly uint _upperConventionalRootIdentifierLimit;
        private readonly uint _lowerPhasedArrayRootIdentifierLimit;
        private readonly uint _upperPhasedArrayRootIdentifierLimit;
        private readonly uint _lowerChildIdentifierLimit;
        private readonly uint _upperChildIdentifierLimit;

        /// <summary>
        /// This is the highest id registered through CreateFromExistingId in each range since
        /// construction or the last reset. Null means none has been registered yet.
        /// </summary>
        private uint? _highestSetConventionalRootIdentifier;
        private uint? _highestSetPhasedArrayRootIdentifier;
        private uint? _highestSetChildIdentifier;

        /// <summary>
        /// Uses the default ranges, which are disjoint and together cover 1 to uint.MaxValue.
        /// </summary>
        public ConnectorIdentifierGenerator()
            : this(DefaultMinConventionalRootConnectorIdentifier,
                   DefaultMaxConventionalRootConnectorIdentifier,
                   DefaultMinPhasedArrayRootConnectorIdentifier,
                   DefaultMaxPhasedArrayRootConnectorIdentifier,
                   DefaultMinChildConnectorIdentifier,
                   DefaultMaxChildConnectorIdentifier)
        {
        }

        /// <summary>
        /// Limits are stored as given, with no check that a lower limit is at most its upper limit
        /// or that the ranges do not overlap. CreateFromExistingId tests the conventional,
        /// phased-array and child ranges in that order, so an id in an overlap goes to the first
        /// range that matches.
        /// </summary>
        public ConnectorIdentifierGenerator(uint lowerConventionalRootIdentifierLimit,
                                            uint upperConventionalRootIdentifierLimit,
                                            uint lowerPhasedArrayRootIdentifierLimit,
                                            uint upperPhasedArrayRootIdentifierLimit,
                                            uint lowerChildIdentifierLimit,
                                            uint upperChildIdentifierLimit)
        {
            _lowerConventionalRootIdentifierLimit = lowerConventionalRootIdentifierLimit;
            _upperConventionalRootIdentifierLimit = upperConventionalRootIdentifierLimit;
            _lowerPhasedArrayRootIdentifierLimit = lowerPhasedArrayRootIdentifierLimit;
            _upperPhasedArrayRootIdentifierLimit = upperPhasedArrayRootIdentifierLimit;
            _lowerChildIdentifierLimit = lowerChildIdentifierLimit;
            _upperChildIdentifierLimit = upperChildIdentifierLimit;

            // Each counter steps with IdGenerator<uint>.UintIncrementHandler and is bounded by its
            // own range's pair of limits.
            _rootConventionalConnectorIdGenerator = new IdGenerator<uint>(lowerConventionalRootIdentifierLimit,
                                                                           upperConventionalRootIdentifierLimit,
                                                                           IdGenerator<uint>.UintIncrementHandler);

            _rootPhasedArrayConnectorIdGenerator = new IdGenerator<uint>(lowerPhasedArrayRootIdentifierLimit,
                upperPhasedArrayRootIdentifierLimit,
                IdGenerator<uint>.UintIncrementHandler);

            _childConnectorIdGenerator = new IdGenerator<uint>(lowerChildIdentifierLimit,
                                                                upperChildIdentifierLimit,
                                                                IdGenerator<uint>.UintIncrementHandler);

            _createdChildConnectorIdentifiers = new HashSet<ConnectorIdentifier>();
            _createdConventionalRootConnectorIdentifiers = new HashSet<ConnectorIdentifier>();
            _createdPhasedArrayRootConnectorIdentifiers = new HashSet<ConnectorIdentifier>();
        }

        public static bool IsUtUt(uint id)
        {
            // This tests the default conventional constants, not this instance's limits, so it
            // does not follow a generator built with custom ranges. For example, IsUtUt(500) is
            // true and IsUtUt(501) is false.
            return id >= DefaultMinConventionalRootConnectorIdentifier && id <= DefaultMaxConventionalRootConnectorIdentifier;
        }

        /// <summary>
        /// The compiler fills the caller-info parameters at the call site, and they are passed on
        /// explicitly to the private create method. The identifier therefore records the code that
        /// asked for it rather than this method.
        /// </summary>
        public ConnectorIdentifier GetNextConventionalRootConnectorIdentifier(string debugName = "",
                                                                     [CallerMemberName] string callerMemberName = "",
                                                                     [CallerFilePath] string callerFilePath = "",
                                                                     [CallerLineNumber] int lineNumber = 0)
        {
            // The limit check runs before GetNext, so when it reports the limit, GetNext is not
            // called and nothing is added to the set.
            if (_rootConventionalConnectorIdGenerator.IsGetNextGoingToBustUpperLimit())
            {
                throw new InvalidOperationException("You have reached the maximum number of root connector identifier. Try resetting this generator.");
            }

            // If the id returned here is already in the conventional set, the create call throws
            // InvalidOperationException instead of returning a duplicate.
            return CreateConventionalRootConnectorIdentifier(_rootConventionalConnectorIdGenerator.GetNext(),
                                                  debugName,
                                                  callerMemberName,
                                                  callerFilePath,
                                                  lineNumber);
        }

        /// <summary>
        /// This follows the same sequence as the conventional method but uses the phased-array
        /// counter and set. Its exception text matches the conventional one, so the message alone
        /// does not tell which root range ran out.
        /// </summary>
        public ConnectorIdentifier GetNextPhasedArrayRootConnectorIdentifier(string debugName = "",
                                                                     [CallerMemberName] string callerMemberName = "",
                                                                     [CallerFilePath] string callerFilePath = "",
                                                                     [CallerLineNumber] int lineNumber = 0)
        {
            if (_rootPhasedArrayConnectorIdGenerator.IsGetNextGoingToBustUpperLimit())
            {
                throw new InvalidOperationException("You have reached the maximum number of root connector identifier. Try resetting this generator.");
            }

            return CreatePhasedArrayRootConnectorIdentifier(_rootPhasedArrayConnectorIdGenerator.GetNext(),
                                                  debugName,
                                                  callerMemberName,
                                                  callerFilePath,
                                                  lineNumber);
        }

        /// <summary>
        /// This is the child counterpart of the two root methods, drawing from the child counter
        /// and set.
        /// </summary>
        public ConnectorIdentifier GetNextChildConnectorIdentifier(string debugName = "",
                                                         [CallerMemberName] string callerMemberName = "",
                                                         [CallerFilePath] string callerFilePath = "",
                                                         [CallerLineNumber] int lineNumber = 0)
        {
            if (_childConnectorIdGenerator.IsGetNextGoingToBustUpperLimit())
            {
                throw new InvalidOperationException("You have reached the maximum number of child connector identifier. Try resetting this generator.");
            }

            return CreateChildConnectorIdentifier(_childConnectorIdGenerator.GetNext(),
                                                   debugName,
                                                   callerMemberName,
                                                   callerFilePath,
                                                   lineNumber);
        }

        /// <summary>
        /// Registers an id that already exists, for example one being reloaded, under the first
        /// range that contains it. The counter then moves to that id when it is the highest id
        /// registered this way, so later GetNext calls continue after the highest such id. The
        /// order matters: if the id is already taken, the create call throws before the counter
        /// moves.
        /// </summary>
        public ConnectorIdentifier CreateFromExistingId(uint id,
                                                        string debugName = "",
                                                        [CallerMemberName] string callerMemberName = "",
                                                        [CallerFilePath] string callerFilePath = "",
                                                        [CallerLineNumber] int lineNumber = 0)
        {
            // With the default limits, an id of 250 lands here, 750 in the phased-array branch and
            // 5000 in the child branch.
            if (_lowerConventionalRootIdentifierLimit <= id && id <= _upperConventionalRootIdentifierLimit)
            {
                ConnectorIdentifier connectorId = CreateConventionalRootConnectorIdentifier(id,
                                                                                  debugName,
                                                                                  callerMemberName,
                                                                                  callerFilePath,
                                                                                  lineNumber);
                // Registering a lower id after a higher one leaves the counter alone. If 40 and
                // then 10 are registered, only 40 moves the counter, because 10 is not above the
                // stored highest value of 40.
                SetCurrentIfHighest(_rootConventionalConnectorIdGenerator, ref _highestSetConventionalRootIdentifier, id);
                return connectorId;
            }

            // This is reached only when the conventional test failed, so an id inside both root
            // ranges is never treated as phased-array.
            if (_lowerPhasedArrayRootIdentifierLimit <= id && id <= _upperPhasedArrayRootIdentifierLimit)
            {
                ConnectorIdentifier connectorId = CreatePhasedArrayRootConnectorIdentifier(id,
                    debugName,
                    callerMemberName,
                    callerFilePath,
                    lineNumber);
                SetCurrentIfHighest(_rootPhasedArrayConnectorIdGenerator, ref _highestSetPhasedArrayRootIdentifier, id);
                return connectorId;
            }

            // Child ids are tested last; with the default upper limit of uint.MaxValue, every id
            // from 1001 upward matches.
            if (_lowerChildIdentifierLimit <= id && id <= _upperChildIdentifierLimit)
            {
                ConnectorIdentifier connectorId = CreateChildConnectorIdentifier(id,
                                                                       debugName,
                                                                       callerMemberName,
                                                                       callerFilePath,
                                                                       lineNumber);
                SetCurrentIfHighest(_childConnectorIdGenerator, ref _highestSetChildIdentifier, id);
                return connectorId;
            }

            // This is reached only when no range matched. The message reads this instance's fields
            // and gives the root bounds as the conventional lower limit and the phased-array upper
            // limit, followed by the child limits.
            string txt = string.Format("Given Id is out of range. Should be between {0}", _lowerConventionalRootIdentifierLimit);
            txt += string.Format(" and {0} for a root Connectoridentifier or between {1}", _upperPhasedArrayRootIdentifierLimit, _lowerChildIdentifierLimit);
            txt += string.Format(" and {0} for a child ConnectorIdentifier.", _upperChildIdentifierLimit);
            throw new ArgumentException(txt);
        }

        /// <summary>
        /// Moves the generator to the id only when it is the highest id registered this way.
        /// </summary>
        private static void SetCurrentIfHighest(IdGenerator<uint> generator, ref uint? highestSetIdentifier, uint id)
        {
            // Null counts as no earlier registration, so the first registered id in a range always
            // calls SetCurrent, whatever position GetNext has already reached. Later ids move the
            // counter only when strictly greater than the stored value.
            if (!highestSetIdentifier.HasValue || id > highestSetIdentifier.Value)
            {
                // The counter and the stored highest value are updated together so that later
                // comparisons use the id the counter was last set to here.
                generator.SetCurrent(id);
                highestSetIdentifier = id;
            }
        }

        /// <summary>
        /// Reset the generator in the following manner:
        /// 1- Current id will be Minimum + Increment
        /// 2- Clear the list of created connector id
        /// </summary>
        public void ResetConventionalRootConnectorIdentifierGenerator()
        {
            // All three steps belong together. Clearing only the set would leave the counter where
            // it was, while resetting only the counter would make GetNext produce ids still held
            // in the set and throw.
            _createdConventionalRootConnectorIdentifiers.Clear();
            _rootConventionalConnectorIdGenerator.Reset();
            // Clearing the highest value lets the next registered id move the counter even when it
            // is below the old highest. With 40 registered before the reset, a later 10 would
            // otherwise be skipped by SetCurrentIfHighest.
            _highestSetConventionalRootIdentifier = null;
        }

        /// <summary>
        /// Reset the generator in the following manner:
        /// 1- Current id will be Minimum + Increment
        /// 2- Clear the list of created connector id
        /// </summary>
        public void ResetPhasedArrayRootConnectorIdentifierGenerator()
        {
            // This clears only the phased-array set; identifiers from the other two ranges stay
            // registered.
            _createdPhasedArrayRootConnectorIdentifiers.Clear();
            _rootPhasedArrayConnectorIdGenerator.Reset();
            _highestSetPhasedArrayRootIdentifier = null;
        }

        /// <summary>
        /// Reset the generator in the following manner:
        /// 1- Current id will be Minimum + Increment
        /// 2- Clear the list of created connector id
        /// </summary>
        public void ResetChildConnectorIdentifierGenerator()
        {
            // This clears only the child set; both root ranges keep their identifiers and
            // counters.
            _createdChildConnectorIdentifiers.Clear();
            _childConnectorIdGenerator.Reset();
            _highestSetChildIdentifier = null;
        }

        /// <summary>
        /// The three private create methods differ only in which set they add to and in their error
        /// text. Each builds the identifier before adding it, so a duplicate is built and then
        /// dropped when the throw happens.
        /// </summary>
        private ConnectorIdentifier CreateChildConnectorIdentifier(uint id,
            string debugName = "",
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int lineNumber = 0)
        {
            ConnectorIdentifier newConnector = new ConnectorIdentifier(id,
                                                                       debugName,
                                                                       callerMemberName,
                                                                       callerFilePath,
                                                                       lineNumber);
            // This Add is the only duplicate check for child ids, whether they came from GetNext
            // or from CreateFromExistingId.
            if (!_createdChildConnectorIdentifiers.Add(newConnector))
            {
                throw new InvalidOperationException("This child ConnectorIdentifier is taken.");
            }

            return newConnector;
        }

        private ConnectorIdentifier CreateConventionalRootConnectorIdentifier(uint id,
                                                            string debugName = "",
                                                            [CallerMemberName] string callerMemberName = "",
                                                            [CallerFilePath] string callerFilePath = "",
                                                            [CallerLineNumber] int lineNumber = 0)
        {
            ConnectorIdentifier newConnector = new ConnectorIdentifier(id,
                                                                       debugName,
                                                                       callerMemberName,
                                                                       callerFilePath,
                                                                       lineNumber);
            // A conventional id is checked only against the conventional set, so the same value
            // could also sit in another range's set if the ranges overlap.
            if (!_createdConventionalRootConnectorIdentifiers.Add(newConnector))
            {
                throw new InvalidOperationException("This root ConnectorIdentifier is taken.");
            }

            return newConnector;
        }

        private ConnectorIdentifier CreatePhasedArrayRootConnectorIdentifier(uint id,
            string debugName = "",
            [CallerMemberName] string callerMemberName = "",
            [CallerFilePath] string callerFilePath = "",
            [CallerLineNumber] int lineNumber = 0)
        {
            ConnectorIdentifier newConnector = new ConnectorIdentifier(id,
                debugName,
                callerMemberName,
                callerFilePath,
                lineNumber);
            // The phased-array set is checked on its own; a taken id throws here with the same
            // text as the conventional case.
            if (!_createdPhasedArrayRootConnectorIdentifiers.Add(newConnector))
            {
                throw new InvalidOperationException("This root ConnectorIdentifier is taken.");
            }

            return newConnector;
        }
    }
}
