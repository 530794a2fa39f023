/// <summary>
/// Serializable queued save record; difficulty holds an integer string.
/// </summary>
[System.Serializable]
public class vgSaveRuntimeData
{
	public string saveId;
	public string missionName;
	public string challengeName;
	public string difficulty;
	public string owner;
}
