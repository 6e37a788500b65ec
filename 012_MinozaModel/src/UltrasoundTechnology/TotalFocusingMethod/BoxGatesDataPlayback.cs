/*
 * Forwards data-playback requests from a group's box gates to the playback command manager,
 * turning which gate components changed into two flags. The constructor subscribes to every gate's
 * event and stores a matching unsubscribe action. Dispose runs and then clears those actions, so
 * the handlers stay attached until it is called.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
	internal sealed class BoxGatesDataPlayback : IDisposable
	{
		private readonly int _groupId;
		private readonly IPlaybackCommandManager _playbackCommandManager;
		private readonly IReadOnlyList<IBoxGate> _gates;

		/// <summary>
		/// Each entry removes one event subscription. The list is filled by RegisterToGatesEvents
		/// and emptied by Dispose.
		/// </summary>
		private readonly List<Action> _unregisterActions = new List<Action>();

		public BoxGatesDataPlayback(
			int groupId,
			IReadOnlyList<IBoxGate> gates,
			IPlaybackCommandManager playbackCommandManager)
		{
			_groupId = groupId;
			_gates = gates ?? throw new ArgumentNullException(nameof(gates));
			_playbackCommandManager = playbackCommandManager ?? throw new ArgumentNullException(nameof(playbackCommandManager));

			RegisterToGatesEvents();
		}

		public void Dispose()
		{
			_unregisterActions.ForEach(a => { a.Invoke(); });
			_unregisterActions.Clear();
		}

		private void RegisterToGatesEvents()
		{
			foreach (var gate in _gates)
			{
				gate.DataPlaybackNeeded += Gate_OnDataPlaybackNeeded;
				_unregisterActions.Add(() => gate.DataPlaybackNeeded -= Gate_OnDataPlaybackNeeded);
			}
		}

		private void Gate_OnDataPlaybackNeeded(BoxGateComponents gateComponents)
		{
			// A Depth change is reported as a Y change and an Index change as an inner change.
			// Both flags are true when the component set combines the two.
			var gateYChanged = gateComponents.HasFlag(BoxGateComponents.Depth);
			var gatesInnerChanged = gateComponents.HasFlag(BoxGateComponents.Index);

			_playbackCommandManager.OnTfmGateParametersChanged(_groupId, gateYChanged, gatesInnerChanged);
		}
	}
}
