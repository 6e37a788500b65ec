/*
 * Immutable record of a group's numeric identifier, its automatic name and a user-editable name
 * property supplied by the caller.
 */
namespace Minoza.Model.Indication
{
    using BaseUtil.Net.Value.Presentation;

    internal class GroupInformation : IGroupInformation
    {
        public uint GroupIdentifier { get; }

        public string AutoName { get; }

        public IValueProperty<string> UserName { get; }

        public GroupInformation(uint groupIdentifier, string autoName, IValueProperty<string> userName)
        {
            GroupIdentifier = groupIdentifier;
            AutoName = autoName;
            UserName = userName;
        }
    }
}
