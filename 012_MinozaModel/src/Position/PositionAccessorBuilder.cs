using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Data;
using Minoza.Model.Extensions;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using UltrasoundFoundation;
using UltrasoundFoundation.Unit;
using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;

namespace Minoza.Model.Position
{
    /// <summary>
    /// Default implementation of <see cref="IPositionAccessorBuilder"/>.
    /// </summary>
    /// <seealso cref="IPositionAccessorBuilder"/>
    internal class PositionAccessorBuilder : IInternalPositionAccessorBuilder
    {
        /// <summary>
        /// Builder context - position collection.
        /// </summary>
        private readonly IInternalPositionCollection _positionCollection;

        /// <summary>
        /// Builder context - current group accessor.
        /// </summary>
        private readonly IChoiceValue<IGroup> _currentGroupAccessor;

        /// <summary>
        /// Filter used to select position type.
        /// </summary>
        private PositionType? _positionType;

        /// <summary>
        /// Filter used to select axis type.
        /// </summary>
        private AxisType? _axisType;

        /// <summary>
        /// Filter used to select group ID.
        /// </summary>
        private uint? _groupId;

        /// <summary>
        /// Filter used to select position unit.
        /// </summary>
        private UnitType? _unit;

        /// <summary>
        /// Filter used to select how to convert position unit.
        /// </summary>
        private Func<IUnitConverter<double>> _unitConverterAccessor;

        /// <summary>
        /// Filter used to select the correction type from sound path position to true depth position.
        /// </summary>
        private UltrasoundCorrectionType _correctionType;

        /// <summary>
        /// Filter used to select boundary strategy of the position.
        /// </summary>
        private Boundary<double> _boundary;

        /// <summary>
        /// Filter used to select resolution strategy of the position.
        /// </summary>
        private Resolution<double> _resolution;

        /// <summary>
        /// Filter used to select a variable resolution strategy of the position.
        /// </summary>
        private IBoundedValue<double> _observableResolution;

        /// <summary>
        /// Observable value used to extract the specimen if it needs to be considered in the conversion process.
        /// </summary>
        private IObservableValue<ISpecimen> _observableSpecimen;

        /// <summary>
        /// Initializes a new instance of the <see cref="PositionAccessorBuilder"/> class.
        /// </summary>
        /// <param name="positionCollection">Existing position collection.</param>
        /// <param name="currentGroupAccessor">Observable instance of the technology's current group.</param>
        /// <exception cref="ArgumentNullException">One parameter is null.</exception>
        public PositionAccessorBuilder(IInternalPositionCollection positionCollection, IChoiceValue<IGroup> currentGroupAccessor)
        {
            if (positionCollection == null)
            {
                throw new ArgumentNullException(nameof(positionCollection));
            }
            if (currentGroupAccessor == null)
            {
                throw new ArgumentNullException(nameof(currentGroupAccessor));
            }

            _positionCollection = positionCollection;
            _currentGroupAccessor = currentGroupAccessor;

            // Reset puts every filter in its default state, so a fresh builder starts unlimited,
            // uncorrected and following the current group.
            Reset();
        }

        /// <summary>
        /// Filters by position type.
        /// </summary>
        /// <param name="positionType">Filtered position type.</param>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder FromPositionType(PositionType positionType)
        {
            this._positionType = positionType;

            return this;
        }

        /// <summary>
        /// Filters by axis type.
        /// </summary>
        /// <param name="axisType">Filtered axis type.</param>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder FromAxisType(AxisType axisType)
        {
            _axisType = axisType;

            return this;
        }

        /// <summary>
        /// Filters from the current group.
        /// </summary>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder FromCurrentGroup()
        {
            // A null group ID means "follow the current group"; Build uses this to re-link the
            // accessor whenever the current group changes.
            _groupId = null;

            return this;
        }

        /// <summary>
        /// Filters by a given group ID.
        /// </summary>
        /// <param name="groupId">Group ID used to filter positions.</param>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder FromGroup(uint groupId)
        {
            _groupId = groupId;

            return this;
        }

        /// <summary>
        /// Filters on a specific position unit.
        /// </summary>
        /// <param name="unit">Selected position unit.</param>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder WithUnit(UnitType unit)
        {
            _unit = unit;

            return this;
        }

