/*
 * Runs a cave-search quest step from the event's object list, which must hold at least four
 * entries. The first call lifts the first object to the cutscene popup layer. Each call moves the
 * fourth object to the dialog layer once the GolemStone artifact is learned, and the third object
 * once the MinerHelmet artifact is learned. The step completes on a later call once both artifacts
 * are learned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestEvent_SearchCaves : IQuestEvent
{
	private List<object> args;
	private bool _dialog;
	private bool _started;

	public List<object> ArgsEvent()
	{
		return (null);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		List<GameObject> objs = eGameEvent.objectsForEvent;

		if (!_started)
		{
			ChangeLayerRecursive.ChangeLayer(objs[0], ChangeLayerRecursive.Layers.PopupCutscene, false);
			_started = true;
		}

		if (GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.GolemStone))
			ChangeLayerRecursive.ChangeLayer(objs[3], ChangeLayerRecursive.Layers.Dialog, false);

		if (GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.MinerHelmet))
			ChangeLayerRecursive.ChangeLayer(objs[2], ChangeLayerRecursive.Layers.Dialog, false);

		// The first call only sets _dialog, so the step can never finish on the call that set it
		// up.
		if (!_dialog)
			_dialog = true;
		else
		{
			if (GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.GolemStone) && GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.MinerHelmet))
				return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}
}
