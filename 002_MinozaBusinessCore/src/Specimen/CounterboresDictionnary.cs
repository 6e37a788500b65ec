/*
 * Keeps the four corner counterbores of a specimen in a dictionary keyed by CounterboreType,
 * alongside an observable HasCounterbore flag. When the object is built from setups, the
 * dictionary is filled only if all four corner types are present. Changing the flag through the
 * observable calls SetHasCounterbore, which unhooks and clears the current entries and then either
 * adds four new default counterbores or raises GeometryChanged. While a counterbore is in the
 * dictionary, its GeometryChanged is forwarded through this class's own GeometryChanged event.
 * ExtractSetup turns the entries back into a setup list, with each Type taken from the dictionary
 * key.
 */
using System.Collections.Generic;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Setup;
using CounterboreTypeSetup = Minoza.BusinessCore.Setup.Enums.CounterboreType;

namespace Minoza.BusinessCore.Specimen
{
    public class CounterboresDictionnary
    {
        #region Private Members

        /// <summary>
        /// Backing field that the observable's getter delegate reads and that SetHasCounterbore
        /// writes.
        /// </summary>
        private bool _hasCounterboreValue;
        private readonly Dictionary<CounterboreType, ICounterbore> _counterbores; 
        private readonly ObservableValue<bool> _hasCounterbore;

        #endregion

        #region Events

        internal event System.Action GeometryChanged;

        #endregion

        #region Properties

        public IObservableValue<bool> HasCounterbore
        {
            get { return _hasCounterbore; }
        }

        public IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores
        {
            get { return _counterbores; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Copies another dictionary by extracting its setups and rebuilding. New Counterbore
        /// objects are created, so the copy shares no entries or event subscriptions with the
        /// source.
        /// </summary>
        public CounterboresDictionnary(CounterboresDictionnary counterbores, bool readOnly)
        : this(ExtractSetup(counterbores.Counterbores), readOnly)
        {
        }

        internal CounterboresDictionnary(List<CounterboreSetup> counterbores, bool readOnly)
        {
            // The flag is computed from the setups, so a list that is missing any corner leaves
            // the dictionary empty and the flag false.
            var hasCounterbore = InternalHasCounterbore(counterbores);
            _hasCounterboreValue = hasCounterbore;
            _hasCounterbore = new ObservableValueBuilder<bool>().SetValue(() => _hasCounterboreValue, SetHasCounterbore)
                                                               .SetReadOnly(readOnly)
                                                               .BuildResult();
            _counterbores = new Dictionary<CounterboreType, ICounterbore>();
            if (HasCounterbore.Value)
            {
                // Every setup in the list is added, not only the first of each type. A duplicate
                // type makes Dictionary.Add throw ArgumentException.
                foreach (var counterboreSetup in counterbores)
                {
                    var counterbore = new Counterbore(counterboreSetup, readOnly);
                    AddCounterbore(SetupEnumsConverter.Convert(counterboreSetup.Type), counterbore);
                }
            }
        }

        #endregion

        #region Public Methods

        public List<CounterboreSetup> ExtractSetup()
        {
            return ExtractSetup(Counterbores);
        }

        internal static List<CounterboreSetup> ExtractSetup(IReadOnlyDictionary<CounterboreType, ICounterbore> counterbores)
        {
            if (counterbores == null)
            {
                return null;
            }
            var counterboresList = new List<CounterboreSetup>();
            foreach (var counterbore in counterbores)
            {
                // The cast holds because the AddCounterbore methods insert only Counterbore
                // instances. The setup's Type is overwritten from the key, so the key decides the
                // type.
                var counterboreSetup = ((Counterbore)counterbore.Value).ExtractSetup();
                counterboreSetup.Type = SetupEnumsConverter.Convert(counterbore.Key);
                counterboresList.Add(counterboreSetup);
            }
            return counterboresList;
        }

        internal static bool InternalHasCounterbore(List<CounterboreSetup> counterbores)
        {
            // True only when each of TopLeft, TopRight, BottomLeft and BottomRight appears at
            // least once. Extra entries are ignored by this check, and an empty list gives false.
            if (counterbores.Exists(x => x.Type == CounterboreTypeSetup.TopLeft) &&
                counterbores.Exists(x => x.Type == CounterboreTypeSetup.TopRight) &&
                counterbores.Exists(x => x.Type == CounterboreTypeSetup.BottomLeft) &&
                counterbores.Exists(x => x.Type == CounterboreTypeSetup.BottomRight))
            {
                return true;
            }
            return false;
        }

        #endregion

        #region Private Methods

        private void SetHasCounterbore(bool hasCounterbore)
        {
            _hasCounterboreValue = hasCounterbore;

            // Clearing first unhooks the old counterbores, so discarded entries no longer forward
            // their geometry changes.
            ClearCounterboresDictionnary();

            if (hasCounterbore)
            {
                // The new corners are always writable, whatever readOnly the dictionary was built
                // with.
                AddCounterbore(CounterboreType.TopLeft, false);
                AddCounterbore(CounterboreType.TopRight, false);
                AddCounterbore(CounterboreType.BottomLeft, false);
                AddCounterbore(CounterboreType.BottomRight, false);
            }
            else
            {
                // Only the branch that turns the flag off raises the event from here. In the other
                // branch this method raises nothing itself.
                GeometryChanged?.Invoke();
            }
        }

        private void AddCounterbore(CounterboreType counterboreType, bool readOnly)
        {
            var counterbore = new Counterbore(readOnly);
            AddCounterbore(counterboreType, counterbore);
        }

        private void AddCounterbore(CounterboreType counterboreType, Counterbore counterbore)
        {
            // The subscription is made before insertion, which ties each entry's geometry changes
            // to this dictionary's event.
            counterbore.GeometryChanged += OnCounterboreGeometryChanged;
            _counterbores.Add(counterboreType, counterbore);
        }

        private void ClearCounterboresDictionnary()
        {
            foreach (var keyValuePair in _counterbores)
            {
                ((Counterbore)keyValuePair.Value).GeometryChanged -= OnCounterboreGeometryChanged;
            }
            _counterbores.Clear();
        }

        private void OnCounterboreGeometryChanged()
        {
            GeometryChanged?.Invoke();
        }

        #endregion
    }
}
