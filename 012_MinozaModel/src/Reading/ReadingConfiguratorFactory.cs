/*
 * Builds reading configurators, both general and calibration, that all share one reading accessor
 * factory created in the constructor. The constructor rejects missing required dependencies, keeps
 * the ones the configurators need, and hands the rest only to that accessor factory. Each Create
 * call makes a new configurator from the stored dependencies, the given group and the current
 * IsExecutingTests value. SetGroup redirects the shared accessor factory.
 */
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Reading.Accessor;
using Minoza.Model.UltrasoundTechnology;
using System;
using Minoza.Model.Specimen;
using Minoza.Model.Position;
using Minoza.Model.Data;
using Minoza.Model.Playback;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Reading
{
    /// <summary>
    /// Reading configurator factory
    /// </summary>
    internal class ReadingConfiguratorFactory : ICalibrationReadingConfiguratorFactory
    {
        /// <summary>
        /// Created once in the constructor and passed to every configurator this factory makes, so
        /// they all hold the same instance.
        /// </summary>
        private readonly ReadingAccessorFactory _readingAccessorFactory;
        private readonly IReadingSource _readingSource;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly IReadingDescriptorFactory _readingDescriptorFactory;
        private readonly IInternalSpecimen _specimen;
        private readonly IPlaybackCommandManager _playbackCommandManager;

        /// <summary>
        /// Read at each Create call and assigned to the new configurator; changing it later does
        /// not change the value already given to configurators created earlier.
        /// </summary>
        public bool IsExecutingTests { get; set; }

        /// <summary>Initializes a new instance of the <see cref="ReadingConfiguratorFactory"/> class.</summary>
        /// <param name="readingSource">The reading source.</param>
        /// <param name="group">The group.</param>
        public ReadingConfiguratorFactory(ICScanDataAccessor cScanDataAccessor, IAScanDataAccessor aScanDataAccessor, IReadingSource readingSource, IReadingDescriptorFactory readingDescriptorFactory,
                                            IBusinessPipelineConfigurator businessPipelineConfigurator, IInternalGroup group, IValueProperty<double> percentageMode,
                                            IPlaybackCommandManager playbackCommandManager = null, IValueProperty<int> thicknessEchoQuantity = null,
                                            IInternalSpecimen specimen = null, IInternalPositionAccessorBuilder positionAccessorBuilder = null, ICursorPositions oldCursorPositions = null)
        {
            // cScanDataAccessor, readingSource, readingDescriptorFactory,
            // businessPipelineConfigurator, group and percentageMode are required; the parameters
            // with null defaults are optional and passed on as given.
            if(cScanDataAccessor == null)
            {
                throw new ArgumentNullException(nameof(cScanDataAccessor));
            }

            if (readingSource == null)
            {
                throw new ArgumentNullException(nameof(readingSource));
            }

            readingDescriptorFactory.ThrowIfNull(nameof(readingDescriptorFactory));

            if (businessPipelineConfigurator == null)
            {
                throw new ArgumentNullException(nameof(businessPipelineConfigurator));
            }

            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            percentageMode.ThrowIfNull(nameof(percentageMode));

            _readingSource = readingSource;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _readingDescriptorFactory = readingDescriptorFactory;
            _specimen = specimen;
            _playbackCommandManager = playbackCommandManager;

            // The accessors, group, thickness echo quantity, position builder, old cursor
            // positions and percentage mode go only to the accessor factory; this class keeps no
            // other reference to them.
            _readingAccessorFactory = new ReadingAccessorFactory(cScanDataAccessor, aScanDataAccessor, group, thicknessEchoQuantity, specimen, positionAccessorBuilder, oldCursorPositions, percentageMode);
        }

        public ICalibrationReadingConfigurator CreateCalibrationReadingConfigurator(IInternalGroup group)
        {
            // Satisfies the calibration factory interface by delegating, so callers get the
            // calibration configurator built below.
            return CreateInternalCalibrationReadingConfigurator(group);
        }

        internal void SetGroup(IInternalGroup group)
        {
            // Forwards to the shared accessor factory, which configurators already created by this
            // factory also hold.
            _readingAccessorFactory.SetGroup(group);
        }

        /// <summary>Creates a configurator for the statistics feature.</summary>
        /// <param name="group">The group.</param>
        /// <returns>The configurator.</returns>
        internal ReadingsConfigurator CreateInternalReadingConfigurator(IInternalGroup group)
        {
            // Each call returns a new configurator; only the group varies between calls, and the
            // other dependencies are the ones stored by the constructor.
            return new ReadingsConfigurator(_readingAccessorFactory, _readingSource, _businessPipelineConfigurator, _readingDescriptorFactory, group,
                                            _specimen, _playbackCommandManager)
            {
                IsExecutingTests = IsExecutingTests
            };
        }

        private CalibrationReadingsConfigurator CreateInternalCalibrationReadingConfigurator(IInternalGroup group)
        {
            // Takes the same arguments as the general configurator but builds the calibration
            // variant.
            return new CalibrationReadingsConfigurator(_readingAccessorFactory, _readingSource, _businessPipelineConfigurator, _readingDescriptorFactory, group,
                                                        _specimen, _playbackCommandManager)
            {
                IsExecutingTests = IsExecutingTests
            };
        }
    }
}
