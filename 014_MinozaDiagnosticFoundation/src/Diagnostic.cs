/*
 * Wires a logger, timers, accumulations and an optional performance monitor for one calling
 * assembly. It is configured from a DiagnosticSettings, usually read from "<assembly>.diag" in the
 * running directory. Every instance shares one static accumulation collection, so timers, counters
 * and outputers from all instances feed and read the same data. Init picks no-op objects when
 * diagnostics are off. Otherwise it builds stopwatch timing and, when any output is requested, an
 * accumulator with reset and output callbacks plus the configured outputers. Two static flags let
 * only one live instance own the outputers and the performance monitor.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Timers;
using Minoza.Foundation;

namespace Minoza.DiagnosticFoundation
{
    public class Diagnostic : IDisposable
    {
        public const string XmlOutputFileSuffix = "_Diagnostic.xml";
        public const string LoggerConfigurationFileDefaultExtension = ".log4net";
        /// <summary>
        /// These are process-wide flags. Init sets one when an instance takes the performance
        /// monitor or the outputers, and throws if it is already set. Dispose clears them.
        /// </summary>
        private static bool _isPerformanceMonitorTaken = false;
        private static bool _isOutputerTaken = false;

        /// <summary>
        /// This is static, so every Diagnostic instance and every TimerScopeProvider it hands out
        /// reads and writes the same accumulations. ResetAccumulations clears them for all of them.
        /// </summary>
        private static AccumulationCollection Accumulations { get; } = new AccumulationCollection();

        public IPerformanceMonitor PerformanceMonitor { get; private set; } = null;
        public ILogger Logger { get; private set; } = null;
        public ITimer TimerMonitor { get; private set; } = null;
        private ITimer _timerOutputer = null;
        private ITimer _timer = null;

        public IAccumulator Accumulator => _accumulator;
        public IAccumulationOutputer AccumulationOutputer => _compositeAccumulationOutputer;
        private CompositeAccumulationOutputer _compositeAccumulationOutputer = null;
        private Accumulator _accumulator = null;

        private bool _isDiagnosticEnable = false;


        public Diagnostic()
        {
            // GetCallingAssembly names the assembly that invoked this constructor, so each
            // assembly picks up its own file, e.g. "MyApp.diag" for an assembly named MyApp. The
            // log4net path is then replaced by the relative name "MyApp.log4net", whatever the
            // file held.
            var assemblyName = Assembly.GetCallingAssembly().GetName().Name;
            var diagnosticSettings = DiagnosticSettings.LoadOrDefault(DirectoryHelper.GetRunningDirectory() + assemblyName + ".diag");
            diagnosticSettings.Log4NetConfigurationFilePath = assemblyName + LoggerConfigurationFileDefaultExtension;
            Init(assemblyName, diagnosticSettings);
        }

        /// <summary>
        /// This uses the same .diag lookup as the parameterless constructor, but the three given
        /// paths override whatever the file or the defaults supplied.
        /// </summary>
        public Diagnostic(string log4NetConfigurationFilePath, string resourceMonitorExePath, string resourceMonitorOutputPath)
        {
            var assemblyName = Assembly.GetCallingAssembly().GetName().Name;
            var diagnosticSettings = DiagnosticSettings.LoadOrDefault(DirectoryHelper.GetRunningDirectory() + assemblyName + ".diag");
            diagnosticSettings.Log4NetConfigurationFilePath = log4NetConfigurationFilePath;
            diagnosticSettings.ResourceMonitorExePath = resourceMonitorExePath;
            diagnosticSettings.ResourceMonitorOutputPath = resourceMonitorOutputPath;
            Init(assemblyName, diagnosticSettings);
        }

        public ITimerScopeProvider GetTimerScopeProvider(string accumulatorId, string unit = "", bool isTimer = false)
        {
            // With diagnostics off, callers get a provider whose scopes do nothing, and no
            // accumulation is created.
            if (!_isDiagnosticEnable) return new NullTimerScopeProvider();

            Accumulation accumulator;
            var itemId = TimerId.GetValidTimerId(accumulatorId);

            // The lookup uses the normalized id, so repeated calls with the same id share one
            // accumulation. Only the first call's unit and isTimer choice take effect.
            if (!Accumulations.TryGetValue(itemId, out accumulator))
            {
                if (!isTimer)
                    accumulator = new Accumulation(itemId, unit);
                else
                    accumulator = new TimerAccumulation(itemId, unit);
                Accumulations.Add(itemId, accumulator);
            }

            return new TimerScopeProvider(accumulator);
        }
        /// <summary>
        /// Uses the given settings as they are, without reading a .diag file.
        /// </summary>
        public Diagnostic(DiagnosticSettings diagnosticSettings)
        {
            var assemblyName = Assembly.GetCallingAssembly().GetName().Name;
            Init(assemblyName, diagnosticSettings);
        }

        internal Diagnostic(string assemblyName, DiagnosticSettings diagnosticSettings)
        {
            Init(assemblyName, diagnosticSettings);
        }

        /// <summary>
        /// Setting Logger before Init makes Init skip creating a Log4NetLogger.
        /// </summary>
        internal Diagnostic(string assemblyName, DiagnosticSettings diagnosticSettings, ILogger logger)
        {
            Logger = logger;
            Init(assemblyName, diagnosticSettings);
        }

        private void Init(string assemblyName, DiagnosticSettings diagnosticSettings)
        {
            if (Logger == null)
                Logger = new Log4NetLogger(diagnosticSettings.Log4NetConfigurationFilePath);

            _compositeAccumulationOutputer = new CompositeAccumulationOutputer();
            // With diagnostics off, the timers and monitor are no-op objects and the accumulator
            // gets empty callbacks, so nothing is measured or written out.
            if (!diagnosticSettings.Diagnostic)
            {
                _timer = new NullTimer();
                TimerMonitor = new NullTimerAccumulator();
                _timerOutputer = new NullTimer();
                _accumulator = new Accumulator(Accumulations, () => { }, () => { }, false);
                PerformanceMonitor = new NullPerformanceMonitor();
                _isDiagnosticEnable = false;
            }
            else
            {
                _isDiagnosticEnable = true;
                _timer = new StopwatchTimer();
                TimerMonitor = new TimerMonitor(_timer, Accumulations);
                _timerOutputer = new TimerLogger(_timer, Logger);

                // When the setting is on, the real monitor is created below in the output branch.
                // The setting alone is enough to enter that branch.
                if (!diagnosticSettings.PerformanceMonitor)
                    PerformanceMonitor = new NullPerformanceMonitor();

                if (!diagnosticSettings.PerformanceMonitor && !diagnosticSettings.LoggerOutput && !diagnosticSettings.XmlOutput)
                    _accumulator = new Accumulator(Accumulations, () => { }, () => { }, false);
                else
                {
                    // Only one live instance may own the outputers. A second enabled instance with
                    // any output throws here until the first is disposed.
                    if (_isOutputerTaken)
                        throw new Exception("Outputer can only be activated once, see .diag file.");
                    _isOutputerTaken = true;


                    // This accumulator is handed the callbacks that clear the shared collection
                    // and write it through the composite outputer.
                    _accumulator = new Accumulator(Accumulations, ResetAccumulations, OutputAccumulations, true);

                    if (diagnosticSettings.LoggerOutput)
                        _compositeAccumulationOutputer.Add(new AccumulationLogger(Logger, Accumulations));
                    if (diagnosticSettings.XmlOutput)
                    {
                        var xmlOutputer = new AccumulationXmlOutputer(assemblyName + XmlOutputFileSuffix, Accumulations);
                        _compositeAccumulationOutputer.Add(xmlOutputer);
                    }
                    if (diagnosticSettings.PerformanceMonitor)
                    {
                        if (_isPerformanceMonitorTaken)
                            throw new Exception("Performance monitor can only be activated once, see .diag file");
                        _isPerformanceMonitorTaken = true;

                        // Constructing this monitor launches the external resource-monitor process
                        // immediately.
                        PerformanceMonitor = new PerformanceMonitor(Accumulations, diagnosticSettings.ResourceMonitorExePath, diagnosticSettings.ResourceMonitorOutputPath);
                    }
                }
            }
        }

        /// <summary>
        /// Logs the IN line, then starts a timer keyed "&lt;details&gt;_&lt;member&gt;". With null
        /// details and member "Load", the key is "_Load". ScopeOut must receive the same details
        /// and member to stop that timer.
        /// </summary>
        public void ScopeIn(string additionalDetails = null, [CallerMemberName] string callerMemberName = null)
        {
            LogIn(callerMemberName, additionalDetails);
            _timerOutputer.Start($"{additionalDetails}_{callerMemberName}");
        }

        public void ScopeOut(string additionalDetails = null, [CallerMemberName] string callerMemberName = null)
        {
            // The steps run in the reverse order of ScopeIn: the timer stops before the OUT line
            // is logged.
            _timerOutputer.Stop($"{additionalDetails}_{callerMemberName}");
            LogOut(callerMemberName, additionalDetails);
        }

        public IDisposable Scope(string additionalDetails = null, [CallerMemberName] string callerMemberName = null)
        {
            // The Scope struct calls ScopeIn in its constructor and ScopeOut on Dispose, so a
            // using block brackets the caller's code with IN/OUT logs and a timer.
            return new Scope(additionalDetails, callerMemberName, ScopeIn, ScopeOut);
        }
        public void Dispose()
        {
            // Only a real PerformanceMonitor releases the static flag, because a no-op monitor
            // never took it.
            if (PerformanceMonitor is PerformanceMonitor)
                _isPerformanceMonitorTaken = false;

            PerformanceMonitor?.Dispose();
            PerformanceMonitor = null;
            // This is cleared on every disposal, so disposing any instance frees the outputer
            // slot.
            _isOutputerTaken = false;

            if (_compositeAccumulationOutputer != null)
            {
                var count = _compositeAccumulationOutputer.Count;
                if (count > 0)
                {
                    // Each outputer slot is nulled, then the composite and the accumulator are
                    // dropped. With no outputers, both are kept.
                    for (var i = 0; i < count; i++)
                        _compositeAccumulationOutputer[i] = null;
                    _compositeAccumulationOutputer = null;

                    if (Accumulator != null)
                        _accumulator = null;
                }
            }
        }

        private void ResetAccumulations()
        {
            Accumulations.Clear();
        }

        private void OutputAccumulations()
        {
            // Takes a list snapshot of the shared collection before handing it to the outputers.
            var accumulations = Accumulations.ToList();
            _compositeAccumulationOutputer.Output(accumulations);
        }

        private void LogIn(string callerMemberName, string optionalDetails = null)
        {
            // Details "Load" give "Load - IN", and null details give "- IN". The member name goes
            // to the logger as the second argument.
            var logIn = optionalDetails != null ? optionalDetails + " - IN" : "- IN";
            Logger.LogInformation(logIn, callerMemberName);
        }
        private void LogOut(string callerMemberName, string optionalDetails = null)
        {
            var logOut = optionalDetails != null ? optionalDetails + " - OUT" : "- OUT";
            Logger.LogInformation(logOut, callerMemberName);
        }
    }
}
