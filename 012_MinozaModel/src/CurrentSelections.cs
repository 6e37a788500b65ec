/*
 * Sets up three observable cursor selections, each built in two steps: a pooled value builder
 * makes the backing value with its default, and a pooled property builder wraps that value in the
 * property that is exposed. The defaults are false for the selection flag, Amplitude for the axis
 * and Measure for the usage. Each choice offers every member of its enum. All builders share the
 * same logging handler, and every value and property gets its own name string.
 */
namespace Minoza.Model
{
    using System;
    using System.Linq;

    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value.Presentation;

    using Minoza.Model.Data;
    using Minoza.Model.Diagnostic;

    /// <summary>
    /// Implements ICurrentSelections interface.
    /// </summary>
    public class CurrentSelections : ICurrentSelections
    {
        /// <summary>
        /// Gets current cursor usage in OR Browser mode
        /// </summary>
        public IChoiceProperty<CursorUsage> CurrentCursorUsage { get; }

        /// <summary>
        /// Gets a value indicating whether cursor is selected
        /// </summary>
        public IValueProperty<bool> IsCursorSelected { get; }

        /// <summary>
        /// Gets current cursor choice
        /// </summary>
        public IChoiceProperty<AxisType> CurrentCursorAxis { get; }

        /// <summary>
        /// Initialize a new instance of <see cref="CurrentSelections"/>.
        /// </summary>
        internal CurrentSelections()
        {
            //IsCursorSelected
            var isCursorSelectedValue = ValueBuilderPool.Instance
                .GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetValue(false)
                .BuildResult("IsCursorSelected_Value");

            // The property is built on the value made just above it. Each builder is Reset right
            // after it is taken from the pool and before its fields are set, and the same order is
            // used for the other two properties.
            IsCursorSelected = PropertyBuilderPool.Instance
                .GetValuePropertyBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetSourceValue(isCursorSelectedValue)
                .BuildResult("IsCursorSelected_Property");

            //CurrentCursorAxis
            var currentCursorAxisValue = ValueBuilderPool.Instance
                .GetChoiceValueBuilderInstance<AxisType>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetValue(AxisType.Amplitude)
                .SetAvailableItemsLocal(Enum.GetValues(typeof(AxisType)).Cast<AxisType>())
                .BuildResult("CurrentCursorAxis_Value");

            // The choices here come from the backing value, which lists every AxisType member, so
            // adding a member to the enum also adds it as a choice.
            CurrentCursorAxis = PropertyBuilderPool.Instance
                .GetChoicePropertyBuilderInstance<AxisType>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetSourceValue(currentCursorAxisValue)
                .BuildResult("CurrentCursorAxis_Property");

            //CurrentCursorUsage
            var currentCursorUsageValue = ValueBuilderPool.Instance
                .GetChoiceValueBuilderInstance<CursorUsage>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetValue(CursorUsage.Measure)
                .SetAvailableItemsLocal(Enum.GetValues(typeof(CursorUsage)).Cast<CursorUsage>())
                .BuildResult("CurrentCursorUsage_Value");

            // This follows the same value-then-property pattern. The available usages come from
            // the whole CursorUsage enum, and Measure is the starting choice.
            CurrentCursorUsage = PropertyBuilderPool.Instance
                .GetChoicePropertyBuilderInstance<CursorUsage>(DiagnosticSingleton.HandlePropertyLogging)
                .Reset()
                .SetSourceValue(currentCursorUsageValue)
                .BuildResult("CurrentCursorUsage_Property");
        }
    }
}
