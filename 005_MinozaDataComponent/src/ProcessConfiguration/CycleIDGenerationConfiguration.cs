using System;
using WinUtil.Net.Threading;

namespace Minoza.DataComponent.ProcessConfiguration
{
    /// <summary>
    /// Specialization of <see cref="IConfiguration{CycleIdGenerationConfiguration}"/>.
    /// </summary>
    public class CycleIDGenerationConfiguration : ClearableBase, IConfiguration<CycleIDGenerationConfiguration>
    {
        #region Private Members
        /// <summary>
        /// Records the owner thread; Clone refuses to run on any other thread.
        /// </summary>
        private readonly ThreadIdWatcher _watcher;
        #endregion

        #region Implementation of ICycleIdGenerationConfiguration
        /// <summary>
        /// A function to delegate SERA process id getter
        /// </summary>
        public GetterDelegate Getter { get { return _getter; } }

        /// <summary>
        /// Delegate for setter of SERA process id
        /// </summary>
        public SetterDelegate Setter { get { return _setter; } }

        #endregion

        private readonly GetterDelegate _getter;
        private readonly SetterDelegate _setter;
        /// <summary>
        /// Shared action reused by reference in clones.
        /// </summary>
        private readonly Shared.SharedAction _clearSoftCycleIDRequested;
        #region Public Methods

        /// <summary>
        /// Create a new instance of <see cref="CycleIDGenerationConfiguration"/>
        /// </summary>
        /// <param name="getter">Delegate for getter of SERA process id</param>
        /// <param name="setter">Delegate for setter of SERA process id</param>
        public CycleIDGenerationConfiguration(GetterDelegate getter, SetterDelegate setter)
        {
            // Created before the argument checks, so an invalid call throws after creating the
            // watcher.
            _watcher = new ThreadIdWatcher();

            // Both delegates are required, so Getter and Setter are never null after construction.
            if (getter == null)
            {
                        throw new ArgumentNullException("getter", "Getter can't be null");
            }
            if (setter == null)
            {
                throw new ArgumentNullException("setter", "Setter can't be null");
            }

            _getter = getter;
            _setter = setter;
            _clearSoftCycleIDRequested = new Shared.SharedAction();
        }
        #endregion

        #region Implementation of ICloneable<CycleIdGenerationConfiguration>

        public CycleIDGenerationConfiguration Clone()
        {
            ValidateThread();
            // A shallow copy is enough: every field is readonly, so clone and original share the
            // same delegates and watcher.
            return MemberwiseClone() as CycleIDGenerationConfiguration;
        }
        #endregion

        #region Implementation of IConfiguration

        public ISerializableDescription GetDescription()
        {
            const string name = "CycleIDGenerationConfiguration";

            // Only the name is serialized; the delegates are not described.
            return new SerializableDescription(name);
        }

        public void Validate()
        {
            //nothing to validate
        }

        #endregion

        #region Object

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        #endregion

        #region Private Methods
        private void ValidateThread()
        {
            if (!_watcher.IsOwnedByCurrentThread())
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }
        #endregion

        #region Nested Types
        /// <summary>
        /// Delegate type for cycle ID getter
        /// </summary>
        public delegate ulong GetterDelegate();
        /// <summary>
        /// Delegate type for cycle ID setter
        /// </summary>
        public delegate void SetterDelegate(ulong cycleId);
        #endregion
    }
}
