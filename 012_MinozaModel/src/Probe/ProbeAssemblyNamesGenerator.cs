namespace Minoza.Model.Probe
{
    using BaseUtil.Net.Value;
    using JetBrains.Annotations;
    using System.Collections.Generic;
    using System.Linq;
    using Minoza.BusinessCore.Conventional;

    /// <summary>
    /// Generates standard names of probe assemblies.
    /// </summary>
    internal class ProbeAssemblyNamesGenerator : IProbeAssemblyNamesGenerator
    {
        #region Fields

        /// <summary>
        /// Default name patterns. Index numbering starts at 1, so the first phased array name is
        /// "PA-1".
        /// </summary>
        public const string ProbePaName = "PA-{0}";
        public const string ProbeUtOnPaName = "UT-{0}";
        public const string ProbeUtOnUtName = "P{0}R{1}";

        private readonly IReadOnlyList<IDevice> _devices;

        #endregion Fields

        #region Contructors

        /// <summary>
        /// Initializes the new isntance of the <see cref="ProbeAssemblyNamesGenerator"/> class.
        /// </summary>
        /// <param name="devices">All available devices.</param>
        public ProbeAssemblyNamesGenerator(IReadOnlyList<IDevice> devices)
        {
            _devices = devices;
        }

        #endregion Contructors

        #region IProbeAssemblyNamesGenerator

        /// <summary>
        /// Gets next phased array probe assembly name.
        /// </summary>
        /// <param name="usedNames">Names used during procedure transition ceremony.</param>
        /// <param name="currentName">Current name of a probe assembly being on active procedure.</param>
        /// <returns>The next usable name of the probe assembly.</returns>
        public string GetNextPaProbeAssemblyName(IReadOnlyList<string> usedNames, string currentName = null)
        {
            // Candidates come from probe assemblies on the phased array multi-element connector of
            // every device, plus the given names.
            return GetNextProbeAssemblyName(usedNames, GetUsedPaProbeNames, GetPaProbeName, currentName);
        }

        /// <summary>
        /// Gets next ultrasound on phased array probe assembly name.
        /// </summary>
        /// <param name="usedNames">Names used during procedure transition ceremony.</param>
        /// <param name="currentName">Current name of a probe assembly being on active procedure.</param>
        /// <returns>The next usable name of the probe assembly.</returns>
        public string GetNextUtOnPaProbeAssemblyName(IReadOnlyList<string> usedNames, string currentName = null)
        {
            // Candidates come from probe assemblies on the single-element connector instead.
            return GetNextProbeAssemblyName(usedNames, GetUsedUtOnPaProbeNames, GetUtOnPaProbeName, currentName);
        }

        [NotNull]
        public string GetNextUtOnUtProbeAssemblyName(
            [NotNull]IConventionalProbeAssembly probeAssembly)
        {
            // Conventional names come straight from the pulser and receiver indices. For example,
            // pulser 2 and receiver 3 give "P2R3". Uniqueness is not checked.
            return string.Format(ProbeUtOnUtName, probeAssembly.PulserIndex.Value, probeAssembly.ReceiverIndex.Value);
        }

        #endregion IProbeAssemblyNamesGenerator

        #region Private Methods

        /// <summary>
        /// Returns the lowest-numbered free name. currentName also counts as free, so an assembly
        /// can keep its own name. For example, with PA-1 and PA-2 used and currentName PA-2, the
        /// result is PA-2.
        /// </summary>
        private static string GetNextProbeAssemblyName(IReadOnlyList<string> usedNames,
                                                      System.Func<List<string>> usedNamesGetter,
                                                      System.Func<uint, string> nameGetter,
                                                      string currentName)
        {
            // The getter returns a fresh list, so adding the extra names never changes device
            // state.
            var allUsedNames = usedNamesGetter();
            if (usedNames != null)
            {
                allUsedNames.AddRange(usedNames);
            }

            string nextName;
            uint i = 0;
            do
            {
                i++;
                nextName = nameGetter(i);
            }
            while (nextName != currentName && allUsedNames.Contains(nextName));
            return nextName;
        }

        private List<string> GetUsedPaProbeNames()
        {
            var usedProbeNames = _devices.SelectMany(d => d.PhasedArrayTechnology.MultiElementConnector.ProbeAssemblies.Select(pa => pa.UserName.Value));
            return usedProbeNames.OrderBy(x => x).ToList();
        }

        private List<string> GetUsedUtOnPaProbeNames()
        {
            var usedProbeNames = _devices.SelectMany(d => d.PhasedArrayTechnology.SingleElementConnector.ProbeAssemblies.Select(pa => pa.UserName.Value));
            return usedProbeNames.OrderBy(x => x).ToList();
        }

        private static string GetPaProbeName(uint index)
        {
            return string.Format(ProbePaName, index);
        }

        private static string GetUtOnPaProbeName(uint index)
        {
            return string.Format(ProbeUtOnPaName, index);
        }

        #endregion Private Methods
    }
}
