using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Indication
{
    /// <summary>
    /// The group an indication was taken on, with its generated and user-given names.
    /// </summary>
    public interface IGroupInformation
    {
        uint GroupIdentifier { get; }

        string AutoName { get; }

        IValueProperty<string> UserName { get; }
    }
}
