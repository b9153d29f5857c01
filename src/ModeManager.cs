using UnityEngine;

/// <summary>
/// Keeps the chosen mode (tournament or quick game) across scene loads.
/// </summary>
public class ModeManager : MonoBehaviour
{
	public static ModeManager instance = null;

	private ModePlay modePlay = ModePlay.Tournament;

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public ModePlay GetModePlay()
	{
		return modePlay;
	}

	public void SetModePlay(ModePlay value)
	{
		modePlay = value;
	}
}
