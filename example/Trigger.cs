/*
 * Builds a room trigger volume that admits only Player-tagged colliders. It is wired to a
 * PlayMaker FSM with an inRoom variable and to enter and exit events. The job calls the volume's
 * enter and exit handlers directly. Show prints the room's blackboard location fact, the FSM's
 * inRoom object, the events sent, and whether the volume was destroyed. The last case rebuilds the
 * volume so that it deletes itself after an enter.
 */
using HutongGames.PlayMaker;
using UnityEngine;

public static partial class Scene
{
	public static vgEventTriggerVolume BuildTriggerVolume(bool once = false)
	{
		// Each volume gets a new blackboard, so location facts from an earlier volume don't carry
		// over.
		vgBlackboardStatic.Instance = new vgBlackboardStatic();
		var fsm = new GameObject("RoomFSM").AddComponent<PlayMakerFSM>();
		fsm.FsmVariables.GameObjectVariables = new[] { new FsmGameObject("inRoom") };
		var v = new GameObject("Room").AddComponent<vgEventTriggerVolume>();
		v.filterTags.Add("Player");
		v.playmakerFSM = fsm;
		v.triggerFact = "inRoom";
		v.triggerEnterEvent = "ENTERED";
		v.triggerExitEvent = "EXITED";
		v.hint = new vgBlackboardLocationHint { stringToSet = "location" };
		v.deleteAfterTriggeredEntered = once;
		return v;
	}

	/// <summary>
	/// The GameObject's name and tag both come from the given tag.
	/// </summary>
	public static Collider BuildMover(string tag) => new GameObject(tag) { tag = tag }.AddComponent<Collider>();

	/// <summary>
	/// Reads the fact stored under the hint's key in the blackboard fragment. It is
	/// vgStatic.unsetFact until something sets it.
	/// </summary>
	public static string Location(vgEventTriggerVolume v) => vgFactDbManager.NoReplicateGetValue(v.hint, vgBlackboardStatic.Instance, vgStatic.blackboardFragment);
}

public static partial class Program
{
	static void Show(string step, vgEventTriggerVolume v)
	{
		var fsm = v.playmakerFSM;
		// ?. prints nothing when inRoom holds no object. v == null uses Unity's equality, which is
		// also true for a destroyed volume.
		Say("trigger " + step + ": location=" + Scene.Location(v) + " fsm=" + fsm.FsmVariables.GetFsmGameObject("inRoom").Value?.name
			+ " events=" + string.Join(",", fsm.sentEvents) + (v == null ? " volume gone" : ""));
	}

	public static void TriggerJob()
	{
		EngineLoop.Reset();
		var v = Scene.BuildTriggerVolume();
		// An Enemy-tagged mover, which filterTags does not admit.
		v.OnTriggerEnter(Scene.BuildMover("Enemy"));
		Show("enemy enters", v);
		var player = Scene.BuildMover("Player");
		v.OnTriggerEnter(player);
		Show("player enters", v);
		v.OnTriggerExit(player);
		Show("player leaves", v);
		v = Scene.BuildTriggerVolume(true);
		v.OnTriggerEnter(player);
		Show("player enters, delete after enter", v);
	}
}
