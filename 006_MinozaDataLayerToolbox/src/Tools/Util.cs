/*
 * Environment-probing helpers, plus small utilities for waiting and for swallowing errors. The
 * static constructor runs four detections once and stores them in flags with private setters.
 * IsOnJenkins must be assigned before IsDeveloperVersion, because that detection reads it. Device
 * detection reads the processor name from the registry and looks for an OS image file. The
 * operating-system queries go through the registry and WMI, and registry failures become null
 * instead of exceptions.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Minoza.DataLayerToolbox.Tools
{
    public static class Util
    {
        public static bool IsOnDevice { get; private set; }
        public static bool IsOnJenkins { get; private set; }
        public static bool IsRunningAsUnitTest { get; private set; }
        public static bool IsDeveloperVersion { get; private set; }

        /// <summary>
        /// Default pause between predicate checks in WaitFor.
        /// </summary>
        public static readonly TimeSpan DefaultSleepDuration = TimeSpan.FromMilliseconds(100);

        private static readonly string X4_DEVICE_NAME = "OMNISCANX4";
        private static readonly string X3_DEVICE_NAME = "OMNISCANX3";
        private static readonly string ATOM_CPU_NAME = "Atom";
        private static readonly string EMBEDDED_OS_EDITION = "Embedded";
        private static readonly string IoT_OS_EDITION = "IoT";
        private static readonly string DEVICE_OS_IMAGE_VERSION = @"c:\OSImage_Version.h";

        static Util()
        {
            IsOnDevice = IsOnDeviceDetection();
            IsOnJenkins = IsOnJenkinsDetection();
            IsRunningAsUnitTest = IsRunningAsUnitTestDetection();
            IsDeveloperVersion = IsDeveloperVersionDetection();
        }

        public static string OS_Name()
        {
            // WMI query that returns the first Caption found, or null when the query yields no
            // objects.
            return (string)new ManagementObjectSearcher("SELECT Caption FROM Win32_OperatingSystem").Get().Cast<ManagementObject>().Select(x => x.GetPropertyValue("Caption")).FirstOrDefault();
        }

        public static string WindowsNT_ProductName()
        {
            return Read_HKLM(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", @"ProductName");
        }

        public static string WindowsNT_EditionID()
        {
            return Read_HKLM(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", @"EditionID");
        }

        public static string CPU_ProcessorName()
        {
            return Read_HKLM(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0", "ProcessorNameString");
        }

        /// <summary>
        /// Comes from an environment variable, so it is null when COMPUTERNAME is not set.
        /// </summary>
        public static string Computer_Name()
        {
            return Environment.GetEnvironmentVariable("COMPUTERNAME");
        }

        public static bool WaitFor(Func<bool> predicate, TimeSpan timeout)
        {
            return WaitFor(predicate, timeout, DefaultSleepDuration);
        }

        /// <summary>
        /// The predicate is checked at least once, even with a zero timeout, and the clock is
        /// tested only after each sleep. With a 250 ms timeout and a 100 ms sleep, checks run at
        /// about 0, 100 and 200 ms. After the sleep ending near 300 ms, the loop stops and returns
        /// false without a fourth check.
        /// </summary>
        public static bool WaitFor(Func<bool> predicate, TimeSpan timeout, TimeSpan sleepTime)
        {
            var sw = Stopwatch.StartNew();
            do
            {
                if (predicate.Invoke())
                {
                    return true;
                }
                Thread.Sleep(sleepTime);
            } while (sw.Elapsed <= timeout);

            return false;
        }

        public static string CanonicalizePath(string path)
        {
            return Path.GetFullPath(path);
        }

        /// <summary>
        /// Runs action and discards any exception it throws, so the caller gets no signal that it
        /// failed.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static void SafeAction(Action action)
        {
            try
            {
                action.Invoke();
            }
            catch (Exception)
            {
            }
        }

        internal static bool IsAtomCpu()
        {
            // Case-sensitive substring test of the registry processor name against ATOM_CPU_NAME;
            // a missing value counts as no match.
            return CPU_ProcessorName()?.Contains(ATOM_CPU_NAME) ?? false;
        }

        /// <summary>
        /// Checks the registry edition ID first, and falls back to the WMI caption only when that
        /// does not match.
        /// </summary>
        internal static bool IsEmbeddedOs()
        {
            if (IsEmbeddedOrIoT(WindowsNT_EditionID()))
            {
                return true;
            }

            if (IsEmbeddedOrIoT(OS_Name()))
            {
                return true;
            }

            return false;
        }

        internal static bool HasOsImage()
        {
            return File.Exists(DEVICE_OS_IMAGE_VERSION);
        }

        /// <summary>
        /// Exact, case-sensitive comparison of the computer name with the device-name constant; an
        /// unset name gives false.
        /// </summary>
        internal static bool IsX3DeviceName()
        {
            return Computer_Name()?.Equals(X3_DEVICE_NAME) ?? false;
        }

        internal static bool IsX4DeviceName()
        {
            return Computer_Name()?.Equals(X4_DEVICE_NAME) ?? false;
        }

        /// <summary>
        /// Both a matching processor and the OS image file are required.
        /// </summary>
        private static bool IsOnDeviceDetection()
        {
            return IsAtomCpu() && HasOsImage();
        }

        private static bool IsOnJenkinsDetection()
        {
            // Reads the machine-level variable only, so a value set only for the user or the
            // process is not seen.
            return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("JENKINS_NAME", EnvironmentVariableTarget.Machine));
        }

        /// <summary>
        /// Needs a marker DLL beside this assembly, at least one of two PDB files there, and a
        /// machine that is not the CI server. If any of these is missing, the result is false.
        /// </summary>
        private static bool IsDeveloperVersionDetection()
        {
            string processPath = GetCurrentModulePath();

            if (!ModuleExists(processPath, "YedSchematic.dll"))
            {
                return false;
            }

            if (!ModuleExists(processPath, "MXU.pdb") && !ModuleExists(processPath, "OmniPC.pdb"))
            {
                return false;
            }

            // Avoid testing in Jenkins....
            if (IsOnJenkins)
            {
                return false;
            }

            return true;
        }

        private static bool IsRunningAsUnitTestDetection()
        {
            // Scans only the assemblies already loaded when Util is first touched, so a test
            // framework loaded later is not detected.
            foreach (Assembly assemblyEntry in AppDomain.CurrentDomain.GetAssemblies())
            {
                var fullName = assemblyEntry.FullName;
                if (Contains(fullName, "NUnit.Framework"))
                {
                    return true;
                }

                if (Contains(fullName, "QualityTools.UnitTestFramework"))
                {
                    return true;
                }

                if (Contains(fullName, "TestPlatform.MSTestAdapter"))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Case-sensitive substring checks, so an edition containing either word anywhere matches;
        /// null gives false.
        /// </summary>
        private static bool IsEmbeddedOrIoT(string edition)
        {
            // http://stackoverflow.com/questions/13308537/how-to-determine-if-the-os-is-windows-embedded-through-a-c-sharp-application
            if (edition?.Contains(EMBEDDED_OS_EDITION) == true)
            {
                return true;
            }

            if (edition?.Contains(IoT_OS_EDITION) == true)
            {
                return true;
            }

            return false;
        }

        private static string Read_HKLM(string subkey, string value)
        {
            // .net frameworks returns 32bits unless the app is build as x64....
            try
            {
                var HKLM_node = Registry.LocalMachine;
                // Any exception, such as denied access, is swallowed and reported as null, the
                // same as a missing key or value.
                using (RegistryKey Key = HKLM_node.OpenSubKey(subkey))
                {
                    return Key?.GetValue(value)?.ToString();
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        private static bool Contains(string paragraph, string word)
        {
            // Invariant-culture, case-insensitive search; IndexOf gives -1 when the word is
            // absent.
            return 0 <= CultureInfo.InvariantCulture.CompareInfo.IndexOf(paragraph, word, CompareOptions.IgnoreCase);
        }

        private static bool ModuleExists(string processPath, string dllName)
        {
            return File.Exists(Path.Combine(processPath, dllName));
        }

        private static string GetCurrentModulePath()
        {
            // Directory of the assembly that contains Util, which may differ from the executable's
            // directory.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        }
    }
}
