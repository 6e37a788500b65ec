/*
 * Drives profiling runs from the console: it settles a profiling duration, builds the scenarios
 * for that duration, then runs all of them, a named list, or scenarios picked from a menu. Each
 * run initializes the scenario, resets the shared accumulator, and times the scenario while the
 * performance monitor runs. It then outputs the accumulations and passes the scenario and elapsed
 * time to every registered result handler before cleaning up. Exceptions from a scenario's
 * initialize, run and cleanup steps are caught and printed, not thrown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Minoza.DiagnosticFoundation.Profiling
{
    public class ConsoleProfiler
    {
        public bool RunAllScenario { get; set; }
        public IReadOnlyList<string> ScenariosToRun { get; set; }

        private const string ContinueQuestion = "Profile something else?";
        private const string ProfilingExpectedTime = "How many seconds per scenario must run the profiler?";
        private const string ChooseScenarioQuestion = "Choose scenario";
        private const string InitializingScenario = "Initializing scenario";
        private const string ScenarioInitializationDone = "Scenario initialization done.";
        private const string StartProfilingAction = "start profiling";
        private const string ExceptionMessageFormat = "Unexpected error occured\r\n  Exception message : {0}";
        //TimeSpan has a limitation for minimum Time.
        private static readonly int MinimumSeconds = Convert.ToInt32(new TimeSpan(1).TotalSeconds);

        private IScenarioFactory _scenarioFactory;
        private IReadOnlyList<IScenario> _scenarios;
        private String[] _scenarioDescriptions;
        /// <summary>
        /// Stays null until set through ProfilingDuration or asked for in Run. A value set
        /// beforehand means the prompt is skipped.
        /// </summary>
        private TimeSpan? _profilingTime;
        private ResultHandlerComposite _resultHandlers;
        private readonly Diagnostic _diagnosticInstance;

        public TimeSpan ProfilingDuration
        {
            set { _profilingTime = value; }
        }

        /// <summary>
        /// Exposes the composite as a list so callers can add handlers such as XmlResultHandler.
        /// The console printer added in the constructor stays first, so its output comes before the
        /// others.
        /// </summary>
        public IList<IResultHandler> ResultHandlers{ get { return _resultHandlers; } }

        public ConsoleProfiler(IScenarioFactory factory,Diagnostic diagnosticInstance)
        {
            if (factory == null)
                throw new ArgumentNullException();
            
            _scenarioFactory = factory;
            _resultHandlers = new ResultHandlerComposite();

            _resultHandlers.Add(new PrintToConsoleResultHandler());
            _diagnosticInstance = diagnosticInstance;
        }

        public void Run()
        {
            if (_profilingTime == null)
                _profilingTime = AskProfilingTime();
            // The scenarios are rebuilt on every Run call with the current duration. All later
            // lookups by name or menu index use this list.
            _scenarios = _scenarioFactory.CreateScenarios((TimeSpan)_profilingTime);
            IReadOnlyList<string> scenarioNames = null;
            // RunAllScenario wins over ScenariosToRun, and if any requested name is unknown,
            // nothing runs. With neither set, the user picks from the menu.
            if (RunAllScenario)
                scenarioNames = new List<string>(_scenarios.Select(scenario => scenario.Name));
            else if (ScenariosToRun != null)
            {
                if (!ValidateScenarioName(ScenariosToRun))
                    return;
                scenarioNames = ScenariosToRun;
            }


            if (scenarioNames != null)
                Run(scenarioNames);
            else
                UserDefinedRun();
        }

        private void Run(IReadOnlyList<string> names)
        {
            foreach (string name in names)
            {
                IScenario scenario = FindMatchingScenario(name);
                // The names were checked beforehand or come from the scenario list itself. With
                // duplicate names the first scenario matches, and the run starts without waiting
                // for Enter.
                RunScenario(scenario, false);
            }
        }

        private void UserDefinedRun()
        {
            CreateScenarioNames();

            bool wantToProfile = false;
            while (!wantToProfile)
            {
                IScenario scenario = ChooseScenario();
                RunScenario(scenario, true);
                // The loop ends once the user answers no to profiling something else.
                wantToProfile = !ConsoleAsker.AskYesNo(ContinueQuestion);
            }
        }

        private void RunScenario(IScenario scenario, bool waitforUserConfigurationBeforeStarting)
        {
            TimeSpan time = Run(scenario, waitforUserConfigurationBeforeStarting);

            // The handlers run even when the scenario failed, and then receive TimeSpan.MinValue
            // as the duration. Cleanup follows in every case.
            _resultHandlers.HandleResult(scenario, time);
            Cleanup(scenario);
        }

        private TimeSpan AskProfilingTime()
        {
            int askedSeconds = ConsoleAsker.AskTimeSpan(ProfilingExpectedTime, MinimumSeconds, Int32.MaxValue);
            return new TimeSpan(0, 0, askedSeconds);
        }

        private void CreateScenarioNames()
        {
            int count = _scenarios.Count;
            // Each menu entry is the scenario name, a line break, then its formatted description.
            // The entries keep the order of _scenarios so the chosen index maps straight back.
            _scenarioDescriptions = new String[count];
            for (int i = 0; i < count; ++i)
            {
                IScenario scenario = _scenarios[i];
                StringBuilder builder = new StringBuilder();
                builder.Append(scenario.Name);
                builder.AppendLine();
                builder.Append(scenario.FormatedDescription);
                _scenarioDescriptions[i] = builder.ToString();
            }
        }

        private IScenario ChooseScenario()
        {
            int index = ConsoleAsker.AskChoice(ChooseScenarioQuestion, _scenarioDescriptions);
            return _scenarios[index];
        }

        private TimeSpan Run(IScenario scenario, bool waitforUserConfigurationBeforeStarting)
        {
            Console.WriteLine(String.Format("{0} {1} ...", InitializingScenario, scenario.Name));
            if (SafeInitialize(scenario))
            {
                Console.WriteLine(ScenarioInitializationDone);
                if (waitforUserConfigurationBeforeStarting)
                    ConsoleAsker.AskEnterConfirmation(StartProfilingAction);
                Console.WriteLine();
                Stopwatch watch = new Stopwatch();
                // The accumulator is reset before the monitor and stopwatch start, so the output
                // covers only this scenario's run. The stopwatch spans only the Run call, not
                // initialization or the Enter wait.
                _diagnosticInstance.Accumulator.Reset();
                _diagnosticInstance.PerformanceMonitor.Start();
                watch.Start();
                if (SafeRun(scenario))
                {
                    watch.Stop();
                    _diagnosticInstance.PerformanceMonitor.Stop();
                    _diagnosticInstance.AccumulationOutputer.Output();
                    return watch.Elapsed;
                }
            }
            return TimeSpan.MinValue; //can't output result, scenario threw an exeption.
        }

        private bool SafeInitialize(IScenario scenario)
        {
            try
            {
                scenario.Initialize();
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(String.Format(ExceptionMessageFormat, e.Message));
            }
            return false;
        }

        private bool SafeRun(IScenario scenario)
        {
            try
            {
                Console.WriteLine("Scenario Name: " + scenario.Name);
                Console.WriteLine("Scenario Configuration:\n" + scenario.FormatedDescription);
                scenario.Run();
                return true;
            }
            catch (Exception e)
            {
                 Console.WriteLine(String.Format(ExceptionMessageFormat, e.Message));
            }
            return false;
        }

        //scenario must be idempotent
        private void Cleanup(IScenario scenario)
        {
            try
            {
                // A throwing Cleanup is only printed, so the next scenario still runs.
                scenario.Cleanup();
            }
            catch (Exception e)
            {
                Console.WriteLine(String.Format(ExceptionMessageFormat, e.Message));
            }
        }

        /// <summary>
        /// Rejects a null or empty list with a message. Otherwise it stops at the first unknown
        /// name and prints the names that are available.
        /// </summary>
        private bool ValidateScenarioName(IReadOnlyList<string> names)
        {
            if (names == null || names.Count == 0)
            {
                Console.WriteLine("Received scenario names list is null/empty.");
                return false;
            }

            foreach (string name in names)
            {
                IScenario scenario = FindMatchingScenario(name);
                if (scenario == null)
                {
                    Console.WriteLine(String.Format("Scenario \"{0}\" is not available. Available scenarios are : ", name));
                    foreach (IScenario s in _scenarios)
                    {
                        Console.WriteLine(String.Format(" -{0}", s.Name));
                    }
                    Console.WriteLine();
                    return false;
                }
            }
            return true;
        }

        private IScenario FindMatchingScenario(string name)
        {
            // Matches by exact, case-sensitive string equality and returns the first match, or
            // null.
            return _scenarios.FirstOrDefault(scenario => scenario.Name.Equals(name));
        }
    }
}
