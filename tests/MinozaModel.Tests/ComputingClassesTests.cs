/*
 * Checks small computing and value classes of the model with fixed inputs: sizing-curve
 * interpolation, thickness sources, identifiers, colour lookups, default unit parameters,
 * unit-aware simple properties and file extension checks. Each test builds its inputs inline and
 * asserts exact results, so every expected number can be traced by hand. SizingPoint is the only
 * helper, a fixed position and value pair handed to the interpolation methods.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net.Unit;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.File;
using Minoza.Model.Inspection.Increments;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Xunit;

namespace MinozaModel.Tests
{
    public class ComputingClassesTests
    {
        private sealed class SizingPoint : IReadOnlySizingPoint
        {
            public SizingPoint(double position, double value)
            {
                Position = position;
                Value = value;
            }

            public double Position { get; }
            public double Value { get; }
        }

        [Fact]
        public void SizingCurveInterpolatesInsideTheCurveAndRefusesOutside()
        {
            var line = new IReadOnlySizingPoint[] { new SizingPoint(1, 10), new SizingPoint(3, 30) };
            // Between (1,10) and (3,30), position 2 gives 10 + (2 - 1) × (30 - 10) / (3 - 1) = 20.
            // The last point itself counts as inside the curve, while 3.5 is refused and the
            // output is set to 0.
            Assert.Equal(SizingCurveInterpolationResult.Valid, SizingCurveUtils.LinearInterpolate(line, 2, out double value));
            Assert.Equal(20, value, 9);
            Assert.Equal(SizingCurveInterpolationResult.Valid, SizingCurveUtils.LinearInterpolate(line, 3, out value));
            Assert.Equal(30, value, 9);
            Assert.Equal(SizingCurveInterpolationResult.InputPositionOutOfRange, SizingCurveUtils.LinearInterpolate(line, 3.5, out value));
            Assert.Equal(0, value);
            // An empty curve is reported as empty rather than as out of range.
            Assert.Equal(SizingCurveInterpolationResult.SizingCurveEmpty, SizingCurveUtils.PolynomialInterpolate(new IReadOnlySizingPoint[0], 1, out value));

            // Three points: one parabola through them; five points: a cubic spline through them.
            var parabola = new IReadOnlySizingPoint[] { new SizingPoint(0, 0), new SizingPoint(1, 1), new SizingPoint(2, 4) };
            // The parabola through (0,0), (1,1) and (2,4) is y = x², so position 1.5 gives 2.25.
            Assert.Equal(SizingCurveInterpolationResult.Valid, SizingCurveUtils.PolynomialInterpolate(parabola, 1.5, out value));
            Assert.Equal(2.25, value, 9);
            // The five points lie on y = 2x, so the spline returns 1 at 0.5 and 7 at 3.5, checked
            // to six decimals.
            double[] spline = SizingCurveUtils.PolynomialInterpolate(new double[] { 0, 1, 2, 3, 4 }, new double[] { 0, 2, 4, 6, 8 }, new[] { 0.5, 3.5 });
            Assert.Equal(1, spline[0], 6);
            Assert.Equal(7, spline[1], 6);
        }

        [Fact]
        public void ThicknessSourceTextEditsAndOrder()
        {
            // In the text form, each measure shows its gate letter followed by its event: "^1" for
            // a first peak, "^" for a highest peak, and "/" for a crossing. Two measures are
            // joined by " - ".
            var aPeak = new ThicknessMeasure(GateID.A, GateEventType.Peak, GatePeakType.First);
            var bCrossing = new ThicknessMeasure(GateID.B, GateEventType.Crossing, GatePeakType.Highest);
            var dual = new ThicknessSource(aPeak, bCrossing);
            Assert.Equal("A^1 - B/", dual.ToString());
            // A source needs a first measure, and an undefined event type has no text, so ToString
            // throws KeyNotFoundException.
            Assert.Throws<ArgumentNullException>(() => new ThicknessSource(null, bCrossing));
            Assert.Throws<KeyNotFoundException>(() => new ThicknessMeasure(GateID.I, (GateEventType)7, GatePeakType.Highest).ToString());

            // Disabling gate A promotes the B measure; disabling the only gate leaves nothing.
            IThicknessSource single = ThicknessSource.CreateNewWithDisabledGate(dual, GateID.A);
            Assert.Equal(new ThicknessSource(bCrossing, null), single);
            Assert.Null(ThicknessSource.CreateNewWithDisabledGate(single, GateID.B));
            // Disabling a gate the source does not use returns the same instance, not a copy; the
            // event and peak type changes alter only the named gate's measure.
            Assert.Same(dual, ThicknessSource.CreateNewWithDisabledGate(dual, GateID.I));
            Assert.Equal("A/ - B/", ThicknessSource.CreateNewWithGateEventChanged(dual, GateID.A, GateEventType.Crossing).ToString());
            Assert.Equal("A^ - B/", ThicknessSource.CreateNewWithGatePeakTypeChanged(dual, GateID.A, GatePeakType.Highest).ToString());

            // Equal measures made apart: a single source sorts before a dual one.
            var alone = new ThicknessSource(new ThicknessMeasure(GateID.A, GateEventType.Peak, GatePeakType.First), null);
            // With equal first measures, the single source sorts first in both directions, and
            // comparing with an object of another type throws rather than giving an order.
            Assert.Equal(-1, alone.CompareTo(dual));
            Assert.Equal(1, dual.CompareTo(alone));
            Assert.Throws<InvalidOperationException>(() => alone.CompareTo("A^1"));
            // The gate is passed by its numeric value; a single source contains only its one gate.
            Assert.True(dual.IsGateInThicknessSource((ushort)GateID.B));
            Assert.False(alone.IsGateInThicknessSource((ushort)GateID.B));
        }

        [Fact]
        public void IdentifiersCompareByNumberOnly()
        {
            // Equality and order use the number alone: the same number with the names "left" and
            // "right" compares equal, and == handles null on either side.
            var probe = new ProbeAssemblyIdentifier(3, "left");
            Assert.True(probe == new ProbeAssemblyIdentifier(3, "right"));
            Assert.False(probe == null);
            Assert.True((ProbeAssemblyIdentifier)null == null);
            // Number 0 is the invalid identifier and equals the Invalid instance.
            Assert.False(new ProbeAssemblyIdentifier(0).IsValid());
            Assert.Equal(ProbeAssemblyIdentifier.Invalid, new ProbeAssemblyIdentifier(0));
            Assert.True(probe.CompareTo(new ProbeAssemblyIdentifier(5)) < 0);
            // CompareTo(null) returns -1, so null sorts after any identifier.
            Assert.Equal(-1, probe.CompareTo((object)null));

            var connector = new ConnectorIdentifier(2, "P1");
            // The hash ignores the name too, so identifiers equal by number hash alike.
            Assert.Equal(new ConnectorIdentifier(2).GetHashCode(), connector.GetHashCode());
            Assert.True(connector != new ConnectorIdentifier(4));
            Assert.False(connector.Equals((object)probe));
            Assert.True(connector.CompareTo(ConnectorIdentifier.Invalid) > 0);
            // Unlike ThicknessSource, comparing with a string returns -1 instead of throwing;
            // ToString ends with the name in parentheses.
            Assert.Equal(-1, connector.CompareTo("P1"));
            Assert.EndsWith("(P1)", connector.ToString());
        }

        [Fact]
        public void UnknownGateAndGridColoursAreTransparent()
        {
            // Enum values outside the known gates and grid colour types map to Transparent instead
            // of throwing.
            Assert.Equal(UltrasoundColors.Transparent, UltrasoundColors.GetGateColor((GateID)9));
            Assert.Equal(UltrasoundColors.Transparent, UltrasoundColors.GetGridColor((AscanGridColorType)9));
        }

        [Fact]
        public void DefaultUnitParametersFollowTheUnitSystemAndPrecision()
        {
            UnitParameters<double> imperial = DefaultUnitParameters.GetStandardDistanceParameters(UnitSystem.Imperial);
            Assert.Equal(UnitType.Inch, imperial.Unit);
            // Stored values are in metres: converting 0.0254 back gives 1 inch.
            Assert.Equal(1.0, imperial.Converter.ConvertBack(0.0254), 5);
            UnitParameters<double> metric = DefaultUnitParameters.GetStandardDistanceParameters(UnitSystem.Metric);
            Assert.Equal(UnitType.Millimeter, metric.Unit);
            Assert.Equal(DefaultIncrements.MillimeterIncrements, metric.Increments);
            // A degree precision of 2 picks the precise angle increments and 1 the ordinary ones;
            // VPA values carry no unit.
            Assert.Equal(DefaultIncrements.PreciseAngleIncrements, DefaultUnitParameters.GetStandardDegreeParameters(2).Increments);
            Assert.Equal(DefaultIncrements.AngleIncrements, DefaultUnitParameters.GetStandardDegreeParameters(1).Increments);
            Assert.Equal(UnitType.None, DefaultUnitParameters.GetStandardVpaParameters().Unit);
        }

        [Fact]
        public void SimplePropertiesConvertBetweenShownAndStoredUnits()
        {
            double stored = 0.002;
            bool readOnly = false;
            // The property reads and writes through the delegates, and its limits come from them
            // in stored units: 0.002 shows as 2 mm, the minimum 0.001 as 1 and the maximum 0.1 as
            // 100.
            var property = new SimpleNumericProperty<double>(() => stored, v => stored = v, () => 0.001, () => 0.1, () => readOnly,
                DefaultUnitParameters.GetStandardMillimetersParameters());
            var changed = new List<string>();
            property.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            Assert.Equal(2, property.Value, 9);
            Assert.Equal(1, property.Minimum, 9);
            Assert.Equal(100, property.Maximum, 9);
            // Setting 5 mm stores 0.005 and raises PropertyChanged for Value.
            property.Value = 5;
            Assert.Equal(0.005, stored, 9);
            Assert.Contains(nameof(property.Value), changed);

            // Switching units changes the unit, the increments and the shown value: 0.005 / 0.0254
            // ≈ 0.19685 inch, compared to five decimals.
            property.UpdateUnitParameters(DefaultUnitParameters.GetStandardInchParameters());
            Assert.Equal(UnitType.Inch, property.Unit);
            Assert.Equal(DefaultIncrements.InchesIncrements, property.Increments);
            Assert.Equal(0.005 / 0.0254, property.Value, 5);

            // The read-only delegate is evaluated on each set, so flipping the captured flag makes
            // the next write throw.
            readOnly = true;
            Assert.Throws<InvalidOperationException>(() => property.Value = 1);

            // A choice with no available values is empty until ChangeAvailableValues gives it
            // some.
            var choice = new SimpleChoiceProperty<int>(() => 1, v => { }, new int[0], () => false);
            Assert.True(choice.IsEmpty);
            choice.ChangeAvailableValues(new[] { 1, 2 });
            Assert.False(choice.IsEmpty);
        }

        [Fact]
        public void FileExtensionsAreRecognisedWithoutRegardToCase()
        {
            // Matching ignores case; .odat also counts as a setup file, null is not a setup file,
            // and only the _temp form counts as temporary.
            Assert.True(FileExtensions.IsSetupFile(".OSET"));
            Assert.True(FileExtensions.IsSetupFile(".odat"));
            Assert.False(FileExtensions.IsSetupFile(null));
            Assert.True(FileExtensions.IsDataFile(".Nde"));
            Assert.False(FileExtensions.IsDataFile(".oud"));
            Assert.True(FileExtensions.IsTemporaryDataFile(".nde_temp"));
            Assert.False(FileExtensions.IsTemporaryDataFile(".nde"));
        }
    }
}
