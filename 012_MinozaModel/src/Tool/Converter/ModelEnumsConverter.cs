/*
 * Defines one conversion table between each WaveTypeSets value and a pair of WaveTypeSet values.
 * The static constructor runs once, before the property is first read. It registers twelve entries
 * through a BidirectionalDictionaryBuilder and exposes the result as an IConverter that all
 * callers share.
 */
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
        /// Set only by the static constructor. A WaveTypeSets value without an Add call below is
        /// not registered, so a new enum member needs its own entry here.
        /// </summary>
        public static IConverter<WaveTypeSets, Tuple<WaveTypeSet, WaveTypeSet>> WaveTypeSetsConverter { get; }

        static ModelEnumsConverter()
        {
            // Every pair below is distinct, so a lookup from a pair back to a WaveTypeSets value
            // is unambiguous. For example, Longitudinal with ShearShear maps only to LTT. New
            // pairs must stay distinct too.
            WaveTypeSetsConverter =
                new BidirectionalDictionaryBuilder<WaveTypeSets, WaveTypeSetsTuple>()
                    .Add(WaveTypeSets.TT, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.Shear, WaveTypeSet.Shear))
                    .Add(WaveTypeSets.TTTT, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.ShearShear, WaveTypeSet.ShearShear))
                    .Add(WaveTypeSets.LL, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.Longitudinal, WaveTypeSet.Longitudinal))
                    .Add(WaveTypeSets.LTT, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.Longitudinal, WaveTypeSet.ShearShear))
                    .Add(WaveTypeSets.TTL, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.ShearLongitudinal, WaveTypeSet.ShearShear))
                    .Add(WaveTypeSets.TLT, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.ShearLongitudinal, WaveTypeSet.Shear))
                    .Add(WaveTypeSets.LLT, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.LongitudinalLongitudinal, WaveTypeSet.Shear))
                    .Add(WaveTypeSets.TLL, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.ShearLongitudinal, WaveTypeSet.Longitudinal))
                    .Add(WaveTypeSets.LLL, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.LongitudinalLongitudinal, WaveTypeSet.Longitudinal))
                    .Add(WaveTypeSets.TTTTT, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.Longitudinal, WaveTypeSet.ShearShearShear))
                    .Add(WaveTypeSets.LLLL, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.LongitudinalLongitudinal, WaveTypeSet.LongitudinalLongitudinal))
                    .Add(WaveTypeSets.TTT, Tuple.Create<WaveTypeSet, WaveTypeSet>(WaveTypeSet.ShearShear, WaveTypeSet.Shear))
                    .BuildBidirectionalDictionary();
        }
    }
}
