/*
 * Holds defect types as a fixed key plus a disposable name property, and builds them from a defect
 * type source. DefectTypeUtils asks the source for its keys and turns each descriptor into a
 * DefectType, throwing when the source rejects a key. A second lookup finds a type by key in an
 * existing collection.
 */
namespace Minoza.Model.Indication
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value.Presentation;
    using global::Minoza.Model.DefectTypeDataSource;

    internal sealed class DefectType : IDefectType
    {
        private readonly string _key;
        private readonly ValueProperty<string> _name;

        public string Key => _key;

        public IValueProperty<string> Name => _name;

        public DefectType(string keyValue, string name)
        {
            _key = keyValue;
            // The name is stored in a local value property that the instance owns and disposes.
            _name = PropertyBuilderPool.Instance
                .GetLocalValuePropertyBuilderInstance<string>()
                .SetValue(name)
                .BuildResult("");
        }

        /// <summary>
        /// The cast selects the public IDefectType overload; without it the call would resolve back
        /// to this method.
        /// </summary>
        private bool Equals(DefectType other)
        {
            return Equals((IDefectType)other);
        }

        public bool Equals(IDefectType other)
        {
            if (other is null)
            {
                return false;
            }

            // Two types are equal only when both the key and the current name value match.
            return Key == other.Key && Name.Value == other.Name.Value;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj.GetType() == GetType() && Equals((DefectType)obj);
        }

        /// <summary>
        /// Hashes only the key: equal types always share a key, so they also share a hash even when
        /// names differ. A null key hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            if (Key is null)
            {
                return 0;
            }

            return Key.GetHashCode();
        }

        public void Dispose()
        {
            _name?.Dispose();
        }
    }

    internal static class DefectTypeUtils
    {
        /// <summary>
        /// Keeps the order of GetKeys. The first key the source cannot resolve aborts the whole
        /// build with an exception.
        /// </summary>
        internal static List<IDefectType> CreateDefectTypes(IDefectTypeSource defectTypeSource)
        {
            var defectTypeKeys = defectTypeSource.GetKeys();

            var defectTypes = new List<IDefectType>();
            foreach (var defectTypeKey in defectTypeKeys)
            {
                var defectType = GetDefectType(defectTypeSource, defectTypeKey);
                defectTypes.Add(defectType);
            }

            return defectTypes;
        }

        internal static DefectType GetDefectType(IDefectTypeSource defectSource, string key)
        {
            if (!defectSource.TryGet(key, out var defectDescriptor, out var message))
            {
                throw new InvalidOperationException($"Invalid defect: {message}");
            }

            // The key comes from the descriptor the source returns, not from the key argument, and
            // the name from the descriptor's second item.
            return new DefectType(defectDescriptor.Item1.Key, defectDescriptor.Item2);
        }

        internal static IDefectType GetDefectType(IEnumerable<IDefectType> defectTypes, string key)
        {
            // Keys compare with ordinal string equality, and the first match wins when several
            // share a key.
            var defectType = defectTypes.FirstOrDefault(m => m.Key == key);
            if (defectType is null)
            {
                throw new InvalidOperationException($"DefectType not found: {key}");
            }

            return defectType;
        }
    }
}
