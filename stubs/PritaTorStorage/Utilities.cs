// Stands in for PritaTor.Storage.NET.Utilities of the maker's native storage library.
namespace PritaTor.Storage.NET {

public static class Utilities {
  // The native library looks up the folder of its dependent DLLs here; the managed stand-in has none.
  public static void ResolveDependenciesPath() {
  }
}

}
