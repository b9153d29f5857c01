/*
 * Keeps one open-or-locked flag per character as a list of CharacterData in a singleton that
 * survives scene loads. It reads the flags from disk in Awake and writes the whole list back after
 * every change. Definitions are looked up by name in characters and flags in savedData, and both
 * searches return the first match or null. A file that is missing, that JsonUtility rejects with
 * ArgumentException, or that has no items list is rebuilt from the Inspector flags by Reset.
 * UnlockRandomSkin opens one locked entry, saves, charges the price and redraws every
 * SelectCharacterCell.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

/// <summary>
/// Open flags are kept in a JSON file; the character definitions come from the Inspector.
/// </summary>
public class CharactersManager : MonoBehaviour
{
	[System.Serializable]
	private class CharacterDataList
	{
		public List<CharacterData> items;
	}

	public static CharactersManager instance = null;

	public CharacterInfo[] characters;
	public int priceUnlockCharacter;

	private List<CharacterData> savedData;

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
			// A second copy, for example one placed in a reloaded scene, removes itself, so the
			// first loaded list stays the only one.
			Destroy(gameObject);
		}
	}

	public CharacterInfo GetCharacterInfo(string name)
	{
		foreach (CharacterInfo character in characters)
		{
			if (character.name == name)
			{
				return character;
			}
		}

		return null;
	}

	public CharacterData GetCharacterData(string name)
	{
		foreach (CharacterData data in savedData)
		{
			if (data.name == name)
			{
				return data;
			}
		}

		return null;
	}

	public int GetCountLockedCharacters()
	{
		int count = 0;
		foreach (CharacterData data in savedData)
		{
			if (!data.isOpen)
			{
				count++;
			}
		}

		return count;
	}

	/// <summary>
	/// Opens one locked character at random and pays for it. Does nothing when all are open.
	/// </summary>
	public void UnlockRandomSkin()
	{
		List<CharacterData> locked = savedData.FindAll(data => !data.isOpen);
		if (locked.Count == 0)
		{
			return;
		}

		// Random.Range with ints excludes the upper bound, so with 3 locked entries the index is
		// 0, 1 or 2.
		locked[UnityEngine.Random.Range(0, locked.Count)].isOpen = true;
		Save();

		PlayerManager.instance.IncCoins(-priceUnlockCharacter);

		foreach (SelectCharacterCell cell in FindObjectsOfType<SelectCharacterCell>())
		{
			cell.Refresh();
		}
	}

	void Load()
	{
		if (File.Exists(GetSavedFilename()))
		{
			CharacterDataList list = null;
			try
			{
				list = JsonUtility.FromJson<CharacterDataList>(File.ReadAllText(GetSavedFilename()));
			}
			catch (ArgumentException)
			{
				list = null;
			}

			if (list != null && list.items != null)
			{
				// The saved list is used as it was read, so a character added to characters after
				// the file was written has no entry, and GetCharacterData returns null for it.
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
	}

	void Save()
	{
		CharacterDataList list = new CharacterDataList();
		list.items = savedData;
		File.WriteAllText(GetSavedFilename(), JsonUtility.ToJson(list));
	}

	/// <summary>
	/// Each character starts as open or locked as set in the Inspector.
	/// </summary>
	void Reset()
	{
		savedData = new List<CharacterData>();
		foreach (CharacterInfo character in characters)
		{
			CharacterData data = new CharacterData();
			data.name = character.name;
			data.isOpen = character.isOpen;
			savedData.Add(data);
		}

		Save();
	}

	string GetSavedFilename()
	{
		// The file holds JSON despite its extension.
		return (Application.persistentDataPath + "/" + "CharactersData" + ".gd");
	}
}
