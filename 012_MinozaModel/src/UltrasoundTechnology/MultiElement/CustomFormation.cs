/*
 * A phased-array conventional formation used for custom beam formation: it inherits all wiring
 * from its base class and adds an observable law file name. SetFileName writes that name, and
 * UpdateCurrentContext moves the A-scan window to the selected context only while the group's
 * formation type is Custom. Dispose releases the name property before the base class cleans up.
 */
using BaseUtil.Net;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Probe;
using System;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
  internal sealed class CustomFormation : FormationPhasedArrayConventionalBase, ICustomFormation
  {
    #region Members

    /// <summary>
    /// Exposed read-only through LawFilename, so SetFileName is the only writer; it is disposed in
    /// Dispose.
    /// </summary>
    private readonly ValueProperty<string> _lawFileName;
    #endregion

    #region Public Properties

    public IReadOnlyValueProperty<string> LawFilename
    {
      get {  return _lawFileName; }
    }
    #endregion

    internal CustomFormation(
      IPhasedArrayConventionalContextGroup businessGroup,
      IInternalAScanWindow ascanWindow,
      IInternalDataFilteringConfiguration dataFilteringConfiguration,
      ISynchronizedBusinessContextAndGateList contextsAndGates,
      IRayTracingAccessor rayTracing,
      IInternalProbe probe,
      Func<ScopeWrapper> pauseBeamGenerationWrapper)
      : base(
      businessGroup, 
      ascanWindow, 
      dataFilteringConfiguration, 
      contextsAndGates,
      rayTracing,
      probe,
      pauseBeamGenerationWrapper)
    {
      // The property starts as an empty string rather than null, so readers of LawFilename always
      // get a string until SetFileName stores something else.
      _lawFileName = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<string>(null).SetValue("").BuildResult("_lawFileName");
    }

    /// <summary>
    /// Does nothing unless the group uses custom formation. Otherwise the A-scan window
    /// follows the currently selected context ID.
    /// </summary>
    public void UpdateCurrentContext()
    {
      if(InternalBusinessGroup.BeamFormationType.Value != FormationType.Custom)
      {
        // Any other formation type leaves the A-scan window on whatever context it already shows.
        return;
      }
      InternalAScanWindow.UpdateCurrentContext(Contexts.ContextSelector.SelectedContextID.Value);
    }

    public void SetFileName(string fileName)
    {
      // Assigning Value goes through the property, so anyone observing LawFilename sees the new
      // name.
      _lawFileName.Value = fileName;
    }
    protected override void Dispose(bool disposing)
    {
      if (disposing) // Dispose managed resources.
      {
        // The null-conditional call lets Dispose run even when construction failed before the
        // property was built.
        _lawFileName?.Dispose();
      }

      // The base class is disposed last, after this class has released its own property.
      base.Dispose(disposing);
    }
  }
}
