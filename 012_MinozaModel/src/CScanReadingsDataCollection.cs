/*
 * Caches C-scan data per reading identifier in two dictionaries: identifiers in the
 * minimum-thickness list go to one, and all others go to a general one. Add and Remove pick the
 * dictionary with the same private check, and GetCScanSample searches both, falling back to a
 * shared default object. The clear methods let callers drop everything, only the non-thickness
 * data, the thickness zone subset, the index depth zone reading, or the readings tied to one box
 * gate. The static predicates let callers test membership in the zone lists.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.Reading;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;


namespace Minoza.Model
{
    internal class CScanReadingsDataCollection
    {
        /// <summary>
        /// Looks in the general dictionary first and then in the thickness one; since Add places
        /// each identifier in only one of them, at most one can hold it. On a miss in both, it
        /// returns the static NoCScanData, the same instance for every miss, rather than null.
        /// </summary>
        public CScanData GetCScanSample(CScanDataIdentifier dataId)
        {
            //this minimizes the number of lookups in _cScanDataCollection
            CScanData scanData;
            if (_cScanDataCollection.TryGetValue(dataId, out scanData))
            {
                return scanData;
            }
            if (_cScanReadingThicknessDataCollection.TryGetValue(dataId, out scanData))
            {
                return scanData;
            }
            return NoCScanData;
        }

        /// <summary>
        /// Routing depends only on the identifier, so the same id always lands in the same
        /// dictionary; adding an existing id replaces its data through the indexer rather than
        /// throwing.
        /// </summary>
        public void Add(CScanDataIdentifier dataId, CScanData data)
        {
            if (IsMinimumThicknessReading(dataId))
            {
                _cScanReadingThicknessDataCollection[dataId] = data;
            }
            else
            {
                _cScanDataCollection[dataId] = data;
            }
        }

        /// <summary>
        /// Uses the same routing as Add so it removes from the dictionary that could hold the id;
        /// removing an absent id does nothing.
        /// </summary>
        public void Remove(CScanDataIdentifier dataId)
        {
            if(IsMinimumThicknessReading(dataId))
            {
                _cScanReadingThicknessDataCollection.Remove(dataId);
            }
            else
            {
                _cScanDataCollection.Remove(dataId);
            }
        }

        public void Clear()
        {
            _cScanDataCollection.Clear();
            _cScanReadingThicknessDataCollection.Clear();
        }

        public bool IsEmpty()
        {
            return _cScanDataCollection.Count == 0 && _cScanReadingThicknessDataCollection.Count == 0;
        }

        /// <summary>
        /// Only the general dictionary is emptied, so all six minimum-thickness identifiers
        /// survive, including the material-mapping ones.
        /// </summary>
        public void ClearAllButThicknessReadings()
        {
            _cScanDataCollection.Clear();
        }

        /// <summary>
        /// Removes three of the six thickness identifiers; the three material-mapping variants stay
        /// stored.
        /// </summary>
        public void ClearThicknessZoneReadings()
        {
            foreach (CScanDataIdentifier readingTypeEnumValue in ThicknessZoneReadingTypeEnumValues)
            {
                _cScanReadingThicknessDataCollection.Remove(readingTypeEnumValue);
            }
        }

        public void ClearIndexDepthZoneReadings()
        {
            foreach (CScanDataIdentifier readingIdentifier in IndexDepthZoneReadingIdentifiers)
            {
                _cScanDataCollection.Remove(readingIdentifier);
            }
        }

        /// <summary>
        /// Converts each reading type the gate supports through uint to an identifier and removes
        /// it; only the general dictionary is touched, so a thickness type in that set would stay.
        /// </summary>
        public void ClearBoxGateReadings(GateID gateId)
        {
            foreach (ReadingType readingType in TfmReadingsTool.SupportedReadingsByBoxGate[gateId])
            {
                _cScanDataCollection.Remove((CScanDataIdentifier)(uint)readingType);
            }
        }

        public static bool IsMinimumThicknessZoneReading(CScanDataIdentifier readingTypeEnumValue)
        {
            return ThicknessZoneReadingTypeEnumValues.Contains(readingTypeEnumValue);
        }

        public static bool IsIndexDepthZoneReading(CScanDataIdentifier readingIdentifier)
        {
            return IndexDepthZoneReadingIdentifiers.Contains(readingIdentifier);
        }

        //Store thickness readings to separate data container so we can easily modify data needed with necessary operations
        private static bool IsMinimumThicknessReading(CScanDataIdentifier readingTypeEnumValue)
        {
            return ThicknessReadingTypeEnumValues.Contains(readingTypeEnumValue);
        }

        /// <summary>
        /// Shared fallback that GetCScanSample returns whenever neither dictionary has the
        /// identifier.
        /// </summary>
        internal static readonly CScanData NoCScanData = CScanData.CreateDefault();
        private readonly Dictionary<CScanDataIdentifier, CScanData> _cScanDataCollection = new Dictionary<CScanDataIdentifier, CScanData>();
        private readonly Dictionary<CScanDataIdentifier, CScanData> _cScanReadingThicknessDataCollection = new Dictionary<CScanDataIdentifier, CScanData>();

        /// <summary>
        /// Membership in this list alone decides which dictionary Add and Remove use.
        /// </summary>
        private static readonly List<CScanDataIdentifier> ThicknessReadingTypeEnumValues = new List<CScanDataIdentifier>()
        {
            new CScanDataIdentifier(ReadingType.MinimumThicknessMaterialMappingReading),
            new CScanDataIdentifier(ReadingType.MinimumThicknessReading),
            new CScanDataIdentifier(ReadingType.MinimumThicknessMaterialMappingLiftoffReading),
            new CScanDataIdentifier(ReadingType.MinimumThicknessLiftoffReading),
            new CScanDataIdentifier(ReadingType.MinimumThicknessDetailedReading),
            new CScanDataIdentifier(ReadingType.MinimumThicknessMaterialMappingDetailedReading)
        };

        private static readonly List<CScanDataIdentifier> ThicknessZoneReadingTypeEnumValues = new List<CScanDataIdentifier>()
        {
            new CScanDataIdentifier(ReadingType.MinimumThicknessReading),
            new CScanDataIdentifier(ReadingType.MinimumThicknessLiftoffReading),
            new CScanDataIdentifier(ReadingType.MinimumThicknessDetailedReading)
        };
        /// <summary>
        /// MaximumAmplitudeX is not in the thickness list, so it is stored in the general
        /// dictionary, which is why ClearIndexDepthZoneReadings removes it from there.
        /// </summary>
        private static readonly List<CScanDataIdentifier> IndexDepthZoneReadingIdentifiers = new List<CScanDataIdentifier>
        {
            new CScanDataIdentifier(ReadingType.MaximumAmplitudeX)
        };
    }
}
