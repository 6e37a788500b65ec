// Stand-in for the maker's native HAL service gateway bridge (HALServiceGatewayBridge.dll): the
// acquisition handle of a hardware data source. File sources hand out none; no member is called
// by the data component yet.
namespace HALServiceGatewayBridge
{
    public interface IAcquisition
    {
    }
}
