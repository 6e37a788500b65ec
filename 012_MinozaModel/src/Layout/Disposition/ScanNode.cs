/*
 * Area node of type Scan that wraps a scan object given through AssignScan, exposes typed access
 * to it, and forwards pixel-size changes and disposal to it.
 */
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition
{
    internal class ScanNode : AreaNode, IScanNode
    {
        private IConfigurableScan _scan;
        public double RotationAngle { get; set; }

        /// <summary>
        /// A direct cast, so a scan that is not a T throws; IsScanOfType makes the same test
        /// without throwing.
        /// </summary>
        public T GetScanAsType<T>()
        {
            return (T)_scan;
        }

        public bool IsScanOfType<T>()
        {
            return _scan is T;
        }

        public bool Selected {get;set;}
        
        public ScanNode(ScanType scanType) : base(AreaType.Scan, scanType)
        {
        }

        public void AssignScan(IConfigurableScan scan)
        {
            _scan = scan;
        }

        public override void OnPixelSizeChanged()
        {
            _scan.OnPixelSizeChanged();
        }

        public void Dispose()
        {
            _scan?.Dispose();
        }
    }
}
