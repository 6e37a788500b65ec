/*
 * Saves the per-beam settings of every context when it is created, and on Dispose writes them back
 * in mirrored order, so the context at position i receives what position count - i - 1 held. The
 * constructor finds the active calibration type and picks the matching curve-inversion delegate.
 * It then snapshots gain offsets, beam delays, the A-scan window, the selected context and the
 * curves of that calibration type, and only then runs postEnterScope. Dispose runs preExitScope
 * first. It applies the mirrored values only when inversion was requested and the beams are in
 * Setup or Calibration state. Callers use it as a using scope around the change that needs the
 * inversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dac;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore
{
	internal sealed class ContextInversionHandler : IDisposable
	{
		/// <summary>
		/// A snapshot of the A-scan window taken at construction: start and range in depth, and the
		/// angle those depths were read at, which Dispose hands back to SetInTime.
		/// </summary>
		private readonly struct AScanWindowParameters
		{
			public double StartInDepth { get; }

			public double RangeInDepth { get; }

			public double RefractedAngle { get; }

			public int PointQuantity { get; }

			public int ScaleFactor { get; }

			public AScanWindowParameters(double startInDepth, double rangeInDepth, double refractedAngle, int pointQuantity, int scaleFactor)
			{
				StartInDepth = startInDepth;
				RangeInDepth = rangeInDepth;
				RefractedAngle = refractedAngle;
				PointQuantity = pointQuantity;
				ScaleFactor = scaleFactor;
			}
		}

		public static class Factory
		{
			/// <summary>
			/// The snapshot is taken and postEnterScope runs inside this call. Only disposing the
			/// result runs preExitScope and the inversion.
			/// </summary>
			public static IDisposable Create(bool shouldApplyInversion, Action? postEnterScope, Action? preExitScope, IValueProperty<int> selectedContextId, IInternalBeamsCollections beamsCollections)
			{
				return new ContextInversionHandler(shouldApplyInversion, postEnterScope, preExitScope, selectedContextId, beamsCollections);
			}

			/// <summary>
			/// When wedgeOrientationChanged is false, the result is NullDisposable.Instance, so no
			/// snapshot is taken, neither callback runs and nothing is inverted.
			/// </summary>
			public static IDisposable Create(bool wedgeOrientationChanged, bool shouldApplyInversion, Action? postEnterScope, Action? preExitScope, IValueProperty<int> selectedContextId, IInternalBeamsCollections beamsCollections)
			{
				return wedgeOrientationChanged ? Create(shouldApplyInversion, postEnterScope, preExitScope, selectedContextId, beamsCollections) : NullDisposable.Instance;
			}
		}

		private readonly IInternalBeamsCollections _beamsCollections;

		private readonly IAScanWindow _ascanWindow;

		private readonly Action? _preExitScope;

		private readonly bool _shouldApplyInversion;

		/// <summary>
		/// Chosen once in the constructor. It gets the count and position so it can read the
		/// mirrored backup entry.
		/// </summary>
		private readonly Action<Context, int, int> _invertCalibrationCurve;

		/// <summary>
		/// Only the backup lists for the active calibration type are filled. The others stay null,
		/// and only the delegate matching that type reads them.
		/// </summary>
		private IReadOnlyList<DistanceAmplitudeCorrection>? _backupDacCurves;

		private IReadOnlyList<IReadOnlySizingCurve>? _backupTcgCurves;

		private IReadOnlyList<double>? _backupGainOffsets;

		private IReadOnlyList<double> _backupBeamDelays;

		private AScanWindowParameters _backupAScanWindowParameters;

		private IReadOnlyList<DGSContextInfo>? _backupDgsInfos;

		private IReadOnlyList<DistanceGainSizing>? _backupDgsCurves;

		private readonly IValueProperty<int> _selectedContextId;

		/// <summary>
		/// Used as a position and mirrored on Dispose.
		/// </summary>
		private int _backupSelectedContextId;

		/// <summary>
		/// The calibration type is read before the backup because it decides which curve lists are
		/// saved. The backup comes before postEnterScope, so the snapshot holds the state from
		/// before that callback.
		/// </summary>
		public ContextInversionHandler(bool shouldApplyInversion, Action? postEnterScope, Action? preExitScope, IValueProperty<int> selectedContextId, IInternalBeamsCollections beamsCollections)
		{
			_beamsCollections = beamsCollections;
			_preExitScope = preExitScope;
			_shouldApplyInversion = shouldApplyInversion;
			_ascanWindow = _beamsCollections.InternalAScanWindow;
			_selectedContextId = selectedContextId;
			CalibrationType? calibrationType = GetCalibrationType(_beamsCollections.CalibrationState);
			_invertCalibrationCurve = GetInvertCalibrationCurveMethod(calibrationType);
			List<Context> contexts = GetContexts();
			BackupContexts(calibrationType, contexts);
			postEnterScope?.Invoke();
		}

		/// <summary>
		/// preExitScope runs even when the inversion is skipped.
		/// </summary>
		public void Dispose()
		{
			_preExitScope?.Invoke();
			if (CanApplyInversion())
			{
				InvertContextParameters();
			}
		}

		/// <summary>
		/// Falls back to InvertNothing when no calibration is set, so gains, delays, selection and
		/// window are still inverted.
		/// </summary>
		private Action<Context, int, int> GetInvertCalibrationCurveMethod(CalibrationType? calibrationType)
		{
			if (calibrationType.HasValue)
			{
				switch (calibrationType.Value)
				{
				case CalibrationType.DistanceAttenuationCorrection:
					return InvertDacCurve;
				case CalibrationType.DistanceGainSizing:
					return InvertDgs;
				case CalibrationType.TimeCorrectedGain:
					return InvertTcgCurve;
				}
			}
			return InvertNothing;
		}

		/// <summary>
		/// Every backup list follows the ID order from GetContexts, which InvertContextParameters
		/// relies on. The contexts present at Dispose are expected to be the same number as now.
		/// </summary>
		private void BackupContexts(CalibrationType? calibrationType, IReadOnlyCollection<Context> initialContexts)
		{
			_backupSelectedContextId = _selectedContextId.Value;
			_backupGainOffsets = initialContexts.Select((Context c) => c.GainOffset.Value).ToList();
			_backupBeamDelays = initialContexts.Select((Context c) => c.BeamDelay).ToList();
			// The window's depths are read at the first beam's refracted angle, which is kept to turn
			// them back into the same times.
			_backupAScanWindowParameters = new AScanWindowParameters(_ascanWindow.StartInDepth, _ascanWindow.RangeInDepth, initialContexts.FirstOrDefault()?.BeamPositioning.RefractedAngle ?? 0.0, _ascanWindow.PointsQuantity.Value, _ascanWindow.ScaleFactor);
			// Without calibration, only gains, delays, the window and the selection are saved.
			if (!calibrationType.HasValue)
			{
				return;
			}
			switch (calibrationType.Value)
			{
			case CalibrationType.DistanceAttenuationCorrection:
				// DAC curves are cloned, so later edits to a context's curve do not reach the
				// backup.
				_backupDacCurves = initialContexts.Select((Context c) => c.InternalDistanceAmplitudeCorrection.Clone()).ToList();
				return;
			case CalibrationType.DistanceGainSizing:
				_backupDgsInfos = initialContexts.Select((Context c) => c.InternalDgsInfo).ToList();
				_backupDgsCurves = initialContexts.Select((Context c) => c.InternalDistanceGainSizing.Clone()).ToList();
				return;
			case CalibrationType.TimeCorrectedGain:
				// Only the TCG case leaves the switch to reach the TCG backup below. Every other
				// case returns.
				break;
			default:
				return;
			}
			_backupTcgCurves = initialContexts.Select(CloneTcgCurve).ToList();
		}

		/// <summary>
		/// Example with three contexts in ID order: position 0 takes backup entry 2, position 1
		/// keeps entry 1, and position 2 takes entry 0. Notifications are switched off during the
		/// writes.
		/// </summary>
		private void InvertContextParameters()
		{
			List<Context> contexts = GetContexts();
			NotificationLock notificationLock = _beamsCollections.NotificationLock;
			bool areNotificationsEnabled = notificationLock.AreNotificationsEnabled;
			notificationLock.AreNotificationsEnabled = false;
			int count = contexts.Count;
			// Delays are collected by context ID and applied in one SetMultipleBeamDelays call, in
			// microseconds.
			Dictionary<uint, double> dictionary = new Dictionary<uint, double>();
			for (int i = 0; i < count; i++)
			{
				Context context = contexts[i];
				double value = _backupGainOffsets![count - i - 1];
				double beamDelay = _backupBeamDelays[count - i - 1];
				context.GainOffset.Value = value;
				dictionary[context.ID] = beamDelay;
				_invertCalibrationCurve(context, count, i);
			}
			_beamsCollections.SetMultipleBeamDelays(dictionary, UnitType.Microsecond);
			// Example: count 3 with saved selection 0 gives 2, and saved selection 1 stays 1.
			_selectedContextId.Value = count - _backupSelectedContextId - 1;
			_ascanWindow.SetInTime(_backupAScanWindowParameters.StartInDepth, _backupAScanWindowParameters.RangeInDepth, _backupAScanWindowParameters.RefractedAngle, _backupAScanWindowParameters.ScaleFactor);
			// Restores the previous flag value rather than forcing notifications on.
			notificationLock.AreNotificationsEnabled = areNotificationsEnabled;
		}

		/// <summary>
		/// Sorting by ID gives a stable position for each context, shared by the backup and the
		/// inversion.
		/// </summary>
		private List<Context> GetContexts()
		{
			return _beamsCollections.Contexts.Values.OrderBy((Context c) => c.ID).ToList();
		}

		private void InvertDacCurve(Context modifiedContext, int contextCount, int contextIndex)
		{
			DistanceAmplitudeCorrection distanceAmplitudeCorrection = _backupDacCurves![contextCount - contextIndex - 1];
			modifiedContext.SetDistanceAmplitudeCorrectionCurve(distanceAmplitudeCorrection);
		}

		private void InvertDgs(Context modifiedContext, int contextCount, int contextIndex)
		{
			// The DGS info is set before the curve's points and Y correction are swapped in from
			// the mirrored clone.
			DGSContextInfo value = _backupDgsInfos![contextCount - contextIndex - 1];
			modifiedContext.SetDgsInfo(value);
			DistanceGainSizing distanceGainSizing = _backupDgsCurves![contextCount - contextIndex - 1];
			modifiedContext.SwapDistanceGainSizingCurve(distanceGainSizing.Points, distanceGainSizing.YCorrection);
		}

		private void InvertTcgCurve(IContext modifiedContext, int contextCount, int contextIndex)
		{
			IReadOnlySizingCurve readOnlySizingCurve = _backupTcgCurves![contextCount - contextIndex - 1];
			modifiedContext.SetTimeCorrectedGainCurve(readOnlySizingCurve);
		}

		private static void InvertNothing(Context modifiedContext, int contextCount, int contextIndex)
		{
		}

		/// <summary>
		/// Inversion needs both the requested flag and a current state of Setup or Calibration.
		/// </summary>
		private bool CanApplyInversion()
		{
			State currentState = _beamsCollections.CurrentState;
			return _shouldApplyInversion && (currentState == State.Setup || currentState == State.Calibration);
		}

		/// <summary>
		/// When more than one calibration is flagged, DAC wins over DGS, and DGS wins over TCG.
		/// </summary>
		private static CalibrationType? GetCalibrationType(ICalibrationState calibrationState)
		{
			if (calibrationState.DistanceAttenuationCorrectionCalibrated.Value)
			{
				return CalibrationType.DistanceAttenuationCorrection;
			}
			if (calibrationState.DistanceGainSizingCalibrated.Value)
			{
				return CalibrationType.DistanceGainSizing;
			}
			if (calibrationState.TimeCorrectedGainCalibrated.Value)
			{
				return CalibrationType.TimeCorrectedGain;
			}
			return null;
		}

		/// <summary>
		/// Builds a new curve from the capability index, points and delay, and carries over the
		/// context's current synchronization flag.
		/// </summary>
		private static TimeCorrectedGainCurve CloneTcgCurve(IContext context)
		{
			IReadOnlySizingCurve value = context.TimeCorrectedGainCurve.Value;
			bool isSynchronized = context.IsSizingCurveSynchronized();
			return new TimeCorrectedGainCurve(value.CapabilityIndex, value.Points, value.DelayInNanoseconds)
			{
				IsSynchronized = isSynchronized
			};
		}
	}
}
