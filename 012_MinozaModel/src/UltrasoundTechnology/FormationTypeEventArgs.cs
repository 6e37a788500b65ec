/*
 * Event data carrying the formation type after and before a change, both fixed at construction.
 */
using System;

namespace Minoza.Model.UltrasoundTechnology
{
    internal class FormationTypeEventArgs : EventArgs
    {
        //________________________________________________________________________

        public FormationType NewFormationType { get; }

        public FormationType OldFormationType { get; }
        //________________________________________________________________________

        public FormationTypeEventArgs(FormationType newFormationType, FormationType oldFormationType) : base()
        {
            // The constructor takes the new type first and the old second, so swapped arguments
            // invert the pair.
            NewFormationType = newFormationType;
            OldFormationType = oldFormationType;
        }
    }
}
