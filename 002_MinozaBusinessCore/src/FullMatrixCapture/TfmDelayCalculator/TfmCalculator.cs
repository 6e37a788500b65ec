/*
 * Wraps a delay calculator facade and runs TFM and VSA computations against one current parameter
 * set: aim maps, delay coefficients, VSA programming delays and min/max delay bounds. The
 * Parameters setter, or SetParametersForGroup, must run before any calculation, because every
 * public Calculate method reads _parameters. The setter rebuilds the facade through the nested
 * Factory when the calculator type changes, then pushes TfmSetup into it. Facade failures are
 * caught here and become empty arrays, empty lists, NaN sensitivity or error statuses, with a
 * crash report written when the optional serializer exists. Aim calculations also rewrite the
 * Scatterer held by the parameters before calling the facade.
 */
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FullMatrixCapture.Tfm;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Data;
using DelayCalculatorCLI;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Minoza.Model;
using FoundationCLI.Geometry3D;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator
{
    internal class TfmCalculator : ITfmCalculator
    {
        /// <summary>
        /// Type of the facade currently in _calculator; UpdateCalculatorIfNeeded compares it with
        /// the incoming parameters' type to decide whether the facade must be rebuilt.
        /// </summary>
        private CalculatorType _calculatorType;
        /// <summary>
        /// Set by SetParametersForGroup; when not null it is converted to meters and added to both
        /// reachable index bounds of a partially invalid status, and when null the bounds are
        /// reported unshifted.
        /// </summary>
        private BaseUtil.Net.Value.IBoundedValue<double> _indexOffset;

        /// <summary>
        /// Factory builds the facade with its boolean flag true for Cod and Aod and false for
        /// Parallel, so Cod and Aod differ only in the recorded type, not in the facade flag.
        /// </summary>
        public enum CalculatorType
        {
            Parallel,
            Cod,
            Aod
        }

        /// <summary>
        /// Replaced when the calculator type changes, or by an unconfigured Parallel facade when
        /// SetConfiguration throws; every calculation goes through whichever instance is current.
        /// </summary>
        protected ITFMDelayCalculatorFacade _calculator;
        protected TfmCalculatorParametersBase _parameters;

        /// <summary>
        /// May be null; every use is null-conditional, so with no serializer the setup dumps, aim
        /// dumps and crash reports are simply skipped.
        /// </summary>
        private readonly TfmCalculatorSerializer _serializer;

        /// <summary>
        /// Reading returns whatever was last stored, which is null until the first assignment when
        /// the public constructor was used.
        /// </summary>
        public TfmCalculatorParametersBase Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Parameters");
                }
                // The setter never stores the value itself; UpdateCalculatorIfNeeded assigns
                // _parameters and configures the facade.
                UpdateCalculatorIfNeeded(value);
            }
        }

        /// <inheritdoc />
        public CalculatorType GetCalculatorType()
        {
            // Stryker disable once Statement : Rule is type dependent: _calculatorType
            return _calculatorType;
        }

        public TfmCalculator()
        {
            // _parameters is still null here, so Factory records Parallel and builds the facade
            // with its flag false.
            _calculator = Factory.Create( _parameters, out _calculatorType );

            // The serializer exists only when one of the two debug options is on, so production
            // runs carry no diagnostic output.
            if( Minoza.Model.DebugOptions.TfmCalcSerializeSetup || Minoza.Model.DebugOptions.TfmCalcSerializeAim )
            {
                _serializer = new TfmCalculatorSerializer();
            }
        }

        /// <summary>
        /// Takes an already built facade and its type as given, and always creates a serializer,
        /// unlike the public constructor.
        /// </summary>
        protected TfmCalculator( ITFMDelayCalculatorFacade calculatorFacade, CalculatorType type )
        {
            _calculator = calculatorFacade;
            _calculatorType = type;
            _serializer = new TfmCalculatorSerializer();
        }

        public override string ToString()
        {
            // Falls back to the literal "null" when no parameters have been assigned yet.
            return _parameters?.ToString() ?? "null";
        }

        ///<inheritdoc/>
        public virtual double[,] CalculateAim( uint groupId, out double sensitivityIndex, bool isScattererDirectional, double scattererAngle )
        {
            double[,] result;

            // Plane-wave imaging routes to the overloads that pass VsaParameters to the facade;
            // every other capture type uses only grid, ray and active-element data.
            if( _parameters.MatrixCaptureType == MatrixCaptureType.PlaneWaveImaging )
            {
                result = isScattererDirectional ?
                         CalculateAimWithScattererDirectional( out sensitivityIndex, scattererAngle, _parameters.GridInfoForAim, _parameters.VsaParameters ) :
                         CalculateAimWithoutScattererDirectional( out sensitivityIndex, _parameters.GridInfoForAim, _parameters.VsaParameters );
            }
            else
            {
                result = isScattererDirectional ?
                         CalculateAimWithScattererDirectional( out sensitivityIndex, scattererAngle, _parameters.GridInfoForAim ) :
                         CalculateAimWithoutScattererDirectional( out sensitivityIndex, _parameters.GridInfoForAim );
            }
            // Failing aim paths return a 0 by 0 array, whose Length is 0, so setup and aim are
            // serialized only for a successfully computed map.
            if(result.Length != 0)
            {
                _serializer?.SerializeSetupIfRequested( _parameters, nameof( CalculateAim ) );
                _serializer?.SerializeAimIfRequested( result );
            }

            return result;
        }

        ///<inheritdoc/>
        public virtual CalculatorCoefficients CalculateCoefficientsTfmDelays( uint groupId )
        {
            // Each public Calculate method dumps the current setup before computing, tagged with
            // its own name, so a dump exists even when the computation then fails.
            _serializer?.SerializeSetupIfRequested( _parameters, nameof( CalculateCoefficientsTfmDelays ) );
            return CalculateCoefficientsTfmDelays( _parameters.GridInfoForDelays, _parameters.PairRayInfo, _parameters.PairActiveElements );
        }

        ///<inheritdoc/>
        public virtual CalculatorCoefficients CalculateCoefficientsVsaDelays( uint groupId )
        {
            _serializer?.SerializeSetupIfRequested( _parameters, nameof( CalculateCoefficientsVsaDelays ) );

            return CalculateCoefficientsVsaDelays( _parameters.GridInfoForDelays, _parameters.PairRayInfo, _parameters.VsaParameters );
        }

        ///<inheritdoc/>
        public virtual List<List<double>> CalculateVsaProgrammingDelays( uint groupId )
        {
            _serializer?.SerializeSetupIfRequested( _parameters, nameof( CalculateVsaProgrammingDelays ) );

            return CalculateVsaProgrammingDelays( _parameters.VsaParameters );
        }

        /// <inheritdoc/>
        public virtual PairBoundsDelays CalculateMinMaxDelaysFromCoefficients( uint groupId, CalculatorCoefficients coefficients )
        {
            _serializer?.SerializeSetupIfRequested( _parameters, nameof( CalculateMinMaxDelaysFromCoefficients ) );
            try
            {
                var pairCoefficients = coefficients.PairCoefficients;
                if( pairCoefficients is null )
                {
                    // There is no need to run the calculations, we won't use it plus the cs-wrapper (3.15.0.77) would return incorrect values.
                    return new PairBoundsDelays();
                }

                // Uses the delay grid, not the aim grid, so the bounds match the grid the
                // coefficients were computed on.
                PairBoundsDelays delays = _calculator.CalculateMinMaxDelaysFromCoefficients( pairCoefficients, _parameters.GridInfoForDelays );
                // Builds a new PairBoundsDelays from the transmission and reception bounds of the
                // facade result rather than returning that result object.
                return new PairBoundsDelays( delays.GetBounds( TransmitReceiveMode.Transmission ), delays.GetBounds( TransmitReceiveMode.Reception ) );
            }
            catch( Exception ex )
            {
                // Any exception, including one raised by reading PairCoefficients from a null
                // coefficients argument, yields an empty PairBoundsDelays.
                _serializer?.WriteCrashReportIfRequested( ex, _parameters, nameof( CalculateMinMaxDelaysFromCoefficients ) );
                return new PairBoundsDelays();
            }
        }

        ///<inheritdoc/>
        public virtual void SetParametersForGroup( TotalFocusingMethodContextGroup contextGroup )
        {
            // Order matters: assigning Parameters may rebuild the facade, and the offset only
            // matters later when a partially invalid status is built.
            Parameters = contextGroup.CalculatorParameters;
            SetIndexOffset( contextGroup.IndexOffset );
        }

        /// <inheritdoc />
        public void WriteParams( string filePathName, [CallerMemberName] string callerMemberName = "" )
        {
            // Passes null as the second argument and does nothing when no serializer exists.
            _serializer?.WriteParametersToFile( filePathName, null, _parameters, callerMemberName );
        }

        /// <summary>
        /// Rebuilds only on a type change: with a Parallel facade and Cod parameters, Factory
        /// creates a facade with its flag true and records Cod; with the same type, the existing
        /// facade is kept and only reconfigured.
        /// </summary>
        protected virtual void UpdateCalculatorIfNeeded( TfmCalculatorParametersBase parameters )
        {
            if( _calculatorType != parameters.CalculatorType )
            {
                _calculator = Factory.Create( parameters, out _calculatorType );
            }

            // Stored before SetConfiguration so the crash report carries the new parameters, and
            // they stay current even when configuration fails.
            _parameters = parameters;

            try
            {
                _calculator.SetConfiguration( _parameters.TfmSetup );
            }
            catch( Exception ex )
            {
                // Falls back to an unconfigured Parallel facade and records Parallel, so
                // _calculatorType can then differ from _parameters.CalculatorType; the next
                // assignment of Cod or Aod parameters rebuilds the facade.
                _calculator = Factory.Create( null, out _calculatorType );
                _serializer?.WriteCrashReportIfRequested( ex, _parameters, nameof( UpdateCalculatorIfNeeded ) );
            }
        }

        private void SetIndexOffset( BaseUtil.Net.Value.IBoundedValue<double> indexOffset )
        {
            _indexOffset = indexOffset;
        }

        /// <summary>
        /// Directional aim for non plane-wave captures: marks the scatterer planar at the given
        /// angle, then asks the facade for the zone of influence with the directional flag true and
        /// the angle converted from degrees.
        /// </summary>
        private double[,] CalculateAimWithScattererDirectional( out double sensitivityIndex, double scattererAngle, GridInformation gridInformation )
        {
            try
            {
                // Changes the Scatterer object held by _parameters, so the change is seen by every
                // parameters object sharing that instance, including copies made by the base copy
                // constructor.
                SetPlanarScattererParameters( scattererAngle );

                return _calculator.CalculateZoneOfInfluence( gridInformation, _parameters.PairRayInfo, _parameters.PairActiveElements, true,
                                                             Angle.FromDegrees( scattererAngle ), out sensitivityIndex );
            }
            catch( Exception ex )
            {
                _serializer?.WriteCrashReportIfRequested( ex, _parameters, nameof( CalculateAimWithScattererDirectional ) );
                // NaN sensitivity and a 0 by 0 map mark the failure; CalculateAim then skips
                // serialization.
                sensitivityIndex = double.NaN;
                return new double[0, 0];
            }
        }

        /// <summary>
        /// Non-directional aim: resets the scatterer to spherical with a 0 degree angle and passes
        /// false for the directional flag.
        /// </summary>
        private double[,] CalculateAimWithoutScattererDirectional( out double sensitivityIndex, GridInformation gridInformation )
        {
            try
            {
                SetSphericalScattererParameters();
                return _calculator.CalculateZoneOfInfluence( gridInformation, _parameters.PairRayInfo, _parameters.PairActiveElements, false, out sensitivityIndex );
            }
            catch( Exception ex )
            {
                _serializer?.WriteCrashReportIfRequested( ex, _parameters, nameof( CalculateAimWithoutScattererDirectional ) );
                sensitivityIndex = double.NaN;
                return new double[0, 0];
            }
        }

        /// <summary>
        /// Plane-wave variant of the non-directional aim; the facade overload takes the VSA setup
        /// in place of the boolean directional flag.
        /// </summary>
        private double[,] CalculateAimWithoutScattererDirectional( out double sensitivityIndex, GridInformation gridInformation, VirtualSourceApertureSetup vsaParameters )
        {
            try
            {
                SetSphericalScattererParameters();
                return _calculator.CalculateZoneOfInfluence( gridInformation, _parameters.PairRayInfo, _parameters.PairActiveElements, vsaParameters, out sensitivityIndex );
            }
            catch( Exception ex )
            {
                _serializer?.WriteCrashReportIfRequested( ex, _parameters, nameof( CalculateAimWithoutScattererDirectional ) );
                sensitivityIndex = double.NaN;
                return new double[0, 0];
            }
        }

        /// <summary>
        /// Compute the aim only around a plane whose angle is <paramref name="scattererAngle"/>
        /// </summary>
        /// <param name="sensitivityIndex">[OUT] sensitivity index</param>
        /// <param name="scattererAngle">Angle of the scatterer in degrees</param>
        /// <param name="gridInformation"></param>
        /// <returns>Returns the aim map; in case of error, it returns an empty array</returns>
        private double[,] CalculateAimWithScattererDirectional( out double sensitivityIndex, double scattererAngle, GridInformation gridInformation, VirtualSourceApertureSetup vsaParameters )
        {
            try
            {
                SetPlanarScattererParameters( scattererAngle );
                // This facade overload takes the VSA setup and the angle, with no directional
                // flag.
                return _calculator.CalculateZoneOfInfluence( gridInformation, _parameters.PairRayInfo, _parameters.PairActiveElements, vsaParameters, Angle.FromDegrees( scattererAngle ),
                                                             out sensitivityIndex );
            }
            catch( Exception ex )
            {
                _serializer?.WriteCrashReportIfRequested( ex, _parameters, nameof( CalculateAimWithScattererDirectional ) );
                sensitivityIndex = double.NaN;
                return new double[0, 0];
            }
        }

        /// <summary>
        /// Never throws: a facade exception becomes a FatalError status carrying the exception
        /// message, and a result without an error comes back filled by the unsafe helper.
        /// </summary>
        private CalculatorCoefficients CalculateCoefficientsTfmDelays( GridInformation gridInformation, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements )
        {
            CalculatorCoefficients result = new CalculatorCoefficients();

            try
            {
                UnsafeCalculateCoefficientsTfmDelays( gridInformation, pairRayInformation, pairActiveElements, result );
            }
            catch( Exception ex )
            {
                _serializer?.WriteCrashReportIfRequested( ex, _parameters, nameof( CalculateCoefficientsTfmDelays ) );

                IComputationZoneStatus crashStatus = new ComputationZoneStatus( ZoneStatusType.FatalError, ex.Message );
                result.SetError( crashStatus );
            }

            return result;
        }

        /// <summary>
        /// Fills the caller's result in place: coefficients are stored only when the combined
        /// transmission and reception status is Valid; otherwise the combined error is stored and
        /// the computed coefficients are dropped.
        /// </summary>
        private void UnsafeCalculateCoefficientsTfmDelays( GridInformation gridInformation, PairRayInformation pairRayInformation, PairActiveElements pairActiveElements,
                                                           CalculatorCoefficients dualCoefficients )
        {
            IPairCoefficients coefficients = _calculator.CalculateCoefficientsTFMDelays( gridInformation, pairRayInformation, pairActiveElements, out var pairReachableStatus );

            IComputationZoneStatus transmissionStatus = ToComputationZoneStatus( pairReachableStatus, TransmitReceiveMode.Transmission );
            IComputationZoneStatus receptionStatus = ToComputationZoneStatus( pairReachableStatus, TransmitReceiveMode.Reception );

            IComputationZoneStatus combined = ComputationZoneStatus.Combine( transmissionStatus, receptionStatus );

            if( combined.Type == ZoneStatusType.Valid )
            {
                dualCoefficients.SetCoefficients( coefficients );
            }
            else
            {
                dualCoefficients.SetError( combined );
            }
        }

        /// <summary>
        /// Same status logic as the TFM coefficient path, inlined, using the VSA setup instead of
        /// active elements; failures become a FatalError status.
        /// </summary>
        private CalculatorCoefficients CalculateCoefficientsVsaDelays( GridInformation gridInformation, PairRayInformation pairRayInformation, VirtualSourceApertureSetup vsaSetup )
        {
            CalculatorCoefficients result = new CalculatorCoefficients();

            try
            {
                IPairCoefficients coefficients = _calculator.CalculateCoefficientsVsaDelays( gridInformation, pairRayInformation, vsaSetup, out var pairReachableStatus );

                IComputationZoneStatus transmissionStatus = ToComputationZoneStatus( pairReachableStatus, TransmitReceiveMode.Transmission );
                IComputationZoneStatus receptionStatus = ToComputationZoneStatus( pairReachableStatus, TransmitReceiveMode.Reception );

                IComputationZoneStatus combined = ComputationZoneStatus.Combine( transmissionStatus, receptionStatus );

                if( combined.Type == ZoneStatusType.Valid )
                {
                    result.SetCoefficients( coefficients );
                }
                else
                {
                    result.SetError( combined );
                }
            }
            catch( Exception ex )
            {
                _serializer?.WriteCrashReportIfRequested( ex, _parameters, nameof( CalculateCoefficientsVsaDelays ) );

                IComputationZoneStatus crashStatus = new ComputationZoneStatus( ZoneStatusType.FatalError, ex.Message );
                result.SetError( crashStatus );
            }

            return result;
        }

        /// <summary>
        /// Flattens the facade's laws into one inner list per law, holding each element's emitter
        /// delay in ElementDelays order; two laws of three elements give two lists of three delays.
        /// Any exception yields an empty outer list.
        /// </summary>
        private List<List<double>> CalculateVsaProgrammingDelays( VirtualSourceApertureSetup vsaSetup )
        {
            try
            {
                List<List<double>> delays = new List<List<double>>();

                var pwiLaws = _calculator.CalculateVSADelays( vsaSetup );

                for( int i = 0; i < pwiLaws.Length; i++ )
                {
                    // Presizes each inner list to the element count, and adding it before the loop
                    // keeps delays[i] aligned with pwiLaws[i].
                    delays.Add( new List<double>( pwiLaws[i].ElementDelays.Count ) );

                    foreach( Elements element in pwiLaws[i].ElementDelays )
                    {
                        delays[i].Add( element.Emitter.Delay );
                    }
                }

                return delays;
            }
            catch( Exception ex )
            {
                _serializer?.WriteCrashReportIfRequested( ex, _parameters, nameof( CalculateVsaProgrammingDelays ) );
                return new List<List<double>>();
            }
        }

        /// <summary>
        /// Maps one direction's reachability to a status: entirely unreachable gives
        /// TotallyInvalid, partly reachable gives PartiallyInvalid with index bounds, fully
        /// reachable gives the shared ValidStatus.
        /// </summary>
        private ComputationZoneStatus ToComputationZoneStatus( PairReachableStatus pairReachableStatus, TransmitReceiveMode transmitReceiveMode )
        {
            ReachableStatus reachableStatus = pairReachableStatus.GetReachableStatus( transmitReceiveMode );

            if( reachableStatus.IsEntireUnreachable() )
            {
                return new ComputationZoneStatus( ZoneStatusType.TotallyInvalid, "Could not determine coefficients in transmission for requested zone." );
            }

            if( !reachableStatus.IsEntireReachable() )
            {
                return CreatePartiallyInvalidStatus( reachableStatus );
            }

            return ComputationZoneStatus.ValidStatus;
        }

        /// <summary>
        /// Reports the reachable index range, shifted by the group offset when one is set:
        /// reachable bounds 0.010 and 0.040 with an offset that converts to 0.005 m become 0.015
        /// and 0.045.
        /// </summary>
        private ComputationZoneStatus CreatePartiallyInvalidStatus( ReachableStatus reachableStatus )
        {
            double minIndex = reachableStatus.GetMinIndexReachable();
            double maxIndex = reachableStatus.GetMaxIndexReachable();

            if( _indexOffset != null )
            {
                double offset = BaseUtil.Net.Unit.UnitUtils.Convert( _indexOffset.Value, _indexOffset.Unit, UnitType.Meter );
                minIndex += offset;
                maxIndex += offset;
            }

            return new ComputationZoneStatus( ZoneStatusType.PartiallyInvalid, "Could not determine coefficients for requested zone.", minIndex, maxIndex );
        }

        /// <summary>
        /// Single place deciding the facade flag and the recorded type; a null parameter set gives
        /// Parallel with the flag false, and Aod gives Aod with the flag true.
        /// </summary>
        private static class Factory
        {
            internal static ITFMDelayCalculatorFacade Create( TfmCalculatorParametersBase param, out CalculatorType type )
            {
                type = param?.CalculatorType ?? CalculatorType.Parallel;
                return new TFMDelayCalculatorFacade( param != null && ( param.CalculatorType == CalculatorType.Cod || param.CalculatorType == CalculatorType.Aod ) );
            }
        }

        /// <summary>
        /// Spherical scatterers carry no direction, so the angle is forced to 0 to avoid leaving
        /// the last planar angle behind.
        /// </summary>
        private void SetSphericalScattererParameters()
        {
            _parameters.Scatterer.Type = ScattererType.Spherical;
            _parameters.Scatterer.AngleInDegrees = 0.0;
        }

        /// <summary>
        /// The angle is stored in degrees, the same value that is later converted with
        /// Angle.FromDegrees for the facade call.
        /// </summary>
        private void SetPlanarScattererParameters( double scattererAngle )
        {
            _parameters.Scatterer.Type = ScattererType.Planar;
            _parameters.Scatterer.AngleInDegrees = scattererAngle;
        }
    }
}
