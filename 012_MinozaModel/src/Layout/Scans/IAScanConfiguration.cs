/*
 * Gathers what an A-scan view reads from the model. This includes the current and firing context,
 * the programmed A-scan start and range, and the reference amplitude with its tolerance. It also
 * covers toggles for grid, gates, legs and envelope, cell counts, part geometry, inspection,
 * specimen and unit system. Cursor pairs and data-cursor accessors come from Try methods that
 * return false when nothing is created.
 */
using System.Collections.Generic;

using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Data;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Scans
{
    internal interface IAScanConfiguration : IScanConfiguration
    {
        IValueProperty<IContext> CurrentContext { get; }
        /// <summary>
        /// Read-only, unlike CurrentContext above, which is a settable value property.
        /// </summary>
        IReadOnlyValueProperty<IContext> CurrentFiringContext { get; }
        IChoiceProperty<UltrasoundCorrectionType> GroupUltrasoundCorrectionType { get; }
        IBeamFormationPositioningProvider AngleCorrectedBeamFormationPositioningProvider { get; }

        INumericProperty<double> ProgrammedAScanStart { get; }
        INumericProperty<double> ProgrammedAScanRange { get; }
        INumericProperty<double> ReferenceAmplitude { get; }
        INumericProperty<double> ReferenceAmplitudeTolerance { get; }
        IValueProperty<double> PercentageMode { get; }
        IValueProperty<bool> ShowEnvelope { get; }
        IValueProperty<bool> ZoomingModeStatus { get; }

        IPatchAxisContainer PatchAxisContainer { get; }
        IInternalInspection Inspection { get; }

        bool TryCreateCursorPositionPair (AxisType axisType, out IPositionPairWithDelta positionPair);

        /// <summary>
        /// One numeric property per echo position, and the list itself is read-only.
        /// </summary>
        IReadOnlyList<INumericProperty<double>> EchoPositions { get; }

        /// <summary>
        /// Plain bool, unlike the neighbouring display toggles, which are value properties.
        /// </summary>
        bool ShowAxisTicks { get; }
        IValueProperty<bool> ShowGrid { get; }
        IValueProperty<bool> ShowGates { get; }
        IValueProperty<AscanGridColorType> GridColor { get; }
        INumericProperty<int> AmplitudeCellQuantity { get; }
        INumericProperty<int> UltrasoundCellQuantity { get; }

        IValueProperty<bool> ShowLegs { get; }
        IValueProperty<bool> ShowMultipleLegs { get; }
        IValueProperty<PartType> PartType { get; }
        IValueProperty<double> PlateThickness { get; }

        ISpecimen Specimen { get; }

        EmptyCyclePublisher EmptyCyclePublisher { get; }

        /// <summary>
        /// The out accessor is meaningful only when the method returns true.
        /// </summary>
        bool TryCreateDataCursorPosition (AxisType axisType, out IPositionAccessor positionAccessor);

        IReadOnlyValueProperty<UnitSystem> UnitSystem { get; }
    }
}
