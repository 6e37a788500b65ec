/*
 * Describes where encoder axes sit for raw cycle data: one or two encoder definitions, optional
 * groups and raw cycle file, and overlap and raster flags. Setting EncoderDefinitions refills the
 * list in place and turns raster support on when exactly two definitions arrive. Validate checks
 * the axis count and step counts. When any group has TFM columns, it also requires the raster and
 * overlap flags to match. Clone throws unless the watcher reports the calling thread as owner.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.DataComponent.RawData;
using Minoza.DataComponent.ProcessConfiguration.Shared;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class EncoderPlacementConfiguration : ClearableBase, IConfiguration<EncoderPlacementConfiguration>
    {
        /// <summary>
        /// MemberwiseClone copies this reference, so a clone checks ownership against the same
        /// watcher as its source.
        /// </summary>
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();
        private List<EncoderDefinition> _encoderDefinitions;
        public IRawCycleFile RawCycleFile { get; set; }
        public bool FileOptionDisableSave { get; set; }
        public bool ActivateOverlapSupport { get; set; } = true;
        public bool ActivateRasterSupport { get; internal set; }
        public double IndexResolution { get; set; }
        public IReadOnlyList<EncoderDefinition> EncoderDefinitions
        {
            get { return _encoderDefinitions; }
            // Clearing and refilling keeps the list instance, so a reference returned earlier by
            // the getter shows the new contents. Raster support is only switched on here, never
            // off: setting one definition after two leaves ActivateRasterSupport true.
            set
            {
                if ( value == null )
                {
                    throw new ArgumentNullException(nameof(value));
                }
                _encoderDefinitions.Clear();
                _encoderDefinitions.AddRange( value );
                if (_encoderDefinitions.Count == 2)
                {
                    ActivateRasterSupport = true;
                }
            }
        }
        public IReadOnlyList<Group> Groups { get; set; }
        public Func<int, IReadOnlyList<int>> GetPositionBeamScanOffsetByGroup { get; set; }

        public EncoderPlacementConfiguration( IRawCycleFile rawCycleFile = null ) 
        {
            RawCycleFile = rawCycleFile;
            _encoderDefinitions = new List<EncoderDefinition>();
        }

        public EncoderPlacementConfiguration Clone()
        {
            ValidateThread();
            // Flags, Groups, RawCycleFile and the delegate are copied by reference; only the
            // encoder list is duplicated, so setting definitions on one copy leaves the other
            // unchanged.
            var clone = this.MemberwiseClone() as EncoderPlacementConfiguration;
            clone._encoderDefinitions = new List<EncoderDefinition>( _encoderDefinitions );
            return clone;
        }
        public void Validate()
        {
            // Accepts one or two definitions: three throw NotSupportedException and zero throws
            // ArgumentException.
            if ( _encoderDefinitions.Count > 2 )
            {
                throw new NotSupportedException( $"No more than 2 dimensions is supported for now" );
            }

            if ( _encoderDefinitions.Count <= 0 )
            {
                throw new ArgumentException( $"Configuration cannot have zero encoder" );
            }

            foreach ( EncoderDefinition encoderDefinition in _encoderDefinitions )
            {
                // Comparing against double.Epsilon makes a StepCount of 0 or any negative value
                // fail.
                if ( encoderDefinition.StepCount <= double.Epsilon )
                {
                    throw new ArgumentException( $"StepCount can not be zero" );
                }
            }

            // Checked only when a group has a non-zero TfmColumnCount. For example, a single axis
            // leaves raster off, so overlap must be set false, because its default of true fails
            // here.
            if ( HasTfm() && ActivateRasterSupport != ActivateOverlapSupport )
            {
                throw new ArgumentException($"In Tfm, overlap must be active in raster and inactive when not in raster.");
            }
        }
        public override string ToString()
        {
            return GetDescription().ToString();
        }
        public ISerializableDescription GetDescription()
        {
            // EncoderPlacementConfiguration
            string typeName = nameof(EncoderPlacementConfiguration);
            var leaves = new Dictionary<string, IReadOnlyCollection<string>>()
            {
                { "Encoders", _encoderDefinitions.Select( encoder => $"ID: {encoder.EncoderId}, Step/PatchPosition: {encoder.StepCount}" ).ToArray() }
            };
            var branches = new List<ISerializableDescription>();
            if ( RawCycleFile != null )
            {
                branches.AddRange( new[]
                {
                    new SerializableDescription( nameof(RawCycleFile), null, null )
                } );
            }

            return new SerializableDescription( typeName, leaves, branches );
        }

        private bool HasTfm()
        {
            // Null Groups counts as having no TFM.
            if (Groups == null)
            {
                return false;
            }

            foreach ( Group group in Groups )
            {
                if ( group.TfmColumnCount != 0 )
                {
                    return true;
                }
            }

            return false;
        }
        
        private void ValidateThread()
        {
            if ( !_watcher.IsOwnedByCurrentThread() )
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }
    }
}
