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
  /// Encompasses <see cref="ISolid"/> with its transformation-matrixx and notifications.
  /// </summary>
  internal sealed class TransformableSolid : ITransformableSolid, IDisposable
  {
    private readonly SolidGenerator _generateSolid;
    private readonly TransformDelegate _computeTransform;
    private KeyValuePair<string, ISolid> _solidWithKey;
    private readonly ObservableValue<ISolid> _solidValue;
    private TransformationMatrix _transformationMatrix = new TransformationMatrix();
    private readonly ObservableValue<TransformationMatrix> _transformationMatrixValue;

    /// <summary>
    /// Set a new transformation matrix for the solid.
    /// </summary>
    /// <param name="transformationMatrix">The transformation matrix to set to</param>
    public void SetTransformation(TransformationMatrix transformationMatrix)
    {
      this._transformationMatrixValue.SetValue(transformationMatrix);
    }

    /// <summary>
    /// Set a new transformation matrix for the solid.
    /// </summary>
    /// <param name="rotationAngleInDegrees">The rotation angle around the z-axis in degrees (counter-clockwise)</param>
    /// <param name="offsetXInMillimeter">The offset in the x-axis in millimeter</param>
    /// <param name="offsetYInMillimeter">The offset in the y-axis in millimeter</param>
    /// <param name="offsetZInMillimeter">The offset in the z-axis in millimeter</param>
    public void SetTransformation(double rotationAngleInDegrees, double offsetXInMillimeter, double offsetYInMillimeter, double offsetZInMillimeter)
    {
      // Rotation is multiplied before translation, so the order of the two matrices decides
      // whether the offset is rotated.
      var transformationMatrix = TransformationMatrix.CreateRotationAroundZAxis(Angle.FromDegrees(rotationAngleInDegrees))
                                 * TransformationMatrix.CreateTranslation(new FoundationCLI.Geometry3D.Vector(offsetXInMillimeter * 1000, offsetYInMillimeter * 1000, offsetZInMillimeter));
      this.SetTransformation(transformationMatrix);
    }

    /// <summary>
    /// Update the objects within this instance of <see cref="Solid"/> and <see cref="Transform"/>.
    /// </summary>
    /// <param name="specimen">The specimen.</param>
    /// <param name="probePositioning">The probe-positioning.</param>
    public void UpdateGeometry(ISpecimen specimen, IProbePositioning probePositioning)
    {
      var previous = _solidWithKey.Value;

      // ReSharper disable once WrongIndentSize .. cannot anticipate "var" being longer than "KeyValuePair"
      _solidWithKey = _generateSolid(
        specimen,
        probePositioning,
        _solidWithKey);

      // Notifies only when the generator returns a new solid instance, so returning the previous
      // pair keeps listeners quiet.
      if (!ReferenceEquals(previous, _solidWithKey.Value))
      {
        _solidValue.NotifyValuePropertyChanged();
      }

      _transformationMatrixValue.SetValue(_computeTransform(specimen, probePositioning));
    }

    #region Solid

    /// <summary>
    /// Gets the <see cref="ISolid"/> that knows how to notify clients if it is ever re-generated.
    /// </summary>
    /// <value>
    /// The solid.
    /// </value>
    public IObservableValue<ISolid> Solid => _solidValue;

    #endregion

    #region Transform
    /// <summary>
    /// Gets the <see cref="IObservableValue{TModel}"/> that knows how to notify clients if it is ever re-generated.
    /// </summary>
    /// <value>
    /// The transformation matrix.
    /// </value>
    public IObservableValue<TransformationMatrix> Transform => _transformationMatrixValue;

    #endregion

    /// <summary>
    /// Parameters a client wishing to implement the <see cref="SolidGenerator"/> delegate will be provided.
    /// </summary>
    /// <param name="specimen">The specimen.</param>
    /// <param name="positioning">The positioning.</param>
    /// <param name="previousSolid">The previous solid.</param>
    public delegate KeyValuePair<string, ISolid> SolidGenerator(ISpecimen specimen, IProbePositioning positioning, KeyValuePair<string, ISolid> previousSolid);

    /// <summary>
    /// This client-delegate generates the <see cref="TransformationMatrix"/>.
    /// </summary>
    /// <param name="specimen">The current specimen.</param>
    /// <param name="positioning">The probe-positioning.</param>
    public delegate TransformationMatrix TransformDelegate(ISpecimen specimen, IProbePositioning positioning);

    /// <summary>
    /// Initializes a new instance of the <see cref="TransformableSolid" /> class.
    /// </summary>
    /// <param name="generateSolid">The solid generator.</param>
    /// <param name="computeTransform">The transform computer.</param>
    public TransformableSolid(SolidGenerator generateSolid, TransformDelegate computeTransform)
    {
      _generateSolid = generateSolid ?? throw new ArgumentNullException(nameof(generateSolid));
      _computeTransform = computeTransform ?? throw new ArgumentNullException(nameof(computeTransform));

      // ReSharper disable once ExpressionIsAlwaysNull
      // Rationale - This is how the ctor "starts" out (i.e. there is no "specimen", "probePostioning" or even a "previousSolid")
      _solidWithKey = _generateSolid(null, null, _solidWithKey);

      _solidValue = new ObservableValueBuilder<ISolid>().SetReadOnly(true)
        .SetValue(() => _solidWithKey.Value, false).BuildResult($"{nameof(TransformableSolid)}.{nameof(this.Solid)}");

      // Reads and writes go through the _transformationMatrix field, so SetTransformation and
      // UpdateGeometry replace it.
      _transformationMatrixValue = new ObservableValueBuilder<TransformationMatrix>().Reset().SetReadOnly(true).SetValue(this.GetTransformationMatrix, this.SetTransformationMatrix).BuildResult($"{nameof(TransformableSolid)}.{nameof(this.Transform)}");
    }

    private TransformationMatrix GetTransformationMatrix()
    {
      return _transformationMatrix;
    }

    private void SetTransformationMatrix(TransformationMatrix transformationMatrix)
    {
      _transformationMatrix = transformationMatrix;
    }

    public void Dispose()
    {
      _solidValue.Dispose();
      _transformationMatrixValue.Dispose();
      // Only the current matrix is disposed; matrices replaced earlier through the setter are not
      // disposed here.
      _transformationMatrix.Dispose();
    }
  }
}