        /// <summary>
        /// Filters with a given unit converter accessor.
        /// </summary>
        /// <param name="unitConverterAccessor">A function retrieving the unit converter for the selected position.</param>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder WithUnitConverterAccessor(Func<IUnitConverter<double>> unitConverterAccessor)
        {
            // Only used for distance positions; when set, it takes precedence over the correction
            // type.
            unitConverterAccessor.ThrowIfNull(nameof(unitConverterAccessor));

            _unitConverterAccessor = unitConverterAccessor;

            return this;
        }

        /// <summary>
        /// Filters by the way the ultrasound correction should be performed to get different types of depths.
        /// </summary>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder WithUltrasoundCorrectionType(UltrasoundCorrectionType correctionType)
        {
            _correctionType = correctionType;

            return this;
        }

        /// <summary>
        /// Adds boundaries to the position by using a given boundary strategy.
        /// </summary>
        /// <param name="boundary">Used boundary strategy.</param>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder WithBoundaries(Boundary<double> boundary)
        {
            boundary.ThrowIfNull(nameof(boundary));

            _boundary = boundary;

            return this;
        }

        /// <summary>
        /// Adds a resolution to the position's value by using a resolution strategy.
        /// </summary>
        /// <param name="resolution">Used resolution strategy.</param>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder WithResolution(Resolution<double> resolution)
        {
            resolution.ThrowIfNull(nameof(resolution));
            
            _resolution = resolution;

            return this;
        }

        /// <summary>
        /// Adds an observable value's resolution to the position's value.
        /// </summary>
        /// <param name="observableResolution">Observable value used as a resolution strategy.</param>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder WithObservableResolution(IBoundedValue<double> observableResolution)
        {
            observableResolution.ThrowIfNull(nameof(observableResolution));

            _observableResolution = observableResolution;

            return this;
        }

        /// <summary>
        /// Adds a specimen observable value to consider when computing the position.
        /// </summary>
        /// <param name="observableSpecimen">Observable value providing the specimen to consider.</param>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder WithObservableSpecimen(IObservableValue<ISpecimen> observableSpecimen)
        {
            observableSpecimen.ThrowIfNull(nameof(observableSpecimen));

            _observableSpecimen = observableSpecimen;

            return this;
        }

        /// <summary>
        /// Resets all given parameters in the builder.
        /// </summary>
        /// <returns>The same <see cref="IPositionAccessorBuilder"/> instance, to chain method calls.</returns>
        public IPositionAccessorBuilder Reset()
        {
            _positionType = null;
            _axisType = null;
            _groupId = null;
            _unit = null;
            _unitConverterAccessor = null;
            _correctionType = UltrasoundCorrectionType.FullPath;
            // Both strategies default to their unlimited forms rather than null, so Build can tell
            // "never set" apart by type.
            _boundary = new UnlimitedBoundary<double>();
            _resolution = new UnlimitedResolution<double>();
            _observableResolution = null;
            _observableSpecimen = null;

            return this;
        }

