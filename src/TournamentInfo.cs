/*
 * Serializable data shapes for tournaments: inspector definitions with slots of enemy names and
 * rewards, a per-tournament opened record, and the progress record TournamentsManager saves.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TournamentSlotInfo
{
	public string[] enemies;
}

[System.Serializable]
public class TournamentInfo
{
	public string name;

	public TournamentSlotInfo[] slots;

	[Header("Reward")]
	public int coinsReward;
	public bool isSkillSlot2Reward;
	public SkillType skillReward = SkillType.Empty;
}

[System.Serializable]
public class TournamentData
{
	public string name;
	public bool isOpened;
}

[Serializable]
public class AllTournamentsData
{
	public int currentTournamentIndex = 0;
	public int currentSlotInTournament = 0;
	public bool needNextSlot;
	public bool needResetSlot;
}
