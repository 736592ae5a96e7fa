/*
 * Holds story quest steps that share one contract: StartEvent does its one-time setup on the first
 * call, guarded by a flag, then returns true once its goal is met and false otherwise. Each goal
 * is one of a few kinds: an event object becoming null or destroyed, a building reaching a level,
 * a count of received products, an artifact being learned, or a mermaid teleport. Steps with
 * progress to keep put it in the list returned by ArgsEvent and read it back from the first slot
 * in startArgsEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lifts the first event object to the cutscene popup layer once, then completes on a later call
/// when that object is null or destroyed.
/// </summary>
public class QuestEvent_BuildBridge2 : IQuestEvent
{
	private List<object> args;
	private bool _dialog;
	private bool _started;

	public List<object> ArgsEvent()
	{
		// Returns an empty list rather than null; this step stores no progress.
		args = new List<object>();
		return (args);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		List<GameObject> objs = eGameEvent.objectsForEvent;

		if (!_started)
		{
			ChangeLayerRecursive.ChangeLayer(objs[0], ChangeLayerRecursive.Layers.PopupCutscene);
			_started = true;
		}

		// The first call only sets _dialog, so the step cannot finish on the same call that set it
		// up.
		if (!_dialog)
			_dialog = true;
		else
        {
			if (eGameEvent.objectsForEvent[0] == null)
				return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}
}

/// <summary>
/// On the first call, points the arrow at the first event object and sets the building menu's open
/// values. Completes on a later call once that object is null, which in Unity also holds after the
/// object is destroyed.
/// </summary>
public class QuestEvent_BuildHouse4 : IQuestEvent
{
	private List<object> args;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		return (null);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
        {
			_dialog = true;
			eGameEvent.arrowPointGameObject = new List<GameObject>() {eGameEvent.objectsForEvent[0]};
			buildingMenu.buildOpen = 2;
			buildingMenu.positionOpen = 3;
		}
		else
		{
			if (eGameEvent.objectsForEvent[0] == null)
				return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}
}

/// <summary>
/// Follows the same arrow-and-menu pattern as the other build steps with its own menu values, and
/// completes when the first event object is gone.
/// </summary>
public class QuestEvent_BuildMine2 : IQuestEvent
{
	private List<object> args;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		return (null);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			eGameEvent.arrowPointGameObject = new List<GameObject>() {eGameEvent.objectsForEvent[0]};
			buildingMenu.buildOpen = 1;
			buildingMenu.positionOpen = 13;
		}
		else
		{
			if (eGameEvent.objectsForEvent[0] == null)
				return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}
}

/// <summary>
/// Follows the same pattern as the house and mine steps: the arrow goes on the first event object,
/// menu values are set during setup, and the step completes once that object is gone.
/// </summary>
public class QuestEvent_BuildStorehouse5 : IQuestEvent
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
		if (!_dialog)
		{
			_dialog = true;
			eGameEvent.arrowPointGameObject = new List<GameObject>() {eGameEvent.objectsForEvent[0]};
			buildingMenu.buildOpen = 3;
			buildingMenu.positionOpen = 4;
		}
		else
		{
			if (eGameEvent.objectsForEvent[0] == null)
				return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}
}

/// <summary>
/// Completes once the circus reaches level 1 and then unlocks the second party type. The saved
/// level is restored by startArgsEvent. On the first call it is replaced by the circus's current
/// level if the circus is in the building list, and the level-up handler keeps it current until
/// completion unsubscribes it.
/// </summary>
public class QuestEvent_CircusUpgrade2 : IQuestEvent
{
	private const int QuestNeedLvl = 1;
	private List<object> args;
	private int _buildingLvl;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_buildingLvl);
		return (args);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_buildingLvl = (int) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			GameVars.Instance.BuildLevelupEvent += new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);

			foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
			{
				if (building.buildingId == BaseBuilding.BuildingId.circus)
					_buildingLvl = building.BuildingLevel;
			}

			buildingMenu.buildOpen = 1;
			buildingMenu.positionOpen = 6;
		}

		if (_buildingLvl >= QuestNeedLvl)
		{
			GameVars.Instance.BuildLevelupEvent -= new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);
		    Finished.PartyAvailable.Add(Theatre.PartyType.Party2);
            return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	private void BuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
	{
		if (buildingId == BaseBuilding.BuildingId.circus)
			_buildingLvl = lvl;
	}
}

/// <summary>
/// Sets up a cat search and completes as soon as the NephriteCat artifact is learned, possibly on
/// the very first call. The _started flag is saved and restored, so a restored step skips the
/// character draw and the layer changes.
/// </summary>
public class QuestEvent_FindCat : IQuestEvent
{
	private List<object> args;
	private bool _started;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_started);
		return (args);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_started = (bool) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		// Setup needs at least four objects, because indices 0 to 3 all move to the cutscene popup
		// layer.
		List<GameObject> objs = eGameEvent.objectsForEvent;

		if (!_started)
		{
            CharacterGui.Draw(Characters.Mummy);
			ChangeLayerRecursive.ChangeLayer(objs[0], ChangeLayerRecursive.Layers.PopupCutscene, false);
			ChangeLayerRecursive.ChangeLayer(objs[1], ChangeLayerRecursive.Layers.PopupCutscene, false);
			ChangeLayerRecursive.ChangeLayer(objs[2], ChangeLayerRecursive.Layers.PopupCutscene, false);
			ChangeLayerRecursive.ChangeLayer(objs[3], ChangeLayerRecursive.Layers.PopupCutscene, false);
			_started = true;
		}

		if (GameVars.Instance.artifacts.IsLearned(Artifacts.ArtifactTypes.NephriteCat))
			return (true);

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}
}

/// <summary>
/// Completes once the hotel reaches level 1, following the same seed-then-listen flow as the other
/// upgrade steps and unsubscribing when done.
/// </summary>
public class QuestEvent_HotelUpgrade2 : IQuestEvent
{
	private const int QuestNeedLvl = 1;
	private List<object> args;
	private int _buildingLvl;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_buildingLvl);
		return (null);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_buildingLvl = (int) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			GameVars.Instance.BuildLevelupEvent += new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);

			foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
			{
				if (building.buildingId == BaseBuilding.BuildingId.hotel)
					_buildingLvl = building.BuildingLevel;
			}

			buildingMenu.buildOpen = 1;
			buildingMenu.positionOpen = 4;
		}

		if (_buildingLvl >= QuestNeedLvl)
		{
			GameVars.Instance.BuildLevelupEvent -= new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);
			return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	private void BuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
	{
		if (buildingId == BaseBuilding.BuildingId.hotel)
			_buildingLvl = lvl;
	}
}

/// <summary>
/// Completes once the kitchen reaches level 2 and then unlocks the SpicyBacon recipe. The level
/// comes first from saved args, then from the building list on the first call, then from level-up
/// events.
/// </summary>
public class QuestEvent_KitchenUpgrade3 : IQuestEvent
{
	private const int QuestNeedLvl = 2;
	private List<object> args;
	private int _buildingLvl;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_buildingLvl);
		return (args);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_buildingLvl = (int) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			GameVars.Instance.BuildLevelupEvent += new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);

			foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
			{
				if (building.buildingId == BaseBuilding.BuildingId.kitchen)
					_buildingLvl = building.BuildingLevel;
			}

			buildingMenu.buildOpen = 1;
			buildingMenu.positionOpen = 11;
		}
		
		// Needs level 2 here, so a kitchen at level 1 keeps the step open.
		if (_buildingLvl >= QuestNeedLvl)
		{
			GameVars.Instance.BuildLevelupEvent -= new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);
			Finished.RecipesAvailable.Add(Products.ProductTypes.SpicyBacon);
			return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	private void BuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
	{
		if (buildingId == BaseBuilding.BuildingId.kitchen)
			_buildingLvl = lvl;
	}
}

/// <summary>
/// Counts stone souvenirs received after subscribing, starting from the saved count, and completes
/// at six. Unlike the wood souvenir step, it removes nothing from the souvenir store; it only
/// unlocks the stone souvenir and unsubscribes.
/// </summary>
public class QuestEvent_MakeStoneSouvenirs : IQuestEvent
{
	private const int QuestProductCount = 6;
	private List<object> args;
	private int _questProductAvailable;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_questProductAvailable);
		return (args);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_questProductAvailable = (int) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			GameVars.Instance.ProductGetEvent += new GameVars.ProductGetEventHandler(OnProductGetEvent);
		}
		
		eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_stonesouvenirscomment"), _questProductAvailable, QuestProductCount);

		if (_questProductAvailable >= QuestProductCount)
		{
			GameVars.Instance.ProductGetEvent -= new GameVars.ProductGetEventHandler(OnProductGetEvent);
			Finished.SouvAvailable.Add(Souvenir.SouvenirItem.Stone);
			return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	private void OnProductGetEvent(object product, int count)
	{
		// Negative counts add nothing, and the second clamp pulls a negative restored count up to
		// zero. For example, -2 plus 1 gives -1, which is stored as 0.
		if (product is Souvenir.SouvenirItem && (Souvenir.SouvenirItem) product == Souvenir.SouvenirItem.Stone)
		{
			_questProductAvailable += Mathf.Max(0, count);
			_questProductAvailable = Mathf.Max(0, _questProductAvailable);
		}
	}
}

/// <summary>
/// Completes once the managenerator building reaches level 1, taking the level from saved args,
/// then the building list, then level-up events, like the other upgrade steps.
/// </summary>
public class QuestEvent_ManageneratorUpgrade2 : IQuestEvent
{
	private const int QuestNeedLvl = 1;
	private List<object> args;
	private int _buildingLvl;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_buildingLvl);
		return(args);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_buildingLvl = (int) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			GameVars.Instance.BuildLevelupEvent += new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);

			foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
			{
				if (building.buildingId == BaseBuilding.BuildingId.managenerator)
					_buildingLvl = building.BuildingLevel;
			}

			buildingMenu.buildOpen = 1;
			buildingMenu.positionOpen = 3;
		}

		if (_buildingLvl >= QuestNeedLvl)
		{
			GameVars.Instance.BuildLevelupEvent -= new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);
			return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	private void BuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
	{
		if (buildingId == BaseBuilding.BuildingId.managenerator)
			_buildingLvl = lvl;
	}
}

/// <summary>
/// Completes once the souvenir shop reaches level 1, with the same seed-then-listen flow as the
/// other upgrade steps and unsubscribing on completion.
/// </summary>
public class QuestEvent_SouvenirUpgrade2 : IQuestEvent
{
	private const int QuestNeedLvl = 1;
	private List<object> args;
	private int _buildingLvl;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_buildingLvl);
		return (args);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_buildingLvl = (int) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
			_dialog = true;
			GameVars.Instance.BuildLevelupEvent += new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);

			foreach (BaseBuilding building in SystemVars.Instance.BuildingList)
			{
				if (building.buildingId == BaseBuilding.BuildingId.souvenirshop)
					_buildingLvl = building.BuildingLevel;
			}

			buildingMenu.buildOpen = 1;
			buildingMenu.positionOpen = 5;
		}

		if (_buildingLvl >= QuestNeedLvl)
		{
			GameVars.Instance.BuildLevelupEvent -= new GameVars.BuildLevelupEventHandler(BuildLevelupEvent);
			return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	private void BuildLevelupEvent(BaseBuilding.BuildingId buildingId, int lvl)
	{
		if (buildingId == BaseBuilding.BuildingId.souvenirshop)
			_buildingLvl = lvl;
	}
}

/// <summary>
/// Counts sweet steaks received as products and completes at three, drawing the Leprecaun character
/// during setup. On completion it removes three sweet steaks from products, unlocks the recipe and
/// unsubscribes.
/// </summary>
public class QuestEvent_SweetSteaks : IQuestEvent
{
	private const int QuestProductCount = 3;
	private List<object> args;
	private int _questProductAvailable;
	private bool _dialog;

	public List<object> ArgsEvent()
	{
		args = new List<object>();
		args.Add(_questProductAvailable);
		return (args);
	}

	public void startArgsEvent(List<object> inputArgs, GameEvent eGameEvent)
	{
		_questProductAvailable = (int) inputArgs[0];
	}

	public bool StartEvent(GameEvent eGameEvent)
	{
		if (!_dialog)
		{
            CharacterGui.Draw(Characters.Leprecaun);
			_dialog = true;
			GameVars.Instance.ProductGetEvent += new GameVars.ProductGetEventHandler(OnProductGetEvent);
		}
		
		eGameEvent.comment = string.Format(LocalizationVars.Instance.localizationStory.GetString("ids_cooksweetsteakscomment"), _questProductAvailable, QuestProductCount);

		if (_questProductAvailable >= QuestProductCount)
		{
			GameVars.Instance.products.RemoveProduct(new Products.ProductItem(Products.ProductTypes.SweetSteak, QuestProductCount));
			Finished.RecipesAvailable.Add(Products.ProductTypes.SweetSteak);
			GameVars.Instance.ProductGetEvent -= new GameVars.ProductGetEventHandler(OnProductGetEvent);
			return (true);
		}

		return (false);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	private void OnProductGetEvent(object product, int count)
	{
		// Only events whose product is a boxed Products.ProductTypes value of SweetSteak count;
		// souvenirs and technologies are ignored.
		if (product is Products.ProductTypes && (Products.ProductTypes) product == Products.ProductTypes.SweetSteak)
		{
			_questProductAvailable += Mathf.Max(0, count);
			_questProductAvailable = Mathf.Max(0, _questProductAvailable);
		}
	}
}

/// <summary>
/// Waits for the mermaid on the first event object to teleport. The first call subscribes to its
/// Mermaid component's teleport event and enables its collider. Once the handler sets the flag, the
/// next call moves the second object to the default layer and the mermaid to the dialog layer, and
/// the step completes.
/// </summary>
public class QuestEvent_TPMermaid : IQuestEvent
{
	private const int HelpMermaidManaCost = 200;
	private List<object> args;
    private bool _mermaidActivated;
	private bool _mermaidTeleported;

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

		// Neither flag is saved through ArgsEvent, so a new instance runs setup again.
		if (!_mermaidActivated)
        {
			objs[0].GetComponent<Mermaid>().OnMermaidTeleported += new Mermaid.OnMermaidTeleportedHandler(OnMermaidTeleported);
			objs[0].collider.enabled = true;
			_mermaidActivated = true;
		}

		if (!_mermaidTeleported)
			return (false);

		ChangeLayerRecursive.ChangeLayer(objs[1], ChangeLayerRecursive.Layers.Default);
		ChangeLayerRecursive.ChangeLayer(objs[0], ChangeLayerRecursive.Layers.Dialog);

		return (true);
	}

	public bool PostComplete()
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// Runs when the mermaid raises its teleport event; StartEvent reads the flag on its next call.
	/// </summary>
	private void OnMermaidTeleported(object sender)
	{
		_mermaidTeleported = true;
	}
}
