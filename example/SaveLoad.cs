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
		var game = new GameObject("Game", typeof(vgSaveManager), typeof(vgMissionManager), typeof(vgSceneManager), typeof(ScreenFader), typeof(AudioManager), typeof(vgEventSystemHandler), typeof(EventSystem));
		var gm = game.AddComponent<vgGameManager>();
		gm.missions = Resources.LoadAll<vgMission>("Missions").OrderBy(x => x.name).ToList();
		gm.gameplayManager = game.AddComponent<vgGameplayManager>();
		gm.currentMission = gm.gameplayManager.currentMission = gm.missions[0];
		new GameObject("CoopLobbySpawn").transform.position = new Vector3(5, 0, 7);
		var canvas = new GameObject("PauseMenu");
		canvas.AddComponent<vgMenuController>().listHeader = Child(canvas, "ListHeader").AddComponent<Button>();
		var root = Child(canvas, "SaveLoadMenu");
		root.SetActive(false);
		var m = root.AddComponent<vgSaveLoadMenuController>();
		m.saveSlots = new();
		m.LoadGameHeader = Child(root, "Load");
		m.NewGameHeader = Child(root, "New");
		m.NewCommentaryHeader = Child(root, "Commentary");
		m.NewFreeRoamHeader = Child(root, "FreeRoam");
		m.selectionGroup = (m.saveListParent = Child(root, "List")).AddComponent<vgActiveSelectionGroup>();
		(m.saveSlotPrefab = Child(root, "Slot", typeof(vgSaveLoadSlotController), typeof(Button), typeof(CanvasGroup))).SetActive(false);
		m.newSlotPrefab = Object.Instantiate(m.saveSlotPrefab);
		(m.loadConfirmRoot = Child(root, "Confirm")).SetActive(false);
		Child(Child(m.loadConfirmRoot, "Panel"), "Yes", typeof(Button));
		return m;
	}

	static GameObject Child(GameObject parent, string name, params System.Type[] types)
	{
		var go = new GameObject(name, types);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}

public static partial class Program
{
	static bool Saved(string id) => File.Exists(vgSaveManager.FilePath(id));

	public static void SaveLoadJob()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		var m = Scene.BuildSaveLoadMenu();
		foreach (var id in new[] { "s1", "s2" })
			m.Save(new vgSaveGameHandle { id = id, saveFile = new vgSaveFile { saveId = id, missionName = "Mission" + id[1] } });
		Say($"save: Save -> files {Saved("s1")} {Saved("s2")}");
		vgEventSystemHandler.Instance.inSaveGameScreen = true;
		vgEventSystemHandler.Instance.PushUICanvas(m.gameObject);
		Say($"save: open -> LoadGameHeader {m.LoadGameHeader.activeSelf}, slots {m.saveSlots.Count}");
		var s1 = m.saveSlots[0].saveHandle;
		m.Load(s1.saveFile);
		m.CancelLoad();
		m.ConfirmLoad();
		Say($"save: Load, CancelLoad -> prompt {m.loadConfirmRoot.activeSelf}, {EventSystem.current.currentSelectedGameObject.name}; ConfirmLoad -> {vg.core.activeSceneName ?? "nothing"}");
		m.Load(s1.saveFile);
		m.ConfirmLoad();
		Say($"save: Load, ConfirmLoad -> {vg.core.currentMission.name} {vg.core.activeSceneName}, fade {ScreenFader.main.targetAlpha}");
		m.Delete(m.saveSlots[1].saveHandle);
		Say($"save: Delete -> file {Saved("s2")}, meta {vgSaveManager.Instance.GetSaveHandle("s2") != null}");
		m.CreateNewSave(new vgSaveGameHandle { id = "s3", mission = 1 });
		Say($"save: new -> {vg.tools.gconsole.lines[^1]} {string.Join(" ", vgGlobals.civilianData)}");
		vgSceneManager.Instance.IsInFreeRoam = masterScriptTable.values["onCoopLobby"].boolValue = true;
		m.CreateNewSave(s1);
		EngineLoop.Frame(0.02f);
		Say($"save: coop -> {vg.core.activeSceneName}, player {vgPlayerController.Instance.transform.position}");
		m.Copy(s1);
		Say($"save: Copy -> source {m.copySourceHandle.id}, open {m.gameObject.activeSelf}");
	}
}
