/*
 * Wave types used for pulsing and for receiving, kept as two separate lists.
 */
using Minoza.Domain.Setup.Enums;
using System.Collections.Generic;

namespace Minoza.Domain.Setup.Group
{
    public class WaveSets
    {
        public List<WaveType> pulsings { get; set; }
        public List<WaveType> receivings { get; set; }
    }
}
