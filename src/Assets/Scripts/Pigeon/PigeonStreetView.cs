/*
 * Manages the pigeons sitting on a fixed set of street nodes, using arrays indexed like
 * PigeonNodesList that hold each node's spawned object and its Pigeon value and type, where a null
 * entry marks an empty node. AddPigeons places a pigeon for a slot id in one of three ways: on a
 * free node, by raising the value of a same-type pigeon, or by popping one and replacing it.
 * Clicking a pigeon pops it through RemovePigeon, which pays its value into a StreetManagerView
 * wallet, then scares the other pigeons on the same slot into flight. Init must run first, and the
 * save functions turn the arrays into PigeonFile lists and back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using dranevel.UI;

public class PigeonStreetView : UIView 
{
	public GameObject pigeonPrefab, pigeonPrefabGold, pigeonPrefabDiamond, UIPopup, UIExplosion;
	public List<PigeonNode> PigeonNodesList;
	
	public GameObject RegularPigeonTarget;

	/// <summary>
	/// Entry i is the spawned pigeon on node i, or null when that node is empty, and it is kept in
	/// step with _pigeonArray.
	/// </summary>
	private GameObject[] 	ActivePigeonObjectsArray;

	private Animator[] 	_animatorArray;
	private Pigeon[] 	_pigeonArray;

	/// <summary>
	/// ClickFlyingPigeon looks up a flying pigeon's value here.
	/// </summary>
	private Dictionary<GameObject,Pigeon>  _flyingPigeonDictionary;

	/// <summary>
	/// A scratch list used within one AddPigeons call for node indices whose NodeID matches the
	/// slot, cleared before each pass ends.
	/// </summary>
	private List<int> PigeonIndexList;
	private int _pigeonCount;
	private List<int> tempIndexList;

	/// <summary>
	/// Bounds for the random bonus on regular pigeons; the integer Random.Range excludes the upper
	/// bound, so the bonus is 1 to 5.
	/// </summary>
	private int _pigeonLowVal = 1, _pigeonHighVal = 6;
	private float _pigeonHighValue = 10f;

	private float _cooTimer, _cooTimerGoal;
	/// <summary>
	/// Sizes the per-node arrays to PigeonNodesList.Count, and must run before Update, which reads
	/// ActivePigeonObjectsArray.
	/// </summary>
	public void Init()
	{
		_pigeonArray	 = new Pigeon[PigeonNodesList.Count];
		_animatorArray 	 = new Animator[PigeonNodesList.Count];
		PigeonIndexList  = new List<int>();
		ActivePigeonObjectsArray = new GameObject[PigeonNodesList.Count];
		_flyingPigeonDictionary = new Dictionary<GameObject, Pigeon>();
		_cooTimerGoal = UnityEngine.Random.Range(3f, 8f);
	}

	// Update is called once per frame
	public void Update () 
	{
		// Cooing sounds play only while at least one pigeon is present.
		if(ArePigeonsActive())
		{
			_cooTimer += Time.deltaTime;
			if(_cooTimer > _cooTimerGoal)
			{
				// Range(0, 4) yields 0 to 3, and 3 matches no branch, so about one timer expiry in
				// four stays silent; the timer resets either way.
				int temp = UnityEngine.Random.Range(0, 4);
				if(temp == 0)
					AudioManager.Instance.PlaySFX(SFX.Pigeon1);
				else if(temp == 1)
					AudioManager.Instance.PlaySFX(SFX.Pigeon2);
				else if(temp == 2)
					AudioManager.Instance.PlaySFX(SFX.Pigeon3);
				_cooTimer = 0f;
				_cooTimerGoal = UnityEngine.Random.Range(3f, 8f);
			}
		}
	}

	//If there are empty slots with the randId, fill them with new pigeons
	//Else, Take random pigeon from a randId that has a pigeon, remove it
	//Then put the pigeon in our randId
	public void AddPigeons(int newPigeonCount, Pigeon.PigeonType pigType, int slotID, bool presetVal = false)
	{
		// Counts below 1 become 1, so a request of 0 or a negative count still adds a pigeon.
		if(newPigeonCount < 1)
			newPigeonCount = 1;

		// The regular prefab stays the default for any type the switch does not list.
		GameObject pigeonToSpawn = pigeonPrefab;
		switch(pigType)
		{
			case Pigeon.PigeonType.REGULAR:
				pigeonToSpawn = pigeonPrefab;
				break;
			case Pigeon.PigeonType.GOLD:
				pigeonToSpawn = pigeonPrefabGold;
				break;
			case Pigeon.PigeonType.DIAMOND:
				pigeonToSpawn = pigeonPrefabDiamond;
				break;

		}

		bool  spawnedNewPigeonOnEmptySlot = false;
		// The body runs once per call and places a single pigeon; newPigeonCount only feeds its
		// value.
		for(int _newPigeonCount = 0; _newPigeonCount < 1; _newPigeonCount++)
		{
			//First check nodes
			for(int i = 0; i < PigeonNodesList.Count; i++)
			{
				if(PigeonNodesList[i].NodeID == slotID)
				{
					// Each matching node is recorded before the emptiness check, so when no node
					// is free the list ends up holding every matching node.
					PigeonIndexList.Add(i);

					//Keep adding the pigeons until we their is none left to add
					if(!ActivePigeonObjectsArray[i])
					{
						GameObject newPigeon = GameObject.Instantiate(pigeonToSpawn, Vector3.zero, Quaternion.identity);
						newPigeon.transform.SetParent(PigeonNodesList[i].transform.parent.transform);
						newPigeon.transform.position = PigeonNodesList[i].transform.position;
						StreetManagerView.Instance.ObjImages.Add(newPigeon.GetComponent<Image>());

						ActivePigeonObjectsArray[i] = newPigeon;
						if(pigType == Pigeon.PigeonType.REGULAR)
						{
							// For example, a regular pigeon with presetVal false and
							// newPigeonCount 2 gets a random 1 to 5 plus 2, which is 3 to 7. With
							// presetVal true the count itself is the value, and gold or diamond
							// pigeons get 1 unless preset.
							if(presetVal == true)
								_pigeonArray[i] = new Pigeon(newPigeonCount, pigType);
							else
								_pigeonArray[i] = new Pigeon(UnityEngine.Random.Range(_pigeonLowVal, _pigeonHighVal)+ newPigeonCount, pigType);
						}
						else
						{
							if(presetVal == true)
								_pigeonArray[i] = new Pigeon(newPigeonCount, pigType);
							else
								_pigeonArray[i] = new Pigeon(1, pigType);
						}
						// Copies i into a fresh local so each listener keeps its own node index
						// instead of sharing the loop variable.
						int tempID = i;
						newPigeon.GetComponent<Button>().onClick.AddListener(() => ClickPigeon(tempID));
						spawnedNewPigeonOnEmptySlot = true;
						// Only the first free matching node is filled.
						break;
					}
				}
			}

			if(spawnedNewPigeonOnEmptySlot)
			{
				PigeonIndexList.Clear();
				continue;
			}

			// This point is reached only when every node with slotID is occupied, so each
			// _pigeonArray entry checked here is set.
			tempIndexList = new List<int>();
			for(int i = 0; i < PigeonNodesList.Count; i++)
			{
				if(PigeonNodesList[i].NodeID == slotID && _pigeonArray[i].GetPigeonType() == pigType)
					tempIndexList.Add(i);
			}

			//Add to pigeon
			if(tempIndexList.Count > 0)
			{
				// This merges into a randomly chosen same-type pigeon. A regular pigeon worth 4
				// with newPigeonCount 2 and no preset becomes 4 + (1 to 5) + 2, which is 7 to 11,
				// while other types gain 1 whatever presetVal says.
				int rand = UnityEngine.Random.Range(0, tempIndexList.Count);
				if(pigType == Pigeon.PigeonType.REGULAR)
				{
					if(presetVal == true)
						_pigeonArray[tempIndexList[rand]] = new Pigeon(_pigeonArray[tempIndexList[rand]].GetPigeonValue()+newPigeonCount, pigType);
					else
						_pigeonArray[tempIndexList[rand]] = new Pigeon(_pigeonArray[tempIndexList[rand]].GetPigeonValue()+UnityEngine.Random.Range(_pigeonLowVal, _pigeonHighVal)+ newPigeonCount, pigType);
				}
				else
				{
					_pigeonArray[tempIndexList[rand]] = new Pigeon(_pigeonArray[tempIndexList[rand]].GetPigeonValue()+1, pigType);
				}
				spawnedNewPigeonOnEmptySlot = true;
			}
			//Remove from another slot and add to this one
			else if(!spawnedNewPigeonOnEmptySlot)
			{
				// No same-type pigeon sits on this slot, so a random occupied matching node is
				// popped, which pays out its value, and the new pigeon takes its place.
				int randID = UnityEngine.Random.Range(0, PigeonIndexList.Count);
				RemovePigeon(PigeonIndexList[randID]);

				//Then put our new one (THIS IS THE COPIED CODE)
				GameObject newPigeon = GameObject.Instantiate(pigeonToSpawn, Vector3.zero, Quaternion.identity);
				newPigeon.transform.SetParent(PigeonNodesList[PigeonIndexList[randID]].transform.parent.transform);
				newPigeon.transform.position = PigeonNodesList[PigeonIndexList[randID]].transform.position;
				StreetManagerView.Instance.ObjImages.Add(newPigeon.GetComponent<Image>());

				ActivePigeonObjectsArray[PigeonIndexList[randID]] = newPigeon;
				if(presetVal == true)
					_pigeonArray[PigeonIndexList[randID]] = new Pigeon(newPigeonCount, pigType);
				else if(pigType == Pigeon.PigeonType.REGULAR)
					_pigeonArray[PigeonIndexList[randID]] = new Pigeon(UnityEngine.Random.Range(_pigeonLowVal, _pigeonHighVal)+ newPigeonCount, pigType);
				else
					_pigeonArray[PigeonIndexList[randID]] = new Pigeon(1, pigType);
				int tempID = PigeonIndexList[randID];
				newPigeon.GetComponent<Button>().onClick.AddListener(() => ClickPigeon(tempID));
				spawnedNewPigeonOnEmptySlot = true;
			}
			PigeonIndexList.Clear();
		}
	}

	/// <summary>
	/// Passing false does nothing, and every true call adds one more looping UIPulseFX, scaled to
	/// 1.1, to each pigeon present.
	/// </summary>
	public void AddPigeonEffect(bool activate)
	{
		if(activate)
		{
			for(int i =0; i < ActivePigeonObjectsArray.Length; i++)
			{
				if(ActivePigeonObjectsArray[i] != null)
				{
					var anim = ActivePigeonObjectsArray[i].AddComponent<UIPulseFX>();
					anim.Loop = true;
					anim.Scale = 1.1f;
					anim.Activate();
				}
			}
		}
	}

	/// <summary>
	/// Pops the pigeon on node pigIndex, which must be occupied. It shows the value in a popup,
	/// pays regular or gold value into the matching wallet with an achievement event, and plays a
	/// particle burst; diamond pigeons reach no wallet here and burst with the regular prefab.
	/// </summary>
	private void RemovePigeon(int pigIndex)
	{
		GameObject pigeonPopup = GameObject.Instantiate(UIPopup, Vector3.zero, Quaternion.identity);
		pigeonPopup.transform.SetParent(transform);
		pigeonPopup.transform.position = ActivePigeonObjectsArray[pigIndex].transform.position;
		pigeonPopup.GetComponent<UITextPopup>().SetValue(_pigeonArray[pigIndex].GetPigeonValue() );

		GameObject explosion = pigeonPrefab;
		if(_pigeonArray[pigIndex].GetPigeonType() == Pigeon.PigeonType.REGULAR)
		{
			StreetManagerView.Instance.AddToPigeonWallet(_pigeonArray[pigIndex].GetPigeonValue(), true);
			AchievementsView.Instance.AchievementEvent(AchievementType.PIGEON_POPPED);
			explosion = pigeonPrefab;
		}
		else if(_pigeonArray[pigIndex].GetPigeonType() == Pigeon.PigeonType.GOLD)
		{
			StreetManagerView.Instance.AddToGoldPigeonWallet(_pigeonArray[pigIndex].GetPigeonValue(), true);
			AchievementsView.Instance.AchievementEvent(AchievementType.GOLD_PIGEON_POPPED);
			explosion = pigeonPrefabGold;
		}
		
		//Instantiate our explosion
		GameObject pigeonBang 		= GameObject.Instantiate(explosion, Vector3.zero, Quaternion.identity);
		pigeonBang.transform.SetParent(ActivePigeonObjectsArray[pigIndex].transform.parent);
		pigeonBang.transform.localPosition 	= ActivePigeonObjectsArray[pigIndex].transform.localPosition;
		// The burst is built from a pigeon prefab, so its Image is made transparent and only the
		// particles show, and UIRemoveObject receives the particle duration.
		pigeonBang.GetComponent<Image>().color = Color.clear;
		ParticleSystem pigeonBangPS = pigeonBang.GetComponent<ParticleSystem>();
		pigeonBangPS.Play();

		pigeonBang.AddComponent<UIRemoveObject>().SetUp(pigeonBangPS.main.duration);

		//remove our pigeon, but nullify the pigindex of the array
		ActivePigeonObjectsArray[pigIndex].GetComponent<Button>().onClick.RemoveAllListeners();
		Destroy(ActivePigeonObjectsArray[pigIndex]);
		ActivePigeonObjectsArray[pigIndex] = null;
		_pigeonArray[pigIndex] = null;
	}

	/* Begin Save Functions */
	public List<PigeonFile> GetPigeonSave()
	{
		// Only occupied nodes are saved, each as its node index, value and type.
		List<PigeonFile> pigeonList = new List<PigeonFile>();
		for(int i =0; i < PigeonNodesList.Count; i++)
		{
			if(_pigeonArray[i] != null)
			{
				PigeonFile pigeon = new PigeonFile(i, _pigeonArray[i].GetPigeonValue(), _pigeonArray[i].GetPigeonType());
				pigeonList.Add(pigeon);
			}
		}
		return pigeonList;
	}

	/// <summary>
	/// Rebuilds each saved pigeon on its saved node with a click listener and a Pigeon entry, which
	/// needs Init to have sized the arrays and each SlotIndex to fall within PigeonNodesList.
	/// </summary>
	public void LoadPigeonSave(List<PigeonFile> pigeonList)
	{
		GameObject pigeonToSpawn = null;
		for(int i = 0; i < pigeonList.Count; i++)
		{
			switch(pigeonList[i].PigType)
			{
				case Pigeon.PigeonType.REGULAR:
					pigeonToSpawn = pigeonPrefab;
					break;
				case Pigeon.PigeonType.GOLD:
					pigeonToSpawn = pigeonPrefabGold;
					break;
				case Pigeon.PigeonType.DIAMOND:
					pigeonToSpawn = pigeonPrefabDiamond;
					break;
			}

			GameObject pigeon = GameObject.Instantiate(pigeonToSpawn, Vector3.zero, Quaternion.identity);
			pigeon.transform.SetParent(PigeonNodesList[pigeonList[i].SlotIndex].transform.parent);
			pigeon.transform.position =	PigeonNodesList[pigeonList[i].SlotIndex].transform.position;
			StreetManagerView.Instance.ObjImages.Add(pigeon.GetComponent<Image>());

			int temp = pigeonList[i].SlotIndex;
			pigeon.GetComponent<Button>().onClick.AddListener(() => ClickPigeon(temp));
			
			ActivePigeonObjectsArray[pigeonList[i].SlotIndex]  = pigeon;
			_pigeonArray[pigeonList[i].SlotIndex] = new Pigeon(pigeonList[i].PigeonValue, pigeonList[i].PigType);
		}
	}
	/* End Save Functions */

	public void AllPigeonsFly(int id = -1)
	{
		// id is a node index. Each occupied node whose NodeID matches that node's gets one
		// FlyingPigeon, the GetComponent check keeps it from being added twice, and its parent
		// moves to last sibling so it draws over earlier siblings.
		for(int i = 0; i < ActivePigeonObjectsArray.Length; i++)
		{
			if(ActivePigeonObjectsArray[i] && PigeonNodesList[i].NodeID == PigeonNodesList[id].NodeID)
			{
				if(ActivePigeonObjectsArray[i].GetComponent<FlyingPigeon>() == false)
				{
					ActivePigeonObjectsArray[i].gameObject.AddComponent<FlyingPigeon>();
					ActivePigeonObjectsArray[i].gameObject.transform.parent.SetAsLastSibling();
				}
			}
		}
	}

	/*
		Helper Functions
	*/
	//check if pigeons are there
	public bool ArePigeonsActive()
	{
		// Unity's object truth test treats both null and destroyed objects as absent.
		for (int i = 0; i < ActivePigeonObjectsArray.Length; i++)
		{
			if(ActivePigeonObjectsArray[i])
				return true;
		}
		return false;
	}

	public bool ArePigeonsFlying()
	{
		// Returns true if at least one present pigeon carries FlyingPigeon.
		bool pigeonsFlying = false;
		for (int i = 0; i < ActivePigeonObjectsArray.Length; i++)
		{
			if(ActivePigeonObjectsArray[i])
			{
				if(ActivePigeonObjectsArray[i].GetComponent<FlyingPigeon>())
					pigeonsFlying = true;
			}
		}
		return pigeonsFlying;
	}

	public void ClickPigeon(int id)
	{
        // Removing first empties the clicked node, so AllPigeonsFly only launches the other
        // pigeons on the same slot.
        RemovePigeon(id);
        AudioManager.Instance.PlayFX(SoundEffect.PIGEON_CLICK);

        // Range(0, 5) gives 0 to 4, so 3 and 4 play no scared sound.
        int temp = UnityEngine.Random.Range(0, 5);
		if(temp == 0)
			AudioManager.Instance.PlaySFX(SFX.Pigeon_Scared1);
		else if(temp == 1)
			AudioManager.Instance.PlaySFX(SFX.Pigeon_Scared2);
		else if(temp == 2)
			AudioManager.Instance.PlaySFX(SFX.Pigeon_Scared3);
		AllPigeonsFly(id);
	}

	public void ClickFlyingPigeon(GameObject obj)
	{
		// Pays the value stored for obj in _flyingPigeonDictionary into the regular pigeon wallet,
		// whatever its type, then saves.
		obj.GetComponent<Button>().onClick.RemoveAllListeners();
		Pigeon value;
		_flyingPigeonDictionary.TryGetValue(obj, out value);
		Destroy(obj);
		_flyingPigeonDictionary.Remove(obj);
		StreetManagerView.Instance.AddToPigeonWallet(value.GetPigeonValue(), true);
		StreetManagerView.Instance.SaveData("ClickFlyingPigeon");
	}
}
