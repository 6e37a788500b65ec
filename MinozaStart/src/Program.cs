/*
 * Starts the instrument with a working folder under the temp path, and loads the setup file named
 * by the first argument if there is one. It then starts acquisition, prints the state and the
 * first device's groups, and waits for Enter; leaving the using block disposes the instrument. The
 * exit code is 0 on a normal end, and 1 when the setup reports errors or when any exception is
 * thrown.
 */
using System;
using System.IO;
using System.Linq;
using Minoza.Foundation.Storage;

namespace Minoza.Start
{
    /// <summary>
    /// The instrument program's start: the model over BusinessCore on the stand-in instrument, put
    /// into acquisition, until Enter.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string folder = Path.Combine(Path.GetTempPath(), "Minoza");
            // A relative path is resolved against the current directory. Null means no setup is
            // loaded.
            string setupFilePath = args.Length > 0 ? Path.GetFullPath(args[0]) : null;
            try
            {
                using (var instrument = new Instrument(folder, setupFilePath))
                {
                    if (setupFilePath != null)
                    {
                        var fileController = instrument.Controller.FileController;
                        // The location is the file's folder, opened read-only. The file name is
                        // passed separately to LoadSetup.
                        var location = new StorageLocation(new StorageDevice(Path.GetDirectoryName(setupFilePath)), "", AccessRights.ReadOnly, nameof(LocationTypes.File));
                        var result = fileController.LoadSetup(location, Path.GetFileName(setupFilePath), false);
                        // A setup that fails to open or that validation refuses is not applied.
                        if (result.OpenError.Count > 0 || result.Validation.Count > 0)
                        {
                            // Prints the open errors first, then the validation errors, all
                            // separated by commas.
                            Console.WriteLine($"{setupFilePath}: {string.Join(", ", result.OpenError.Cast<object>().Concat(result.Validation.Cast<object>()))}");
                            // Returning from inside the using block still disposes the instrument.
                            return 1;
                        }
                    }

                    instrument.StateMachine.StartAcquisition(true);
                    // Only the first device in the list is reported.
                    var device = instrument.Controller.Devices.Items[0];
                    Console.WriteLine($"{instrument.StateMachine.CurrentState}: {device.UserName}, groups {string.Join(", ", device.Groups.Select(group => group.UserName.Value))}");
                    // Blocks until a line is entered.
                    Console.ReadLine();
                }
                return 0;
            }
            catch (Exception e)
            {
                // Only the message is printed, not the stack trace.
                Console.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