        /// <summary>
        /// Builds the <see cref="IPositionAccessor"/> instance with appropriate filters.
        /// </summary>
        /// <param name="debugName">Override the default debug name.</param>
        /// <returns><see cref="IPositionAccessor"/> instance computed with the selected filters.</returns>
        /// <exception cref="InvalidOperationException">There are no positions found with the selected filters.</exception>
        public IPositionAccessor Build(string debugName = "")
        {
            // Axis and position types are mandatory; this throws before any group or position
            // lookup is attempted.
            ValidateBuildParameters(out var axisType, out var positionType);

            // The target group's technology decides both whether to synchronize with all groups
            // and whether to filter groups by technology.
            var targetGroupTechnology = GetGroup().GroupTechnology.Value;
            var synchronizeWithAllGroups = MustSynchronizeWithAllGroups(axisType, positionType, targetGroupTechnology);
            var followCurrentGroup = !_groupId.HasValue;
            var groupTechnologyFilter = GetGroupTechnologyFilter(targetGroupTechnology, axisType, synchronizeWithAllGroups);
            var positionListAccessor = GetPositionListAccessor(axisType, positionType, synchronizeWithAllGroups, followCurrentGroup, groupTechnologyFilter);
            // The accessor is called once now to check that positions exist; it is kept and passed
            // to the link calls so the list can be rebuilt later.
            var positions = positionListAccessor();

            // An empty match list is an error, since the linker needs at least one position to
            // take its value from.
            if (positions.Count <= 0)
            {
                throw new InvalidOperationException("Cannot build an accessor if there are no positions in the list.");
            }

            var positionLinker = new PositionLinker(positions);

            var formattedDebugName = FormatDebugName(debugName);
            var positionValue = CreatePositionBoundedValue(positionLinker, formattedDebugName);
            var positionProperty = CreatePositionNumericProperty(positionValue, formattedDebugName, out var unitConverter);

            positionProperty.UpdateDebugInformation(GetType().FullName, nameof(IPositionAccessorBuilder.Build));

            var positionAccessor = new PositionAccessor(positionLinker, positionValue, positionProperty, unitConverter, formattedDebugName);

            // Only distance positions with a correction are in a distance unit that depends on the
            // global distance unit choice.
            var followDistanceUnitType = _axisType == AxisType.Ultrasound && _correctionType != UltrasoundCorrectionType.FullPath;

            // Link with distance unit type.
            if (followDistanceUnitType && _observableSpecimen == null)
            {
                // We only link with distance unit type when not considering the specimen in the conversion process.
                positionAccessor.LinkUnitSystemObserver(Units.Instance.DistanceUnitType.ChoiceValue);
            }

            // Link with observable resolution.
            if (_observableResolution != null)
            {
                positionAccessor.LinkObservableResolution(_observableResolution);
            }

            // Link with appropriate group(s).
            if (synchronizeWithAllGroups)
            {
                // The all-groups link takes priority: a fixed group ID is ignored for following
                // once synchronization with all groups is required.
                positionAccessor.LinkWithAllGroups(_currentGroupAccessor, positionListAccessor, _unitConverterAccessor);
            }
            else if (followCurrentGroup)
            {
                // With a fixed group ID and no synchronization, the accessor is not linked to any
                // group and keeps the positions found now.
                positionAccessor.LinkWithCurrentGroup(_currentGroupAccessor, positionListAccessor, _unitConverterAccessor);
            }

            // Link with observable specimen.
            if (_observableSpecimen != null)
            {
                // Linked last, after group links, so the specimen drives the conversion on top of
                // the group selection.
                positionAccessor.LinkWithObservableSpecimen(_observableSpecimen);
            }

            return positionAccessor;
        }

        /// <summary>
        /// Validates that all necessary build parameters are present.
        /// </summary>
        /// <param name="axisType">Retrieved axis type.</param>
        /// <param name="positionType">Retrieved position type.</param>
        /// <exception cref="InvalidOperationException">A mandatory parameter is not set.</exception>
        private void ValidateBuildParameters(out AxisType axisType, out PositionType positionType)
        {
            // Prepare all mandatory parameters before building the accessor.
            if (!_axisType.HasValue)
            {
                throw new InvalidOperationException("No axis type filter found. Did you forget to call FromAxisType()?");
            }

            axisType = _axisType.Value;

            if (!_positionType.HasValue)
            {
                throw new InvalidOperationException("No position type filter found. Did you forget to call FromPositionType()?");
            }

            positionType = _positionType.Value;
        }

        /// <summary>
        /// Creates the position's bounded value with the given strategies.
        /// </summary>
        /// <param name="positionLinker">Link that will provide the raw value.</param>
        /// <param name="debugName">Debug name to identify the accessor.</param>
        /// <returns>Bounded value created with the appropriate strategies.</returns>
        private BoundedValue<double> CreatePositionBoundedValue(PositionLinker positionLinker, string debugName)
        {
            // Create position's bounded value with selected strategies.
            var boundedValueBuilder = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>().SetUnitType(_axisType.HasValue ? PositionUnitHelper.GetPositionUnit(_axisType.Value) : UnitType.None);

            var boundary = _boundary;

            // Only replaced when both strategies are still the unlimited defaults; a caller-given
            // boundary or resolution is kept as is.
            if (_resolution is UnlimitedResolution<double> && _boundary is UnlimitedBoundary<double>)
            {
                // When highlighting a B-Scan section under the mouse, z-axis position may become negative.
                // In that case, a negative boundary must be highlighted so mouse over events are triggered.
                boundary = new FullBoundary<double>(-9.999999999e+07, 9.999999999e+07);
            }

            // The linker is the raw value source; boundary and resolution are applied over it.
            boundedValueBuilder.SetBoundaryStrategy(boundary).SetValue(positionLinker).SetResolutionStrategy(_resolution);

            return boundedValueBuilder.BuildResult(debugName + "_Value");
        }

