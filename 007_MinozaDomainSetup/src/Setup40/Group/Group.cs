using System.Collections.Generic;
using PaUt = Minoza.Domain.Setup.Group.PaUt;
using Ut = Minoza.Domain.Setup.Group.Ut;

namespace Minoza.Domain.Setup40.Group
{
    /// <summary>
    /// One data group: the ultrasound settings (ut or paut), its datasets and its software
    /// processes.
    /// </summary>
    public class Group
    {
        public uint id { get; set; }
        public string name { get; set; }
        public Ut ut { get; set; }
        public PaUt paut { get; set; }
        public string usage { get; set; }
        public List<Dataset> datasets { get; set; }
        public List<Process.Process> processes { get; set; }
    }
}
