/*
 * Holds the skill definitions from the inspector, whether each skill is open, and the two skill
 * slots. Open flags are saved as JSON in SkillsData.gd. Slot unlocks and equipped skill names go
 * to PlayerPrefs. Load reads both stores and Save writes both, so each change made through
 * OpenSkill, OpenSkillSlot2, SetSkill or Reset persists everything. Lookups scan linearly by name
 * or type and return the first match or null. Only the first instance survives scene loads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

[System.Serializable]
public class SkillInfo
{
	public SkillType type;
	public string name;
	public Sprite icon;
	public int openTournamentIndex;
}

[System.Serializable]
public class SkillData
{
	public string name;
	public bool isOpen;
}

public class SkillsManager : MonoBehaviour
{
	/// <summary>
	/// JsonUtility cannot serialize a bare List as the top-level object, so the saved entries are
	/// wrapped in this class.
	/// </summary>
	[System.Serializable]
	private class SkillDataList
	{
		public List<SkillData> items;
	}

	public static SkillsManager instance = null;

	public SkillInfo[] skills;
	public List<SkillData> savedData;

	public string skill1 = string.Empty;
	public string skill2 = string.Empty;
	/// <summary>
	/// These defaults are overwritten by Load in Awake.
	/// </summary>
	public bool isOpenSkillSlot1 = true;
	public bool isOpenSkillSlot2;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);

			Load();
		}
		else
		{
			Destroy(gameObject);
		}
	}

	void Start()
	{
	}

	public SkillInfo GetSkillInfo(string name) {
		foreach (SkillInfo skill in skills) {
			if (skill.name == name) {
				return skill;
			}
		}

		return null;
	}

	public SkillInfo GetSkillInfo(SkillType type) {
		foreach (SkillInfo skill in skills) {
			if (skill.type == type) {
				return skill;
			}
		}

		return null;
	}

	public SkillData GetSkillData(string name) {
		foreach (SkillData data in savedData) {
			if (data.name == name) {
				return data;
			}
		}

		return null;
	}

	/// <summary>
	/// Finds definitions of the given type and marks the first saved entry that matches one of
	/// their names, then saves and returns. If no saved entry matches, nothing changes and nothing
	/// is saved.
	/// </summary>
	public void OpenSkill(SkillType type) {
		foreach (SkillInfo skill in skills) {
			if (skill.type == type)
			{
				foreach (SkillData data in savedData)
				{
					if (data.name == skill.name) {
						data.isOpen = true;
						Save();
						return;
					}
				}
			}
		}
	}

	public void OpenSkillSlot2() {
		isOpenSkillSlot2 = true;
		Save();
	}

	void Load()
	{
		if(File.Exists(GetSavedFilename()))
		{
			SkillDataList list = null;
			try
			{
				list = JsonUtility.FromJson<SkillDataList>(File.ReadAllText(GetSavedFilename()));
			}
			catch (ArgumentException)
			{
				list = null;
			}

			// Saved entries are taken as they are, so a skill added to skills after the file was
			// written has no entry until Reset runs.
			if (list != null && list.items != null)
			{
				savedData = list.items;
			}
			else
			{
				Reset();
			}
		}
		else
		{
			Reset();
		}

		// Without stored keys, slot 1 starts open and slot 2 closed.
		isOpenSkillSlot1 = PlayerPrefs.GetInt("IsOpenSkillSlot1", 1) == 1 ? true : false;
		isOpenSkillSlot2 = PlayerPrefs.GetInt("IsOpenSkillSlot2", 0) == 1 ? true : false;
		skill1 = PlayerPrefs.GetString("skill1", string.Empty);
		skill2 = PlayerPrefs.GetString("skill2", string.Empty);
	}

	void Save()
	{
		SkillDataList list = new SkillDataList();
		list.items = savedData;
		File.WriteAllText(GetSavedFilename(), JsonUtility.ToJson(list));

		PlayerPrefs.SetInt("IsOpenSkillSlot1", isOpenSkillSlot1 ? 1 : 0);
		PlayerPrefs.SetInt("IsOpenSkillSlot2", isOpenSkillSlot2 ? 1 : 0);
		PlayerPrefs.SetString("skill1", skill1);
		PlayerPrefs.SetString("skill2", skill2);
	}

	/// <summary>
	/// Closes every defined skill, reopens only slot 1, clears both equipped names and writes both
	/// stores.
	/// </summary>
	public void Reset() {
		savedData = new List<SkillData>();
		foreach (SkillInfo skill in skills) {
			SkillData data = new SkillData();
			data.name = skill.name;
			data.isOpen = false;
			savedData.Add(data);
		}

		isOpenSkillSlot1 = true;
		isOpenSkillSlot2 = false;
		skill1 = string.Empty;
		skill2 = string.Empty;

		Save();
	}

	string GetSavedFilename() {
		return (Application.persistentDataPath + "/" + "SkillsData" + ".gd");
	}

	/// <summary>
	/// Numbers other than 1 or 2 change nothing, but still trigger a save.
	/// </summary>
	public void SetSkill(string name, int number) {
		if (number == 1) {
			skill1 = name;
		}
		else if (number == 2) {
			skill2 = name;
		}

		Save();
	}
}
