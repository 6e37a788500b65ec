/*
 * Keeps a list of D3D scenes for frame capture, gated on the SupportDebugMode setting. The static
 * constructor runs once and, only in debug mode, creates a VSGraphicsDebugger logging to the next
 * free numbered file in a VSGraphicsDebugger folder beside the assembly. Register and Unregister
 * do nothing outside debug mode; CaptureFrame throws there and otherwise flags every registered
 * scene to capture its next frame.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DxEngine.Direct3D;
using SharpDX.Diagnostics;

namespace DxEngine.Utils
{
    public static class SceneDebugger
    {
        internal static List<D3D> Scenes { get; }

        /// <summary>
        /// Stays null unless debug mode is on when the class is first used.
        /// </summary>
        internal static VSGraphicsDebugger VsGraphicsDebugger;

        static SceneDebugger()
        {
            Scenes = new List<D3D>();
            InitVSGraphicsDebugger();
        }

        private static void InitVSGraphicsDebugger()
        {
            if (!ServiceLocator.Instance.Settings.IsSupportDebugMode) return;

            // Create the VsGraphicsDebugger
            var dir = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "VSGraphicsDebugger");
            // CreateDirectory leaves an existing folder as it is.
            Directory.CreateDirectory(dir);
            // With a pad length of 3 this picks the first name from dxengine_001.vsglog to
            // dxengine_999.vsglog that does not exist yet.
            VsGraphicsDebugger = new VSGraphicsDebugger(FileHelper.SafeIncrementFileName(Path.Combine(dir, "dxengine_{0}.vsglog"), 3));
        }

        internal static void Register(D3D scene)
        {
            if (!ServiceLocator.Instance.Settings.IsSupportDebugMode) return;

            Scenes.Add(scene);
        }

        internal static void Unregister(D3D scene)
        {
            // Only when debug mode enabled
            if (!ServiceLocator.Instance.Settings.IsSupportDebugMode) return;

            Scenes.Remove(scene);
        }

        /// <summary>
        /// Captures the next frame.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">To use this method, set "SupportDebugMode" to "true" in the settings file</exception>
        public static void CaptureFrame()
        {
            if (!ServiceLocator.Instance.Settings.IsSupportDebugMode)
            {
                throw new InvalidOperationException();
            }

            Scenes.ForEach(s => s.IsNeedToCaptureFrame = true);
        }
    }
}
