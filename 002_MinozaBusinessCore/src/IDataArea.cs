using System;
using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Abstraction of a readonly core data area.
    /// </summary>
    /// <remarks>
    /// The data area represents the domain in which acquired data can be stored onto.
    /// It is constructed as hi-way junction of low-way (<see cref="IReadOnlyDiscreteAxis"/>).
    /// It allows to do some axis merging depending of the formation requirements.
    /// </remarks>
    public interface IDataArea
    {
        /// <summary>
        /// Start value of the scan axis.
        /// </summary>
        IBoundedValue<double> ScanStart { get; }

        /// <summary>
        /// End value of the scan axis.
        /// </summary>
        IBoundedValue<double> ScanEnd { get; }

        /// <summary>
        /// Resolution value of the scan axis.
        /// </summary>
        IBoundedValue<double> ScanResolution { get; }

        /// <summary>
        /// Scan patch <see cref="IReadOnlyDiscreteAxis"/>.
        /// </summary>
        IReadOnlyDiscreteAxis ScanAxis { get; }

        /// <summary>
        /// Start value of the index axis.
        /// </summary>
        IBoundedValue<double> IndexStart { get; }

        /// <summary>
        /// End value of the index axis.
        /// </summary>
        IBoundedValue<double> IndexEnd { get; }

        /// <summary>
        /// Min allowed value of the resolution value of the index axis.
        /// </summary>
        IBoundedValue<double> IndexResolution { get; }

        /// <summary>
        /// Resolution value of the index axis that will be applied in presentation layer, according to grid's resolution.
        /// </summary>
        IObservableValue<double> IndexCellResolution { get; }

        /// <summary>
        /// Indicates that the index start value must be considered as a position referenced to 0
        /// and not to be shifted between the firing and first beam to 0.
        /// </summary>
        IObservableValue<bool> IsIndexStartReferencedToZero { get; }

        /// <summary>
        /// Index patch <see cref="IReadOnlyDiscreteAxis"/>.
        /// </summary>
        IReadOnlyDiscreteAxis IndexAxis { get; }

        /// <summary>
        /// Indicates if the index axis is merged between groups.
        /// </summary>
        bool IsIndexAxisMerged { get; }

        /// <summary>
        /// Activation of the first beam to 0 index position offset. Used to discriminate the first beam to 0 from the focal
        /// depth being used to set the first beam to 0.
        /// </summary>
        bool IsFirstBeamToZeroIndexOffsetActive { get; set; }

        /// <summary>
        /// Gets the firing context from the scan and the index on the <see cref="IDataArea"/>.
        /// </summary>
        /// <param name="scanPosition">Scan axis position.</param>
        /// <param name="indexPosition">Index axis position.</param>
        /// <param name="firingContext">Corresponding firing context, -1 if not found.</param>
        /// <returns>Operation result.</returns>
        bool GetFiringContextFromPatchPosition(int scanPosition, int indexPosition, out int firingContext);

        /// <summary>
        /// Gets the firing context from the scan and the index on the <see cref="IDataArea"/>.
        /// </summary>
        /// <param name="scanPosition">Scan axis position.</param>
        /// <param name="indexPosition">Index axis position.</param>
        /// <param name="unit"> Unit used for scanPosition and indexPosition.</param>
        /// <param name="firingContext">Corresponding firing context, -1 if not found.</param>
        /// <returns>Operation result.</returns>
        bool GetFiringContextFromDistancePosition(double scanPosition, double indexPosition, UnitType unit, out int firingContext);

        /// <summary>
        /// Give the index axis size
        /// </summary>
        double GetDataAreaIndexFormationSize();
    }
}
