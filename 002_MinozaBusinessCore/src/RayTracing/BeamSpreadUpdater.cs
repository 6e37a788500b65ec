/*
 * Keeps an observable beam spread current. Most setters store their input and recompute at once.
 * The spread is computed only through the supplied calculator delegate. When a required input is
 * still unset, the published value is null. The updater also subscribes to the current probe
 * assembly's UpdateBeamSpread event, so changes inside that assembly trigger a new computation.
 */
using System;
using System.Collections.Generic;

using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

using FoundationCLI.Geometry3D;

using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.RayTracing
{
  internal sealed class BeamSpreadUpdater : IBeamSpreadUpdater, IDisposable
  {
    private readonly ObservableValue<IBeamSpread> _spread;
    private readonly IConventionalTransducerBuilder _transducerBuilder;
    /// <summary>
    /// Longitudinal is used until SetWaveType is called.
    /// </summary>
    private WaveType _waveType = WaveType.Longitudinal;

    private IReadOnlyList<IAScanLeg> _beamLegs;
    private IConventionalProbeAssemblyParameters _probeAssemblyParameters;
    private IProbePositioning _probePositioning;
    private CalculateSpreadHandler _spreadCalculator;
    private ISpecimen _specimen;
    private ISpecimenRaytracer _specimenRaytracer;
    private IBeamPositioning _beamPositioning;

    public IObservableValue<IBeamSpread> Spread => _spread;

    public BeamSpreadUpdater(IConventionalTransducerBuilder transducerBuilder)
    {
      _transducerBuilder = transducerBuilder ?? throw new ArgumentNullException(nameof(transducerBuilder));

      // At construction no inputs are set, so the initial published value is null. The value is
      // read-only to outside code, and only UpdateContour changes it.
      _spread = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<IBeamSpread>(DiagnosticSingleton.HandlePropertyLogging, ".ctor")
        .SetReadOnly(true)
        .SetValue(CalculateSpread())
        .BuildResult("Contour_Value");
    }

    public void Dispose()
    {
      // Detaches from the probe assembly first, so its later events no longer reach this instance.
      UnregisterFromUpdateBeamSpread();

      _spread.Dispose();
    }

    /// <summary>
    /// Stores the legs without recomputing; they take effect at the next UpdateContour.
    /// </summary>
    public void SetBeamLegs(IReadOnlyList<IAScanLeg> beamLegs)
    {
      _beamLegs = beamLegs;
    }

    public void SetProbeAssembly(IConventionalProbeAssemblyParameters probeAssemblyParameters, IProbePositioning probePositioning)
    {
      // Detaches from the previous assembly before replacing it. Otherwise the old assembly would
      // keep triggering updates, and setting the same assembly twice would subscribe twice.
      UnregisterFromUpdateBeamSpread();

      _probeAssemblyParameters = probeAssemblyParameters;
      _probePositioning = probePositioning;

      RegisterToUpdateBeamSpread();

      UpdateContour();
    }

    public void SetBeamSpreadCalculator(CalculateSpreadHandler spreadCalculator)
    {
      _spreadCalculator = spreadCalculator;
      UpdateContour();
    }

    public void SetSpecimen(ISpecimen specimen, ISpecimenRaytracer specimenRaytracer)
    {
      _specimen = specimen;
      _specimenRaytracer = specimenRaytracer;
      UpdateContour();
    }

    public void SetWaveType(WaveType waveType)
    {
      _waveType = waveType;
      UpdateContour();
    }

    /// <summary>
    /// Like SetBeamLegs, this does not recompute; the new positioning is used at the next
    /// UpdateContour.
    /// </summary>
    public void SetBeamPositioning(IBeamPositioning beamPositioning)
    {
      _beamPositioning = beamPositioning;
    }

    public void UpdateContour()
    {
      var beamSpread = CalculateSpread();
      _spread.SetValue(beamSpread);
    }

    private IBeamSpread CalculateSpread()
    {
      if (!CanCalculate())
      {
        return null;
      }

      return Calculate();
    }

    private IBeamSpread Calculate()
    {
      return _spreadCalculator.Invoke(_probeAssemblyParameters, _probePositioning, _specimen, _specimenRaytracer, _waveType, _beamLegs, _transducerBuilder, _beamPositioning);
    }

    /// <summary>
    /// Requires the specimen, the legs, the probe parameters, the probe positioning and the
    /// calculator. The raytracer and the beam positioning are not checked and are passed on even
    /// when null.
    /// </summary>
    private bool CanCalculate()
    {
      return IsSpecimenAndLegsInitialized() && IsProbeInitialized() && IsCalculatorInitialized();
    }

    private bool IsCalculatorInitialized()
    {
      return _spreadCalculator != null;
    }

    private bool IsProbeInitialized()
    {
      return _probeAssemblyParameters != null && _probePositioning != null;
    }

    private bool IsSpecimenAndLegsInitialized()
    {
      return _specimen != null && _beamLegs != null;
    }

    private void UnregisterFromUpdateBeamSpread()
    {
      if (_probeAssemblyParameters != null)
      {
        _probeAssemblyParameters.UpdateBeamSpread -= OnUpdateBeamSpread;
      }
    }

    private void RegisterToUpdateBeamSpread()
    {
      if (_probeAssemblyParameters != null)
      {
        _probeAssemblyParameters.UpdateBeamSpread += OnUpdateBeamSpread;
      }
    }

    /// <summary>
    /// Recomputes whenever the current probe assembly raises UpdateBeamSpread.
    /// </summary>
    private void OnUpdateBeamSpread()
    {
      UpdateContour();
    }
  }
}
