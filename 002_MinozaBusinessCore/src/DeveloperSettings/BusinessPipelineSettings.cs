namespace Minoza.BusinessCore.DeveloperSettings
{
    /// <summary>
    /// Has no members and no Equals override, so comparing two instances falls back to reference
    /// identity.
    /// </summary>
    public sealed class BusinessPipelineSettings
    {

        public BusinessPipelineSettings()
        {

        }
    }
}
