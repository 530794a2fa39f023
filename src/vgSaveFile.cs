/// <summary>
/// Serializable record of a save's id, mission and challenge names.
/// </summary>
[System.Serializable]
public class vgSaveFile
{
	public string saveId;
	public string missionName;
	public string challengeName;
}
