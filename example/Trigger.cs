using HutongGames.PlayMaker;
using UnityEngine;

public static partial class Scene
{
	public static vgEventTriggerVolume BuildTriggerVolume(bool deleteAfterEnter = false)
	{
		var fsm = new GameObject("RoomFSM").AddComponent<PlayMakerFSM>();
		fsm.FsmVariables.GameObjectVariables = new[] { new FsmGameObject("inRoom") };
		var volume = new GameObject("Room").AddComponent<vgEventTriggerVolume>();
		volume.filterTags.Add("Player");
		volume.playmakerFSM = fsm;
		volume.triggerFact = "inRoom";
		volume.triggerEnterEvent = "ENTERED";
		volume.triggerExitEvent = "EXITED";
		volume.hint = new vgBlackboardLocationHint { stringToSet = "location" };
		volume.deleteAfterTriggeredEntered = deleteAfterEnter;
		vgBlackboardStatic.Instance = new vgBlackboardStatic();
		return volume;
	}

	public static Collider BuildMover(string tag)
	{
		var mover = new GameObject(tag + "Body") { tag = tag };
		return mover.AddComponent<Collider>();
	}

	public static string Location(vgEventTriggerVolume volume)
	{
		return vgFactDbManager.NoReplicateGetValue(volume.hint, vgBlackboardStatic.Instance, vgStatic.blackboardFragment);
	}
}

public static partial class Program
{
	static void Show(string step, vgEventTriggerVolume volume, PlayMakerFSM fsm)
	{
		var held = fsm.FsmVariables.GetFsmGameObject("inRoom").Value;
		Say("trigger " + step + ": location=" + Scene.Location(volume) + " fsm.inRoom=" + (held != null ? held.name : "none")
			+ " events=[" + string.Join(",", fsm.sentEvents) + "] volume " + (volume != null ? "here" : "gone"));
	}

	public static void TriggerJob()
	{
		EngineLoop.Reset();
		var volume = Scene.BuildTriggerVolume();
		var fsm = volume.playmakerFSM;
		volume.OnTriggerEnter(Scene.BuildMover("Enemy"));
		Show("enemy enters", volume, fsm);
		var player = Scene.BuildMover("Player");
		volume.OnTriggerEnter(player);
		Show("player enters", volume, fsm);
		volume.OnTriggerExit(player);
		Show("player leaves", volume, fsm);
		volume = Scene.BuildTriggerVolume(true);
		volume.OnTriggerEnter(player);
		Show("player enters a delete-after-enter volume", volume, volume.playmakerFSM);
	}
}
