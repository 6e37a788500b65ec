/*
 * Holds a group's programming data and two providers of configuration ids, and passes constraint
 * changes on to registered listeners. Both constructors and CopyFrom install the instance as the
 * change registry on the constraints of its DataProgramming, so constraint changes are sent here
 * and then fanned out through NotifyConstraintsChanged. A listener stays registered until it is
 * removed or answers false to a notification.
 */
#region

using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Programming;
using System;
using System.Collections.Generic;

#endregion

namespace Minoza.BusinessCore
{
    public class ConfigurationParameter : IConfigurationParameter, IConstraintChangeRegistry
    {
        public IDataProgramming DataProgramming { get; private set; }

        /// <summary>
        /// The property stores a delegate rather than a number, so every read of the id invokes the
        /// provider and gets the value current at that moment.
        /// </summary>
        public Func<ulong> GetCurrentStoppingAcquisitionConfigurationId { get; private set; }

        public Func<ulong> GetCurrentNotStoppingAcquisitionConfigurationId { get; private set; }

        /// <summary>
        /// Duplicates are not filtered, so a listener added twice is notified twice for each
        /// change.
        /// </summary>
        private readonly List<IConstraintChangeListener> _constraintChangeListeners = new List<IConstraintChangeListener>();

        public ConfigurationParameter(IDataProgramming dataProgramming,
                                      Func<ulong> getStopAcquisitionConfigNumber,
                                      Func<ulong> getNotStopAcquisitionConfigNumber)
        {
            dataProgramming.ThrowIfNull();
            getStopAcquisitionConfigNumber.ThrowIfNull();
            getNotStopAcquisitionConfigNumber.ThrowIfNull();

            DataProgramming = dataProgramming;
            GetCurrentStoppingAcquisitionConfigurationId = getStopAcquisitionConfigNumber;
            GetCurrentNotStoppingAcquisitionConfigurationId = getNotStopAcquisitionConfigNumber;

            DataProgramming.Capabilities.Constraints.ConstraintChangeRegistry = this;
        }

        /// <summary>
        /// The new instance starts with an empty listener list from the field initializer, so the
        /// notification sent from CopyFrom reaches no one here; it also takes over the registry
        /// slot from the source instance.
        /// </summary>
        public ConfigurationParameter(ConfigurationParameter other)
        {
            CopyFrom(other);
        }

        /// <summary>
        /// Shares the other instance's references instead of cloning them, then claims the registry
        /// slot and tells this instance's listeners that the constraints may have changed.
        /// </summary>
        public void CopyFrom(ConfigurationParameter other)
        {
            DataProgramming = other.DataProgramming;
            GetCurrentStoppingAcquisitionConfigurationId = other.GetCurrentStoppingAcquisitionConfigurationId;
            GetCurrentNotStoppingAcquisitionConfigurationId = other.GetCurrentNotStoppingAcquisitionConfigurationId;

            DataProgramming.Capabilities.Constraints.ConstraintChangeRegistry = this;
            NotifyConstraintsChanged();
        }

        public void NotifyConstraintsChanged()
        {
            // Iterating over a snapshot lets entries be removed during the loop without breaking
            // the enumeration, including when a listener calls RemoveChangeListener from inside
            // its callback.
            List<IConstraintChangeListener> changeListenersCopy = new List<IConstraintChangeListener>(_constraintChangeListeners);

            var constraints = DataProgramming.Capabilities.Constraints;

            foreach (var listener in changeListenersCopy)
            {
                // A false answer unsubscribes the listener; if it was added twice, each false
                // answer removes only its first entry.
                if (!listener.OnStateConstraintsChanged(constraints))
                {
                    _constraintChangeListeners.Remove(listener);
                }
            }
        }

        public void AddChangeListener(IConstraintChangeListener listener)
        {
            _constraintChangeListeners.Add(listener);
        }

        public void RemoveChangeListener(IConstraintChangeListener listener)
        {
            // List.Remove drops only the first matching entry and does nothing if the listener is
            // absent.
            _constraintChangeListeners.Remove(listener);
        }

        public bool IsProgrammingModeOnline()
        {
            return DataProgramming.ProgrammingMode == ProgrammingMode.Online;
        }
    }
}
