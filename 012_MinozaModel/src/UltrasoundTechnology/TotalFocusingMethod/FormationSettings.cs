/*
 * Holds the TfmFormation built from the given business group, pipeline configurator, probe and
 * playback command manager, and disposes it when this object is disposed.
 */
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.Model.Probe;
using System;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
  internal sealed class FormationSettings : IDisposable
  {
    /// <summary>
    /// Created once in the constructor and never replaced, so every reader shares the same
    /// formation object.
    /// </summary>
    public TfmFormation Formation { get; }

    public FormationSettings(ITotalFocusingMethodContextGroup businessGroup, IBusinessPipelineConfigurator businessPipelineConfigurator, IInternalProbe probe, IPlaybackCommandManager playbackCommandManager)
    {
      Formation = new TfmFormation(businessGroup, businessPipelineConfigurator, probe, playbackCommandManager);
    }

    #region Dispose

    public void Dispose()
    {
      Formation.Dispose();
    }

    #endregion
  }
}
