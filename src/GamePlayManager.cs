/*
 * Sets up and runs a one-on-one fight scene. Start spawns the user's character under the left
 * spawner and the opponent under the right one. It removes the unneeded controller component from
 * each, sets their layer, facing and UI panel, and links the two as each other's enemyPlayer. In
 * tournament mode, when the bot loses, TryAddedNextTournamentEnemy advances PlayerManager's enemy
 * index and, one second later, AddedNextCharacter spawns the next opponent where the last one
 * stood. The other methods spawn hit effects and skill objects that are destroyed after 2 seconds;
 * skill objects that attack are stamped with the caster's layer and owner. Start reads
 * PlayerManager, CharactersManager and ModeManager through their static instances, so those must
 * already exist.
 */
using UnityEngine;

public class GamePlayManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, which Unity runs before any Start in the scene, so other scripts can reach the
	/// spawners through it from their own Start.
	/// </summary>
	public static GamePlayManager instance = null;

	public Transform spawnerLeft = null;
	public Transform spawnerRight = null;

	[HideInInspector]
	public BasePlayerController userPlayer = null;
	[HideInInspector]
	public BasePlayerController enemyPlayer = null;

	public GamePlayerUI playerUILeft = null;
	public GamePlayerUI playerUIRight = null;

	// prefabs

	[Header("Effects prefabs")]
	public GameObject prefabHitBlock = null;
	public GameObject prefabHitBody = null;
	public GameObject prefabGroundSmoke = null;

	public MenuInGame menuInGame = null;

	[Header("Skills prefabs")]

	[Header("Spikes")]
	public GameObject skillSpikePrefab1 = null;
	public GameObject skillSpikePrefab2 = null;
	public GameObject skillSpikePrefab3 = null;

	[Header("Laser")]
	public GameObject skillLaserPrefab1 = null;

	[Header("Freeze")]
	public GameObject skillFreezePrefab1 = null;
	public GameObject skillFreezePrefab2 = null;

	[Header("Hook")]
	public GameObject skillHookPrefab1 = null;

	void Awake() {
		instance = this;
	}

	void Start() {
		// Resets the slot index to 0 so that, in tournament mode, GetNameCharacter2 names the
		// slot's first enemy at every scene start.
		PlayerManager.instance.ResetIndexEnemyInSlot();

		// create player

		CharacterInfo characterInfoLeft = CharactersManager.instance.GetCharacterInfo(PlayerManager.instance.data.selectedCharacter1);
		CharacterInfo characterInfoRight = CharactersManager.instance.GetCharacterInfo(PlayerManager.instance.GetNameCharacter2());

		userPlayer = Instantiate(characterInfoLeft.prefab);
		// The prefab is expected to carry both controller types; keeping UserPlayerController and
		// destroying BotPlayerController makes this copy user-driven, and the enemy block below
		// does the reverse.
		userPlayer = userPlayer.GetComponent<UserPlayerController>();
		Destroy(userPlayer.GetComponent<BotPlayerController>());
		userPlayer.transform.parent = spawnerLeft;
		// Zeroing the local position after parenting puts the character exactly on the spawner.
		userPlayer.transform.localPosition = Vector3.zero;
		// Skill objects later copy their caster's layer, so this Player/Enemy split carries over
		// to everything the character spawns.
		userPlayer.SetLayer(userPlayer.transform, LayerMask.NameToLayer("Player"));
		userPlayer.InitTriggers(userPlayer);
		userPlayer.LookRight();
		userPlayer.userUI = playerUILeft;

		enemyPlayer = Instantiate(characterInfoRight.prefab);
		enemyPlayer = enemyPlayer.GetComponent<BotPlayerController>();
		Destroy(enemyPlayer.GetComponent<UserPlayerController>());
		enemyPlayer.transform.parent = spawnerRight;
		enemyPlayer.transform.localPosition = Vector3.zero;
		enemyPlayer.SetLayer(enemyPlayer.transform, LayerMask.NameToLayer("Enemy"));
		enemyPlayer.InitTriggers(enemyPlayer);
		enemyPlayer.LookLeft();
		enemyPlayer.userUI = playerUIRight;

		userPlayer.enemyPlayer = enemyPlayer;
		enemyPlayer.enemyPlayer = userPlayer;

		playerUILeft.SetCountWinGames(PlayerManager.instance.GetCountPlayerWins());
		// The right panel shows the player's loss count, which is the opponent's win count.
		playerUIRight.SetCountWinGames(PlayerManager.instance.GetCountPlayerLoses());
	}

	/// <summary>
	/// X of the defeated tournament enemy, used to place the next one.
	/// </summary>
	private Vector3 posForNextEnemy = Vector3.zero;

	public void SetPosForNextEnemy(Vector3 pos) {
		posForNextEnemy = pos;
	}

	/// <summary>
	/// Returns true only in tournament mode, when the loser is the current bot and a character is
	/// found for the advanced enemy index. The index is incremented before the lookup, so it stays
	/// advanced even when false is returned.
	/// </summary>
	public bool TryAddedNextTournamentEnemy(BasePlayerController losePlayer) {
		if (ModeManager.instance.GetModePlay() == ModePlay.Tournament && enemyPlayer == losePlayer) {
			posForNextEnemy = losePlayer.transform.localPosition;

			PlayerManager.instance.IncIndexEnemyInSlot();

			CharacterInfo characterInfoRight = CharactersManager.instance.GetCharacterInfo(PlayerManager.instance.GetNameCharacter2());
			if (characterInfoRight != null) {
				// find next enemy

				Invoke("AddedNextCharacter", 1.0f);
				return true;
			}
		}

		return false;
	}

	void AddedNextCharacter() {
		// find next character

		CharacterInfo characterInfoRight = CharactersManager.instance.GetCharacterInfo(PlayerManager.instance.GetNameCharacter2());
		if (characterInfoRight != null) {
			enemyPlayer = Instantiate(characterInfoRight.prefab);
			enemyPlayer = enemyPlayer.GetComponent<BotPlayerController>();
			Destroy(enemyPlayer.GetComponent<UserPlayerController>());
			enemyPlayer.transform.parent = spawnerRight;
			// Keeps the defeated enemy's x but uses a fixed local y of 7 and z of 0.
			enemyPlayer.transform.localPosition = new Vector3(posForNextEnemy.x, 7.0f, 0.0f);
			enemyPlayer.SetLayer(enemyPlayer.transform, LayerMask.NameToLayer("Enemy"));
			enemyPlayer.InitTriggers(enemyPlayer);
			enemyPlayer.LookLeft();
			enemyPlayer.userUI = playerUIRight;

			userPlayer.enemyPlayer = enemyPlayer;
			enemyPlayer.enemyPlayer = userPlayer;

			playerUILeft.SetCountWinGames(PlayerManager.instance.GetCountPlayerWins());
			playerUIRight.SetCountWinGames(PlayerManager.instance.GetCountPlayerLoses());

			enemyPlayer.SetStateAnimatorMove(StateAnimatorMove.JumpBack);
		}
	}

	public void AddedFXGroundSmoke(Vector3 pos) {
		GameObject eff = Instantiate(prefabGroundSmoke);
		eff.transform.position = pos;

		Destroy(eff, 2.0f);
	}

	public void AddedFXBlock(Vector3 pos) {
		GameObject eff = Instantiate(prefabHitBlock);
		eff.transform.position = pos;

		Destroy(eff, 2.0f);
	}

	public void AddedFXDamage(Vector3 pos) {
		GameObject eff = Instantiate(prefabHitBody);
		eff.transform.position = pos;

		Destroy(eff, 2.0f);
	}

	public void ShowGameOver(BasePlayerController losePlayer) {
		// The first argument is true when the user is not the loser, that is, when the user won;
		// each Deactivate call likewise gets true for the winner.
		menuInGame.ShowGameOver(userPlayer != losePlayer, userPlayer.IsFullHealth());

		userPlayer.Deactivate(userPlayer != losePlayer);
		enemyPlayer.Deactivate(enemyPlayer != losePlayer);

		playerUILeft.SetCountWinGames(PlayerManager.instance.GetCountPlayerWins());
		playerUIRight.SetCountWinGames(PlayerManager.instance.GetCountPlayerLoses());
	}

	public void AddedSpikes(Vector3 pos, BasePlayerController fromPlayer) {
		// All three prefabs must be assigned or nothing spawns.
		if (skillSpikePrefab1 && skillSpikePrefab2 && skillSpikePrefab3) {
			GameObject obj1 = Instantiate(skillSpikePrefab1, pos, Quaternion.identity);
			GameObject obj2 = Instantiate(skillSpikePrefab2, pos, Quaternion.identity);

			Vector3 pos3 = fromPlayer.transform.position;
			// The third spike sits 2.3 units ahead of the caster in its facing direction; for
			// example, a caster at x 5 facing left gives x 2.7.
			pos3 += new Vector3(fromPlayer.IsLookingRight() ? 2.3f : -2.3f, 0.0f, 0.0f);
			GameObject obj3 = Instantiate(skillSpikePrefab3, pos3, Quaternion.identity);

			Destroy(obj1, 2.0f);
			Destroy(obj2, 2.0f);
			Destroy(obj3, 2.0f);

			// Only the second spike gets the caster's layer and owner, so it is the only one of
			// the three tied to the caster.
			obj2.layer = fromPlayer.gameObject.layer;
			TriggerAttack trigger2 = obj2.GetComponent<TriggerAttack>();
			if (trigger2) {
				trigger2.player = fromPlayer;
			}
		}
	}

	public void AddedLaser(Vector3 pos, BasePlayerController fromPlayer) {
		if (skillLaserPrefab1) {
			GameObject obj1 = Instantiate(skillLaserPrefab1, pos, Quaternion.identity);
			Destroy(obj1, 2.0f);

			// When the caster faces left, the whole laser hierarchy is mirrored on X.
			if (!fromPlayer.IsLookingRight()) {
				ScaleXRecursive(obj1.transform);
			}

			obj1.layer = fromPlayer.gameObject.layer;
			TriggerAttack trigger1 = obj1.GetComponent<TriggerAttack>();
			if (trigger1) {
				trigger1.player = fromPlayer;
			}
		}
	}

	public void AddedFreeze(Vector3 pos, BasePlayerController fromPlayer, BasePlayerController enemy) {
		if (skillFreezePrefab1 && skillFreezePrefab2) {
			GameObject obj1 = Instantiate(skillFreezePrefab1, pos, Quaternion.identity);

			obj1.layer = fromPlayer.gameObject.layer;
			Destroy(obj1, 2.0f);

			TriggerAttack trigger1 = obj1.GetComponent<TriggerAttack>();
			if (trigger1) {
				trigger1.player = fromPlayer;
			}
		}
	}

	/// <summary>
	/// Returns the Hook component, or null when the prefab is unassigned or has no Hook. Unlike the
	/// laser, only the root's X scale is negated.
	/// </summary>
	public Hook AddedHook(Vector3 pos, BasePlayerController fromPlayer) {
		if (skillHookPrefab1) {
			GameObject obj1 = Instantiate(skillHookPrefab1, pos, Quaternion.identity);
			obj1.layer = fromPlayer.gameObject.layer;

			if (!fromPlayer.IsLookingRight()) {
				obj1.transform.localScale = new Vector3(-obj1.transform.localScale.x, obj1.transform.localScale.y, obj1.transform.localScale.z);
			}

			Hook hook = obj1.GetComponent<Hook>();
			if (hook) {
				hook.fromPlayer = fromPlayer;
				// The hook is given its spawn point as startPoint.
				hook.startPoint = pos;
			}

			TriggerAttack trigger1 = obj1.GetComponent<TriggerAttack>();
			if (trigger1) {
				trigger1.player = fromPlayer;
			}

			return hook;
		}

		return null;
	}

	/// <summary>
	/// Negates the local X scale of the given transform and, recursively, of every descendant.
	/// </summary>
	void ScaleXRecursive(Transform parent) {
		parent.localScale = new Vector3(-parent.localScale.x, parent.localScale.y, parent.localScale.z);
		foreach(Transform child in parent) {
			ScaleXRecursive(child);
		}
	}
}
