/*
 * Runs a construction site whose cost is paid in BuildingPayCount installments while workers build
 * it. GetNeededPay sets the next installment from what remains of BuildingCost. Update asks for it
 * once elapsed work passes each _buildingPayTime step, and TryPay takes the products and subtracts
 * them from BuildingCost; while an installment is unpaid, work and effects pause. Site textures
 * advance in equal time steps. When the work time elapses, CompleteRepair releases the workers,
 * swaps in CompleteBuilding or removes the site, updates pathfinding and raises
 * BuildCompleteEvent.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using ProductItem = Products.ProductItem;

public class RepairBuilding : BaseBuilding
{
	public GameObject CompleteBuilding;

	public List<ProductItem> BuildingCost;
	public int BuildingPayCount;
	public int customLayer = 16;
	public bool useCustomLayer;
	public ParticleSystem buildParticle; //частицы в момент постройки
	public AudioSource audioSource;
	public bool markOn = true;

	/// <summary>
	/// Installment still owed; when it is empty, work may continue until the next pay step.
	/// </summary>
	public List<ProductItem> _needToPay;
	private BaseBuilding _completeBuildingScript;
	public delegate void BuildCompleteEventHandler(GameObject building);

	/// <summary>
	/// Raised with the spawned building, only when CompleteBuilding is set.
	/// </summary>
	public event BuildCompleteEventHandler BuildCompleteEvent;
	
	/// <summary>
	/// Work time per installment, and the elapsed time at which the next installment is asked for.
	/// </summary>
	public float _buildingPayTime;
	public float _buildingPayTimeNext;
	/// <summary>
	/// Elapsed time per site texture step; _changetTextureIndex is the texture currently shown.
	/// </summary>
	public float _changeTexture;
	public int _changetTextureIndex;
	private string _artname;
	private bool _showCostMessage = true;
	private bool _warningShow;

	protected override void Start()
	{
		// The layer is saved and restored around base.Start, because the GUI, tooltip and click
		// checks depend on which layer the site is on.
		int layer = gameObject.layer;
		base.Start();
		gameObject.layer = layer;
		Type = BaseBuilding.BuildingType.Build;
		Product = new ProductItem();
		// E.g. WorkingTime 60 and BuildingPayCount 3 give a pay step at every 20 of elapsed work;
		// this is computed before GetNeededPay lowers BuildingPayCount.
		_buildingPayTime = WorkingTime / BuildingPayCount;
		_buildingPayTimeNext = _buildingPayTime;
		_changeTexture = WorkingTime / BuildingLevelTextures.Count;
		// The site starts on texture 1 and only moves up, one step per _changeTexture of work.
		_changetTextureIndex = 1;

		GetNeededPay();
		if (changeTextureGoRenderer != null)
		if (_changetTextureIndex < BuildingLevelTextures.Count)
			changeTextureGoRenderer.material.mainTexture = BuildingLevelTextures[_changetTextureIndex].back;

		if (CompleteBuilding != null)
		{
			// The finished building's Name is taken so that the tooltip key ids_building plus Name
			// names that building.
			_completeBuildingScript = CompleteBuilding.GetComponent(typeof (BaseBuilding)) as BaseBuilding;
			if (_completeBuildingScript != null)
				Name = _completeBuildingScript.Name;
		}
		if (buildParticle != null)
			buildParticle.Stop();
		if (audioSource != null)
			audioSource.Stop();
	}

	protected override void OnGUI()
	{
		base.OnGUI();

		// CompleteRepair also moves the site to layer 11, so a finished site draws nothing beyond
		// the base GUI.
		if (gameObject.layer == 11 || gameObject.layer == 17)
		{
			return;
		}

		if (WorkersList.Count > 0)
		{
			Rect r = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
			r.height = 20f;
			r.y -= r.height;
			PopupGUI.DrawProgressBar(r, (int) (workingTimeLapsed/WorkingTime*100), 0, 100)();
		}
		else if (gameObject.layer == (int)GameVars.Layers.OverlayObjects && markOn)
		{
			// The mark is drawn only while no one works, on the overlay layer and with markOn set;
			// MouseClick uses the same test.
			Rect r = GameObjectToScreenPoint.GetRectangle(gameObject, 0);
			Rect mark = GameObjectsDictionaryLinks.Links.buildingMark.sizeAndPadding;
			Rect markRect = new Rect(
				r.x + r.width/2 - mark.width/2 + mark.x,
				r.y - mark.height + mark.y,
				mark.width,
				mark.height);
			GUI.DrawTexture(markRect, GameObjectsDictionaryLinks.Links.buildingMark.marktexture, ScaleMode.ScaleToFit);
		}
	}

	protected override void MouseOver()
	{
		if(gameObject.layer==11||gameObject.layer==17)
		{
			return;
		}

		base.MouseOver();

		if (gameObject.layer == (int)GameVars.Layers.OverlayObjects || gameObject.layer == (int)GameVars.Layers.MutualObjects)
		{
			string tooltipString = "ids_building" + Name;
			string buildingNameString = LocalizationVars.Instance.localizationStrings.GetString(tooltipString);
			string buildingcostString = LocalizationVars.Instance.localizationStrings.GetString("ids_bldcost");
			string needToPayString = LocalizationVars.Instance.localizationStrings.GetString("ids_bldneed");

			// The tooltip lists the remaining total cost and then the current installment; a
			// section is left out when its joined text is empty or a lone newline.
			string productLines = String.Join("\n", BuildingCost.Select(product => product.ToString()).ToArray());
			buildingNameString += string.IsNullOrEmpty(productLines) || productLines == "\n" ? "" : "\n" + buildingcostString + "\n" + productLines;
			productLines =  String.Join("\n", _needToPay.Select(product => product.ToString()).ToArray());
			buildingNameString += string.IsNullOrEmpty(productLines) || productLines == "\n" ? "" : "\n" + needToPayString + "\n" + productLines;
			TooltipGUI.tooltipString.buildings = buildingNameString;
		}
	}

	public override bool WorkerArrived(BaseCharacter character)
	{
		if (base.WorkerArrived(character))
		{
			// The base acceptance is undone when a required artifact is not learned: the player is
			// told which one, and the worker leaves and goes idle.
			if (_needartifact && !GameVars.Instance.artifacts.IsLearned(_art))
			{
				string artname = Artifacts.GetLocalizationString(_art);
				string needartifact = LocalizationVars.Instance.localizationStrings.GetFirstCapitalString("ids_needart");
				MessageSystem.AddMessage(needartifact + artname);
				WorkedLeaved(character);
				character.SetStateList(new List<ICharacter.BehaviourState>
				{
					new ICharacter.BehaviourState(typeof (Idle), null)
				});
			}
			else
			{
				character.CrossfadeAnimation(workAnimation);
				if (buildParticle != null)
					buildParticle.Play();

				return true;
			}
		}
		return false;
	}

	protected override void WorkingTimeElapsed(BaseCharacter bchar)
	{
		CompleteRepair();
	}

	public GameObject CompleteRepair()
	{
		Audio.Play(Audio.Type.strike);
		// Workers are released from a copy of WorkersList and set to Idle before the site is
		// replaced.
		List<BaseCharacter> workers = new List<BaseCharacter>(WorkersList);
		foreach (BaseCharacter worker in workers)
		{
			WorkedLeaved(worker);
			worker.SetStateList(new List<ICharacter.BehaviourState>
			{
				new ICharacter.BehaviourState(typeof (Idle), null)
			});
		}
		GameObject newBuilding = null;
		if (CompleteBuilding != null)
		{
			// The site is moved to layer 11 first, which stops its own OnGUI and MouseOver output.
			ChangeLayerRecursive.ChangeLayer(transform, 11, false);
			// The finished building takes the site's position, rotation and parent, then either
			// the overlay layer or customLayer.
			newBuilding = (GameObject) Instantiate(CompleteBuilding, transform.position, transform.rotation);
			newBuilding.transform.parent = gameObject.transform.parent;
			if (!useCustomLayer)
				ChangeLayerRecursive.ChangeLayer(newBuilding.transform, (int)GameVars.Layers.OverlayObjects, false);
			else
				ChangeLayerRecursive.ChangeLayer(newBuilding.transform, customLayer, false);
			Utils.SaveBuildingsAssociationsForChars();

			AstarPath pathfinder = GameObjectsDictionaryLinks.Links.PathfindingSystem;
			// Walkability of the new collider is switched using the area of the pathfinding node
			// nearest the first work waypoint, so workWaypoints needs at least one entry.
			Node node = pathfinder.GetNearest(workWaypoints[0].transform.position).node;
			Utils.SwitchWalkable(newBuilding.collider, node.area);

			Utils.CheckPositionsForChars();
			if (BuildCompleteEvent != null)
			{
				BuildCompleteEvent(newBuilding);
			}
			BaseBuilding newBuildingScript = newBuilding.GetComponent(typeof (BaseBuilding)) as BaseBuilding;
			if (newBuildingScript != null)
				newBuildingScript.CheckWorkWaypoints();
		}
		else
		{
			// Without a CompleteBuilding the site is only cleared: a full pathfinding rescan is
			// run, and the transform is handed to Other.AddDestroy.
			ChangeLayerRecursive.ChangeLayer(transform, 11, false);
			Utils.SaveBuildingsAssociationsForChars();
			GameObjectsDictionaryLinks.Links.PathfindingSystem.ScanWithGUI();
			Utils.CheckPositionsForChars();
			
			Other.AddDestroy(transform);
		}
		Destroy();
		
		// Returns the spawned building, or null when CompleteBuilding was not set.
		return newBuilding;
	}

	public override void SendCharacterToBase(BaseCharacter character, GameObject _base)
	{
		//overrided
	}

	protected override void Update()
	{
		// With no workers, the cost message is re-armed so that the next worker's shortfall is
		// reported again.
		if (WorkersList.Count == 0)
			_showCostMessage = true;
		// While build is set, elapsed time is pushed past WorkingTime, so the working branch below
		// runs whatever is owed.
		if (build)
			workingTimeLapsed = WorkingTime + 1;
		// A new installment is asked for only after the current one is paid and elapsed work
		// passes the next step.
		if (workingTimeLapsed > _buildingPayTimeNext && _needToPay.Count <= 0)
		{
			_buildingPayTimeNext += _buildingPayTime;
			GetNeededPay();
		}
		// Work advances while a worker is present and either nothing is owed or payment succeeds;
		// once elapsed time reaches WorkingTime it advances without workers or payment.
		if ((WorkersList.Count > 0 && TryPay()) || workingTimeLapsed >= WorkingTime)
		{
			foreach (BaseCharacter worker in WorkersList)
			{
				worker.AnimationObject.animation[workAnimation.ToString()].wrapMode = WrapMode.Loop;
				worker.CrossfadeAnimation(workAnimation);
			}

			base.Update();

			// E.g. with 4 textures and WorkingTime 60, _changeTexture is 15, so the texture moves
			// to index 2 after 15 and to index 3 after 30; index 4 is out of range and is skipped.
			if (workingTimeLapsed > _changeTexture*_changetTextureIndex)
			{
				_changetTextureIndex += 1;
				if (changeTextureGoRenderer != null)
				if (_changetTextureIndex < BuildingLevelTextures.Count)
					changeTextureGoRenderer.renderer.material.mainTexture = BuildingLevelTextures[_changetTextureIndex].back;
			}
		}
		else
		{
			// Unpaid work stalls: workers wait, and particles and sound stop.
			foreach (BaseCharacter worker in WorkersList)
			{
				worker.CrossfadeAnimation(waitAnimation);
				if (buildParticle != null)
					buildParticle.Stop();
				if (audioSource != null)
					audioSource.Stop();
			}
		}
	}

	protected override void MouseClick()
	{
		if (WorkersList.Count == 0 && gameObject.layer == (int)GameVars.Layers.OverlayObjects && markOn)
		{
			InfoView.onMark = true;
		}
	}

	private bool TryPay()
	{
		if (_needToPay.Count > 0)
		{
			// On success the paid amounts are subtracted from BuildingCost by type, so
			// BuildingCost holds what is still to pay and the next installment is computed from
			// it.
			if (GameVars.Instance.products.RemoveProducts(_needToPay, transform.position))
			{
				_showCostMessage = true;
				foreach (ProductItem paidProduct in
					_needToPay)
					foreach (ProductItem costProduct in BuildingCost)
						if (costProduct.Type == paidProduct.Type)
							costProduct.Amount -= paidProduct.Amount;
				foreach (BaseCharacter worker in WorkersList)
				{
					worker.CrossfadeAnimation(workAnimation);
					if (buildParticle != null)
						buildParticle.Play();
					if(audioSource!=null)
					{
						audioSource.volume=GameSettings.Instance.sSounds;
						audioSource.Play();
					}
				}
				_needToPay.Clear();
				_warningShow = false;
				return true;
			}
			else if(_showCostMessage)
			{
				// The shortfall message is shown once, until a payment succeeds or all workers
				// leave.
				_showCostMessage = false;
				MessageSystem.AddMessage(Name, BuildingCost);
			}
		}
		if (_needToPay.Count <= 0)
		{
			_warningShow = false;
			return true;
		}
		if (!_warningShow)
		{
			_warningShow = true;
		}
		return false;
	}

	private void GetNeededPay()
	{
		_needToPay = new List<ProductItem>();

		foreach (ProductItem product in BuildingCost)
		{
			// Each positive amount is split over the remaining installments and rounded up, to at
			// least 1; e.g. 10 over 3 gives 4, then the remaining 6 over 2 gives 3, then 3 over 1
			// gives 3.
			ProductItem payment = new ProductItem
			{
				Type = product.Type,
				Amount = product.Amount > 0 ? Mathf.Max(1, (int)Math.Ceiling((float)product.Amount/BuildingPayCount)) : product.Amount
			};
			_needToPay.Add(payment);
		}
		// Decremented so that the next call divides the remaining cost by one fewer installment.
		BuildingPayCount -= 1;
	}
}
