/*
 * Keeps a stack of audio snapshot names with Default at the bottom. main points at the most
 * recently awakened instance and is cleared only by that instance.
 */
using System.Collections.Generic;

public class AudioManager : vgMonoBehaviour
{
	public static AudioManager main;

	public List<string> snapshots = new List<string>() { "Default" };

	public void Awake()
	{
		main = this;
	}

	public void OnDestroy()
	{
		if (main == this)
			main = null;
	}

	public void ExitCurrentSnapshot(float fadeTime)
	{
		// The first entry is kept: with only Default left, nothing is removed.
		if (snapshots.Count > 1)
			snapshots.RemoveAt(snapshots.Count - 1);
	}
}
