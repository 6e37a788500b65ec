/*
 * Tracks the group data id shared between a configurator and its handler registrants. It holds -1
 * with IsInitialized false until initialized, and returns to that state after Invalidate.
 */
namespace Minoza.Model.Layout.Configuration
{
    internal sealed class GroupDataAccessor : IGroupDataAccessor
    {
        private const int InvalidDataId = -1;

        public bool IsInitialized { get; private set; }

        public int GroupDataId { get; private set; } = InvalidDataId;

        /// <summary>
        /// No validation is done, so re-initializing overwrites the id, and even -1 marks the
        /// accessor as initialized.
        /// </summary>
        public void InitializeGroupDataId(int groupDataId)
        {
            GroupDataId = groupDataId;
            IsInitialized = true;
        }

        public void Invalidate()
        {
            GroupDataId = InvalidDataId;
            IsInitialized = false;
        }
    }
}
