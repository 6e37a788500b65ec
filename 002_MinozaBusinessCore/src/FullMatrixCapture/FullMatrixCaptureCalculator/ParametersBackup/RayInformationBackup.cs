/*
 * Snapshots a ray's per-interface behaviours and propagation modes as int arrays, converting each
 * enum value to its number. Two snapshots are compared array by array, in order.
 */
using System;
using System.Linq;
using DelayCalculatorCLI;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator.ParametersBackup
{
    internal readonly struct RayInformationBackup
    {
        public int[] BehaviorsAtInterfaces { get; }

        public int[] ModesPropagation { get; }

        public RayInformationBackup(DelayCalculatorCLI.RayInformation rayInfo)
        {

            // Casting to int keeps the calculator's enum types out of the backup, so comparison
            // and hashing work on plain numbers.
            BehaviorsAtInterfaces = rayInfo.BehaviorsAtInterfaces.Select(x => (int)x).ToArray();
            ModesPropagation= rayInfo.ModesPropagation.Select(x => (int)x).ToArray();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is RayInformationBackup otherObj))
            {
                return false;
            }

            // Both lengths must match before either loop runs, so each loop can index the other
            // instance's array with the same i.
            if (BehaviorsAtInterfaces.Length != otherObj.BehaviorsAtInterfaces.Length ||
                ModesPropagation.Length != otherObj.ModesPropagation.Length)
            {
                return false;
            }

            for (int i = 0; i < BehaviorsAtInterfaces.Length; i++)
            {
                if (!BehaviorsAtInterfaces[i].Equals(otherObj.BehaviorsAtInterfaces[i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < ModesPropagation.Length; i++)
            {
                if (!ModesPropagation[i].Equals(otherObj.ModesPropagation[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            // int.GetHashCode returns the value itself, so the hash is the sum of all stored
            // values. For example, behaviours [1,2] and modes [3] give 6.
            return BehaviorsAtInterfaces.Sum(x => x.GetHashCode()) +
                   ModesPropagation.Sum(x => x.GetHashCode());
        }
    }
}
