/// <summary>
/// Difficulty levels (Easy 0, Normal 1, Hard 2) and the serializable metadata of one save slot.
/// </summary>
public enum vgDifficulty
{
	Easy,
	Normal,
	Hard,
}

[System.Serializable]
public class vgSaveGameHandle
{
	public string id;
	public int mission;
	public vgDifficulty difficulty;
	public string challenge;
	public vgSaveFile saveFile;
	public vgSaveRuntimeData saveRuntimeData;
}
