/*
 * Drives the save and load menu: on enable it picks which header to show, disables game input and,
 * on the save-game screen, rebuilds the slot list from the save manager's metadata. AddSlot gives
 * each slot a back reference to this controller, and Save, Load, Delete, the copy methods and
 * CreateNewSave act on a handle or file. Load only stores the file and opens a confirmation;
 * ConfirmLoad performs it. New games and confirmed loads both set mission, difficulty and
 * challenge on the mission and game managers, fade out and switch scenes.
 * vgEventSystemHandler.Instance.inSaveGameScreen is shared state read here and flipped when the
 * window closes.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class vgSaveLoadMenuController : vgMonoBehaviour
{
	public bool registered;

	public vgSaveLoadSlotController activeSaveSlot;
	public List<vgSaveLoadSlotController> saveSlots;

	public GameObject LoadGameHeader;
	public GameObject NewGameHeader;
	public GameObject NewCommentaryHeader;
	public GameObject NewFreeRoamHeader;

	[Tooltip("Root of the list of save game slots.")]
	public GameObject saveListParent;

	public bool dirty;
	public GameObject saveSlotPrefab;
	public GameObject newSlotPrefab;

	public float lastTime;
	public float deltaTime;

	public vgActiveSelectionGroup selectionGroup;

	public bool isInSlot;

	public GameObject loadConfirmRoot;
	/// <summary>
	/// Set by Load and cleared by CancelLoad; ConfirmLoad does nothing while it is null.
	/// </summary>
	public vgSaveFile pendingFileToLoad;

	[Tooltip("Text to display when saving over a save file")]
	[vgLocalizedString]
	public string saveConfirmString;

	[Tooltip("Text to display when deleting a save file")]
	[vgLocalizedString]
	public string deleteConfirmString;

	/// <summary>
	/// Set by StartCopy and cleared by CancelCopy; only stored in this class.
	/// </summary>
	public vgSaveGameHandle copySourceHandle;

	public void Awake()
	{
	}

	public void Start()
	{
		deltaTime = Time.deltaTime;
	}

	public void OnEnable()
	{
		// The new-slot template stays inactive so only instantiated copies show; AddSlot activates
		// each copy.
		if (newSlotPrefab.activeSelf == true)
			newSlotPrefab.SetActive(false);

		// Without a game manager only the commentary header shows; a mission not available in
		// story mode shows the free-roam header; otherwise inSaveGameScreen chooses between the
		// load and new-game headers.
		if(vgGameManager.Instance == null)
		{
			LoadGameHeader.SetActive(false);
			NewGameHeader.SetActive(false);
			NewFreeRoamHeader.SetActive(false);
			NewCommentaryHeader.SetActive(true);
		}
		else if(vg.core.gameplayManager.currentMission.isAvailableInStoryMode == false)
		{
			LoadGameHeader.SetActive(false);
			NewGameHeader.SetActive(false);
			NewFreeRoamHeader.SetActive(true);
			NewCommentaryHeader.SetActive(false);
		}
		else
		{
			LoadGameHeader.SetActive(vgEventSystemHandler.Instance.inSaveGameScreen);
			NewGameHeader.SetActive(!vgEventSystemHandler.Instance.inSaveGameScreen);
			NewFreeRoamHeader.SetActive(false);
			NewCommentaryHeader.SetActive(false);
		}

		// Game input stays disabled while this menu is enabled; OnDisable re-enables it and
		// unregisters.
		vgInputManager.GameInputManager.DisableInput();
		RegisterInput();

		if(vgEventSystemHandler.Instance.inSaveGameScreen)
		{
			PopulateSaveSlots();
		}
	}

	public void OnDisable()
	{
		vgInputManager.GameInputManager.EnableInput();
		UnregisterInput();
	}

	/// <summary>
	/// Empty hooks for subclasses, called from OnEnable and OnDisable.
	/// </summary>
	public virtual void RegisterInput()
	{
	}

	public virtual void UnregisterInput()
	{
	}

	/// <summary>
	/// Closes only when axis is about zero, so the default argument closes and a non-zero axis
	/// value is ignored.
	/// </summary>
	public void OnCloseWindow(float axis = 0)
	{
		if (Mathf.Approximately(axis, 0))
		{
			CloseWindow();
		}
	}

	public void CloseWindow()
	{
		vgEventSystemHandler.Instance.PopUICanvas();

		// Flips the shared flag instead of clearing it, so closing switches the mode that OnEnable
		// and PopulateSaveSlots read next time.
		vgEventSystemHandler.Instance.inSaveGameScreen = !vgEventSystemHandler.Instance.inSaveGameScreen;
	}

	public void OnSaveSlotSelected()
	{
		isInSlot = true;
	}

	public void PopulateSaveSlots()
	{
		if (newSlotPrefab.activeSelf == true)
			newSlotPrefab.SetActive(false);

		//Destroy existing slots
		for (int itr = 0; itr < saveSlots.Count; itr++)
		{
			// Old slot objects are destroyed and the list replaced, so repeat calls rebuild rather
			// than append.
			GameObject.Destroy(saveSlots[itr].gameObject);
		}

		//Clear list
		saveSlots = new List<vgSaveLoadSlotController>();

		// Ids are collected from the metadata dictionary first, then each is fetched through
		// GetSaveHandle; a null handle adds no slot.
		List<string> serializationIds = new List<string>();
		foreach (var handle in vgSaveManager.Instance.metaData.saves)
		{
			serializationIds.Add(handle.Value.id);
		}

		//Populate saves
		for (int itr = 0; itr < serializationIds.Count; itr++)
		{
			
			string handleKey = serializationIds[itr];
			vgSaveGameHandle handle = vgSaveManager.Instance.GetSaveHandle(handleKey);
			Button saveSlotButton = null;
			if (handle != null)
				saveSlotButton = AddSlot(saveSlotPrefab, handle);

			// Outside the save-game screen, existing saves are listed but made non-interactive
			// through their CanvasGroup, and one new-slot entry with a null handle is appended.
			if(vgEventSystemHandler.Instance.inSaveGameScreen == false && saveSlotButton != null)
			{
				CanvasGroup cg = saveSlotButton.GetComponent<CanvasGroup>();
				cg.interactable = false;
			}
		}

		if (vgEventSystemHandler.Instance.inSaveGameScreen == false)
		{
			AddSlot(newSlotPrefab, null);
		}

		selectionGroup.UpdateList();
	}

	public Button AddSlot(GameObject templatePrefab, vgSaveGameHandle save)
	{
		GameObject newSlot = GameObject.Instantiate(templatePrefab);
		newSlot.transform.SetParent(saveListParent.transform, false);
		newSlot.SetActive(true);

		// The template must carry a vgSaveLoadSlotController; the returned Button comes from that
		// same object and is null if the prefab has none.
		vgSaveLoadSlotController saveLoadSlot = newSlot.GetComponent<vgSaveLoadSlotController>();
		saveLoadSlot.saveHandle = save;
		saveLoadSlot.saveLoadController = this;

		saveSlots.Add(saveLoadSlot);
		return saveLoadSlot.GetComponent<Button>();
	}

	public void Update()
	{
		// This stores the change in Time.deltaTime between frames: frame times of 0.016 then 0.020
		// give 0.004.
		deltaTime = Time.deltaTime - lastTime;
		lastTime = Time.deltaTime;
	}

	public void CreateNewSave(vgSaveGameHandle handle)
	{
		// The "new" queue ends up as an empty list whether or not it existed.
		if (!vgSaveManager.Instance.queuedSaveDatas.ContainsKey("new"))
		{
			vgSaveManager.Instance.queuedSaveDatas.Add("new", new List<vgSaveRuntimeData>());
		}
		else
			vgSaveManager.Instance.queuedSaveDatas["new"] = new List<vgSaveRuntimeData>();

		// handle.mission indexes both managers' mission collections, so both must contain it.
		vgMissionManager.Instance.currentMission = vgMissionManager.Instance.missions[handle.mission];
		vgGameManager.Instance.currentMission = vgGameManager.Instance.missions[handle.mission];
		vgGameManager.Instance.difficulty = handle.difficulty;
		vgGameManager.Instance.currentChallenge = handle.challenge;

		// Both branches clear the autosave data; a manual save also records its id as
		// lastManualSaveUsed, while the autosave sets ContinueFromPause to 2.
		if (handle.id != vgGlobals.AUTO_SAVE_NAME)
		{
			vgGlobals.lastManualSaveUsed = handle.id;
			vgGameManager.Instance.metaData.autoSaveData.saveData = null;
		}
		else
		{
			vgActionOutOfStreets.ContinueFromPause = 2;
			vgGameManager.Instance.metaData.autoSaveData.saveData = null;
		}
		ScreenFader.main.Fade(1, 0.5f);
		AudioManager.main.ExitCurrentSnapshot(.25f);

		vgEventSystemHandler.Instance.inSaveGameScreen = false;

		vgGameManager.Instance.gameplayManager.currentMissionCompleted = false;

		vgMissionManager.Instance.autoSaveGameOnMissionTransition = false;

		// In free roam with the coop lobby flag set, the lobby scene loads through the fade
		// handler at the CoopLobbySpawn coordinates and the current scene is marked for unloading;
		// otherwise the mission's free-roam scene becomes active and the gameplay manager is
		// notified.
		if (vgSceneManager.Instance.IsInFreeRoam == true && masterScriptTable.values["onCoopLobby"].boolValue == true)
		{
			string sceneName = "system/CoopLobby";
			vgGenericStartupFadeHandler.sceneToUnload = vgGameManager.Instance.activeSceneName;
			vgGameManager.Instance.activeSceneName = sceneName;
			vgGenericStartupFadeHandler.destinationCoordinates = vgGameObjectLocatorManager.FindCoordinates("CoopLobbySpawn");
			StartCoroutine(vgGenericStartupFadeHandler._LoadLevelWithTransitionAsync());
		}
		else
		{
			// With no free-roam scene and no civilian data yet, the mission's own civilian
			// spawners fill the list.
			if (vgGameManager.Instance.currentMission.freeRoamScene == null && vgGlobals.civilianData.Count == 0)
			{
				vg.tools.gconsole.AddLog("Player spawned directly into level without any civilian data being available. Using default list.");
				vgGlobals.civilianData.AddRange(vgGameManager.Instance.currentMission.civilianSpawners);
			}

			vgGameManager.Instance.activeSceneName = vgGameManager.Instance.currentMission.freeRoamScene;
			vgGameManager.Instance.gameplayManager.OnMapLoadCompleted();
		}
	}

	public void Save(vgSaveGameHandle handle)
	{
		// Disabling every graphic raycaster stops UI clicks from reaching any canvas while the
		// save runs.
		GraphicRaycaster[] raycasters = GameObject.FindObjectsOfType<GraphicRaycaster>();
		foreach (var raycaster in raycasters)
			raycaster.enabled = false;

		vgMissionManager.Instance.cachedCollectableState = "";

		vgEventSystemHandler.Instance.inSaveGameScreen = false;

		vgGameManager.Instance.gameplayManager.currentMissionCompleted = false;
		// Queues data under the pause handle name with the target slot id, its mission and
		// challenge names and the difficulty as an integer string, then writes all game data under
		// that id.
		vgSaveManager.Instance.QueueSaveData(vgGlobals.PAUSE_SAVE_HANDLE_NAME, handle.id, handle.saveFile.missionName, handle.saveFile.challengeName, ((int)vgGameManager.Instance.difficulty).ToString(), "player");

		vgSaveManager.Instance.SaveAllGameData(handle.id);
	}


	public void Load(vgSaveFile file)
	{
		pendingFileToLoad = file;
		// Selects the button under the confirmation root's first child's first child, so the
		// prefab layout must provide it there.
		loadConfirmRoot.SetActive(true);
		GameObject.FindObjectOfType<EventSystem>().enabled = true;
		loadConfirmRoot.transform.GetChild(0).GetChild(0).GetComponent<Button>().Select();
	}

	public void CancelLoad()
	{
		pendingFileToLoad = null;
		loadConfirmRoot.SetActive(false);

		transform.parent.gameObject.GetComponent<vgMenuController>().FocusOnListHeader();
	}

	public void ConfirmLoad()
	{
		if (pendingFileToLoad == null)
			return;

		// The event system is switched off for the load; Load is where it is switched back on.
		GameObject.FindObjectOfType<EventSystem>().enabled = false;
		vgSaveManager.Instance.LoadFile(pendingFileToLoad);

		//create a new SaveRuntimeData to uses as the current file
		vgSaveManager.Instance.metaData.saves[pendingFileToLoad.saveId].saveRuntimeData = new vgSaveRuntimeData();

		// The entry is read after its runtime data is replaced; its mission indexes both managers'
		// mission collections.
		var target = vgSaveManager.Instance.metaData.saves[pendingFileToLoad.saveId];
		if (!vgSaveManager.Instance.queuedSaveDatas.ContainsKey("new"))
		{   
			vgSaveManager.Instance.queuedSaveDatas.Add("new", new List<vgSaveRuntimeData>());
		}
		else
			vgSaveManager.Instance.queuedSaveDatas["new"] = new List<vgSaveRuntimeData>();

		vgMissionManager.Instance.currentMission = vgMissionManager.Instance.missions[target.mission];
		vgGameManager.Instance.currentMission = vgGameManager.Instance.missions[target.mission];
		vgGameManager.Instance.difficulty = target.difficulty;
		vgGameManager.Instance.currentChallenge = target.challenge;

		ScreenFader.main.Fade(1, 0.5f);
		AudioManager.main.ExitCurrentSnapshot(.25f);

		vgEventSystemHandler.Instance.inSaveGameScreen = false; 

		vgGameManager.Instance.gameplayManager.currentMissionCompleted = false;

		vgMissionManager.Instance.autoSaveGameOnMissionTransition = false;

		// A confirmed load moves to the mission's nextLevelScene, whereas CreateNewSave uses
		// freeRoamScene.
		vgGameManager.Instance.activeSceneName = vgGameManager.Instance.currentMission.nextLevelScene;
		vgGameManager.Instance.gameplayManager.OnMapLoadCompleted();
	}

	public void Copy(vgSaveGameHandle handle)
	{
		StartCopy(handle);
		// Records the source and then closes the window at once through the zero-axis default.
		OnCloseWindow();
	}

	public void StartCopy(vgSaveGameHandle handle)
	{
		copySourceHandle = handle;
	}

	public void CancelCopy()
	{
		copySourceHandle = null;
	}

	public void Delete(vgSaveGameHandle handle)
	{
		GraphicRaycaster[] raycasters = GameObject.FindObjectsOfType<GraphicRaycaster>();
		foreach (var raycaster in raycasters)
			raycaster.enabled = false;

		// Context data is cleared before the handle is removed and the metadata written, with
		// raycasters disabled as in Save.
		JalneDex.vg.context.ClearAllDataForSave(null);
		vgSaveManager.Instance.RemoveSave(handle);
		vgSaveManager.Instance.SaveMetaData();
	}

	public void EnableAllSlots()
	{
		for (int itr = 0; itr < saveSlots.Count; itr++)
		{
			saveSlots[itr].GetComponent<CanvasGroup>().interactable = true;
		}
	}

	/// <summary>
	/// Every slot except the given one becomes non-interactive; EnableAllSlots turns all of them
	/// back on.
	/// </summary>
	public void DisableOtherSlots(vgSaveLoadSlotController saveLoadSlot)
	{
		for (int itr = 0; itr < saveSlots.Count; itr++)
		{
			if(saveSlots[itr] != saveLoadSlot)
			{
				saveSlots[itr].GetComponent<CanvasGroup>().interactable = false;
			}
		}
	}

	/// <summary>
	/// Registers format strings for pause-screen value keys; the mission name key gets an empty
	/// list.
	/// </summary>
	public override void OnLocalizeDump(vgLocalizedData locData)
	{
		//Pause
		LocalizedTexts["pauseScreen-HighestWantedLevel-Value"] = new List<string>() { "*%d*", };
		LocalizedTexts["pauseScreen-ConsecutiveRampageKills-Value"] = new List<string>() { "*%d*", };
		LocalizedTexts["pauseScreen-AverageWantedLevel-Value"] = new List<string>() { "*%s*", };
		LocalizedTexts["pauseScreen-SpecialTracker-Value"] = new List<string>() { "*%s*", };
		LocalizedTexts["pauseScreen-VehiclesDestroyed-Value"] = new List<string>() { "*%d*", };
		LocalizedTexts["pauseScreen-HandsomeJack-Value"] = new List<string>() { "*%s*", };
		LocalizedTexts["pauseScreen-ClockTime-Value"] = new List<string>() { "*%s*", };
		LocalizedTexts["pauseScreen-MissionName-Value"] = new List<string>() { };

	}
}
