/*
 * Keeps the saved player profile and the counts for the current match. The two selected character
 * names and the coin total are stored as JSON in a file under persistentDataPath; every setter
 * rewrites the file at once. The win, loss and enemy-index counters live only in memory. Only the
 * first instance survives scene loads and loads the file; later copies destroy themselves.
 * GetNameCharacter2 takes the opponent's name from the current tournament slot in tournament mode
 * and from the saved selection otherwise.
 */
using UnityEngine;
using System.IO;
using System;

[System.Serializable]
public class PlayerData {
	public string selectedCharacter1;
	public string selectedCharacter2;
	public int coins;
}

public class PlayerManager : MonoBehaviour {
	public static PlayerManager instance = null;
	public PlayerData data;

	private int countPlayerWins;
	private int countPlayerLoses;
	private int indexEnemyInSlot;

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

	void Load()
	{
		// Only ArgumentException from parsing is caught. A parse that fails or returns null falls
		// back to defaults, which Reset also writes back to the file.
		if(File.Exists(GetSavedFilename()))
		{
			try
			{
				data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(GetSavedFilename()));
			}
			catch (ArgumentException)
			{
				data = null;
			}

			if (data == null)
			{
				Reset();
			}

			Debug.Log("PlayerManager LOAD");
		}
		else
		{
			Reset();

			Debug.Log("PlayerManager RESET");
		}
	}

	void Save()
	{
		File.WriteAllText(GetSavedFilename(), JsonUtility.ToJson(data));
	}

	/// <summary>
	/// Restores the default profile and overwrites the save file immediately.
	/// </summary>
	void Reset() {
		data = new PlayerData();
		data.selectedCharacter1 = "Boxer";
		data.selectedCharacter2 = "Boxer";
		data.coins = 0;

		Save();
	}

	string GetSavedFilename() {
		return (Application.persistentDataPath + "/" + "PlayerData" + ".gd");
	}

	public void SetSelectedCharacter1(string value) {
		data.selectedCharacter1 = value;
		Save();
	}

	public void SetSelectedCharacter2(string value) {
		data.selectedCharacter2 = value;
		Save();
	}

	public void PlayerWin() {
		countPlayerWins++;
	}

	public void PlayerLose() {
		countPlayerLoses++;
	}

	bool NeedEndRound() {
		// True once either side has 2 wins; for example, 2 wins and 1 loss ends the round.
		return countPlayerWins >= 2 || countPlayerLoses >= 2;
	}

	public int GetCountPlayerWins() {
		return countPlayerWins;
	}

	public int GetCountPlayerLoses() {
		return countPlayerLoses;
	}

	public void ResetWinsLoses() {
		countPlayerWins = 0;
		countPlayerLoses = 0;

		// Also rewinds the tournament enemy index, so a new round starts again from the slot's
		// first enemy.
		indexEnemyInSlot = 0;
	}

	public void ResetIndexEnemyInSlot() {
		indexEnemyInSlot = 0;
	}

	public void IncIndexEnemyInSlot() {
		indexEnemyInSlot++;
	}

	public string GetNameCharacter2() {
		if (ModeManager.instance.GetModePlay() == ModePlay.Tournament)
		{
			return TournamentsManager.instance.GetCurrentEnemy(indexEnemyInSlot);
		}

		return data.selectedCharacter2;
	}

	/// <summary>
	/// A negative value lowers the coin total. Any ButtonRandomUnlock in the scene is refreshed.
	/// </summary>
	public void IncCoins(int value) {
		data.coins += value;
		Save();

		ButtonRandomUnlock buttonRandomUnlock = FindObjectOfType<ButtonRandomUnlock>();
		if (buttonRandomUnlock) {
			buttonRandomUnlock.Refresh();
		}
	}
}
