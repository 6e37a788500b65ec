/*
 * Saves each context's gain offset and beam delay, the curve of the active calibration and the
 * A-scan window's start and range in depth, then writes them back when disposed. The constructor
 * reads the calibration flags and picks a matching restore method. It backs up the contexts sorted
 * by ID and then runs postEnterScope. Dispose runs preExitScope and, only when
 * _isLinearAtZeroRaster is set and the state is Setup or Calibration, restores the values with
 * notifications turned off, mapping contexts in mirrored order. Factory builds a handler only when
 * skewChanged is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Calibration.Dac;
using Minoza.BusinessCore.Calibration.Dgs;
using Minoza.Model;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore
{
	internal sealed class ProbeSkewChangeHandler : IDisposable
	{
		/// <summary>
		/// Called both at construction and in Dispose, so the restore writes into the contexts
		/// present at disposal rather than into the objects read for the backup.
		/// </summary>
		private readonly Func<ContextCollection> _getContextCollection;
		private readonly IAScanWindow _ascanWindow;
		private readonly State _currentState;
		private readonly Action _preExitScope;
		private readonly bool _isLinearAtZeroRaster;

		private readonly NotificationLock _notificationLock;
		/// <summary>
		/// Chosen once from the calibration type seen at construction, so it reads the backup list
		/// that BackupContexts filled for that same type; with no calibration it does nothing.
		/// </summary>
		private readonly Action<Context, int, int> _invertCalibrationCurve;

		// BackUp
		private IReadOnlyList<DistanceAmplitudeCorrection> _backupDacCurves;
		/// <summary>
		/// Only the curve list for the detected calibration type is filled; the other curve lists
		/// stay null.
		/// </summary>
		private IReadOnlyList<IReadOnlySizingCurve> _backupTcgCurves;
		private IReadOnlyList<double> _backupGainOffsets;
		private IReadOnlyList<double> _backupBeamDelays;
		private AScanWindowParameters _backupAScanWindowParameters;
		private IReadOnlyList<DGSContextInfo> _backupDgsInfos;
		private IReadOnlyList<DistanceGainSizing> _backupDgsCurves;

		public ProbeSkewChangeHandler(bool isLinearAtZeroRaster, NotificationLock notificationLock, State currentState, ICalibrationState calibrationState, Func<ContextCollection> getContexts,
			IAScanWindow ascanWindow, Action postEnterScope, Action preExitScope)
		{
			_getContextCollection = getContexts;
			_currentState = currentState;
			_preExitScope = preExitScope;
			_isLinearAtZeroRaster = isLinearAtZeroRaster;
			_notificationLock = notificationLock;
			_ascanWindow = ascanWindow;

			// The calibration type has to be known before the backup, because it decides which
			// curves are saved.
			CalibrationType? calibrationType = GetCalibrationType(calibrationState);
			_invertCalibrationCurve = GetInvertCalibrationCurveMethod(calibrationType);

			List<Context> initialContexts = GetContexts();
			BackupContexts(calibrationType, initialContexts);

			// Runs after the backup, so the saved values are those from before the scope's own
			// changes.
			postEnterScope?.Invoke();
		}

		public void Dispose()
		{
			// Runs first, whether or not the restore follows.
			_preExitScope?.Invoke();

			if (CanApplyInversion())
			{
				InvertContextParameters();
			}
		}

		private Action<Context, int, int> GetInvertCalibrationCurveMethod(CalibrationType? calibrationType)
		{
			switch (calibrationType)
			{
				case CalibrationType.DistanceAttenuationCorrection:
					return InvertDacCurve;
				case CalibrationType.DistanceGainSizing:
					return InvertDgs;
				case CalibrationType.TimeCorrectedGain:
					return InvertTcgCurve;
				default:
					return InvertNothing;
			}
		}

		private void BackupContexts(CalibrationType? calibrationType, List<Context> initialContexts)
		{
			// Each list follows the ID order from GetContexts, which InvertContextParameters
			// relies on when it indexes them.
			_backupGainOffsets = initialContexts.Select(c => c.GainOffset.Value).ToList();
			_backupBeamDelays = initialContexts.Select(c => c.BeamDelay).ToList();
			// The window's depths are read at the first beam's refracted angle, which is kept to turn
			// them back into the same times.
			_backupAScanWindowParameters = new AScanWindowParameters(_ascanWindow.StartInDepth, _ascanWindow.RangeInDepth, initialContexts.FirstOrDefault()?.BeamPositioning.RefractedAngle ?? 0, _ascanWindow.PointsQuantity.Value);

			// A null type, meaning no calibration flag is set, saves no curve at all.
			switch (calibrationType)
			{
				case CalibrationType.DistanceAttenuationCorrection:
					_backupDacCurves = initialContexts.Select(c => c.InternalDistanceAmplitudeCorrection.Clone()).ToList();
					break;
				case CalibrationType.DistanceGainSizing:
					_backupDgsInfos = initialContexts.Select(c => c.InternalDgsInfo).ToList();
					_backupDgsCurves = initialContexts.Select(c => c.InternalDistanceGainSizing.Clone()).ToList();
					break;
				case CalibrationType.TimeCorrectedGain:
					_backupTcgCurves = initialContexts.Select(CloneTcgCurve).ToList();
					break;
			}
		}

		private void InvertContextParameters()
		{
			var finalContexts = GetContexts();
			// The previous notification setting is kept and put back at the end, so an outer scope
			// that had already turned notifications off keeps them off.
			var areNotificationEnabled = _notificationLock.AreNotificationsEnabled;
			_notificationLock.AreNotificationsEnabled = false;

			var contextCount = finalContexts.Count;
			// Context i receives the backup at index count - i - 1: with three contexts sorted by
			// ID, contexts 0, 1 and 2 get the values saved from 2, 1 and 0. The backup lists are
			// indexed by the final count, so the number of contexts must match the one seen at
			// construction.
			for (var i = 0; i < contextCount; i++)
			{
				var modifiedContext = finalContexts[i];

				var gainOffset = _backupGainOffsets[contextCount - i - 1];
				var beamDelay = _backupBeamDelays[contextCount - i - 1];
				modifiedContext.GainOffset.Value = gainOffset;
				modifiedContext.BeamDelay = beamDelay;

				_invertCalibrationCurve(modifiedContext, contextCount, i);
			}

			// The saved depth values and their refracted angle are passed to SetInTime.
			_ascanWindow.SetInTime(_backupAScanWindowParameters.StartInDepth, _backupAScanWindowParameters.RangeInDepth, _backupAScanWindowParameters.RefractedAngle, _backupAScanWindowParameters.PointQuantity);

			_notificationLock.AreNotificationsEnabled = areNotificationEnabled;
		}

		private List<Context> GetContexts()
		{
			// Sorting by ID gives the backup and the restore the same order, whatever order the
			// collection itself holds.
			return _getContextCollection().Values.OrderBy(c => c.ID).ToList();
		}

		private void InvertDacCurve(Context modifiedContext, int contextCount, int contextIndex)
		{
			DistanceAmplitudeCorrection backupDacCurve = _backupDacCurves[contextCount - contextIndex - 1];
			modifiedContext.SetDistanceAmplitudeCorrectionCurve(backupDacCurve);
		}

		private void InvertDgs(Context modifiedContext, int contextCount, int contextIndex)
		{
			DGSContextInfo backupDgsInfo = _backupDgsInfos[contextCount - contextIndex - 1];
			modifiedContext.SetDgsInfo(backupDgsInfo);

			DistanceGainSizing distanceGainSizing = _backupDgsCurves[contextCount - contextIndex - 1];
			modifiedContext.SwapDistanceGainSizingCurve(distanceGainSizing.Points, distanceGainSizing.YCorrection);
		}

		private void InvertTcgCurve(IContext modifiedContext, int contextCount, int contextIndex)
		{
			IReadOnlySizingCurve backupTcgCurve = _backupTcgCurves[contextCount - contextIndex - 1];
			modifiedContext.SetTimeCorrectedGainCurve(backupTcgCurve);
		}

		private void InvertNothing(Context modifiedContext, int contextCount, int contextIndex)
		{
		}

		/// <summary>
		/// For any other case, Dispose only runs preExitScope and leaves the contexts as they were
		/// changed inside the scope.
		/// </summary>
		private bool CanApplyInversion()
		{
			return _isLinearAtZeroRaster && (_currentState == State.Setup || _currentState == State.Calibration);
		}

		/// <summary>
		/// Checks DistanceAttenuationCorrection first, then DistanceGainSizing, then
		/// TimeCorrectedGain, so when several flags are set the first in that order wins; with none
		/// set the result is null.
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
		/// Window values saved at construction; RefractedAngle is the first context's angle, or 0
		/// when there are no contexts.
		/// </summary>
		private struct AScanWindowParameters
		{
			public double StartInDepth { get; set; }

			public double RangeInDepth { get; set; }

			public double RefractedAngle { get; set; }

			public int PointQuantity { get; set; }

			public AScanWindowParameters(double startInDepth, double rangeInDepth, double refractedAngle, int pointQuantity)
			{
				StartInDepth = startInDepth;
				RangeInDepth = rangeInDepth;
				RefractedAngle = refractedAngle;
				PointQuantity = pointQuantity;
			}
		}

		/// <summary>
		/// Builds a new TimeCorrectedGainCurve from the context's capability index, points and
		/// delay, and carries over whether the context's sizing curve is synchronized.
		/// </summary>
		private static TimeCorrectedGainCurve CloneTcgCurve(IContext context)
		{
			IReadOnlySizingCurve curve = context.TimeCorrectedGainCurve.Value;
			bool isSynchro = context.IsSizingCurveSynchronized();
			return new TimeCorrectedGainCurve(curve.CapabilityIndex, curve.Points, curve.DelayInNanoseconds) { IsSynchronized = isSynchro };
		}

		public static class Factory
		{
			public static IDisposable Create(
				bool skewChanged,
				bool isLinearAtZeroRaster,
				NotificationLock notificationLock,
				State currentState,
				ICalibrationState calibrationState,
				Func<ContextCollection> getContexts,
				IAScanWindow ascanWindow,
				Action postEnterScope,
				Action preExitScope)
			{
				// When the skew did not change, the shared NullDisposable instance is returned
				// instead, so nothing is backed up and callers still get an object to dispose.
				return skewChanged ? (IDisposable)new ProbeSkewChangeHandler(isLinearAtZeroRaster, notificationLock, currentState, calibrationState, getContexts, ascanWindow, postEnterScope, preExitScope) : NullDisposable.Instance;
			}
		}
	}
}
