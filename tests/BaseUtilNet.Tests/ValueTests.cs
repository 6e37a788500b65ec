/*
 * Checks the values built through BaseUtil.Net.Value.Builder. A bounded value snaps to a
 * resolution, clips to its bounds and reports each adjustment. Read-only and getter-only values
 * refuse a set, a choice value stays among its items as they change, and an observable value holds
 * ValueChanged back while a NotificationLock scope is open. NumericHelper's greater-than-zero
 * check is also tried with values that are not numbers.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Xunit;

namespace BaseUtilNet.Tests
{
	public class ValueTests
	{
		[Fact]
		public void BoundedValueSnapsToResolutionAndClipsToBounds()
		{
			var value = new BoundedValueBuilder<double>().SetFullBoundary(0, 10).SetFixedResolution(0.5).SetValue(1.0).BuildResult();
			var adjustments = new List<ValueAdjustedEventArgs<double>>();
			value.ValueAdjusted += (s, e) => adjustments.Add(e);

			// 3.3 is 0.2 from 3.5 and 0.3 from 3.0, so it snaps to 3.5. ValueAdjusted reports both
			// the requested and the stored value.
			value.Value = 3.3;
			Assert.Equal(3.5, value.Value, 12);
			Assert.Equal(3.3, adjustments[0].RequestedValue);
			Assert.Equal(3.5, adjustments[0].AdjustedValue, 12);

			// 12 lies beyond the upper bound 10, so it is clipped and a second adjustment is
			// reported.
			value.Value = 12;
			Assert.Equal(10, value.Value);
			Assert.Equal(2, adjustments.Count);
		}

		[Fact]
		public void ReadOnlyValueRefusesASet()
		{
			var value = new BoundedValueBuilder<int>().SetFullBoundary(0, 10).SetValue(4).SetReadOnly(true).BuildResult();
			Assert.Throws<InvalidOperationException>(() => value.Value = 5);
			// The refused set leaves the value at 4.
			Assert.Equal(4, value.Value);

			// A getter without a setter can only back a read-only value.
			Assert.Throws<NotSupportedException>(() => new ObservableValueBuilder<string>().SetValue(() => "x").BuildResult());
		}

		[Fact]
		public void BoundedValueWithOnlyAGetterIsReadOnly()
		{
			// No setter and no read-only set: the value reads 7 through the getter and refuses a set.
			int stored = 7;
			var value = new BoundedValueBuilder<int>().SetFullBoundary(0, 10).SetValue(() => stored).BuildResult();
			Assert.Equal(7, value.Value);
			Assert.Throws<InvalidOperationException>(() => value.Value = 5);
		}

		[Fact]
		public void AValueThatIsNoNumberIsNotGreaterThanZero()
		{
			// A bool or a string is no number, so neither is greater than zero; 2.5 is.
			Assert.False(NumericHelper.ValidateValueIsGreaterThanZero(true));
			Assert.False(NumericHelper.ValidateValueIsGreaterThanZero("5"));
			Assert.True(NumericHelper.ValidateValueIsGreaterThanZero(2.5));
		}

		[Fact]
		public void ChoiceValueKeepsItsValueAmongTheChoices()
		{
			// With items a, b, c and "b" selected, SelectNext moves to "c".
			var choice = new ChoiceValueBuilder<string>().SetAvailableItemsLocal(new[] { "a", "b", "c" }).SetValue("b").BuildResult();
			choice.SelectNext();
			Assert.Equal("c", choice.Value);

			string adjustedTo = null;
			choice.ValueAdjusted += (s, e) => adjustedTo = e.AdjustedValue;
			// "z" is not among the items, so the value stays "c" and ValueAdjusted reports "c" as
			// the adjusted value.
			choice.Value = "z";
			Assert.Equal("c", choice.Value);
			Assert.Equal("c", adjustedTo);

			// The selected item disappears: the default fallback picks the first item.
			choice.Items.Remove("c");
			Assert.Equal("a", choice.Value);
			Assert.Equal(0, choice.Index);
		}

		[Fact]
		public void ChoiceValueSelectsNextFromItsItemAfterAnInsertBeforeIt()
		{
			var choice = new ChoiceValueBuilder<string>().SetAvailableItemsLocal(new[] { "a", "b", "c" }).SetValue("b").BuildResult();
			// Inserting "x" at 0 moves "b" from index 1 to 2. SelectNext then goes from "b" to
			// "c", where the stale index 1 ("a") would have led to "b".
			choice.Items.Insert(0, "x");
			Assert.Equal(2, choice.Index);

			choice.SelectNext();
			Assert.Equal("c", choice.Value);
		}

		[Fact]
		public void ObservableValueEventsWaitWhileTheLockIsHeld()
		{
			var notificationLock = new NotificationLock();
			var changes = new List<Tuple<string, string>>();
			// The lock is set on the builder before BuildResult, and the test expects the built
			// value to hold its events under that lock.
			var builder = new ObservableValueBuilder<string> { NotificationLock = notificationLock };
			// The callback gets the new value first and the old one second; the test stores them
			// as (old, new).
			var value = builder.SetValue("x").SetCallback((newValue, oldValue) => changes.Add(Tuple.Create(oldValue, newValue))).BuildResult();
			int valueChanged = 0;
			value.ValueChanged += (s, e) => valueChanged++;

			using (notificationLock.GetLockedScope())
			{
				// Inside the scope the new value reads at once, but ValueChanged waits until the
				// scope is disposed.
				value.Value = "y";
				Assert.Equal("y", value.Value);
				Assert.Equal(0, valueChanged);
			}

			Assert.Equal(1, valueChanged);
			Assert.Equal(Tuple.Create("x", "y"), changes[0]);
		}
	}
}
