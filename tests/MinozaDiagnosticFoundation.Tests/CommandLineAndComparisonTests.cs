/*
 * Tests the command-line parser wrapper and the comparison helpers. Parse returns filled options
 * or throws ArgumentException on any parse error. The comparison functions return a pass flag with
 * the rule name, mapped comparers apply per-key rules to baseline and current pairs, and
 * Accumulation compares itself against a baseline.
 */
using System;
using CommandLine;
using Minoza.DiagnosticFoundation;
using Minoza.DiagnosticFoundation.Comparer;
using Minoza.DiagnosticFoundation.Profiling;
using Xunit;

namespace MinozaDiagnosticFoundation.Tests
{
    public class CommandLineAndComparisonTests
    {
        public class Options
        {
            [Option('n')] public string Name { get; set; }
            [Option('c')] public int Count { get; set; }
        }

        [Fact]
        public void CommandLineParser_ParsesOptions_AndRejectsBadArguments()
        {
            var options = CommandLineParser<Options>.Parse(new[] { "-n", "x", "-c", "3" }, o => null);
            Assert.Equal("x", options.Name);
            Assert.Equal(3, options.Count);

            // A failure throws, with one error as with several.
            Assert.Throws<ArgumentException>(() => CommandLineParser<Options>.Parse(new[] { "-z" }, o => null));
            Assert.Throws<ArgumentException>(() => CommandLineParser<Options>.Parse(new[] { "-c", "three", "-z" }, o => null));
        }

        [Fact]
        public void Comparers_ApplyFunctionsMapsAndBaselines()
        {
            // Returns a tuple of the result and the name of the rule that was applied.
            Assert.Equal(Tuple.Create(true, "SmallerThan"), GenericComparisonFunction.SmallerThanFunc(1, 2));
            Assert.True(GenericComparisonFunction.VarianceFunc(10.0, 10.4, 0.5).Item1);
            // Variance also holds for negative values: |-10.4 - (-10.0)| = 0.4, which is within
            // 0.5.
            Assert.True(GenericComparisonFunction.VarianceFunc(-10.0, -10.4, 0.5).Item1);
            // Values of different types cannot be compared, so the call throws.
            Assert.Throws<ArgumentException>(() => GenericComparisonFunction.EqualFunc("a", 1));

            var comparer = new MappedFunctionsComparer("c");
            // Fills the basic map by pairing keys with comparison types position by position.
            comparer.AutomaticFillBasicComparisonMap(new[] { "a" }, new[] { ComparisonUtil.ComparisonType.SmallerOrEqualThan });
            comparer.AddARulesToVarianceComparisonMap("a", GenericComparisonFunction.VarianceFunc, 0.1);
            var baseline = new[] { Tuple.Create("a", (object)1.0) };
            var current = new[] { Tuple.Create("a", (object)2.0) };
            var basic = comparer.CompareWithBasicComparisonMap(baseline, current);
            // Baseline 1.0 against current 2.0 under SmallerOrEqualThan passes because 1.0 ≤ 2.0,
            // and the result list names the rule.
            Assert.True(basic.Item1);
            Assert.Equal("SmallerOrEqualThan", basic.Item2["a"].ResultList[0].Item1);
            // The variance rule has a tolerance of 0.1, and 1.0 and 2.0 differ by 1.0, so it
            // fails.
            Assert.False(comparer.CompareWithVarianceComparisonMap(baseline, current).Item1);

            var report = new Accumulation("t", "ms");
            report.Add(5);
            report.Add(7);
            var reference = new Accumulation("t", "ms");
            reference.Add(5);
#pragma warning disable CS0618
            // Against a one-sample reference, the maximum comparison yields four entries and the
            // minimum comparison yields none.
            Assert.Equal(4, report.CompareToBaselineMaximum(reference).Count);
            Assert.Empty(report.CompareToBaselineMinimum(reference));
#pragma warning restore CS0618
        }
    }
}