        /// <summary>
        /// Creates the position's numeric property with the given strategies.
        /// </summary>
        /// <param name="positionValue">Bounded value upon which position property is built.</param>
        /// <param name="debugName">Debug name to identify the accessor.</param>
        /// <param name="converter">Unit converter that may be necessary for computation.</param>
        /// <returns>Numeric property created with the appropriate strategies.</returns>
        private NumericProperty<double> CreatePositionNumericProperty(IBoundedValue<double> positionValue, string debugName, out IUnitConverter<double> converter)
        {
            // Stays null unless a real conversion is needed, so the accessor can tell converted
            // positions from raw ones.
            converter = default(IUnitConverter<double>);
            var doublePropertyBuilder = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>().SetSourceValue(positionValue);
            switch (_axisType)
            {
                // Amplitude positions are always presented in percent, whatever the distance unit is.
                case AxisType.Amplitude:
                    doublePropertyBuilder.SetUnit(UnitType.Percent).AddDefaultUnitParameters(UnitType.Percent);
                    break;
                case AxisType.Ultrasound:
                    SetBuilderForUltrasoundAxis(positionValue, ref converter, doublePropertyBuilder);
                    break;
                case AxisType.UncorrectedUltrasound:
                case AxisType.ScanPlanVolumetricDepth:
                    SetPropertyBuilderUnit(doublePropertyBuilder);
                    // Wedge delays use a coarser inch default increment (0.04) and 3
                    // decimals, instead of the library defaults.
                    doublePropertyBuilder.AddUnitParameters(UnitType.Millimeter, UnitProperties.GetDefaultIncrementList(UnitType.Millimeter), 1, 2)
                        .AddUnitParameters(
                            UnitType.Inch,
                            new List<double>
                            {
                                0.001,
                                0.005,
                                0.04,
                                0.5,
                                1,
                                10
                            },
                            0.04,
                            3);
                    break;
                case AxisType.Angle:
                case AxisType.Vpa:
                case AxisType.VolumetricScan:
                    SetPropertyBuilderUnit(doublePropertyBuilder);
                    doublePropertyBuilder.AddUnitParameters(UnitType.Millimeter, UnitProperties.GetDefaultIncrementList(UnitType.Millimeter), .1, 2).AddUnitParameters(UnitType.Inch, UnitProperties.GetDefaultIncrementList(UnitType.Inch), 0.005, 3);
                    break;
                case AxisType.VolumetricIndex:
                case AxisType.ScanPlanVolumetricScan:
                case AxisType.ScanPlanVolumetricIndex:
                case AxisType.VolumetricDepth:
                case AxisType.Scan:
                case AxisType.Index:
                    SetPropertyBuilderUnit(doublePropertyBuilder);
                    doublePropertyBuilder.AddDefaultUnitParameters(UnitType.Millimeter).AddDefaultUnitParameters(UnitType.Inch);
                    break;
            }

            return doublePropertyBuilder.BuildResult(debugName + "_Property");
        }

