using FoundationCLI.Acquisition.Cycles;
using FoundationCLI.Backscatter;
using FoundationCLI.Mechanic;
using FoundationCLI.Acquisition.Features.Axes.Builder;
using Minoza.Model.Tfm;
using System.Collections.Generic;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.RawCycle;
using Minoza.BusinessCore.Setup.DataFlow;
using Minoza.DataLayerToolbox.Ultrasound;
using Minoza.Model.Group;
using Minoza.Model.Specimen;
using LoggingCore;
using BaseUtil.Net.Thread.RendezVous;
using NotifyTaskCompletion;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.Group;
using Minoza.BusinessCore.Group.New;
using Minoza.BusinessCore.Light;
using Minoza.BusinessCore.LightFrame;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Programming;
using Minoza.DataLayerToolbox.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.BusinessCore.Setup.Group;
using Minoza.Model.Probe;
using System.Collections;
using TFM;
using IAxes = Minoza.BusinessCore.Axis.IAxes;
using Minoza.BusinessCore.PhasedArray.Data;
using Minoza.BusinessCore.Enumeration;
using Minoza.BusinessCore.PhasedArray.PhasedArrayLaw;
using FoundationCLI.Ultrasound.DataProcessing.Initialization;
using static Minoza.BusinessCore.PhasedArray.DataProcessingTarget;
using Minoza.BusinessCore.FocalLaw;
using MathNet.Numerics.LinearAlgebra;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Traces a single ray and returns its segments.
    /// </summary>
    public interface ISingleRayTracer
    {
        /// <summary>
        /// legCount is the number of legs to trace. Each returned segment is a 3D line segment.
        /// </summary>
        IEnumerable<FoundationCLI.Geometry3D.LineSegment> GetSegments(int legCount);

    }
}
