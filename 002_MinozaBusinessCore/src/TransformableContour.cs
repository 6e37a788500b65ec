using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Specimen;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore
{
  /// <summary>
  /// Encompasses <see cref="IContour"/> with its transformation-matrixx and notifications.
  /// </summary>
  internal class TransformableContour : ITransformableContour
  {
    private readonly ContourGenerator _generateContour;
    private readonly TransformDelegate _computeTransform;
    private KeyValuePair<string, IContour> _contourWithKey;
    /// <summary>
    /// Update the objects within this instance of <see cref="Contour"/>, <see cref="Transform"/>.
    /// </summary>
    /// <param name="specimen">The specimen.</param>
    /// <param name="probePositioning">The probe-positioning.</param>
    public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
    {
      // The old contour is kept so a change can be detected by reference after regeneration.
      var previous = _contourWithKey.Value;

      // ReSharper disable once WrongIndentSize .. cannot anticipate "var" being longer than "KeyValuePair"
      _contourWithKey = _generateContour(
        specimen,
        probePositioning,
        _contourWithKey);

      // Listeners are notified only when the generator returns a different instance; returning the
      // previous pair unchanged raises no notification.
      if (!ReferenceEquals(previous, _contourWithKey.Value))
      {
        Contour.NotifyValuePropertyChanged();
      }

      // The transform is recomputed and set on every update, whether or not the contour changed.
      Transform.SetValue(_computeTransform(specimen, probePositioning));
    }

    #region Contour

    /// <summary>
    /// Gets the <see cref="IContour"/> that knows how to notify clients if it is ever re-generated.
    /// </summary>
    public ObservableValue<IContour> Contour { get; }

    /// <summary>
    /// Gets the contour.
    /// </summary>
    /// <value>
    /// The contour.
    /// </value>
    IObservableValue<IContour> ITransformableContour.Contour { get { return this.Contour; } }
    #endregion

    #region Transform
    /// <summary>
    /// Gets the <see cref="IObservableValue{TModel}"/> that knows how to notify clients if it is ever re-generated.
    /// </summary>
    public ObservableValue<TransformationMatrix> Transform { get; }

    /// <summary>
    /// The <see cref="TransformationMatrix"/> of the contour.
    /// </summary>
    /// <value>
    /// The transformation matrix.
    /// </value>
    IObservableValue<TransformationMatrix> ITransformableContour.Transform { get { return this.Transform; } }

    #endregion

    /// <summary>
    /// Parameters a client wishing to implement the <see cref="ContourGenerator"/> delegate will be provided.
    /// </summary>
    /// <param name="specimen">The specimen.</param>
    /// <param name="positioning">The positioning.</param>
    /// <param name="previousSolid">The previous solid.</param>
    public delegate KeyValuePair<string, IContour> ContourGenerator(
      ISpecimen specimen, IProbePositioning positioning, KeyValuePair<string, IContour> previousSolid);

    /// <summary>
    /// This client-delegate generates the <see cref="TransformationMatrix"/>.
    /// </summary>
    /// <param name="specimen">The current specimen.</param>
    /// <param name="positioning">The probe-positioning.</param>
    public delegate TransformationMatrix TransformDelegate(ISpecimen specimen, IProbePositioning positioning);

    /// <summary>
    /// Initializes a new instance of the <see cref="TransformableContour" /> class.
    /// </summary>
    /// <param name="generateContour">The contour generator.</param>
    /// <param name="transform">The transform computer.</param>
    public TransformableContour(ContourGenerator generateContour, TransformDelegate transform)
    {
      _generateContour = generateContour ?? throw new ArgumentNullException(nameof(generateContour));
      _computeTransform = transform ?? throw new ArgumentNullException(nameof(transform));

      // ReSharper disable once ExpressionIsAlwaysNull
      // Rationale - This is how the ctor "starts" out (i.e. there is no "specimen", "probePostioning" or even a "previousSolid")
      _contourWithKey = _generateContour(null, null, _contourWithKey);

      // The value reads the field lazily, so later regenerations show through without being set
      // again.
      this.Contour = new ObservableValueBuilder<IContour>().SetReadOnly(true)
        .SetValue(() => _contourWithKey.Value, false).BuildResult($"{nameof(TransformableSolid)}.{nameof(this.Contour)}");
      // The value is named after TransformableSolid, not TransformableContour.
      this.Transform = new ObservableValueBuilder<TransformationMatrix>().SetReadOnly(true)
        .SetValue(new TransformationMatrix()).BuildResult($"{nameof(TransformableSolid)}.{nameof(this.Transform)}");

    }
  }
}
