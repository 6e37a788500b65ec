/*
 * Keeps a session's probe and wedge catalogue. It holds a factory data source, a user data source
 * and an in-memory collection of special probes, all exposed through one composite keyed
 * "Factory", "User" and "Special". The constructor seeds the special collection with contact
 * wedges and placeholder unknown probes and wedges, then registers the three collections in the
 * composite. GetValidConventionalProbe and GetValidPhasedArrayProbe copy a probe from a group and
 * convert the copy to its database form. They look for that form in the special collection and the
 * repositories; when it is absent they give it a unique serial number and store it as a special
 * probe. The editable unknown getters clone a conventional template from the composite and keep
 * the resulting adapter in the special collection.
 */
namespace Minoza.Model.Probe
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Value;
    using BusinessCore;
    using BusinessCore.Conventional;
    using BusinessCore.PhasedArray;
    using Foundation;
    using UltrasoundTechnology;

    /// <summary>Class representing all probe data sources
    /// </summary>
    public class ProbeDataSources : IProbeDataSources
    {
        /// <summary>
        /// Keys under which the constructor registers the three collections in _allProbes.
        /// </summary>
        private const string FactoryProbesIdentifier = "Factory";
        private const string UserProbesIdentifier = "User";
        private const string SpecialProbesIdentifier = "Special";

        /// <summary>
        /// Builds contact wedges, unknown placeholders and editable adapters; it is given
        /// _allProbes.
        /// </summary>
        private readonly ProbeFactory _probeFactory;
        /// <summary>
        /// Probes read through _factoryDataSource; exposed as FactorySource.
        /// </summary>
        private readonly Collection.DataSourceProbeCollection _factoryProbes;
        /// <summary>
        /// Probes read through _userDataSource; SetStateReadOnly and RefreshUserSources act on this
        /// collection alone.
        /// </summary>
        private readonly Collection.DataSourceProbeCollection _userProbes;
        /// <summary>
        /// Session collection: seeded placeholders, editable unknown adapters and every probe or
        /// wedge that validation creates. ClearLoadedProbes and RemoveUnusedWedges remove entries
        /// from it.
        /// </summary>
        private readonly Collection.HeapProbeCollection _specialProbes;
        private readonly Collection.ProbeCollectionComposite _allProbes;
        /// <summary>
        /// The repositories behind these two sources are queried directly by validation and by the
        /// serial-number uniqueness checks.
        /// </summary>
        private readonly IProbeDataSource _userDataSource;
        private readonly IProbeDataSource _factoryDataSource;
        /// <summary>
        /// Turns database-form probes and wedges into the IProbeData items that are stored in
        /// _specialProbes and compared with ContainsValue.
        /// </summary>
        private readonly ProbeConverter _probeConverter;

        public IProbeCollection AllProbes { get { return _allProbes; } }

        public IProbeCollection FactorySource { get { return _factoryProbes; } }

        public IProbeFactory ProbeFactory { get { return _probeFactory; } }

        public IProbeCollection UserSource { get { return _userProbes; } }

        public IProbeCollection SpecialProbes { get { return _specialProbes; } }

        /// <summary>
        /// Only ututEquipmentBuilderFactory and phasedArrayEquipmentBuilderFactory are checked for
        /// null; the other arguments are used as given. The factory and user collections receive
        /// the same builders and maxElementQuantity and differ only in their four boolean flags.
        /// </summary>
        public ProbeDataSources(
            IConventionalEquipmentBuilderFactory ututEquipmentBuilderFactory,
            IConventionalEquipmentBuilderFactory utpaEquipmentBuilderFactory,
            IPhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory,
            IProbeDataSource factorySource,
            IProbeDataSource userSource,
            int maxElementQuantity)
        {
            if(ututEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(ututEquipmentBuilderFactory));
            }

            if(phasedArrayEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(phasedArrayEquipmentBuilderFactory));
            }

            _probeConverter = new ProbeConverter(ututEquipmentBuilderFactory, phasedArrayEquipmentBuilderFactory);
            _userDataSource = userSource;
            _factoryDataSource = factorySource;
            _factoryProbes = new Collection.DataSourceProbeCollection(_factoryDataSource, ututEquipmentBuilderFactory, phasedArrayEquipmentBuilderFactory, maxElementQuantity, false, false, true, false);
            _userProbes = new Collection.DataSourceProbeCollection(_userDataSource, ututEquipmentBuilderFactory, phasedArrayEquipmentBuilderFactory, maxElementQuantity, true, true, false, false);
            _specialProbes = new Collection.HeapProbeCollection(false);
            _allProbes = new Collection.ProbeCollectionComposite();
            // The probe factory gets the composite while it is still empty; the three collections
            // are added to it at the end of the constructor.
            _probeFactory = new ProbeFactory(ututEquipmentBuilderFactory, utpaEquipmentBuilderFactory, phasedArrayEquipmentBuilderFactory, _allProbes);

            // Seeds _specialProbes through InternalAdd before the collections are registered, so
            // the special collection is already filled when it joins the composite.
            AddSpecialProbes();

            _allProbes.AddCollection(FactoryProbesIdentifier, _factoryProbes);
            _allProbes.AddCollection(UserProbesIdentifier, _userProbes);
            _allProbes.AddCollection(SpecialProbesIdentifier, _specialProbes);
        }

        /// <summary>
        /// Validates if the conventional probe must be modified or added to the special session probes.
        /// </summary>
        /// <param name="originalProbe">The probe to be validated.</param>
        /// <param name="probeAssemblyIdentifier">The probe assembly identifier.</param>
        /// <returns>Returns the validated probe</returns>
        public IConventionalProbe GetValidConventionalProbe(IConventionalProbe originalProbe, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // The group's identifier is the serial number given to unknown pulsers and wedges, so
            // each group's unknown parts carry a different serial.
            var groupName = probeAssemblyIdentifier.Identifier.ToString();
            // All changes go to this copy; originalProbe is never written here and is returned as
            // is when nothing needs changing.
            var validatedProbe = new ConventionalProbe(originalProbe);
            IConventionalProbe returnProbe = originalProbe;
            // The database form serves both the unknown check and the repository lookups.
            var databaseProbe = BusinessDatabaseProbeConverter.ConvertBusinessProbeToDatabaseProbe(validatedProbe);
            // An unknown pulser is not looked up: it only takes the group name as serial. Example:
            // group "3" and pulser serial "" make the copy's serial "3", and the copy is returned.
            if(databaseProbe.Pulser.IsUnknown)
            {
                if(validatedProbe.Pulser.UserDefinedIdentifier != groupName)
                {
                    returnProbe = validatedProbe; // this is a modification, returns the changed entity
                    validatedProbe.Pulser.UserDefinedIdentifier = groupName;
                }
            }
            else
            {
                // A known pulser counts as existing when its converted data is already a special
                // probe or its database form is in the factory repository.
                var databaseProbeData = this._probeConverter.GetProbeDataFromBusinessProbe(databaseProbe);
                var isProbeCreated = this._specialProbes.ContainsValue(databaseProbeData) || _factoryDataSource.Conventional.TransducerRepository.Contains(databaseProbe, true);

                // Only a pulser missing from the special probes, the factory repository and the
                // user repository gets a new user serial and is stored as a special probe.
                if(!isProbeCreated && !_userDataSource.Conventional.TransducerRepository.Contains(databaseProbe, true))
                {
                    returnProbe = CreateUserProbe(databaseProbe, validatedProbe);
                }
            }

            // An integrated wedge has no separate wedge entry to check.
            if(!validatedProbe.IsIntegratedWedge)
            {
                // As with the pulser, an unknown wedge only takes the group name as serial. If a
                // user probe was created above, returnProbe already is validatedProbe, because
                // CreateUserProbe returns that same object.
                if(validatedProbe.Wedge.IsUnknown)
                {
                    if(validatedProbe.Wedge.UserDefinedIdentifier != groupName)
                    {
                        returnProbe = validatedProbe; // this is a modification, returns the changed entity
                        validatedProbe.Wedge.UserDefinedIdentifier = groupName;
                    }
                }
                else
                {
                    var databaseWedge = BusinessDatabaseProbeConverter.ConvertBusinessWedgeToDatabaseWedge(validatedProbe);
                    // && binds tighter than ||, so the wedge is checked when its serial is
                    // non-empty, or when its model is neither "Unknown" nor "Contact". Example:
                    // model "Contact" with serial "" is skipped; model "Contact" with serial "A1"
                    // is checked.
                    if(databaseWedge.Wedge.UserDefinedIdentifier != ""
                        || databaseWedge.Wedge.Model != "Unknown" && databaseWedge.Wedge.Model != "Contact")
                    {
                        // we need to do the validation logic
                        var databaseProbeData = this._probeConverter.GetProbeDataFromBusinessWedge(validatedProbe);
                        // The special-probe check compares data converted from validatedProbe; the
                        // repository checks use databaseWedge.
                        var isWedgeCreated = this._specialProbes.ContainsValue(databaseProbeData);

                        // Special validation for databaseWedge : we will not consider a difference in model to make a new entity.
                        var isWedgeInFactory = _factoryDataSource.Conventional.WedgeRepository.Contains(databaseWedge, true);
                        var isWedgeInUser = _userDataSource.Conventional.WedgeRepository.Contains(databaseWedge, true);

                        // A new user wedge is made only when the wedge is missing from all three
                        // places.
                        if(!isWedgeCreated && !isWedgeInFactory && !isWedgeInUser)
                        {
                            returnProbe = CreateUserWedge(databaseWedge, validatedProbe);
                        }
                    }
                }
            }

            return returnProbe;
        }

        /// <summary>
        /// Derives a unique serial from the pulser's current one and writes it to both the database
        /// form and the business probe. It then stores the database form in _specialProbes and
        /// returns the business probe.
        /// </summary>
        private IConventionalProbe CreateUserProbe(ConventionalProbe databaseProbe, ConventionalProbe conventionalProbe)
        {
            // Uniqueness is checked against the user repository and the special keys, through
            // ValidateProbeConventionalNameUnicity.
            databaseProbe.Pulser.UserDefinedIdentifier = GetNewUserDefinedIdentifier(databaseProbe);
            conventionalProbe.Pulser.UserDefinedIdentifier = databaseProbe.Pulser.UserDefinedIdentifier;

            // Fails with InvalidOperationException when the pulser is missing or its model or
            // serial is blank; in that case nothing is stored, but both serials have already been
            // changed.
            if(IsProbeValid(databaseProbe, true))
            {
                var databaseProbeData = _probeConverter.GetProbeDataFromBusinessProbe(databaseProbe);
                _specialProbes.Add(databaseProbeData);
            }
            else
            {
                throw new InvalidOperationException("Tried to add an invalid conventional probe to the database.");
            }

            return conventionalProbe;
        }

        /// <summary>
        /// Wedge counterpart of CreateUserProbe: it renames the wedge in both forms, checks it with
        /// IsWedgeValid, stores the database form and returns the business probe.
        /// </summary>
        private IConventionalProbe CreateUserWedge(ConventionalProbe databaseWedge, ConventionalProbe conventionalProbe)
        {
            databaseWedge.Wedge.UserDefinedIdentifier = GetWedgeNewUserDefinedIdentifier(databaseWedge);
            conventionalProbe.Wedge.UserDefinedIdentifier = databaseWedge.Wedge.UserDefinedIdentifier;
            if(IsWedgeValid(databaseWedge, true))
            {
                var databaseWedgeData = _probeConverter.GetProbeDataFromBusinessWedge(databaseWedge);
                _specialProbes.Add(databaseWedgeData);
            }
            else
            {
                throw new InvalidOperationException("Tried to add an invalid conventional wedge to the database.");
            }

            return conventionalProbe;
        }

        /// <summary>
        /// SingleElement uses the single-element template, and every other configuration uses the
        /// dual template. Returns null when the composite holds no such conventional template.
        /// </summary>
        internal ProbeAdapter GetEditableUnknownProbe(uint connectorIdentifier, ProbeConfigurationType probeConfigurationType)
        {
            var probeData = probeConfigurationType == ProbeConfigurationType.SingleElement ? GetConventionalProbeToClone() : GetConventionalDualProbeToClone();
            if (probeData == null)
            {
                return null;
            }

            // Cache key for the connector's unknown probe: series "Default", model "Unknown", and
            // the connector identifier as serial.
            var probeKey = new ProbeKey(ProbeKeyType.Probe, "Default", "Unknown", connectorIdentifier.ToString(), "", "", probeConfigurationType);

            // An adapter already cached for this connector and configuration is returned instead
            // of building another; as yields null if the stored item is not a ProbeAdapter.
            if(_specialProbes.TryGetValue(probeKey, out var probeAdapterData))
            {
                return probeAdapterData as ProbeAdapter;
            }

            // The new adapter gets the same series, model and serial values used in probeKey
            // above.
            return CreateUnknownEditableProbeAdapter(probeData, "Unknown", connectorIdentifier);
        }

        /// <summary>
        /// Wedge variant of GetEditableUnknownProbe: it always uses the single-element wedge
        /// template and a SingleElement key, and returns null when no template exists.
        /// </summary>
        internal ProbeAdapter GetEditableUnknownWedge(uint connectorIdentifier)
        {
            var probeData = GetConventionalWedgeToClone();

            if(probeData != null)
            {
                var probeKey = new ProbeKey(ProbeKeyType.Wedge, "Default", "Unknown", connectorIdentifier.ToString(), "", "", ProbeConfigurationType.SingleElement);

                if(!_specialProbes.TryGetValue(probeKey, out var probeAdapterData))
                {
                    return CreateUnknownEditableProbeAdapter(probeData, "Unknown", connectorIdentifier);
                }

                return probeAdapterData as ProbeAdapter;
            }

            return null;
        }

        /// <summary>
        /// Clones copyFrom into an editable adapter. Whether it is UT-UT is decided from the
        /// connector identifier. It sets series "Default", the given model and the connector
        /// identifier as serial, then stores the adapter in _specialProbes through the indexer
        /// under its own ProbeKey rather than through Add.
        /// </summary>
        internal ProbeAdapter CreateUnknownEditableProbeAdapter(IProbeData copyFrom, string model, uint connectorIdentifier)
        {
            var probeAdapter = _probeFactory.CreateEditable(copyFrom, ProbeAssemblyIdentifierGenerator.IsUtUt(connectorIdentifier), true);

            probeAdapter.Serie.Value = "Default";
            probeAdapter.Model.Value = model;
            probeAdapter.UserDefinedIdentifier.Value = connectorIdentifier.ToString();

            _specialProbes[probeAdapter.ProbeKey] = probeAdapter;

            return probeAdapter;
        }

        /// <summary>
        /// Validates if the phased array probe must be modified or added to the special session probes.
        /// </summary>
        /// <param name="originalProbe">The probe to be validated.</param>
        /// <returns>Returns the validated probe</returns>
        public IPhasedArrayProbe GetValidPhasedArrayProbe(IPhasedArrayProbe originalProbe)
        {
            // A null probe gives null and touches nothing.
            if(originalProbe == null)
            {
                return null;
            }

            var validatedProbe = new PhasedArrayProbe(originalProbe);
            IPhasedArrayProbe returnProbe = originalProbe;

            // Uses the static converter below, which drops a separate wedge, resets the
            // programming dates and, for non-dual probes, the secondary axes.
            var databaseProbe = ConvertBusinessProbeToDatabaseProbe(validatedProbe);
            // The pulser is checked unless its model is "Unknown" and its serial is empty.
            // Example: "Unknown" with serial "7" is still checked.
            if(databaseProbe.Pulser.Model != "Unknown" || databaseProbe.Pulser.UserDefinedIdentifier != "")
            {
                var databaseProbeData = this._probeConverter.GetProbeDataFromBusinessProbe(databaseProbe);
                var isProbeCreated = this._specialProbes.ContainsValue(databaseProbeData)
                                     || _factoryDataSource.PhasedArray.TransducerRepository.Contains(databaseProbe, true);

                if(!isProbeCreated && !_userDataSource.PhasedArray.TransducerRepository.Contains(databaseProbe, true))
                {
                    // A new pulser/receiver must be created in the user source. All transducers in mono mode would have the same serial number.
                    databaseProbe.Pulser.UserDefinedIdentifier = GetNewUserDefinedIdentifier(databaseProbe);
                    // Both calls start from databaseProbe.Pulser.UserDefinedIdentifier; this
                    // second call runs after the pulser was renamed, so it starts from the new
                    // pulser serial.
                    databaseProbe.Receiver.UserDefinedIdentifier = GetNewUserDefinedIdentifier(databaseProbe);
                    validatedProbe.Pulser.UserDefinedIdentifier = databaseProbe.Pulser.UserDefinedIdentifier;
                    validatedProbe.Receiver.UserDefinedIdentifier = databaseProbe.Receiver.UserDefinedIdentifier;
                    returnProbe = validatedProbe;

                    // Fails with InvalidOperationException when the pulser is missing or its model
                    // or serial is blank.
                    if(IsProbeValid(databaseProbe, true))
                    {
                        // Gets the database probe data and add it in the special probes collection.
                        databaseProbeData = _probeConverter.GetProbeDataFromBusinessProbe(databaseProbe);
                        _specialProbes.Add(databaseProbeData);
                    }
                    else
                    {
                        throw new InvalidOperationException("Tried to add an invalid phased array probe to the database.");
                    }
                }
            }

            // Wedge handling runs only for a separate, non-null wedge.
            if(!validatedProbe.IsIntegratedWedge && validatedProbe.Wedge != null)
            {
                // Holds the probe returned by ConvertBusinessWedgeToDatabaseWedge; the wedge
                // checks below read its Wedge.
                var databaseProbeData = BusinessDatabaseProbeConverter.ConvertBusinessWedgeToDatabaseWedge(validatedProbe);

                // Any wedge that is not an IPhasedArraySingleWedge goes to the dual branch.
                if(databaseProbeData.Wedge is IPhasedArraySingleWedge)
                {
                    // -> single wedge <-
                    if(databaseProbeData.Wedge.UserDefinedIdentifier == "")
                    {
                        if(databaseProbeData.Wedge.Model == "Unknown" || databaseProbeData.Wedge.Model == "Contact")
                        {
                            // Returning here skips the assignment of returnProbe at the end, so
                            // the result reflects the pulser step alone.
                            return returnProbe;
                        }
                    }

                    var databaseWedgeData = this._probeConverter.GetProbeDataFromBusinessWedge(databaseProbeData);
                    var isWedgeCreated = this._specialProbes.ContainsValue(databaseWedgeData);
                    var isWedgeInFactory = _factoryDataSource.PhasedArray.WedgeRepository.Contains(databaseProbeData, true);
                    var isWedgeInUser = _userDataSource.PhasedArray.WedgeRepository.Contains(databaseProbeData, true);

                    // A wedge found in any of the three places returns at once with the pulser
                    // result. Otherwise it gets a unique serial and falls through to validation
                    // and storage.
                    if(!(isWedgeCreated || isWedgeInFactory || isWedgeInUser))
                    {
                        databaseProbeData.Wedge.UserDefinedIdentifier = GetWedgeNewUserDefinedIdentifier(databaseProbeData);
                        validatedProbe.Wedge.UserDefinedIdentifier = databaseProbeData.Wedge.UserDefinedIdentifier;
                    }
                    else
                    {
                        return returnProbe;
                    }
                }
                else
                {
                    // -> Dual wedge <-
                    var databaseProbeDualWedgeData = databaseProbeData.Wedge as IPhasedArrayDualWedge;

                    if(databaseProbeDualWedgeData.UserDefinedIdentifier == "")
                    {
                        if(databaseProbeDualWedgeData.Model == "Unknown" || databaseProbeDualWedgeData.Model == "Contact")
                        {
                            return returnProbe;
                        }
                    }

                    var databaseWedgeData = this._probeConverter.GetProbeDataFromBusinessWedge(databaseProbeData);

                    // The identifier from the wedge's key is used to fetch the matching factory
                    // wedge.
                    var wedgeIdentifier = ProbeIdentifierExtractor.GetIdentifier(databaseWedgeData.ProbeKey);

                    // A factory wedge with this identifier replaces the wedge part and diameter of
                    // an incoming CircumferentialOutsideDiameter wedge whose PartDiameter is
                    // approximately 0.00002.
                    if(_factoryDataSource.PhasedArray.WedgeRepository.TryGet(wedgeIdentifier, out var databaseFactoryPhasedArrayWedgeData, out _) &&
                       validatedProbe.Wedge.WedgePart == WedgePartType.CircumferentialOutsideDiameter &&
                       BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(validatedProbe.Wedge.PartDiameter, 0.00002))
                    {
                        // returnProbe may still be originalProbe here, so this copy also writes
                        // the caller's probe. The existence checks below still use data built
                        // before the copy.
                        validatedProbe.Wedge.WedgePart =
                        returnProbe.Wedge.WedgePart =
                            databaseFactoryPhasedArrayWedgeData.Wedge.WedgePart;

                        validatedProbe.Wedge.PartDiameter =
                        returnProbe.Wedge.PartDiameter =
                            databaseFactoryPhasedArrayWedgeData.Wedge.PartDiameter;
                    }

                    var isWedgeCreated = this._specialProbes.ContainsValue(databaseWedgeData);
                    var isWedgeInFactory = _factoryDataSource.PhasedArray.WedgeRepository.Contains(databaseProbeData, true);
                    var isWedgeInUser = _userDataSource.PhasedArray.WedgeRepository.Contains(databaseProbeData, true);

                    // Same rule as the single wedge: a known wedge returns the pulser result, and
                    // an unknown one is renamed and stored below.
                    if(!(isWedgeCreated || isWedgeInFactory || isWedgeInUser))
                    {
                        databaseProbeDualWedgeData.UserDefinedIdentifier = GetWedgeNewUserDefinedIdentifier(databaseProbeData);
                        validatedProbe.Wedge.UserDefinedIdentifier = databaseProbeDualWedgeData.UserDefinedIdentifier;
                    }
                    else
                    {
                        return returnProbe;
                    }
                }

                // Reached only when a new wedge serial was assigned, so the renamed copy is
                // returned.
                returnProbe = validatedProbe;

                // Throws InvalidOperationException when the wedge model or serial is blank;
                // otherwise the renamed wedge is stored as a special probe.
                if(IsWedgeValid(databaseProbeData, true))
                {
                    var databaseWedgeData = this._probeConverter.GetProbeDataFromBusinessWedge(databaseProbeData);
                    _specialProbes.Add(databaseWedgeData);
                }
                else
                {
                    throw new InvalidOperationException("Tried to add an invalid phased array wedge to the database.");
                }
            }

            return returnProbe;
        }

        public void RefreshUserSources()
        {
            UserSource.Refresh();
        }

        /// <summary>
        /// The rule for which wedges are unused lives in the special collection.
        /// </summary>
        public void RemoveUnusedWedges(IReadOnlyList<IGroup> groups)
        {
            _specialProbes.RemoveUnusedWedges(groups);
        }

        /// <summary>
        /// Builds the copy used for repository lookups. It drops a separate wedge so the copy
        /// describes the transducer alone, and sets both programming dates to DateTime.MinValue.
        /// </summary>
        internal static PhasedArrayProbe ConvertBusinessProbeToDatabaseProbe(PhasedArrayProbe businessProbe)
        {
            var databaseProbe = new PhasedArrayProbe(businessProbe);
            if(!businessProbe.IsIntegratedWedge)
            {
                databaseProbe.Wedge = null;
            }

            databaseProbe.Pulser.ProgrammationDate = DateTime.MinValue;
            databaseProbe.Receiver.ProgrammationDate = DateTime.MinValue;

            // define element max quantities to 1 for other probe type
            if(businessProbe.ProbeType != ProbeType.Dual)
            {
                ZeroSecondaryAxis(databaseProbe.Pulser.SecondaryAxis);
                ZeroSecondaryAxis(databaseProbe.Receiver.SecondaryAxis);
            }

            return databaseProbe;
        }

        /// <summary>
        /// A null axis is left alone. Otherwise the axis becomes one primary, normally wired
        /// element with zero casing length, gap, element length and reference point.
        /// </summary>
        private static void ZeroSecondaryAxis(PhasedArrayAxisLayout phasedArrayAxisLayout)
        {
            if (phasedArrayAxisLayout == null)
            {
                return;
            }

            phasedArrayAxisLayout.CasingLength = 0;
            phasedArrayAxisLayout.ElementGap = 0;
            phasedArrayAxisLayout.ElementLength = 0;
            phasedArrayAxisLayout.ReferencePoint = 0;
            phasedArrayAxisLayout.ElementQuantity = 1;
            phasedArrayAxisLayout.Type = PhasedArrayAxisLayoutType.Primary;
            phasedArrayAxisLayout.WiringDirection = WiringDirection.Normal;
        }

        /// <summary>
        /// Removes every special entry whose series is not "Default". The HashSet keeps one copy of
        /// duplicate items, so it holds the single string "Default". Adapters made by
        /// CreateUnknownEditableProbeAdapter have series "Default" and therefore stay.
        /// </summary>
        internal void ClearLoadedProbes()
        {
            var defaultSeries = new HashSet<string> { "Default", "Default", "Default", "Default" };

            // Series and keys are copied with ToList before any removal, so the collection is not
            // changed while it is being enumerated.
            foreach(var key in
                _specialProbes.Series.Where(x => !defaultSeries.Contains(x)).ToList())
            {
                foreach(var probeKey in _specialProbes.GetKeys(key).ToList())
                {
                    _specialProbes.Remove(probeKey);
                }
            }
        }

        /// <summary>
        /// Only the user collection follows the given read-only state.
        /// </summary>
        internal void SetStateReadOnly(IObservableValue<bool> isReadOnly)
        {
            _userProbes.SetStateReadOnly(isReadOnly);
        }

        /// <summary>
        /// Makes a name unique starting from the pulser's current serial; a candidate is accepted
        /// when ValidateProbeConventionalNameUnicity returns true for it.
        /// </summary>
        private string GetNewUserDefinedIdentifier(IConventionalProbe probe)
        {
            return UniqueNameGenerator.MakeUnique(probe.Pulser.UserDefinedIdentifier, SeparatorType.ZeroOrSpace, name => ValidateProbeConventionalNameUnicity(name, ProbeIdentifierExtractor.GetTransducerIdentifier(probe)));
        }

        /// <summary>
        /// Same as above for the wedge serial, checked with ValidateWedgeConventionalNameUnicity.
        /// </summary>
        private string GetWedgeNewUserDefinedIdentifier(IConventionalProbe probe)
        {
            return UniqueNameGenerator.MakeUnique(probe.Wedge.UserDefinedIdentifier, SeparatorType.ZeroOrSpace, name => ValidateWedgeConventionalNameUnicity(name, ProbeIdentifierExtractor.GetWedgeIdentifier(probe)));
        }

        /// <summary>
        /// Phased array counterpart; the receiver rename in GetValidPhasedArrayProbe also goes
        /// through here, still starting from the pulser serial.
        /// </summary>
        private string GetNewUserDefinedIdentifier(IPhasedArrayProbe probe)
        {
            return UniqueNameGenerator.MakeUnique(probe.Pulser.UserDefinedIdentifier, SeparatorType.ZeroOrSpace, name => ValidateProbeNameUnicity(name, ProbeIdentifierExtractor.GetTransducerIdentifier(probe)));
        }

        private string GetWedgeNewUserDefinedIdentifier(IPhasedArrayProbe probe)
        {
            return UniqueNameGenerator.MakeUnique(probe.Wedge.UserDefinedIdentifier, SeparatorType.ZeroOrSpace, name => ValidateWedgeNameUnicity(name, ProbeIdentifierExtractor.GetWedgeIdentifier(probe)));
        }

        /// <summary>
        /// A blank name is rejected. Otherwise the probe's identifier is rebuilt with the candidate
        /// serial, and the name is accepted only when neither the user transducer repository nor
        /// the special keys hold it. The factory repository is not consulted.
        /// </summary>
        private bool ValidateProbeConventionalNameUnicity(string name, ProbeIdentifier id)
        {
            if(!IsSerialNumberValid(name))
            {
                return false;
            }

            var newId = new ProbeIdentifier(id.TransducerIdentifier, id.WedgeIdentifier, id.ProbeConfigurationType, name);
            var newProbeKey = ProbeKeyExtractor.ConventionalProbeIdentifierToProbeKey(newId);

            return !_userDataSource.Conventional.TransducerRepository.Contains(newId) && !_specialProbes.ContainsKey(newProbeKey);
        }

        /// <summary>
        /// Conventional wedge version: it checks the user wedge repository and the special keys.
        /// </summary>
        private bool ValidateWedgeConventionalNameUnicity(string name, ProbeIdentifier id)
        {
            if(!IsSerialNumberValid(name))
            {
                return false;
            }

            var newId = new ProbeIdentifier(id.TransducerIdentifier, id.WedgeIdentifier, id.ProbeConfigurationType, name);
            var newProbeKey = ProbeKeyExtractor.ConventionalProbeIdentifierToProbeKey(newId);

            return !_userDataSource.Conventional.WedgeRepository.Contains(newId) && !_specialProbes.ContainsKey(newProbeKey);
        }

        /// <summary>
        /// Phased array version: it builds the key with PhasedArrayProbeIdentifierToProbeKey and
        /// checks the user phased array transducer repository.
        /// </summary>
        private bool ValidateProbeNameUnicity(string name, ProbeIdentifier id)
        {
            if(!IsSerialNumberValid(name))
            {
                return false;
            }

            var newId = new ProbeIdentifier(id.TransducerIdentifier, id.WedgeIdentifier, id.ProbeConfigurationType, name);
            var newProbeKey = ProbeKeyExtractor.PhasedArrayProbeIdentifierToProbeKey(newId);

            return !_userDataSource.PhasedArray.TransducerRepository.Contains(newId) && !_specialProbes.ContainsKey(newProbeKey);
        }

        /// <summary>
        /// Phased array wedge version: it checks the user phased array wedge repository and the
        /// special keys.
        /// </summary>
        private bool ValidateWedgeNameUnicity(string name, ProbeIdentifier id)
        {
            if(!IsSerialNumberValid(name))
            {
                return false;
            }

            var newId = new ProbeIdentifier(id.TransducerIdentifier, id.WedgeIdentifier, id.ProbeConfigurationType, name);
            var newProbeKey = ProbeKeyExtractor.PhasedArrayProbeIdentifierToProbeKey(newId);

            return !_userDataSource.PhasedArray.WedgeRepository.Contains(newId) && !_specialProbes.ContainsKey(newProbeKey);
        }

        /// <summary>
        /// Requires a pulser with a non-blank model and serial; custom probes must also pass
        /// IsSerialNumberValid.
        /// </summary>
        private static bool IsProbeValid(PhasedArrayProbe probe, bool isCustomProbe = false)
        {
            var isValid = probe.Pulser != null && !String.IsNullOrWhiteSpace(probe.Pulser.Model) && !String.IsNullOrWhiteSpace(probe.Pulser.UserDefinedIdentifier);
            if(isCustomProbe)
            {
                isValid = isValid && IsSerialNumberValid(probe.Pulser.UserDefinedIdentifier);
            }

            return isValid;
        }

        /// <summary>
        /// Conventional counterpart with the same rules.
        /// </summary>
        private static bool IsProbeValid(ConventionalProbe probe, bool isCustomProbe = false)
        {
            var isValid = probe.Pulser != null && !String.IsNullOrWhiteSpace(probe.Pulser.Model) && !String.IsNullOrWhiteSpace(probe.Pulser.UserDefinedIdentifier);
            if(isCustomProbe)
            {
                isValid = isValid && IsSerialNumberValid(probe.Pulser.UserDefinedIdentifier);
            }

            return isValid;
        }

        /// <summary>
        /// Reads probe.Wedge without a null check; GetValidPhasedArrayProbe calls it only inside
        /// its Wedge != null branch.
        /// </summary>
        private static bool IsWedgeValid(PhasedArrayProbe probe, bool isCustomWedge = false)
        {
            var model = probe.Wedge.Model;
            var identifier = probe.Wedge.UserDefinedIdentifier;

            var valid = !String.IsNullOrWhiteSpace(model) && !String.IsNullOrWhiteSpace(identifier);

            if(isCustomWedge)
            {
                valid = valid && IsSerialNumberValid(identifier);
            }

            return valid;
        }

        /// <summary>
        /// Conventional counterpart; a null wedge makes it return false.
        /// </summary>
        private static bool IsWedgeValid(ConventionalProbe probe, bool isCustomWedge = false)
        {
            var isValid = probe.Wedge != null && !String.IsNullOrWhiteSpace(probe.Wedge.Model) && !String.IsNullOrWhiteSpace(probe.Wedge.UserDefinedIdentifier);
            if(isCustomWedge)
            {
                isValid = isValid && IsSerialNumberValid((probe.Wedge.UserDefinedIdentifier));
            }

            return isValid;
        }

        /// <summary>
        /// Validates the serial number (user defined identifier) of a probe or wedge.
        /// Empty, null and white space serial numbers are considered invalid.
        /// </summary>
        /// <param name="serialNumber">The serial number to be validated.</param>
        /// <returns>True if the serial number is valid.</returns>
        private static bool IsSerialNumberValid(string serialNumber)
        {
            if(String.IsNullOrWhiteSpace(serialNumber))
            {
                return false;
            }

            if(serialNumber == "")
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Seeds contact wedges first, then unknown probes, then unknown wedges, all added with
        /// InternalAdd.
        /// </summary>
        private void AddSpecialProbes()
        {
            AddConventionalContactWedge();
            AddPhasedArrayContactWedge();
            AddUnknownProbes();
            AddUnknownWedges();
        }

        private void AddConventionalContactWedge()
        {
            var contactWedge = _probeFactory.CreateContactWedge(ProbeElementType.SingleElement);
            _specialProbes.InternalAdd(contactWedge);
        }

        private void AddPhasedArrayContactWedge()
        {
            var contactWedge = _probeFactory.CreateContactWedge(ProbeElementType.MultiElements);
            _specialProbes.InternalAdd(contactWedge);
        }

        /// <summary>
        /// Adds one unknown probe for each ProbeConfigurationType except None.
        /// </summary>
        private void AddUnknownProbes()
        {
            foreach(ProbeConfigurationType probeConfigType in Enum.GetValues(typeof(ProbeConfigurationType)))
            {
                if(probeConfigType == ProbeConfigurationType.None)
                {
                    continue;
                }
                var unknownProbe = _probeFactory.CreateUnknownProbe(probeConfigType);
                _specialProbes.InternalAdd(unknownProbe);
            }
        }

        /// <summary>
        /// For each WedgeConfigurationType except None, adds one unknown wedge for each compatible
        /// probe configuration. A probe configuration that is compatible with several wedge
        /// configurations leads to one CreateUnknownWedge call per wedge configuration.
        /// </summary>
        private void AddUnknownWedges()
        {
            foreach(WedgeConfigurationType wedgeConfigType in Enum.GetValues(typeof(WedgeConfigurationType)))
            {
                if(wedgeConfigType == WedgeConfigurationType.None)
                {
                    continue;
                }

                foreach(ProbeConfigurationType probeConfigType in wedgeConfigType.GetCompatibleProbeConfigurationTypes())
                {
                    var unknownWedge = _probeFactory.CreateUnknownWedge(probeConfigType);
                    _specialProbes.InternalAdd(unknownWedge);
                }
            }
        }

        /// <summary>
        /// Selects every conventional probe in the composite and takes the first one whose
        /// configuration is SingleElement. Returns null when there is none.
        /// </summary>
        private IProbeData GetConventionalProbeToClone()
        {
            return _allProbes.Keys
                .Where(probeKey => probeKey.ProbeKeyType == ProbeKeyType.Probe && probeKey.ProbeConfigurationType.IsConventional())
                .Select(probeKey => _allProbes[probeKey])
                .ToList()
                .FirstOrDefault(p => p.ProbeKey.ProbeConfigurationType == ProbeConfigurationType.SingleElement);
        }

        /// <summary>
        /// Same search, but takes the first DualElement probe; GetEditableUnknownProbe uses it for
        /// non-single configurations.
        /// </summary>
        private IProbeData GetConventionalDualProbeToClone()
        {
            return _allProbes.Keys
                .Where(probeKey => probeKey.ProbeKeyType == ProbeKeyType.Probe && probeKey.ProbeConfigurationType.IsConventional())
                .Select(probeKey => _allProbes[probeKey])
                .ToList()
                .FirstOrDefault(p => p.ProbeKey.ProbeConfigurationType == ProbeConfigurationType.DualElement);
        }

        /// <summary>
        /// Same search over wedge keys, taking the first SingleElement conventional wedge as the
        /// clone template.
        /// </summary>
        private IProbeData GetConventionalWedgeToClone()
        {
            return _allProbes.Keys
                .Where(probeKey => probeKey.ProbeKeyType == ProbeKeyType.Wedge && probeKey.ProbeConfigurationType.IsConventional())
                .Select(probeKey => _allProbes[probeKey])
                .ToList()
                .FirstOrDefault(p => p.ProbeKey.ProbeConfigurationType == ProbeConfigurationType.SingleElement);
        }
    }
}
