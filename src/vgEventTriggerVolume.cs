using UnityEngine;

[ExecuteInEditMode]
public class vgEventTriggerVolumeVerifier : vgMonoBehaviour
{
}

/// <summary>
/// Set a fact when the player enters or exits a trigger volume.
/// </summary>
[RequireComponent( typeof(vgEventTriggerVolumeVerifier) )]
public class vgEventTriggerVolume : vgFilteredTriggerVolume
{
	/// <summary>
	/// FSM to call events on
	/// </summary>
	public PlayMakerFSM playmakerFSM;
	/// <summary>
	/// Playmaker FSM event to call on trigger enter.
	/// </summary>
	public string triggerEnterEvent;
	/// <summary>
	/// Playmaker FSM event to call on trigger exit.
	/// </summary>
	public string triggerExitEvent;
	
	/// <summary>
	/// Which trigger fact to set sent to the playmakerFSM.
	/// </summary>
	public string triggerFact;

	/// <summary>
	/// Destroy this component after the player has triggered it the first time.
	/// </summary>
	[Tooltip("Delete after entered")]
	public bool deleteAfterTriggeredEntered;

	/// <summary>
	/// Destroy this component after the player has exited it the first time
	/// </summary>
	[Tooltip("Delete after exited")]
	public bool deleteAfterTriggeredExit;

	public bool showDebugOutput;

	// Set the trigger fact string directly here on enter/exit, because we can also target something with an FSM.
	[Tooltip("Where to set our trigger fact.")]
	public vgBlackboardLocationHint hint;
	
	public const string fsmTriggerTargetName = "TriggeringGameObject";
			
	public void OnTriggerEnter(Collider collider)
	{
		// Every entry is ignored outside play mode, so volumes placed or moved in the editor never
		// set facts or send events.
		if( Application.isPlaying == false )
			return;
		
		string reason;
		// The filter reason is discarded; a rejected collider leaves the fact, the FSM and this
		// component untouched.
		if( CheckTriggerFilters(collider, false, out reason ) == false )
			return;

		if( BlackboardUtils.CheckFilterCriteria( hint, collider.gameObject ) == false )
			return;		

		if( string.IsNullOrEmpty(triggerFact) == false )
		{		
			// When the hint's string is "OverrideDialoguePrefab" the same set runs twice in a row;
			// otherwise it runs once.
			if( string.Equals(hint.stringToSet, "OverrideDialoguePrefab") == true )
			{
				vgFactDbManager.NoReplicateSetValue( hint, vgBlackboardStatic.Instance, vgStatic.blackboardFragment, triggerFact );
			}
			
			vgFactDbManager.NoReplicateSetValue( hint, vgBlackboardStatic.Instance, vgStatic.blackboardFragment, triggerFact );
		} 

		// Only null is checked here, so an empty event name still writes the FSM variable and is
		// passed on to SendEvent.
		if( playmakerFSM != null && triggerEnterEvent != null )
		{
			if( showDebugOutput == true )
				vgDebug.LogFormat( "[{0}] [vgEventTriggerVolume] triggerFact={1}, event={2}", Time.realtimeSinceStartup, triggerFact, triggerEnterEvent );

			// The entering object is stored in the FSM GameObject variable named after the trigger
			// fact, or "TriggeringGameObject" when no fact is set, so the FSM must declare that
			// variable.
			string key;
			if( string.IsNullOrEmpty(triggerFact) == false )
				key = triggerFact;
			else
				key = vgEventTriggerVolume.fsmTriggerTargetName;
			playmakerFSM.FsmVariables.GetFsmGameObject(key).Value = collider.gameObject;
			vgPlayMakerUtils.SendEvent( playmakerFSM, triggerEnterEvent );
		}

		// Destroy removes only this component, and it happens after the fact and event, so the
		// first entry still takes full effect.
		if( deleteAfterTriggeredEntered == true )
			Destroy( this );
	}
	
	public void OnTriggerExit(Collider collider)
	{
		if( Application.isPlaying == false )
			return;

		string reason;
		if( CheckTriggerFilters( collider, false, out reason ) == false )
			return;

		// Exit passes an extra true to the filter check, so exit filtering can differ from entry
		// filtering.
		if( BlackboardUtils.CheckFilterCriteria( hint, collider.gameObject, true ) == false )
			return;

		if( string.IsNullOrEmpty(triggerFact) == false )
		{
			if( FSM_AddFacts.ShouldLogFSM() == true )
				vgDebug.LogFormat( "[{0}] [vgEventTriggerVolume] [TriggerExit] - {1}", Time.realtimeSinceStartup, name );

			// The fact is cleared only if the slot still holds this volume's fact, so leaving
			// never wipes a value that something else set after entry.
			string ogFact = vgFactDbManager.NoReplicateGetValue( hint, vgBlackboardStatic.Instance, vgStatic.blackboardFragment );
			if( string.Equals(ogFact, triggerFact) == true )
				vgFactDbManager.NoReplicateSetValue( hint, vgBlackboardStatic.Instance, vgStatic.blackboardFragment, vgStatic.unsetFact );
			else if( FSM_AddFacts.ShouldLogFSM() == true )
				vgDebug.LogFormat( "[{0}] [vgEventTriggerVolume] Skipped setting a key on exit since they don't match: {1}", Time.realtimeSinceStartup, name );
		}

		if( playmakerFSM != null && triggerExitEvent != null )
		{
			if( FSM_AddFacts.ShouldLogFSM() )
				vgDebug.LogFormat( "[{0}] [vgEventTriggerVolume] [TriggerExit] - {1} with event: {2}", Time.realtimeSinceStartup, name, triggerExitEvent );

			string key;
			if( string.IsNullOrEmpty(triggerFact) == false )
				key = triggerFact;
			else
				key = vgEventTriggerVolume.fsmTriggerTargetName;
			playmakerFSM.FsmVariables.GetFsmGameObject( key ).Value = collider.gameObject;
			vgPlayMakerUtils.SendEvent( playmakerFSM, triggerExitEvent );
		}
		
		if( deleteAfterTriggeredExit == true )
			Destroy( this );
	}
}
