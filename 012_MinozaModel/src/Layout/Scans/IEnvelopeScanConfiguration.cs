/*
 * Provides an envelope scan with its current context, reference amplitude and tolerance, and
 * percentage mode. It adds a list of echo positions with an echo tolerance, first and last angles,
 * zoom state and the TCG section.
 */
using System.Collections.Generic;

using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Display;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.Layout.Scans
{
    internal interface IEnvelopeScanConfiguration : IScanConfiguration
    {
        IValueProperty<IContext> CurrentContext { get; }
        INumericProperty<double> ReferenceAmplitude { get; }
        INumericProperty<double> ReferenceAmplitudeTolerance { get; }
        IValueProperty<double> PercentageMode { get; }
        IReadOnlyList<INumericProperty<double>> EchoPositions { get; }
        INumericProperty<double> EchoTolerance { get; }
        IValueProperty<bool> ZoomingModeStatus { get; }

        INumericProperty<double> FirstAngle { get; }
        INumericProperty<double> LastAngle { get; }

        ITcgSection TcgSection { get; }
    }
}
