/*
 * Save records are queued under named queues. SaveAllGameData gathers the records for a save id
 * from every queue, writes them as a JSON list to that id's .sav file in persistentDataPath, and
 * builds a handle from the last gathered record. It stores that handle in the metadata file
 * meta.sav. Awake loads that metadata, or starts empty when the file doesn't exist.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class vgAutoSaveData
{
	public vgSaveFile saveData;
}

[System.Serializable]
public class vgSaveMetaData
{
	public Dictionary<string, vgSaveGameHandle> saves = new Dictionary<string, vgSaveGameHandle>();
	public vgAutoSaveData autoSaveData = new vgAutoSaveData();
}

public class vgSaveManager : vgMonoBehaviour
{
	public static vgSaveManager Instance;

	public vgSaveMetaData metaData;
	public Dictionary<string, List<vgSaveRuntimeData>> queuedSaveDatas = new Dictionary<string, List<vgSaveRuntimeData>>();

	public static string FilePath(string saveId)
	{
		// An id of "meta" names the metadata file itself.
		return Path.Combine(Application.persistentDataPath, saveId + ".sav");
	}

	public void Awake()
	{
		Instance = this;
		string path = FilePath("meta");
		metaData = File.Exists(path) ? JsonConvert.DeserializeObject<vgSaveMetaData>(File.ReadAllText(path)) : new vgSaveMetaData();
	}

	public void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public vgSaveGameHandle GetSaveHandle(string id)
	{
		vgSaveGameHandle handle;
		// Gives null for an unknown id.
		metaData.saves.TryGetValue(id, out handle);
		return handle;
	}

	public void QueueSaveData(string queueName, string saveId, string missionName, string challengeName, string difficulty, string owner)
	{
		if (queuedSaveDatas.ContainsKey(queueName) == false)
			queuedSaveDatas[queueName] = new List<vgSaveRuntimeData>();
		queuedSaveDatas[queueName].Add(new vgSaveRuntimeData() { saveId = saveId, missionName = missionName, challengeName = challengeName, difficulty = difficulty, owner = owner });
	}

	public void SaveAllGameData(string saveId)
	{
		List<vgSaveRuntimeData> data = new List<vgSaveRuntimeData>();
		foreach (var queue in queuedSaveDatas.Values)
			data.AddRange(queue.FindAll(d => d.saveId == saveId));
		vg.context.ClearAllDataForSave(saveId);
		File.WriteAllText(FilePath(saveId), JsonConvert.SerializeObject(data));

		// At least one record for saveId must be queued; with none, indexing -1 throws after the
		// empty list has already been written.
		vgSaveRuntimeData last = data[data.Count - 1];
		// mission is -1 when no mission has the last record's name. difficulty must be an integer
		// string, as "1" for Normal, or int.Parse throws.
		metaData.saves[saveId] = new vgSaveGameHandle()
		{
			id = saveId,
			mission = vg.core.missions.FindIndex(m => m.name == last.missionName),
			difficulty = (vgDifficulty)int.Parse(last.difficulty),
			challenge = last.challengeName,
			saveFile = new vgSaveFile() { saveId = saveId, missionName = last.missionName, challengeName = last.challengeName },
			saveRuntimeData = last,
		};
		SaveMetaData();
	}

	public List<vgSaveRuntimeData> LoadFile(vgSaveFile file)
	{
		return JsonConvert.DeserializeObject<List<vgSaveRuntimeData>>(File.ReadAllText(FilePath(file.saveId)));
	}

	/// <summary>
	/// Only changes the metadata in memory; SaveMetaData must follow for the removal to persist.
	/// </summary>
	public void RemoveSave(vgSaveGameHandle handle)
	{
		metaData.saves.Remove(handle.id);
		File.Delete(FilePath(handle.id));
	}

	public void SaveMetaData()
	{
		File.WriteAllText(FilePath("meta"), JsonConvert.SerializeObject(metaData));
	}
}
