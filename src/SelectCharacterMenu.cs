/*
 * Builds one cell per character in Start, each marked with the saved picks. Cells call
 * SelectPlayer, which walks from the first pick to the second through isSelectedPlayer1.
 * isFinished makes any click during the one-second wait do nothing. SetSkill writes to the button
 * that ShowSkillsPanel stored, so it needs that call first.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Character selection. The first pick is the player; in a quick game the second pick is the
/// enemy. After the last pick the cells lock and the next scene loads a second later.
/// </summary>
public class SelectCharacterMenu : MonoBehaviour
{
	public SelectCharacterCell prefabCell;
	public Transform parentCells;
	public GameObject panelSkills;

	private List<SelectCharacterCell> cells = new List<SelectCharacterCell>();
	private bool isSelectedPlayer1 = false;
	private bool isFinished = false;
	private string nextScene;

	private ButtonSkillPlayer selectedSkillButton;

	void Start()
	{
		bool isQuickGame = ModeManager.instance.GetModePlay() == ModePlay.QuickGame;
		string name1 = PlayerManager.instance.data.selectedCharacter1;
		// In a tournament no enemy is marked, because only the player is picked.
		string name2 = isQuickGame ? PlayerManager.instance.data.selectedCharacter2 : string.Empty;

		foreach (CharacterInfo info in CharactersManager.instance.characters)
		{
			SelectCharacterCell cell = Instantiate(prefabCell, parentCells);
			cell.SetInfo(info, CharactersManager.instance.GetCharacterData(info.name));
			cell.Selected(name1, name2);
			cells.Add(cell);
		}

		panelSkills.SetActive(false);
	}

	public void SelectPlayer(SelectCharacterCell cell, string name)
	{
		if (isFinished)
		{
			return;
		}

		if (!isSelectedPlayer1)
		{
			isSelectedPlayer1 = true;
			PlayerManager.instance.SetSelectedCharacter1(name);

			foreach (SelectCharacterCell item in cells)
			{
				item.SelectedPlayer1(item == cell);
			}
			cell.SelectedFinishPlayer1();

			if (ModeManager.instance.GetModePlay() == ModePlay.Tournament)
			{
				// A tournament ends after one pick, so the second branch runs only in a quick
				// game.
				Finish("SelectTournament");
			}
		}
		else
		{
			PlayerManager.instance.SetSelectedCharacter2(name);

			foreach (SelectCharacterCell item in cells)
			{
				item.SelectedPlayer2(item == cell);
			}
			cell.SelectedFinishPlayer2();

			Finish(TournamentsManager.instance.GetRandomSceneForPlay());
		}
	}

	void Finish(string scene)
	{
		isFinished = true;
		nextScene = scene;

		foreach (SelectCharacterCell item in cells)
		{
			item.DisabledClick();
			item.Locked();
		}

		// The delay lets the locked cells show before the scene changes; the method is found by
		// name.
		Invoke("LoadNextScene", 1.0f);
	}

	void LoadNextScene()
	{
		LoadingScreenManager.LoadScene(nextScene);
	}

	public void ShowSkillsPanel(ButtonSkillPlayer button)
	{
		selectedSkillButton = button;
		panelSkills.SetActive(true);
	}

	public void SetSkill(SkillInfo info)
	{
		selectedSkillButton.SetInfo(info);
		panelSkills.SetActive(false);
	}
}