        /// <summary>
        /// Sets the doublePropertyBuilder parameters for a position of type ultrasoundAxis.
        /// </summary>
        /// <param name="positionValue">Value of the information that will be presented with this property.</param>
        /// <param name="converter">Unit converter that may be necessary for computation.</param>
        /// <param name="doublePropertyBuilder">double property builder on which parameters must be set.</param>
        private void SetBuilderForUltrasoundAxis(IObservableValue<double> positionValue, ref IUnitConverter<double> converter, NumericPropertyBuilder<double> doublePropertyBuilder)
        {
            // A caller-supplied converter overrides the correction type completely, including true
            // depth and path correction.
            var unitConverter = _unitConverterAccessor?.Invoke();
            if (unitConverter != null)
            {
                doublePropertyBuilder.SetUnitConverter(unitConverter)
                    .SetUnit(unitConverter.TargetUnit)
                    .AddDefaultUnitParameters(UnitType.Microsecond)
                    .AddUnitParameters(UnitType.Millimeter, UnitProperties.GetDefaultIncrementList(UnitType.Millimeter), .1, 2)
                    .AddUnitParameters(UnitType.Inch, UnitProperties.GetDefaultIncrementList(UnitType.Inch), 0.005, 3);

                // An identity conversion is not reported as a converter, so the accessor treats
                // the value as already in its target unit.
                if (unitConverter.SourceUnit != unitConverter.TargetUnit)
                {
                    converter = unitConverter;
                }
            }
            else
            {
                // Without correction, the sound path stays in microseconds and gets no extra unit
                // parameters or converter.
                if (_correctionType == UltrasoundCorrectionType.FullPath)
                {
                    doublePropertyBuilder.SetUnit(UnitType.Microsecond);
                    return;
                }
                else
                {
                    SetPropertyBuilderUnit(doublePropertyBuilder);
                    doublePropertyBuilder.AddUnitParameters(UnitType.Millimeter, UnitProperties.GetDefaultIncrementList(UnitType.Millimeter), .1, 2).AddUnitParameters(UnitType.Inch, UnitProperties.GetDefaultIncrementList(UnitType.Inch), 0.005, 3);
                }

                if (_correctionType == UltrasoundCorrectionType.TrueDepth)
                {
                    // Convert results in true depth position (using a specimen).
                    converter = CreateTrueDepthConverter(positionValue.Unit, GetTargetUnitType(), GetVelocity(), _observableSpecimen);
                    doublePropertyBuilder.SetUnitConverter(converter);
                }
                else
                {
                    // Convert results in path corrected position (based on current unit type).
                    converter = CreatePathCorrectedConverter(positionValue.Unit, GetTargetUnitType(), GetVelocity());
                    doublePropertyBuilder.SetUnitConverter(converter);
                }
            }
        }

        /// <summary>
        /// Sets the doublePropertyBuilder unit according to values filtered upon.
        /// </summary>
        /// <param name="doublePropertyBuilder">double property builder on which unit must be set.</param>
        private void SetPropertyBuilderUnit(NumericPropertyBuilder<double> doublePropertyBuilder)
        {
            if (_unit.HasValue)
            {
                doublePropertyBuilder.SetUnit(_unit.Value);
            }
            else
            {
                doublePropertyBuilder.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue);
            }
        }

        /// <summary>
        /// Gets the unit type of the measurement that will be converted.
        /// </summary>
        /// <returns>The unit type of the measurement that will be converted.</returns>
        private UnitType GetTargetUnitType()
        {
            return _unit ?? Units.Instance.DistanceUnitType.ChoiceValue.Value;
        }

        /// <summary>
        /// Gets the method used to compute the list of positions that will be used to display the linked information.
        /// </summary>
        /// <param name="axisType">Type of the axis to link information on.</param>
        /// <param name="positionType">Type of the position to link information on.</param>
        /// <param name="synchronizeWithAllGroups">Indicates if information is link with all groups if true or only with a group Id if false.</param>
        /// <param name="followCurrentGroup">Indicates if information is link with current group or with a given group Id.</param>
        /// <param name="groupTechnologyFilter">Technology of group if filtering distance position for represented material.</param>
        /// <returns>Function retrieving the list of positions to link information with.</returns>
        private Func<IReadOnlyList<Position>> GetPositionListAccessor(AxisType axisType, PositionType positionType, bool synchronizeWithAllGroups, bool followCurrentGroup, Technology? groupTechnologyFilter)
        {
            if (synchronizeWithAllGroups)
            {
                return () => GetPositionListForAllGroups(axisType, positionType, groupTechnologyFilter);
            }

            if (followCurrentGroup)
            {
                return () => GetPositionListForCurrentGroup(axisType, positionType);
            }

            // The group ID is resolved once here, so later calls query that same group even if the
            // current group changes.
            var groupId = GetGroup().ID;
            return () => GetPositionListForGroup(axisType, positionType, groupId);
        }

