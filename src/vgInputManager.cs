/*
 * Turns the layout's bindings into one vgInputKeyData per virtual key and updates all of them
 * every frame while input is enabled. layout must be set before Awake runs. GameInputManager
 * points at the most recently awakened instance. Input can be switched off directly, or through a
 * push/pop stack that restores the earlier setting.
 */
using System.Collections.Generic;
using UnityEngine;

public class vgInputManager : vgMonoBehaviour
{
	public vgControllerLayout layout;
	public vgButtonIconMap iconMap;

	public Dictionary<string, vgInputKeyData> keys = new Dictionary<string, vgInputKeyData>();
	public bool inputEnabled = true;
	private Stack<bool> inputStates = new Stack<bool>();

	public static vgInputManager GameInputManager { get; set; }

	public void Awake()
	{
		GameInputManager = this;
		foreach (vgKeyCodeToVirtualKey binding in layout.mapping)
		{
			binding.cachedIsControllerButton = System.Array.IndexOf( vgKeyCodeToVirtualKey.controllerButtonNames, binding.keyCode ) > 0;
			vgInputKeyData key;
			// Bindings that share a virtualKey join one key object, so two bindings for Confirm
			// drive the same key.
			if (keys.TryGetValue( binding.virtualKey, out key ) == false)
			{
				key = keys[binding.virtualKey] = new vgInputKeyData();
				key.AddVirtualKey( binding.virtualKey );
			}
			key.bindings.Add( binding );
			key.AddKey( binding.keyCode );
			foreach (string alias in binding.aliases)
				key.AddVirtualKey( alias );
		}
	}

	public void OnDestroy()
	{
		if (GameInputManager == this)
			GameInputManager = null;
	}

	public void Update()
	{
		// While input is disabled, keys keep the values from their last update.
		if (inputEnabled == false)
			return;
		foreach (vgInputKeyData key in keys.Values)
			key.Update();
	}

	public float GetAxis( string virtualKey )
	{
		vgInputKeyData key;
		return keys.TryGetValue( virtualKey, out key ) == true ? key.GetAxisValue() : 0f;
	}

	public void DisableInput()
	{
		inputEnabled = false;
	}

	public void EnableInput()
	{
		inputEnabled = true;
	}

	/// <summary>
	/// Saves the current state so PopInput can restore it. Pops must match pushes, because Pop on
	/// an empty stack throws.
	/// </summary>
	public void PushInput( bool enabled )
	{
		inputStates.Push( inputEnabled );
		inputEnabled = enabled;
	}

	public void PopInput()
	{
		inputEnabled = inputStates.Pop();
	}
}
