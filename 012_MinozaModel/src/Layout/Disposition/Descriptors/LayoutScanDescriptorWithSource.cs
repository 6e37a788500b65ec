/*
 * Adds a data source description, created with each instance and never replaced.
 */
namespace Minoza.Model.Layout.Disposition.Descriptors
{
    class LayoutScanDescriptorWithSource : LayoutScanDescriptor
    {
        public LayoutScanDataDescriptor DataDescriptor { get; } = new LayoutScanDataDescriptor();
    }
}
