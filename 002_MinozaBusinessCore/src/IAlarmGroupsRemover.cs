namespace Minoza.BusinessCore
{
    /// <summary>
    /// Interface responsible for redirecting a call to remove groups from alarm.
    /// </summary>
    public interface IAlarmGroupsRemover
    {
        /// <summary>
        /// Remove the group with an id equal to <paramref name="groupId"/> from the alarms.
        /// </summary>
        /// <param name="groupId">Id of the group to removed from alarms.</param>
        void RemoveGroupFromAlarm(uint groupId);
    }
}
