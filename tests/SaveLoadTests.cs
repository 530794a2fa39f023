/*
 * Builds the save and load menu over a save folder and checks saving, loading through a
 * confirmation step, the header chosen for each mode, slot locking outside the save screen, saves
 * surviving an engine reset, deletion, and how new manual saves and autosaves route to scenes.
 * Build points persistentDataPath at a fresh temporary folder unless one is passed, so a test can
 * reset the engine and rebuild over the same saves; Open sets the save-screen flag and then pushes
 * the menu canvas.
 */
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class SaveLoadTests
{
	static vgSaveLoadMenuController Build(string folder = null)
	{
		// The folder is set before the menu is built; passing an earlier folder lets a rebuilt
		// menu find the saves made before a reset.
		Application.persistentDataPath = folder ?? Directory.CreateTempSubdirectory().FullName;
		return Scene.BuildSaveLoadMenu();
	}

	static void Save(vgSaveLoadMenuController m, string id, string mission)
	{
		m.Save(new vgSaveGameHandle { id = id, saveFile = new vgSaveFile { saveId = id, missionName = mission } });
	}

	static void Open(vgSaveLoadMenuController m, bool saveScreen)
	{
		vgEventSystemHandler.Instance.inSaveGameScreen = saveScreen;
		vgEventSystemHandler.Instance.PushUICanvas(m.gameObject);
	}

	[Fact]
	public void SaveThenLoadThroughConfirmation()
	{
		EngineLoop.Reset();
		var m = Build();
		Save(m, "a", "Mission2");
		Assert.True(File.Exists(vgSaveManager.FilePath("a")));
		Open(m, true);
		var file = m.saveSlots[0].saveHandle.saveFile;
		m.Load(file);
		// Cancelling is expected to return selection to the list header, so the ConfirmLoad after
		// it loads no scene; only Load followed directly by ConfirmLoad loads the mission's scene.
		m.CancelLoad();
		Assert.Equal("ListHeader", EventSystem.current.currentSelectedGameObject.name);
		m.ConfirmLoad();
		Assert.Null(vg.core.activeSceneName);
		m.Load(file);
		m.ConfirmLoad();
		Assert.Equal("Mission2", vg.core.currentMission.name);
		Assert.Equal("docks/Smuggle", vg.core.activeSceneName);
	}

	[Fact]
	public void HeaderFollowsMode()
	{
		EngineLoop.Reset();
		var m = Build();
		Open(m, true);
		Assert.True(m.LoadGameHeader.activeSelf);
		m.CloseWindow();
		// Pushed again without Open, the menu is expected to show the new-game header; with the
		// third mission current it shows free roam, and with the core object destroyed it shows
		// commentary.
		vgEventSystemHandler.Instance.PushUICanvas(m.gameObject);
		Assert.True(m.NewGameHeader.activeSelf);
		m.CloseWindow();
		vg.core.gameplayManager.currentMission = vg.core.missions[2];
		Open(m, true);
		Assert.True(m.NewFreeRoamHeader.activeSelf);
		m.CloseWindow();
		Object.DestroyImmediate(vg.core);
		Open(m, true);
		Assert.True(m.NewCommentaryHeader.activeSelf);
	}

	[Fact]
	public void OutsideSaveScreenSlotsAreLockedAndNewSlotAdded()
	{
		EngineLoop.Reset();
		var m = Build();
		Save(m, "a", "Mission1");
		Open(m, false);
		// Populating twice is expected to give one locked slot for the save plus one empty new
		// slot, not duplicates.
		m.PopulateSaveSlots();
		m.PopulateSaveSlots();
		Assert.Equal(2, m.selectionGroup.selectables.Count);
		Assert.False(m.saveSlots[0].GetComponent<CanvasGroup>().interactable);
		Assert.Null(m.saveSlots[1].saveHandle);
	}

	[Fact]
	public void SavesOutliveRestartAndDeleteRemovesThem()
	{
		EngineLoop.Reset();
		var m = Build();
		string folder = Application.persistentDataPath;
		Save(m, "a", "Mission1");
		Save(m, "b", "Mission2");
		// Resetting and rebuilding over the same folder checks that saves are read back from disk;
		// deleting a and rebuilding again checks that the removal also persists.
		EngineLoop.Reset();
		m = Build(folder);
		m.Delete(vgSaveManager.Instance.GetSaveHandle("a"));
		Assert.False(File.Exists(vgSaveManager.FilePath("a")));
		EngineLoop.Reset();
		Build(folder);
		Assert.Null(vgSaveManager.Instance.GetSaveHandle("a"));
		Assert.NotNull(vgSaveManager.Instance.GetSaveHandle("b"));
	}

	[Fact]
	public void NewSaveManualAgainstAutosave()
	{
		EngineLoop.Reset();
		var m = Build();
		// With civilian data cleared, the manual save is expected to log that it uses the default
		// list, DockWorker and Sailor, and to leave ContinueFromPause at 0.
		vgGlobals.civilianData.Clear();
		vgActionOutOfStreets.ContinueFromPause = 0;
		m.CreateNewSave(new vgSaveGameHandle { id = "m", mission = 1 });
		Assert.Equal("m", vgGlobals.lastManualSaveUsed);
		Assert.Equal(0, vgActionOutOfStreets.ContinueFromPause);
		Assert.EndsWith("Using default list.", vg.tools.gconsole.lines[^1]);
		Assert.Equal(new[] { "DockWorker", "Sailor" }, vgGlobals.civilianData);
		// The autosave name with mission 0 is expected to set ContinueFromPause to 2 and load the
		// free-roam scene.
		m.CreateNewSave(new vgSaveGameHandle { id = vgGlobals.AUTO_SAVE_NAME, mission = 0 });
		Assert.Equal(2, vgActionOutOfStreets.ContinueFromPause);
		Assert.Equal("city/FreeRoam", vg.core.activeSceneName);
	}

	[Fact]
	public void CoopLobbyRoutePutsPlayerAtSpawn()
	{
		EngineLoop.Reset();
		var m = Build();
		Open(m, false);
		// Free roam plus the coop lobby flag are expected to send a new save to the coop lobby
		// scene; after one frame the player stands at the spawn point and the fader aims for alpha
		// 0.
		vgSceneManager.Instance.IsInFreeRoam = masterScriptTable.values["onCoopLobby"].boolValue = true;
		m.CreateNewSave(new vgSaveGameHandle { id = "m", mission = 0 });
		Assert.Equal("system/CoopLobby", vg.core.activeSceneName);
		EngineLoop.Frame(0.02f);
		Assert.Equal(GameObject.Find("CoopLobbySpawn").transform.position, vgPlayerController.Instance.transform.position);
		Assert.Equal(0, ScreenFader.main.targetAlpha);
	}
}
