/// <summary>
/// Serializable settings naming a blackboard key and an optional tag filter.
/// </summary>
[System.Serializable]
public class vgBlackboardLocationHint
{
	public string stringToSet;
	public string requiredTag;
	public bool checkOnExit;
}
