using System;
using BaseUtil.Net;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Tuple = System.Tuple;
using WaveTypeSetsTuple = System.Tuple<
    Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.WaveTypeSet,
    Minoza.Model.UltrasoundTechnology.TotalFocusingMethod.WaveTypeSet
>;

namespace Minoza.Model.Tool.Converter
{
    /// <summary>
    /// Model's enumerators converter.
    /// </summary>
    public static class ModelEnumsConverter
    {
        /// <summary>
        /// Two-way map between a combined wave-type set and its ordered pair of wave-type sets;
        /// tuple equality is by value, so equal pairs map back to the same entry.
        /// </summary>
        public static IConverter<WaveTypeSets, Tuple<WaveTypeSet, WaveTypeSet>> WaveTypeSetsConverter { get; }

        static ModelEnumsConverter()
        {
            // Both the keys and the pairs should be unique for the reverse lookup to be
            // unambiguous; the order of each pair matters, so (L, M) and (M, L) are different
            // keys.
            WaveTypeSetsConverter =
                new BidirectionalDictionaryBuilder<WaveTypeSets, WaveTypeSetsTuple>()
                    .Add(WaveTypeSets.SMM, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.S, WaveTypeSet.S))
                    .Add(WaveTypeSets.MM1, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.M, WaveTypeSet.M))
                    .Add(WaveTypeSets.LL, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.L, WaveTypeSet.L))
                    .Add(WaveTypeSets.LS, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.L, WaveTypeSet.M))
                    .Add(WaveTypeSets.LCS, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.LCS, WaveTypeSet.M))
                    .Add(WaveTypeSets.LCM_1, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.LCS, WaveTypeSet.S))
                    .Add(WaveTypeSets.SCL, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.CR, WaveTypeSet.S))
                    .Add(WaveTypeSets.LW, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.SCL, WaveTypeSet.M))
                    .Add(WaveTypeSets.CR, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.L, WaveTypeSet.S))
                    .Add(WaveTypeSets.CL, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.L, WaveTypeSet.LW))
                    .Add(WaveTypeSets.CSCR, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.CR, WaveTypeSet.CR))
                    .Add(WaveTypeSets.CSCR_3, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.CR, WaveTypeSet.M))
                    .BuildBidirectionalDictionary();
        }
    }
}
