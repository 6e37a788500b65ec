using System;
using System.IO;

namespace Minoza.Model.PlatformAccess;

public class AutoStart : IAutoStart
{
    public void EnableAutoStart()
    {
        // Only the file's presence marks auto-start; Close releases the handle so the file can be
        // deleted or checked right away.
        System.IO.File.Create(GetAutoStartFilePath()).Close();
    }
    
    public void DisableAutoStart()
    {
        // File.Delete does not throw when the file is already absent, so disabling twice is
        // harmless.
        System.IO.File.Delete(GetAutoStartFilePath());
    }

    public bool IsAutoStartEnabled()
    {
        return System.IO.File.Exists(GetAutoStartFilePath());
    }
    
    private static string GetAutoStartFilePath()
    {
        // The flag file sits two directory levels above the application's base directory, so its
        // location does not depend on where the process is started from.
        return Directory.GetParent(Directory.GetParent(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)).ToString())
            ?.ToString() +"\\autostart.txt";
    }    
}
