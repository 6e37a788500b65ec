/*
 * Collects figures labelled GPU load, processor time, IO data, working set and private bytes
 * through an external resource-monitor executable, and adds them to the shared accumulations. The
 * constructor creates four named auto-reset events and launches the executable. Start deletes old
 * output, signals the start event and waits for the started reply. Stop signals stop, waits for
 * the stopped reply, then parses the CSV output. One lock object serializes these steps, and
 * Dispose kills the process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Minoza.DiagnosticFoundation
{
    internal class PerformanceMonitor : IPerformanceMonitor
    {
        /// <summary>
        /// Optional. It is only used to report a failure to kill the process.
        /// </summary>
        public ILogger Logger { get; set; }

        private readonly AccumulationCollection _accumulations;
        private bool _isStarted;
        private const String EventName = "OmniPCProfiling";
        private const string StartEventSuffix = "Start";
        private const string StartedEventSuffix = "Started";
        private const string StopEventSuffix = "Stop";
        private const string StoppedEventSuffix = "Stopped";
        /// <summary>
        /// These are named events, so another process that opens the same names sees the same
        /// signals. Start pairs with Started, and Stop pairs with Stopped, as a request and its
        /// reply.
        /// </summary>
        private readonly EventWaitHandle _startEvent;
        private readonly EventWaitHandle _startedEvent;
        private readonly EventWaitHandle _stopEvent;
        private readonly EventWaitHandle _stoppedEvent;
        private const string CpuDiagnosticName = "Processor Time";
        private const string RamWorkingSetName = "Working Set";
        private const string RamPrivateBytesName = "Private Bytes";
        private const string IoDataDiagnosticName = "IO Data";
        private const string GpuLoadDiagnosticName = "GPU Load";
        private const string BytesPerSecUnitString = "Bytes/sec";
        private const string PercentUnitString = "%";
        private const string BytesUnitString = "Bytes";
        private const int LoggingFrequency = 1; 
        /// <summary>
        /// Order matters: entry k gives the name and unit for CSV column k+1.
        /// </summary>
        private readonly List<Tuple<string, string>> _countersInfo;
        private readonly object _lock;
        private Process _resMonProcess;
        /// <summary>
        /// Stays false when the executable file is missing, which makes Start do nothing and
        /// therefore Stop return early.
        /// </summary>
        private bool _isResMonProcessRunning;
        private string _resourcesMonitorExePath;
        private string _resourceMonitorOutputPath;

        public PerformanceMonitor(AccumulationCollection accumulations, string resourceMonitorExePath, string resourceMonitorOutputPath)
        {
            _accumulations = accumulations;
            _isStarted = false;
            _lock = new object();
            _startEvent = new EventWaitHandle(false, EventResetMode.AutoReset, EventName + StartEventSuffix);
            _startedEvent = new EventWaitHandle(false, EventResetMode.AutoReset, EventName + StartedEventSuffix);
            _stopEvent = new EventWaitHandle(false, EventResetMode.AutoReset, EventName + StopEventSuffix);
            _stoppedEvent = new EventWaitHandle(false, EventResetMode.AutoReset, EventName + StoppedEventSuffix);
            _countersInfo = new List<Tuple<string, string>>();

            _countersInfo.Add(new Tuple<string, string>(GpuLoadDiagnosticName, PercentUnitString));
            _countersInfo.Add(new Tuple<string, string>(CpuDiagnosticName, PercentUnitString));
            _countersInfo.Add(new Tuple<string, string>(IoDataDiagnosticName, BytesPerSecUnitString));
            _countersInfo.Add(new Tuple<string, string>(RamWorkingSetName, BytesUnitString));
            _countersInfo.Add(new Tuple<string, string>(RamPrivateBytesName, BytesUnitString));

            var currentProcess = Process.GetCurrentProcess();

            _resourcesMonitorExePath = resourceMonitorExePath;
            _resourceMonitorOutputPath = resourceMonitorOutputPath;

            // The arguments are, each quoted: the event base name, this process's name, the
            // logging frequency, and the output path.
            _resMonProcess = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    WindowStyle = ProcessWindowStyle.Hidden,
                    FileName = _resourcesMonitorExePath,
                    Arguments = $"\"{EventName}\" \"{currentProcess.ProcessName}\"  \"{LoggingFrequency}\" \"{resourceMonitorOutputPath}\""
                }
            };

            // The process is started here, so creating an instance launches it.
            StartMonitor();
            
        }

        public void Start()
        {
            lock (_lock)
            {
                if (_isResMonProcessRunning)
                {
                    // Old output is deleted first, so Stop reads only this run's samples.
                    Clear();
                    _startEvent.Set();
                    // Waits up to 2000 ms for the monitor's reply. No reply throws and leaves
                    // _isStarted false.
                    if (!_startedEvent.WaitOne(2000))
                        throw new InvalidOperationException("Unable to start ResourcesMonitor");

                    _isStarted = true;
                }
            }
        }

        public void Stop()
        {
            // Without a successful Start, Stop returns without signalling or reading anything.
            if (!_isStarted)
                return;

            lock (_lock)
            {
                _stopEvent.Set();
                if (!_stoppedEvent.WaitOne(2000))
                    throw new InvalidOperationException("ResourcesMonitor has not stopped properly");

                // This runs while the lock is held. GetDataFromFile takes the same lock again,
                // which Monitor allows on the same thread.
                GetDataFromFile();
                _isStarted = false;
            }
        }

        private void GetDataFromFile()
        {
            lock (_lock)
            {
                var filePath = _resourceMonitorOutputPath;

                if (File.Exists(filePath))
                {
                    using (var fileReader = new StreamReader(File.OpenRead(filePath)))
                    {
                        while (!fileReader.EndOfStream)
                        {
                            var lineContent = fileReader.ReadLine();
                            // Fields are separated by ";" with a timestamp first. For example,
                            // "t;12.5;30;1024;2048;4096" adds 12.5 % GPU load, 30 % processor
                            // time, 1024 Bytes/sec IO, 2048 Bytes working set and 4096 Bytes
                            // private bytes. Fields 1 to 5 are indexed directly, so each line
                            // needs at least six fields.
                            var splittedLineContent = lineContent.Split(';');

                            for (int i = 1; i < _countersInfo.Count+1; i++) //skip timestamp value in csv file
                            {
                                double accVal;
                                // A value that doesn't parse as an invariant-culture number is
                                // skipped for that column only.
                                if (double.TryParse(splittedLineContent[i], NumberStyles.Float, CultureInfo.InvariantCulture, out accVal))
                                    _accumulations.Accumulate(_countersInfo[i-1].Item1, accVal, _countersInfo[i-1].Item2, false);
                            }
                            
                        }

                        fileReader.Close();
                    }
                }

            }
        }

        public void Clear()
        {
            lock (_lock)
            {
                var filePath = _resourceMonitorOutputPath;
                if (File.Exists(filePath))
                    File.Delete(filePath);
            }

        }

        public void Dispose()
        {
            StopMonitor();
        }

        private void StartMonitor()
        {
            // If the executable is missing, the process is not started and the monitor stays
            // inactive.
            if (!File.Exists(_resourcesMonitorExePath))
                return;

            if (!_isResMonProcessRunning)
            {
                _isResMonProcessRunning = _resMonProcess.Start();
                ChildProcessTracker.AddProcess(_resMonProcess);
            }
        }

        private void StopMonitor()
        {
            lock (_lock)
            {
                if (_isResMonProcessRunning)
                {
                    try
                    {
                        // Kill errors go to the console and the logger. The finally block clears
                        // the running flag either way.
                        _resMonProcess.Kill();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex);
                        Logger?.LogError(ex.Message, nameof(StopMonitor));
                    }
                    finally
                    {
                        _isResMonProcessRunning = false;
                    }
                }
            }
        }
    }
}
