/*
 * Forwards a probe import request to ProbeDataSources, which refreshes its user sources.
 */
using Minoza.Model.Probe;

namespace Minoza.Model.File {
  public class ProbeFileServices : IProbeFileServices{
    private readonly ProbeDataSources _probeSources;
    public ProbeFileServices(ProbeDataSources probeSources) {
      _probeSources = probeSources;
    }

    public void ImportProbesToModel(){
      _probeSources.RefreshUserSources();
    }
  }
}
