/*
 * Tests the presentation layer over bounded and choice values: numeric properties that show a
 * stored value in another unit, choice properties and their read-only form, decorators that swap
 * sources or switch unit parameters, and properties made by the pooled builders. Changes made
 * through a property are checked on the underlying value and in the change notifications.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Xunit;

namespace BaseUtilNet.Tests
{
	public class PresentationTests
	{
		/// <summary>
		/// Builds a value bounded to 0 to 100 millimetres with a fixed resolution of 0.01.
		/// </summary>
		private static BoundedValue<double> Millimeters(double value) =>
			new BoundedValueBuilder<double>().SetFullBoundary(0, 100).SetFixedResolution(0.01).SetUnitType(UnitType.Millimeter).SetValue(value).BuildResult();

		[Fact]
		public void NumericPropertyShowsTheValueInItsUnitAndSteps()
		{
			var millimeters = Millimeters(25.4);
			// The value is stored in millimetres and shown in inches, so 25.4 mm appears as 1.0
			// and the upper bound of 100 mm appears as 100 / 25.4.
			var property = new NumericProperty<double>(millimeters, new UnitConverter<double>(UnitType.Inch, UnitType.Millimeter), new[] { 0.1, 1.0 });
			double seen = 0;
			var trigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(property, v => seen = v);

			Assert.Equal(1.0, property.Value, 5);
			Assert.Equal(100 / 25.4, property.Maximum, 5);

			// Incrementing adds the 0.1 step in the shown unit, so 1.1 in becomes 27.94 mm in the
			// store; the trigger receives the shown value, 1.1.
			property.IncrementValue();
			Assert.Equal(27.94, millimeters.Value, 5);
			Assert.Equal(1.1, seen, 5);

			property.Unit = UnitType.Millimeter;
			Assert.Equal(27.94, property.Value, 5);
			// Seconds cannot be converted from millimetres, so setting that unit throws.
			Assert.Throws<NotSupportedException>(() => property.Unit = UnitType.Second);
			trigger.Dispose();
		}

		[Fact]
		public void ChoicePropertySelectsAmongItsChoices()
		{
			var choice = new ChoiceValueBuilder<string>().SetAvailableItemsLocal(new[] { "a", "b", "c" }).SetValue("a").BuildResult();
			var property = new ChoicePropertyBuilder<string>().SetSourceValue(choice).BuildResult();
			// The selection is written through to the underlying choice value.
			property.SelectLast();
			Assert.Equal("c", choice.Value);
			property.Value = "b";
			Assert.Equal("b", property.Value);

			var readOnly = new ChoicePropertyBuilder<string>().SetSourceValue(choice).SetReadOnly(true).BuildResult();
			// The read-only property throws on selection and leaves the shared choice at "b".
			Assert.Throws<InvalidOperationException>(() => readOnly.SelectFirst());
			Assert.Equal("b", choice.Value);
		}

		[Fact]
		public void DecoratorsFollowTheirSource()
		{
			var first = new NumericProperty<double>(Millimeters(1), new NullUnitConverter<double>(UnitType.Millimeter, UnitType.Millimeter), new[] { 1.0 });
			var second = new NumericProperty<double>(Millimeters(2), new UnitConverter<double>(UnitType.Millimeter, UnitType.Millimeter), new[] { 1.0 });
			var swappable = new SwappableNumericProperty<double>(first);
			var names = new List<string>();
			swappable.PropertyChanged += (s, e) => names.Add(e.PropertyName);

			// After the swap, the decorator reports the new source's value, raises a Value change
			// and follows that source's later edits.
			swappable.SwapSource(second);
			Assert.Equal(2, swappable.Value);
			Assert.Contains("Value", names);
			second.Value = 3;
			Assert.Equal(3, swappable.Value);

			// For each unit, the dictionary gives an increment strategy, a default increment and a
			// number of decimal digits.
			var autoSwap = new AutoSwapNumericPropertyDecorator<double>(second, new Dictionary<UnitType, UnitDependentProperties<double>>
			{
				{ UnitType.Millimeter, new UnitDependentProperties<double>(new PredefinedStrategy<double>(new[] { 1.0, 5.0 }, new NotificationLock()), 5.0, 1) },
				{ UnitType.Inch, new UnitDependentProperties<double>(new PredefinedStrategy<double>(new[] { 0.01, 0.1 }, new NotificationLock()), 0.1, 3) },
			});
			object sender = null;
			autoSwap.PropertyChanged += (s, e) => sender = s;

			autoSwap.Unit = UnitType.Inch;
			Assert.Equal(3, autoSwap.DecimalDigits);
			Assert.Equal(0.1, autoSwap.IncrementsChoice.Value);
			// In inches the 0.1 increment is 2.54 mm, so 3 becomes 5.54; events are raised with
			// the decorator as sender.
			autoSwap.IncrementValue();
			Assert.Equal(3 + 2.54, second.BoundedValue.Value, 5);
			Assert.Same(autoSwap, sender);
			// Meter has no entry in the dictionary, so switching to it throws.
			Assert.Throws<KeyNotFoundException>(() => autoSwap.Unit = UnitType.Meter);
		}

		[Fact]
		public void PooledBuildersMakePropertiesWithTheirValues()
		{
			double stored = 25.4;
			var changes = new List<double>();
			// The value is stored in millimetres and shown in inches. Inch parameters give
			// increments of 0.1 and 1, a default of 1 and 3 digits, so 25.4 mm shows as 1.0 and
			// one increment adds 25.4 mm, giving 50.8.
			var length = PropertyBuilderPool.Instance.GetLocalNumericPropertyBuilderInstance<double>()
				.SetBoundary(0, 254)
				.SetValue(() => stored, v => stored = v)
				.SetCallback((v, old) => changes.Add(v))
				.SetUnit(UnitType.Millimeter, UnitType.Inch)
				.AddUnitParameters(UnitType.Millimeter, new[] { 1.0, 10.0 }, 10, 1)
				.AddUnitParameters(UnitType.Inch, new[] { 0.1, 1.0 }, 1, 3)
				.BuildResult("Length");
			Assert.Equal(1.0, length.Value, 5);
			Assert.Equal(3, length.DecimalDigits);
			length.IncrementValue();
			Assert.Equal(50.8, stored, 3);
			Assert.Single(changes);
			// Switching units applies the millimetre parameters: an increment of 10 and 1 decimal
			// digit.
			length.Unit = UnitType.Millimeter;
			Assert.Equal(1, length.DecimalDigits);
			Assert.Equal(10.0, length.IncrementsChoice.Value);

			var canEdit = true;
			// The read-only accessor is a delegate, so changing canEdit later makes the next set
			// throw.
			var flag = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>()
				.SetValue(false)
				.SetReadOnly(new DelegatedValueAccessor<bool>(() => !canEdit))
				.BuildResult("Flag");
			var names = new List<string>();
			flag.PropertyChanged += (s, e) => names.Add(e.PropertyName);
			flag.Value = true;
			Assert.Contains("Value", names);
			canEdit = false;
			Assert.Throws<InvalidOperationException>(() => flag.Value = false);

			var items = new LocalObservableList<int>(null) { 0, 1 };
			var choice = PropertyBuilderPool.Instance.GetLocalChoicePropertyBuilderInstance<int>()
				.SetAvailableItems(items)
				.SetValue(0)
				.BuildResult();
			// An item added after the build is still among the choices, so SelectLast picks it.
			items.Add(2);
			choice.SelectLast();
			Assert.Equal(2, choice.Value);

			// Two builders taken from the pool in turn: the first is bounded to 0 to 5, and the
			// second only sets its value.
			var first = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>().SetFullBoundary(0, 5).SetValue(3).BuildResult();
			var second = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<int>().SetValue(30).BuildResult();
			Assert.Equal(5, first.Maximum);
			Assert.Equal(30, second.Value);
		}
	}
}
