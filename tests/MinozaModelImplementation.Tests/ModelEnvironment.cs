using System;
using System.IO;
using System.Windows.Threading;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FiniteStateMachine;
using Minoza.Model;
using Minoza.Start;
using X3FileAccess = Minoza.FileAccess.FreedomFile.X3FileAccess;

namespace MinozaModelImplementation.Tests
{
    /// <summary>
    /// The program's start over the stand-in instrument (BusinessCore, its state machine, the
    /// UltrasoundController, the model state machine and the file service) on its default setup,
    /// with catalogs and working files in a temporary folder.
    /// </summary>
    internal sealed class ModelEnvironment : IDisposable
    {
        private readonly Instrument _instrument;

        public readonly string Folder = Path.Combine(Path.GetTempPath(), "MinozaModel-" + Guid.NewGuid().ToString("N"));
        public readonly BusinessCore Core;
        public readonly X3FileAccess FileAccess;
        public readonly IBusinessStateMachine BusinessStateMachine;
        public readonly UltrasoundController Controller;
        public readonly ModelStateMachine StateMachine;

        public ModelEnvironment()
        {
            _instrument = new Instrument(Folder, null);
            Core = _instrument.Core;
            FileAccess = _instrument.FileAccess;
            BusinessStateMachine = _instrument.BusinessStateMachine;
            Controller = _instrument.Controller;
            StateMachine = _instrument.StateMachine;
        }

        /// <summary>
        /// Runs what the model queued on this thread's dispatcher (reading values, encoder passes),
        /// as the user-interface thread would between two events.
        /// </summary>
        public static void RunDispatcherQueue()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => frame.Continue = false));
            Dispatcher.PushFrame(frame);
        }

        public void Dispose()
        {
            // The display drops its layouts before the instrument goes; a layout left alive would
            // follow the process-wide units into the next test.
            (Controller.DisplaySettings.Layout.Selected.Value as IDisposable)?.Dispose();
            Controller.ScanPlanLayouts.DisposeLayout();
            _instrument.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
