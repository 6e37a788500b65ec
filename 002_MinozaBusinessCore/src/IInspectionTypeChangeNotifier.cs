/*
 * Single callback with no arguments that signals an inspection type change.
 */
namespace Minoza.BusinessCore
{
    public interface IInspectionTypeChangeNotifier
    {
        void InspectionTypeChanged();
    }
}
