/*
 * Reports whether the live model and business setups differ from the last recorded pair, fetching
 * the live values through delegates on every check.
 */
using System;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Setup;

namespace Minoza.Model.File
{
  public class SetupComparer : ISetupComparer
  {
    private readonly Func<ModelSetup> _getModelSetup;
    private readonly Func<BusinessSetup> _getBusinessSetup;
    private ModelSetup _lastSavedModelSetup;
    private BusinessSetup _lastSavedBusinessSetup;

    public SetupComparer(Func<ModelSetup> getModelSetup, Func<BusinessSetup> getBusinessSetup)
    {
      _getModelSetup = getModelSetup;
      _getBusinessSetup = getBusinessSetup;
    }

    /// <summary>
    /// Stores the references that later checks compare against.
    /// </summary>
    public void SetLastLoadedSetup(ModelSetup modelSetup,BusinessSetup businessSetup)
    {
      _lastSavedModelSetup = modelSetup;
      _lastSavedBusinessSetup = businessSetup;
    }

    public bool HasSetupChange()
    {
      var currentModelSetup = _getModelSetup();
      // The business comparison runs first; thanks to the short-circuit `||`, the model comparison
      // runs only when the business setups are equal.
      bool businessSetupNotEqual = !_getBusinessSetup().Equals(_lastSavedBusinessSetup);
      return businessSetupNotEqual || !currentModelSetup.EqualsWithExclusions(_lastSavedModelSetup);
    }
  }
}
