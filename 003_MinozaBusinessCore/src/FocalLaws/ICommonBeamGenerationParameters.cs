/*
 * Disposable base for all beam generation parameters: a formation type plus a settable velocity
 * and specimen.
 */
using System;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.FocalLaws
{
    public interface ICommonBeamGenerationParameters : IDisposable
    {
        FormationType BeamFormationType { get; }
        IVelocity Velocity { get; set; }
        ISpecimen Specimen { get; set; }
    }
}
