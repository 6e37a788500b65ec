namespace Minoza.BusinessCore.DeveloperSettings
{
    /// <summary>
    /// Has no Equals override, so comparing two instances falls back to reference identity.
    /// </summary>
    public sealed class BusinessPipelineSettings
    {
        public bool DisableSingleAScan { get; set; }
        public bool DisableSingleCScan { get; set; }
        public bool DisableMultiContextCScanEnvelope { get; set; }
        public bool DisableAScanFormations { get; set; }
        public bool DisableEncoderData { get; set; }
        public bool DisableHistoricalCScan { get; set; }

        public BusinessPipelineSettings()
        {

        }
    }
}
