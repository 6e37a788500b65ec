/*
 * Measures the cursor diagonal in the specimen's volumetric space: each cursor point goes through
 * the specimen's conversion, and the distance uses the converted Y and Z.
 */
using FoundationCLI.Geometry3D;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using System;
using BaseUtil.Net.Value;

namespace Minoza.Model.Reading.Accessor
{
    internal class VolumetricCursorDiagonalAccessor : CursorDiagonalAccessor
    {
        private readonly IInternalSpecimen _specimen;

        public VolumetricCursorDiagonalAccessor(IPositionAccessor x0, IPositionAccessor x1, IPositionAccessor y0, IPositionAccessor y1, IInternalSpecimen specimen)
            : base(x0, x1, y0, y1)
        {
            _specimen = specimen;
        }

        protected override double GetDiagonal()
        {
            // Unlike the base class, raw position values are passed without conversion to
            // millimetres.
            var point0 = _specimen.ConvertToVolumetricPoint(new Point(0, X0.Position.Value, Y0.Position.Value));
            var point1 = _specimen.ConvertToVolumetricPoint(new Point(0, X1.Position.Value, Y1.Position.Value));

            return Math.Sqrt((point0.Y - point1.Y) * (point0.Y - point1.Y) + (point0.Z - point1.Z) * (point0.Z - point1.Z));
        }
    }
}