        /// <summary>
        /// Gets the position list to link information with all groups.
        /// </summary>
        /// <param name="axisType">Type of the axis to link information on.</param>
        /// <param name="positionType">Type of the position to link information on.</param>
        /// <param name="groupTechnologyFilter">Technology of group if filtering distance position for represented material.</param>
        /// <returns>Position list to link information with all groups.</returns>
        private IReadOnlyList<Position> GetPositionListForAllGroups(AxisType axisType, PositionType positionType, Technology? groupTechnologyFilter)
        {
            if (!groupTechnologyFilter.HasValue)
            {
                return _positionCollection.GetPositions(axisType, positionType);
            }

            // In this case, filter the position list according to ultrasound technology value type.
            return _positionCollection.GetPositions(axisType, positionType, groupTechnologyFilter.Value);
        }

        /// <summary>
        /// Gets the position list to link information with all current group.
        /// </summary>
        /// <param name="axisType">Type of the axis to link information on.</param>
        /// <param name="positionType">Type of the position to link information on.</param>
        /// <returns>Position list to link information with all current group.</returns>
        private IReadOnlyList<Position> GetPositionListForCurrentGroup(AxisType axisType, PositionType positionType)
        {
            // Read on every call, so the list follows whichever group is current at that time.
            return GetPositionListForGroup(axisType, positionType, _currentGroupAccessor.Value.ID);
        }

        /// <summary>
        /// Gets the position list to link information with a given group Id.
        /// </summary>
        /// <param name="axisType">Type of the axis to link information on.</param>
        /// <param name="positionType">Type of the position to link information on.</param>
        /// <param name="groupId">Group Id to filter position list.</param>
        /// <returns>Position list to link information with a given group Id.</returns>
        private IReadOnlyList<Position> GetPositionListForGroup(AxisType axisType, PositionType positionType, uint groupId)
        {
            // The collection compares IDs as int; IDs above int.MaxValue would wrap to negative
            // values on both sides the same way.
            return _positionCollection.GetPositions(axisType, positionType, (int)groupId);
        }

        /// <summary>
        /// Formats the debug name of the value accessor using a default pattern and the specified debug name.
        /// </summary>
        /// <param name="debugName">Debug name to append at the end of the default pattern.</param>
        /// <returns>Formatted debug name of the value accessor.</returns>
        private string FormatDebugName(string debugName)
        {
            var debugNameList = new List<string>();

            if (!string.IsNullOrWhiteSpace(debugName))
            {
                debugNameList.Add(debugName);
            }

            if (_axisType.HasValue)
            {
                debugNameList.Add($@"AxisType={_axisType.Value}");
            }

            if (_positionType.HasValue)
            {
                debugNameList.Add($@"PositionType={_positionType.Value}");
            }

            // Always present so the name shows whether the accessor follows the current group.
            debugNameList.Add(_groupId.HasValue ? $@"GroupId={_groupId}" : "Group=Current");

            if (_unit.HasValue)
            {
                debugNameList.Add($@"Unit={_unit.Value}");
            }

            return string.Join(" ", debugNameList);
        }

        /// <summary>
        /// Gets a value corresponding to the velocity of the material.
        /// </summary>
        /// <returns>Value corresponding to the velocity of the material.</returns>
        private INumericProperty<double> GetVelocity()
        {
            // Takes the first wave type's total velocity; throws if the group has no wave type
            // velocities.
            return GetGroup().Velocity.WaveTypeVelocities.Values.First().TotalVelocity;
        }

        /// <summary>
        /// Gets the group corresponding to the filtered ID or the current group if no ID is specified..
        /// </summary>
        /// <returns>Group corresponding to the filtered ID or the current group if no ID is specified.</returns>
        private IGroup GetGroup()
        {
            if (_groupId.HasValue)
            {
                var groupId = _groupId.Value;
                // Throws InvalidOperationException if no available group has the filtered ID.
                return _currentGroupAccessor.AvailableValues.First(g => g.ID == groupId);
            }

            return _currentGroupAccessor.Value;
        }

        /// <summary>
        /// Creates a converter that will convert the positions in a group according to desired destination UnitType.
        /// </summary>
        /// <param name="sourceUnit">Unit of measurement on the source position where the converter must be applied.</param>
        /// <param name="destinationUnit">Unit of measurement used as the position destination.</param>
        /// <param name="velocity">Velocity of the selected group.</param>
        /// <returns>The converter of the predicted value depending on source UnitType.</returns>
        private static IUnitConverter<double> CreatePathCorrectedConverter(UnitType sourceUnit, UnitType destinationUnit, INumericProperty<double> velocity)
        {
            return new UltrasoundUnitConverter<double>(
                sourceUnit, PathCorrectionType.Full, AngleCorrectionType.None,
                destinationUnit, PathCorrectionType.Half, AngleCorrectionType.None,
                velocity.Value, velocity.Unit, 0.0, UnitType.Degree);
        }

