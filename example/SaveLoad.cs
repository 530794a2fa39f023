/*
 * Builds a pause menu that holds an inactive save/load menu, plus one game object carrying the
 * save, mission, scene, fade, audio and event-system managers. The missions come from Resources
 * sorted by name, and the first one becomes the gameplay manager's current mission. SaveLoadJob
 * drives the menu through save, load, cancel, confirm, delete, new save, coop lobby and copy.
 * After each step it prints the files on disk and the game state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scene
{
	public static vgSaveLoadMenuController BuildSaveLoadMenu()
	{
		BuildInput();
		// These components share one GameObject, so their Awake calls set the singletons that
		// later steps read, such as vgGameManager.Instance, ScreenFader.main, AudioManager.main
		// and vgEventSystemHandler.Instance.
		var gm = new GameObject("Game", typeof(vgSaveManager), typeof(vgMissionManager), typeof(vgSceneManager), typeof(ScreenFader), typeof(AudioManager), typeof(vgEventSystemHandler), typeof(EventSystem)).AddComponent<vgGameManager>();
		// Sorting by name fixes which mission comes first. The missions[0] read below throws if
		// the folder holds no missions.
		gm.missions = Resources.LoadAll<vgMission>("Missions").OrderBy(x => x.name).ToList();
		(gm.gameplayManager = gm.gameObject.AddComponent<vgGameplayManager>()).currentMission = gm.missions[0];
		// An object named CoopLobbySpawn at (1,1,1). The coop lobby step prints the player
		// position after a new save.
		new GameObject("CoopLobbySpawn").transform.position = Vector3.one;
		var canvas = new GameObject("PauseMenu");
		canvas.AddComponent<vgMenuController>().listHeader = Child(canvas, "ListHeader").AddComponent<Button>();
		var root = Child(canvas, "SaveLoadMenu");
		// The menu stays inactive until PushUICanvas activates it.
		root.SetActive(false);
		var m = root.AddComponent<vgSaveLoadMenuController>();
		m.saveSlots = new();
		m.LoadGameHeader = Child(root, "Load");
		m.NewGameHeader = Child(root, "New");
		m.NewCommentaryHeader = Child(root, "Commentary");
		m.NewFreeRoamHeader = Child(root, "FreeRoam");
		m.selectionGroup = (m.saveListParent = Child(root, "List")).AddComponent<vgActiveSelectionGroup>();
		(m.newSlotPrefab = m.saveSlotPrefab = Child(root, "Slot", typeof(vgSaveLoadSlotController), typeof(Button), typeof(CanvasGroup))).SetActive(false);
		(m.loadConfirmRoot = Child(root, "Confirm")).SetActive(false);
		// Adds a Yes button under Confirm/Panel.
		Child(Child(m.loadConfirmRoot, "Panel"), "Yes", typeof(Button));
		return m;
	}

	/// <summary>
	/// Creates a GameObject with the given components and parents it under parent. With no types,
	/// it gets only a Transform.
	/// </summary>
	static GameObject Child(GameObject parent, string name, params System.Type[] t)
	{
		var go = new GameObject(name, t);
		go.transform.parent = parent.transform;
		return go;
	}
}

public static partial class Program
{
	/// <summary>
	/// True when a file exists at the path that vgSaveManager.FilePath gives for the id.
	/// </summary>
	static bool Has(string id) => File.Exists(vgSaveManager.FilePath(id));

	public static void SaveLoadJob()
	{
		EngineLoop.Reset();
		var m = Scene.BuildSaveLoadMenu();
		var c = vgGameManager.Instance;
		foreach (var id in new[] { "1", "2" })
			m.Save(new vgSaveGameHandle { id = id, saveFile = new vgSaveFile { saveId = id, missionName = "Mission" + id } });
		Say($"Save 1, 2: files {Has("1")} {Has("2")}");
		vgEventSystemHandler.Instance.inSaveGameScreen = true;
		vgEventSystemHandler.Instance.PushUICanvas(m.gameObject);
		Say($"open: LoadGameHeader {m.LoadGameHeader.activeSelf}, {m.saveSlots.Count} slots");
		var h = m.saveSlots[0].saveHandle;
		// Loads and then cancels. The ConfirmLoad that follows has no load pending, and
		// activeSceneName prints as "no scene" while it is null.
		m.Load(h.saveFile);
		m.CancelLoad();
		Say($"Load, CancelLoad: prompt {m.loadConfirmRoot.activeSelf}, {EventSystem.current.currentSelectedGameObject.name}");
		m.ConfirmLoad();
		Say($"ConfirmLoad, none pending: {c.activeSceneName ?? "no scene"}");
		m.Load(h.saveFile);
		m.ConfirmLoad();
		Say($"Load, ConfirmLoad: {c.currentMission.name} {c.activeSceneName}, fade {ScreenFader.main.targetAlpha}");
		m.Delete(m.saveSlots[1].saveHandle);
		Say($"Delete 2: file {Has("2")}, meta {c.metaData.saves.ContainsKey("2")}");
		m.CreateNewSave(m.saveSlots[1].saveHandle);
		Say($"new save: {JalneDex.vg.tools.gconsole.lines[^1]} civilians {vgGlobals.civilianData.Count}");
		// The chained assignment sets both the free-roam flag and the onCoopLobby table value to
		// true before the second new save.
		vgSceneManager.Instance.IsInFreeRoam = masterScriptTable.values["onCoopLobby"].boolValue = true;
		m.CreateNewSave(h);
		// Runs one frame after the new save before the scene and player position are read.
		EngineLoop.Frame(0.02f);
		Say($"coop lobby: {c.activeSceneName}, player {vgPlayerController.Instance.transform.position}");
		m.Copy(h);
		Say($"Copy 1: source {m.copySourceHandle.id}, open {m.gameObject.activeSelf}");
	}
}
