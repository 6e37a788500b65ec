/*
 * Immutable holder bundling business setup, model setup, custom overlay setup and a map from uint
 * keys to raw bytes of law files, all given together to the constructor and exposed read-only as
 * passed.
 */
using Minoza.BusinessCore.Setup;
using Minoza.Model.Setup;
using System.Collections.Generic;

namespace Minoza.Model.Tool
{
    public class Setup
    {
        public BusinessSetup Business { get; }
        public ModelSetup Model { get; }
        public IReadOnlyDictionary<uint, byte[]> LawFiles { get; }
        public CustomOverlaySetup CustomOverlaySetup { get; }
        public Setup(BusinessSetup businessSetup, ModelSetup modelSetup, IReadOnlyDictionary<uint, byte[]> lawFiles, CustomOverlaySetup customOverlaySetup)
        {
            Business = businessSetup;
            Model = modelSetup;
            LawFiles = lawFiles;
            CustomOverlaySetup = customOverlaySetup;
        }
    }
}
