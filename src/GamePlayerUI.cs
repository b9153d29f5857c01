using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health and rage bars, name, busy marker and won rounds of one fighter. Only the user's UI has
/// playMenu set.
/// </summary>
public class GamePlayerUI : MonoBehaviour
{
	public Image imageHealth;
	public Image imageAngry;
	public Text textName;
	public Image imageBusy;
	public GameObject[] winGames;
	public PlayMenu playMenu;

	public void SetName(string value)
	{
		textName.text = value;
	}

	public void SetHeath(float current, float max)
	{
		imageHealth.fillAmount = Mathf.Max(current / max, 0f);
	}

	/// <summary>
	/// value runs from 0 to 1. The skill buttons light up only at full rage.
	/// </summary>
	public void SetAngry(float value)
	{
		imageAngry.fillAmount = value;

		if (playMenu)
		{
			if (value >= 1f)
			{
				playMenu.EnabledSkillsButtons();
			}
			else
			{
				playMenu.DisabledSkillsButtons();
			}
		}
	}

	public void RefreshBusyImage(bool value)
	{
		imageBusy.gameObject.SetActive(value);
	}

	public void SetCountWinGames(int value)
	{
		for (int i = 0; i < winGames.Length; i++)
		{
			winGames[i].SetActive(i < value);
		}
	}
}
