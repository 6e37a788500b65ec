/*
 * Exposes a list of formation visualizations with a Changed event.
 */
using Minoza.Model.Display;
using System;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Scans
{
    public interface IFormationVisualizations
    {
        event Action Changed;

        IReadOnlyList<IFormationVisualization> Items { get; }
    }
}
