using System;
using System.ComponentModel;

namespace ModelSetupHistory.V1_0R31.Setup.Layout.Scan.Descriptors
{
    /// <summary>
    /// GateId must keep its initializer and [DefaultValue(NoGate)] in step. XmlSerializer skips
    /// writing a GateId equal to NoGate, and a missing element then leaves the initializer's value.
    /// ShowAllcontext and NoGate share Int32.MaxValue, so the number alone does not tell them
    /// apart.
    /// </summary>
    public class LayoutScanDataDescriptor
    {
        public int PatchId;
        public int GroupId;
        public int ContextId;
        public DataType DataType;

        //This data cannot be moved in the Descriptors::Display because it would cause the removal the Descriptors 
        //and do not keep the display configuration when the display user layout is changed

        /// <summary>
        /// Use Current Group.
        /// </summary>
        /// From a single group to a multi group display, this flag indicates that any hand made modification of the display must impact
        /// the current group other group data behind the scene is handled by the software as the resource (Data) allocation is
        /// Display configuration oriented
        public bool UseCurrentGroup;
        /// <summary>
        /// Is Multi group.
        /// </summary>
        /// Describes that the display will show multiple groups at once.
        public bool IsMultiGroup;

        /// <summary>
        /// Show all contexts.
        /// </summary>
        /// From a single group to a multi group display, this flag indicates that any hand made modification of the display must impact
        /// the current group other group data behind the scene is handled by the software as the resource (Data) allocation is
        /// Display configuration oriented
        public const int ShowAllcontext = Int32.MaxValue;
        /// <summary>  
        /// No gate to show.
        /// </summary>
        public const int NoGate = Int32.MaxValue;

        /// <summary>
        /// A Scan can support multiple gates.
        /// </summary>
        /// for example in Rotating Line Display, switching from one gate to another provoquate a loop of the AScan in the RLD which
        /// requires to setup a strategy to go easily from one gate to another.
        [DefaultValue(NoGate)]
        public int GateId = NoGate;
    }
}