        /// <summary>
        /// Creates a converter that will convert the positions in a group according to desired destination UnitType of the probe in use. Observable specimen is considered in that conversion.
        /// </summary>
        /// <param name="sourceUnit">Unit of measurement on the source position where the converter must be applied.</param>
        /// <param name="destinationUnit">Unit of measurement used as the position destination.</param>
        /// <param name="velocity">Velocity of the selected group.</param>
        /// <param name="observableSpecimen">Observable value containing the probe in use.</param>
        /// <returns>The converter of the predicted value depending on source UnitType.</returns>
        private static IUnitConverter<double> CreateTrueDepthConverter(UnitType sourceUnit, UnitType destinationUnit, INumericProperty<double> velocity, IObservableValue<ISpecimen> observableSpecimen)
        {
            return new UltrasoundUnitConverterRebounded(
                sourceUnit, PathCorrectionType.Full, AngleCorrectionType.None,
                destinationUnit, PathCorrectionType.Half, AngleCorrectionType.None,
                velocity.Value, velocity.Unit, 0.0, UnitType.Degree, observableSpecimen);
        }

        /// <summary>
        /// Determines if position accessor parameters must be synchronized with all groups.
        /// </summary>
        /// <param name="axisType">Type of the axis to link information on.</param>
        /// <param name="positionType">Type of the position to link information on.</param>
        /// <param name="targetGroupTechnology">Technology of the group being represented.</param>
        /// <returns>Value indicating if position accessor parameters must be synchronized with all groups.</returns>
        /// <exception cref="NotSupportedException">Position type not supported.</exception>
        private static bool MustSynchronizeWithAllGroups(AxisType axisType, PositionType positionType, Technology targetGroupTechnology)
        {
            // Start and End of ultrasound gate axes are shared across groups; distance positions
            // only when the group is in water tank immersion.
            switch (positionType)
            {
                case PositionType.Measure:
                case PositionType.Reference:
                    switch (axisType)
                    {
                        case AxisType.UncorrectedUltrasound:
                        case AxisType.ScanPlanVolumetricDepth:
                        case AxisType.Angle:
                        case AxisType.Vpa:
                        case AxisType.VolumetricScan:
                        case AxisType.Amplitude:
                        case AxisType.VolumetricDepth:
                        case AxisType.Index:
                            return true;
                        default:
                            return axisType == AxisType.Ultrasound && targetGroupTechnology == Technology.ConventionalUltrasound;
                    }
                case PositionType.Data:
                    // Custom positions are shared for every axis except scan, index, right angle
                    // and width.
                    return axisType != AxisType.Scan && axisType != AxisType.Index &&
                           axisType != AxisType.Vpa && axisType != AxisType.VolumetricDepth;
                default:
                    throw new NotSupportedException($@"Invalid or unsupported position type '{positionType}'.");
            }
        }

        /// <summary>
        /// Gets the technology of group to filter on if axe type is distance position and if the group or filtered group is in water tank mode.
        /// </summary>
        /// <param name="targetGroupTechnology">Technology of the group being represented.</param>
        /// <param name="axisType">Type of the axis to link information on.</param>
        /// <param name="synchronizeWithAllGroups">Indicates if information is link with all groups if true or only with a group Id if false.</param>
        /// <returns>Technology of group to filter on according to context. Will be null if filter is to not be applied.</returns>
        private static Technology? GetGroupTechnologyFilter(Technology targetGroupTechnology, AxisType axisType, bool synchronizeWithAllGroups)
        {
            // Water tank groups only synchronize distance positions with other water tank groups,
            // so positions from other technologies are left out.
            if (synchronizeWithAllGroups && axisType == AxisType.Ultrasound && targetGroupTechnology == Technology.ConventionalUltrasound)
            {
                // We must keep only positions taken from groups which are in water tank mode if the group to link positions with is in water tank mode.
                return Technology.ConventionalUltrasound;
            }

            return null;
        }
    }
}
