/*
 * Builds the debug information attached to each built value from the owner name, diagnostic hook,
 * optional debug name and an ID, taking the ID from the configured generator or, when none is set,
 * from the singleton generator.
 */
using System.Text;
using BaseUtil.Net.Id;

namespace BaseUtil.Net.Value.Builder
{
    internal class DiagnosticBuilder
    {
        public IIdGenerator<int> IdGenerator { get; set; }

        public string OwnerName { get; set; }

        public IDiagnosticHook DiagnosticHook { get; set; }

        /// <summary>
        /// Takes a new ID from the chosen generator on each call; callers that need a fixed ID use
        /// the overload taking uniqueId.
        /// </summary>
        public DebugInformation Build(string debugName = null)
        {
            return Build(GetNextId(), debugName);
        }

        public static void AppendCreationalDetails(StringBuilder stringBuilder, DebugInformation debugInformation)
        {
            stringBuilder.AppendLine($"Debug information : ID = \"{debugInformation.UniqueID}\", Owner = \"{debugInformation.OwnerName}\", Debug name = \"{debugInformation.DebugName}\", Diagnostic hook = \"{debugInformation.Hook}\"");
        }

        public DebugInformation Build(int uniqueId, string debugName = null)
        { 
            return new DebugInformation(uniqueId, OwnerName) { DebugName = debugName, Hook = DiagnosticHook };
        }

        public int GetNextId()
        {
            var idGenerator = ChooseIdGenerator();
            return idGenerator.GetNext();
        }
            
        private IIdGenerator<int> ChooseIdGenerator()
        {
            // When IdGenerator is null, IDs come from the shared singleton instance.
            return IdGenerator ?? ValueIDGeneratorSingleton.Instance;
        }
    }
}
