/*
 * Declares a ray tracer that returns the 3D line segments of a traced ray for a requested number
 * of legs; how the segments are computed belongs to each implementation.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Specimen;
using Minoza.BusinessCore.Connector;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Programming;
using Minoza.DataLayerToolbox.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Probe;
using System.Collections;
using MathNet.Numerics.LinearAlgebra;

namespace Minoza.BusinessCore
{
    public interface ISingleRayTracer
    {
        IEnumerable<FoundationCLI.Geometry3D.LineSegment> GetSegments(int legCount);

    }
}
