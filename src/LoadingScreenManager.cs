using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Every scene change of the game goes through LoadScene.
/// </summary>
public class LoadingScreenManager : MonoBehaviour
{
	public static LoadingScreenManager instance = null;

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

	public static void LoadScene(string name)
	{
		SceneManager.LoadScene(name);
	}
}
