/*
 * Mission asset: story-mode availability, linked scene names and civilian spawner names.
 */
using System.Collections.Generic;
using UnityEngine;

public class vgMission : ScriptableObject
{
	public bool isAvailableInStoryMode;
	public string freeRoamScene;
	public string nextLevelScene;
	public List<string> civilianSpawners = new List<string>();
}
