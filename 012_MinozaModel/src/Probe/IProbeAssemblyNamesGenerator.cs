using System.Collections.Generic;
using Minoza.BusinessCore.Conventional;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// Produces unique probe assembly names for the three pairing kinds: PA, UT on PA and UT on UT.
    /// </summary>
    internal interface IProbeAssemblyNamesGenerator
    {
        /// <summary>
        /// Get the next name available for a this Paired Probe Assembly based on all used names.
        /// </summary>
        /// <param name="usedNames">Names already used in the system.</param>
        /// <param name="currentName">Current name of the Probe Assembly.</param>
        /// <returns>The next name available based on all used names.</returns>
        string GetNextPaProbeAssemblyName(IReadOnlyList<string> usedNames, string currentName = null);

        /// <summary>
        /// Get the next name available for a this UTonPA Probe Assembly based on all used names.
        /// </summary>
        /// <param name="usedNames">Names already used in the system.</param>
        /// <param name="currentName">Current name of the Probe Assembly.</param>
        /// <returns></returns>
        string GetNextUtOnPaProbeAssemblyName(IReadOnlyList<string> usedNames, string currentName = null);

        /// <summary>
        /// Get the next name available for a this UTonUT Probe Assembly based on all used Probe Assemblies and the current.
        /// </summary>
        /// <param name="probeAssembly">Current Probe Assembly.</param>
        /// <returns>The next name available based on all used Probe Assemblies.</returns>
        string GetNextUtOnUtProbeAssemblyName(IConventionalProbeAssembly probeAssembly);
    }
}
