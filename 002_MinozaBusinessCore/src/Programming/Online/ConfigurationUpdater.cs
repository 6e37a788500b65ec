namespace Minoza.BusinessCore.Programming.Online {
    /// <summary>
    /// Updater given via <see cref="DataProgramming"/> instance to perform update of new programming to existing one.
    /// </summary>
    internal class ConfigurationUpdater : IConfigurationUpdater {

        private readonly DataProgramming _destination;

        public ConfigurationUpdater(DataProgramming destination) {
            _destination = destination;
        }

        /// <summary>
        /// Copying into itself is skipped. The fast copy is used only when the destination says it
        /// can take it, and otherwise the default updater does the update.
        /// </summary>
        public void UpdateFrom(IDataProgramming source, IBusinessCore sourceBusinessCore) {
            if (ReferenceEquals(_destination, source)) {
                return;
            }
            if (_destination.CanFastCopyFrom(source)) {
                _destination.FastCopyFrom(source);
            }
            else {
                new DefaultConfigurationUpdater(_destination).UpdateFrom(source, sourceBusinessCore);
            }

        }
    }
}
