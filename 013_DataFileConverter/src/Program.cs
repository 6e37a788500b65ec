/*
 * Converts a data file, named by the first command-line argument or typed or dropped at a prompt,
 * into a ".ovd" file saved beside it. Any exception only prints its message, and the program then
 * waits for Enter.
 */
using System;
using System.IO;
using PritaTor.Storage.NET;

namespace DataFileConverter
{
    class Program
    {
        static void Main(string[] args)
        {
            try
            {
                string strInFile;
                if (args.Length > 0)
                {
                    strInFile = args[0];
                }
                else
                {
                    Console.WriteLine("Drag or Enter the full path file to be converted:");
                    // Quotes are stripped because a dragged path may arrive wrapped in them.
                    strInFile = Console.ReadLine().Replace("\"", "");
                }

                Utilities.ResolveDependenciesPath();
                Console.WriteLine("Data file format conversion in progress...");
                using (PritaTor.Storage.NET.IDataFile oIDataFile =
                    PritaTor.Storage.NET.StorageSWIG.OpenDataFile(strInFile))
                {
                    // Example: C:\data\run.xyz is saved as C:\data\run.ovd, while the source file
                    // stays open until the using block ends.
                    StorageSWIG.SaveDataFile(Path.ChangeExtension(strInFile,
                        ".ovd"), oIDataFile);
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc.Message);
            }

            Console.WriteLine("Conversion completed.");
            // Keeps the console window open until Enter is pressed.
            Console.ReadLine();
        }
    }
}
