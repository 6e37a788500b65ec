namespace Minoza.BusinessCore.Playback
{
  /// <summary>
  /// Per-group on/off switch for playback readings of one view kind. EnableForGroupId is exclusive:
  /// it leaves only the given group enabled, so two calls do not enable two groups.
  /// </summary>
  public interface IPlaybackFilter
  {
    /// <summary>
    /// Enables readings for all groups
    /// </summary>
    void EnableForAllGroups();

    /// <summary>
    /// Disables all readings for all groups
    /// </summary>
    void DisableForAllGroups();

    /// <summary>
    /// Disables all readings for all groups and enables it for the given group.
    /// </summary>
    /// <param name="groupId">The group Id</param>
    void EnableForGroupId(int groupId);

    /// <summary>
    /// Checks if a given group has readings enabled or disabled.
    /// </summary>
    /// <param name="groupId">The group Id.</param>
    /// <returns>True if enabled, false otherwise.</returns>
    bool IsEnabledForGroup(int groupId);
  }
}
