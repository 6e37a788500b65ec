/*
 * Exposes the scan elements of phased-array beam generation parameters, internally.
 */
namespace Minoza.BusinessCore.FocalLaws
{
    internal interface IConfigurablePhasedArrayBeamGenerationParameters : IPhasedArrayBeamGenerationParameters
    {
        ScanElements ScanElements { get; }
    }
}
