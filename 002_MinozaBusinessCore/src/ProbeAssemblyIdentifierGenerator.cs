/*
 * Issues unique connector identifiers from three separate numeric ranges: conventional roots
 * (default 1 to 500), phased-array roots (501 to 1000) and children (1001 up to uint.MaxValue).
 * Each range has its own IdGenerator and a set of the identifiers issued since the last reset.
 * Each GetNext method first checks that the counter can advance and throws if it cannot. It then
 * wraps the next number in an identifier, together with the caller's member, file and line, and
 * records it in that range's set. If the set already holds an equal identifier, that also throws.
 * ResetGenerators empties all sets and restarts all counters together.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Id;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    public class ProbeAssemblyIdentifierGenerator
    {
        public const uint DefaultMinConventionalRootConnectorIdentifier = 1U;

        public const uint DefaultMaxConventionalRootConnectorIdentifier = 500U;

        public const uint DefaultMinPhasedArrayRootConnectorIdentifier = 501U;

        public const uint DefaultMaxPhasedArrayRootConnectorIdentifier = 1000U;

        /// <summary>
        /// The child range defaults are private, unlike the root ones.
        /// </summary>
        private const uint DefaultMinChildConnectorIdentifier = 1001U;

        private const uint DefaultMaxChildConnectorIdentifier = uint.MaxValue;

        private readonly IdGenerator<uint> _rootConventionalConnectorIdGenerator;

        private readonly IdGenerator<uint> _rootPhasedArrayConnectorIdGenerator;

        private readonly IdGenerator<uint> _childConnectorIdGenerator;

        /// <summary>
        /// Holds every conventional root identifier issued since the last reset. Duplicates are
        /// found through the identifier type's equality.
        /// </summary>
        private readonly HashSet<ProbeAssemblyIdentifier> _createdConventionalRootConnectorIdentifiers;

        /// <summary>
        /// Phased-array roots are kept as ConnectorIdentifier, not ProbeAssemblyIdentifier.
        /// </summary>
        private readonly HashSet<ConnectorIdentifier> _createdPhasedArrayRootConnectorIdentifiers;

        private readonly HashSet<ProbeAssemblyIdentifier> _createdChildConnectorIdentifiers;

        /// <summary>
        /// Passes literal values equal to the constants, so changing a constant alone does not
        /// change these defaults.
        /// </summary>
        public ProbeAssemblyIdentifierGenerator()
            : this(1U, 500U, 501U, 1000U, 1001U, uint.MaxValue)
        {
        }

        /// <summary>
        /// Each pair of limits goes unchanged to its own IdGenerator, which steps with
        /// UintIncrementHandler.
        /// </summary>
        public ProbeAssemblyIdentifierGenerator(uint lowerConventionalRootIdentifierLimit, uint upperConventionalRootIdentifierLimit, uint lowerPhasedArrayRootIdentifierLimit, uint upperPhasedArrayRootIdentifierLimit, uint lowerChildIdentifierLimit, uint upperChildIdentifierLimit)
        {
            _rootConventionalConnectorIdGenerator = new IdGenerator<uint>(lowerConventionalRootIdentifierLimit, upperConventionalRootIdentifierLimit, IdGenerator<uint>.UintIncrementHandler);
            _rootPhasedArrayConnectorIdGenerator = new IdGenerator<uint>(lowerPhasedArrayRootIdentifierLimit, upperPhasedArrayRootIdentifierLimit, IdGenerator<uint>.UintIncrementHandler);
            _childConnectorIdGenerator = new IdGenerator<uint>(lowerChildIdentifierLimit, upperChildIdentifierLimit, IdGenerator<uint>.UintIncrementHandler);
            _createdChildConnectorIdentifiers = new HashSet<ProbeAssemblyIdentifier>();
            _createdConventionalRootConnectorIdentifiers = new HashSet<ProbeAssemblyIdentifier>();
            _createdPhasedArrayRootConnectorIdentifiers = new HashSet<ConnectorIdentifier>();
        }

        /// <summary>
        /// Checks the literal default conventional range, 1 to 500 inclusive, and ignores limits
        /// passed to the constructor. Example: 500 gives true, while 0 and 501 give false.
        /// </summary>
        public static bool IsUtUt(uint id)
        {
            if (id >= 1)
            {
                return id <= 500;
            }
            return false;
        }

        /// <summary>
        /// The limit is checked before GetNext, so an exhausted range throws without advancing the
        /// counter. Only ResetGenerators makes the range usable again. The caller-info parameters
        /// are filled at the call site and travel into the identifier.
        /// </summary>
        public ProbeAssemblyIdentifier GetNextConventionalRootConnectorIdentifier(string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            if (_rootConventionalConnectorIdGenerator.IsGetNextGoingToBustUpperLimit())
            {
                throw new InvalidOperationException("You have reached the maximum number of root connector identifier. Try resetting this generator.");
            }
            return CreateConventionalRootConnectorIdentifier(_rootConventionalConnectorIdGenerator.GetNext(), debugName, callerMemberName, callerFilePath, lineNumber);
        }

        /// <summary>
        /// Same flow as the conventional root, using the phased-array generator and set.
        /// </summary>
        public ConnectorIdentifier GetNextPhasedArrayRootConnectorIdentifier(string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            if (_rootPhasedArrayConnectorIdGenerator.IsGetNextGoingToBustUpperLimit())
            {
                throw new InvalidOperationException("You have reached the maximum number of root connector identifier. Try resetting this generator.");
            }
            return CreatePhasedArrayRootConnectorIdentifier(_rootPhasedArrayConnectorIdGenerator.GetNext(), debugName, callerMemberName, callerFilePath, lineNumber);
        }

        /// <summary>
        /// Same flow for children, which have the widest default range.
        /// </summary>
        public ProbeAssemblyIdentifier GetNextChildConnectorIdentifier(string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            if (_childConnectorIdGenerator.IsGetNextGoingToBustUpperLimit())
            {
                throw new InvalidOperationException("You have reached the maximum number of child connector identifier. Try resetting this generator.");
            }
            return CreateChildConnectorIdentifier(_childConnectorIdGenerator.GetNext(), debugName, callerMemberName, callerFilePath, lineNumber);
        }

        private void ResetConventionalRootConnectorIdentifierGenerator()
        {
            // The set is cleared together with the counter reset, so numbers issued again after a
            // reset are not rejected as taken.
            _createdConventionalRootConnectorIdentifiers.Clear();
            _rootConventionalConnectorIdGenerator.Reset();
        }

        private void ResetPhasedArrayRootConnectorIdentifierGenerator()
        {
            _createdPhasedArrayRootConnectorIdentifiers.Clear();
            _rootPhasedArrayConnectorIdGenerator.Reset();
        }

        private void ResetChildConnectorIdentifierGenerator()
        {
            _createdChildConnectorIdentifiers.Clear();
            _childConnectorIdGenerator.Reset();
        }

        /// <summary>
        /// The only public reset. All three ranges restart together.
        /// </summary>
        public void ResetGenerators()
        {
            ResetConventionalRootConnectorIdentifierGenerator();
            ResetPhasedArrayRootConnectorIdentifierGenerator();
            ResetChildConnectorIdentifierGenerator();
        }

        /// <summary>
        /// The caller-info values are passed on explicitly, so they describe the GetNext caller,
        /// not this method. Add returns false when an equal identifier was already issued since the
        /// last reset, and that throws.
        /// </summary>
        private ProbeAssemblyIdentifier CreateChildConnectorIdentifier(uint id, string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            ProbeAssemblyIdentifier probeAssemblyIdentifier = new ProbeAssemblyIdentifier(id, debugName, callerMemberName, callerFilePath, lineNumber);
            if (!_createdChildConnectorIdentifiers.Add(probeAssemblyIdentifier))
            {
                throw new InvalidOperationException("This child ConnectorIdentifier is taken.");
            }
            return probeAssemblyIdentifier;
        }

        private ProbeAssemblyIdentifier CreateConventionalRootConnectorIdentifier(uint id, string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            ProbeAssemblyIdentifier probeAssemblyIdentifier = new ProbeAssemblyIdentifier(id, debugName, callerMemberName, callerFilePath, lineNumber);
            if (!_createdConventionalRootConnectorIdentifiers.Add(probeAssemblyIdentifier))
            {
                throw new InvalidOperationException("This root ConnectorIdentifier is taken.");
            }
            return probeAssemblyIdentifier;
        }

        private ConnectorIdentifier CreatePhasedArrayRootConnectorIdentifier(uint id, string debugName = "", [CallerMemberName] string callerMemberName = "", [CallerFilePath] string callerFilePath = "", [CallerLineNumber] int lineNumber = 0)
        {
            ConnectorIdentifier connectorIdentifier = new ConnectorIdentifier(id, debugName, callerMemberName, callerFilePath, lineNumber);
            if (!_createdPhasedArrayRootConnectorIdentifiers.Add(connectorIdentifier))
            {
                throw new InvalidOperationException("This root ConnectorIdentifier is taken.");
            }
            return connectorIdentifier;
        }
    }
}
