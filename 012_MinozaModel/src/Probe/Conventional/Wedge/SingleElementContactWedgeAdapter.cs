using Minoza.BusinessCore.Conventional;
using Minoza.Model.Display;
using System;

namespace Minoza.Model.Probe.Conventional.Wedge
{
  /// <summary>
  /// Represents a contact probe with a single element transducer and a wedge
  /// </summary>
  /// <seealso cref="ProbeAdapter" />
  internal class SingleElementContactWedgeAdapter : ProbeAdapter
  {
    #region Construction, Initialization, and Destruction

    public SingleElementContactWedgeAdapter(
      IConventionalEquipmentBuilderFactory conventionalEquipmentBuilderFactory,
      ProbeKey probeKey, bool isReadOnly, Predicate<ProbeKey> validateProbeKey) :
      base(probeKey, isReadOnly, validateProbeKey)
    {
      // Checked before anything else because both lazy initialisers below depend on the factory.
      if (conventionalEquipmentBuilderFactory == null) throw new ArgumentNullException(nameof(conventionalEquipmentBuilderFactory));
      _conventionalEquipmentBuilderFactory = conventionalEquipmentBuilderFactory;
      // The contact probe builder, and through it the wedge, are created only on first use, so an
      // adapter that is only compared or cloned never builds equipment.
      _conventionalContactProbeBuilder = new Lazy<IConventionalContactProbeBuilder>(() => _conventionalEquipmentBuilderFactory.CreateContactProbeBuilder());
      // The wedge is always created in locked metric units regardless of any later unit choice
      // passed elsewhere.
      _singleElementWedge = new Lazy<SingleElementWedge>(() => new SingleElementWedge(_conventionalContactProbeBuilder.Value.WedgeBuilder,
        IsReadOnly, UnitSystem.Metric));
    }
    #endregion

    #region Public behavior

    /// <summary>
    /// Gets the single element wedge.
    /// </summary>
    public override ISingleElementWedge SingleElementWedge => _singleElementWedge.Value;

    #endregion


    #region Internal behavior

    internal override ConventionalProbe BuildConventionalProbe()
    {
      return _conventionalContactProbeBuilder.Value.BuildResult();
    }

    internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, bool isReadOnly)
    {
      return Clone(validateProbeKey, _conventionalEquipmentBuilderFactory, isReadOnly, false);
    }

    internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, IConventionalEquipmentBuilderFactory equipmentBuilderFactory, bool isReadOnly, bool limitToDeviceCapability)
    {
      // limitToDeviceCapability is not used, and the clone gets a fresh builder from the given
      // factory rather than sharing this one's state.
      return new SingleElementContactWedgeAdapter(equipmentBuilderFactory, ProbeKey, isReadOnly, validateProbeKey);
    }

    /// <summary>
    /// Determines whether the specified <see cref="object" />, is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      // The cast below relies on base.Equals having already rejected null and objects of another
      // type.
      if (!base.Equals(obj))
        return false;

      var probe = (SingleElementContactWedgeAdapter)obj;
      // Equality compares freshly built probes, so comparing forces both lazy builders to be
      // created.
      return Equals(BuildConventionalProbe(), probe.BuildConventionalProbe());
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
    /// </returns>
    public override int GetHashCode()
    {
      // The hash uses only base state; two equal adapters still hash alike because equality also
      // requires base equality.
      return base.GetHashCode() * 389;
    }

    /// <summary>
    /// Updates the unit system.
    /// </summary>
    /// <param name="unitSystem">The unit system.</param>
    public override void UpdateUnitSystem(UnitSystem unitSystem)
    {
      // Accessing Value creates the wedge if it was not yet built, so it is never null and the
      // null check never skips.
      var wedge = _singleElementWedge.Value;
      wedge?.UpdateUnitSystem(unitSystem);
    }
    #endregion

    #region Fields

    private readonly IConventionalEquipmentBuilderFactory _conventionalEquipmentBuilderFactory;
    private readonly Lazy<IConventionalContactProbeBuilder> _conventionalContactProbeBuilder;
    private readonly Lazy<SingleElementWedge> _singleElementWedge;
    #endregion
  }
}
