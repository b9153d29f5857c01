/*
 * Tracks tournament progress and picks the scene to play. Tournament definitions and scene names
 * come from the inspector. The current tournament index, slot index and two flags are saved as
 * JSON in TournamentsData.gd; every setter rewrites the file and logs the values. PlayerManager
 * supplies the enemy index that GetCurrentEnemy resolves against the current tournament and slot.
 * Only the first instance survives scene loads.
 */
using UnityEngine;

[System.Serializable]
public class SlotInfo
{
    public string[] enemies = null;
}

public class TournamentsManager : MonoBehaviour
{
    public static TournamentsManager instance = null;
    public TournamentInfo[] tournaments;
    public AllTournamentsData savedData;

    [Header("Scenes for play")]
    public string[] scenesForPlay;
    public string favoriteSceneForPlay; 

#region Loading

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

   public void Reset()
    {
        savedData = new AllTournamentsData();

        Save();

    }

    /// <summary>
    /// Catches any exception while parsing; an unreadable or missing file gives fresh defaults,
    /// which Reset writes back.
    /// </summary>
    private void Load()
    {
        if (System.IO.File.Exists(GetSavedFilename()))
        {
            AllTournamentsData loaded = null;
            try
            {
                loaded = JsonUtility.FromJson<AllTournamentsData>(System.IO.File.ReadAllText(GetSavedFilename()));
            }
            catch (System.Exception)
            {
                loaded = null;
            }

            if (loaded != null)
            {
                savedData = loaded;
                PrintSavedData("LOAD:");
            }
            else
            {
                Reset();
                PrintSavedData("LOAD RESET:");
            }
        }
        else
        {
            Reset();
            PrintSavedData("LOAD RESET:");
        }
    }

    private void Save()
    {
        System.IO.File.WriteAllText(GetSavedFilename(), JsonUtility.ToJson(savedData));
        PrintSavedData("SAVE:");
    }

    private void PrintSavedData(string str)
    {
        str += "    currentTournamentIndex = " + savedData.currentTournamentIndex;
        str += "    currentSlotInTournament = " + savedData.currentSlotInTournament;
        str += "    needNextSlot = " + savedData.needNextSlot;
        str += "    needResetSlot = " + savedData.needResetSlot;

        Debug.Log(str);
    }

    private string GetSavedFilename()
    {
        return Application.persistentDataPath + "/" + "TournamentsData" + ".gd";
    }

#endregion Loading

    public int GetCurrentTournamentIndex()
    {
        return savedData.currentTournamentIndex;
    }

    public int GetCurrentSlotInTournament()
    {
        return savedData.currentSlotInTournament;
    }

    public void SetCurrentTournamentIndex(int index)
    {
        savedData.currentTournamentIndex = index;
        Debug.Log("SetCurrentTournamentIndex");
        Save();
    }

    public void SetCurrentSlotInTournament(int index)
    {
        savedData.currentSlotInTournament = index;
        Debug.Log("SetCurrentSlotInTournament");
        Save();
    }

    public bool IsNeedContinueTournament()
    {
        // True once any slot after the first has been reached.
        return savedData.currentSlotInTournament > 0;
    }

    public TournamentInfo GetCurrentTournament()
    {
        // The saved index must be within tournaments; GoNextTournament clamps it, but the other
        // setters and a loaded file do not.
        return tournaments[GetCurrentTournamentIndex()];
    }

    public void SetNeedNextSlot(bool value)
    {
        savedData.needNextSlot = value;
        Save();
    }

    public bool GetNeedNextSlot()
    {
        return savedData.needNextSlot;
    }

    public void SetNeedResetSlot(bool value)
    {
        savedData.needResetSlot = value;
        Save();
    }

    public bool GetNeedResetSlot()
    {
        return savedData.needResetSlot;
    }


     public void ResetCurrentTournament()
    {
        // Outside tournament mode, progress is left untouched.
        if (ModeManager.instance.GetModePlay() == ModePlay.Tournament)
        {
            savedData.currentSlotInTournament = 0;
            Save();
        }
    }

    public string GetCurrentEnemy(int index)
    {
        TournamentInfo currentTournament = GetCurrentTournament();
        // The saved slot index must be within the current tournament's slots.
        string[] enemies = currentTournament.slots[savedData.currentSlotInTournament].enemies;
        // Returns an empty string when the index runs past the slot's list; for example, with
        // enemies A and B, index 2 gives "".
        if (index < enemies.Length)
        {
            return enemies[index];
        }
        return string.Empty;
    }

    public void GoNextTournament()
    {
        // Clamped to the last tournament; with 3 tournaments at index 2, it stays at 2. The slot
        // and both flags are cleared.
        savedData.currentTournamentIndex =  Mathf.Min(savedData.currentTournamentIndex + 1, tournaments.Length - 1);
        savedData.currentSlotInTournament = 0; 
        savedData.needNextSlot = false;
        savedData.needResetSlot = false;
        Save();
    }

    public string GetRandomSceneForPlay()
    {
        // A non-empty favorite scene always overrides the random pick.
        if (favoriteSceneForPlay != null && favoriteSceneForPlay.Length > 0)
        {
            return favoriteSceneForPlay;
        }

        // The integer Random.Range excludes its upper bound, so the result is between 0 and Length
        // - 1.
        int index = Random.Range(0, scenesForPlay.Length);
        return scenesForPlay[index];
    }


    public bool IsFinishTournament(int index)
    {
        // True for every tournament before the current one; with current index 2, indexes 0 and 1
        // are finished. Because of the clamp, the last tournament never counts as finished.
        return savedData.currentTournamentIndex > index;
    }
}
