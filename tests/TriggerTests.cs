/*
 * Checks the event trigger volume by calling its trigger methods directly: a Player entering sets
 * the location fact, fills the inRoom FSM variable and sends ENTERED, and leaving resets the fact
 * and sends EXITED. Other tags change nothing unless the filters are cleared, a fact set after
 * entry survives the exit, and a volume built with true is expected to be destroyed after its
 * first Player entry.
 */
using UnityEngine;
using Xunit;

public class TriggerTests
{
	[Fact]
	public void PlayerEntersThenLeaves()
	{
		EngineLoop.Reset();
		var v = Scene.BuildTriggerVolume();
		var player = Scene.BuildMover("Player");
		v.OnTriggerEnter(player);
		Assert.Equal("inRoom", Scene.Location(v));
		Assert.Same(player.gameObject, v.playmakerFSM.FsmVariables.GetFsmGameObject("inRoom").Value);
		Assert.Equal(new[] { "ENTERED" }, v.playmakerFSM.sentEvents);
		v.OnTriggerExit(player);
		Assert.Equal(vgStatic.unsetFact, Scene.Location(v));
		Assert.Equal(new[] { "ENTERED", "EXITED" }, v.playmakerFSM.sentEvents);
	}

	[Fact]
	public void OtherTagsChangeNothingAndHintTagIsCheckedOnExitOnlyWhenAsked()
	{
		EngineLoop.Reset();
		var v = Scene.BuildTriggerVolume(true);
		var enemy = Scene.BuildMover("Enemy");
		v.OnTriggerEnter(enemy);
		v.OnTriggerExit(enemy);
		Assert.Equal(vgStatic.unsetFact, Scene.Location(v));
		Assert.Null(v.playmakerFSM.FsmVariables.GetFsmGameObject("inRoom").Value);
		Assert.Empty(v.playmakerFSM.sentEvents);
		// Unity's equality treats a destroyed object as null, so this shows the enemy's entry did
		// not destroy the volume.
		Assert.True(v != null);
		v.filterTags.Clear();
		// With no filter tags an enemy's exit is expected to send EXITED, until the hint is told
		// to check its required tag on exit.
		v.hint.requiredTag = "Player";
		v.OnTriggerExit(enemy);
		Assert.Equal(new[] { "EXITED" }, v.playmakerFSM.sentEvents);
		v.hint.checkOnExit = true;
		v.OnTriggerExit(enemy);
		v.OnTriggerEnter(enemy);
		Assert.Single(v.playmakerFSM.sentEvents);
	}

	[Fact]
	public void LeavingKeepsAFactSetAfterTheEntry()
	{
		EngineLoop.Reset();
		var v = Scene.BuildTriggerVolume();
		var player = Scene.BuildMover("Player");
		v.OnTriggerEnter(player);
		// A fact set after the entry is expected to survive the exit instead of being reset to
		// unset.
		vgFactDbManager.NoReplicateSetValue(v.hint, vgBlackboardStatic.Instance, vgStatic.blackboardFragment, "inHall");
		v.OnTriggerExit(player);
		Assert.Equal("inHall", Scene.Location(v));
		Assert.Equal("EXITED", v.playmakerFSM.sentEvents[1]);
	}

	[Fact]
	public void DeleteAfterEnterRemovesTheVolumeAfterItsFirstEntry()
	{
		EngineLoop.Reset();
		var v = Scene.BuildTriggerVolume(true);
		v.OnTriggerEnter(Scene.BuildMover("Player"));
		Assert.Equal("inRoom", Scene.Location(v));
		Assert.Single(v.playmakerFSM.sentEvents);
		// The volume compares equal to null once destroyed, while its game object is expected to
		// keep a verifier component.
		Assert.True(v == null);
		Assert.NotNull(v.gameObject.GetComponent<vgEventTriggerVolumeVerifier>());
	}
}
