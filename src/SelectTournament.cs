/*
 * Runs the tournament ladder screen. It builds one cell per slot of TournamentsManager's current
 * tournament plus a trailing gift cell, and lays them out diagonally around the current slot. It
 * then shows Fight or Collect, depending on whether that slot is a fight or the gift. Start must
 * build the cells before Check lays them out, because layout indexes into cells. Collecting grants
 * the rewards, advances the tournament and keeps the finished tournament in rewardInfo, so the
 * reward panel opened later can show it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectTournament : MonoBehaviour {

    public TournamentCell prefabTournamentCell;
    public TournamentCell prefabTournamentCellGift;
    public Text textTournamentName;

    private TournamentCell playerCell;

    public RectTransform rtParentSlots;
    public RectTransform rtVS;

    public Button buttonFight;
    public Button buttonCollect;

    public GameObject panelCollect;

    private Animator animator;
    public Animator animatorPanelCollect;
    public Animator animatorCase;

    private TournamentInfo rewardInfo;

    [Header("Awards")]
    public Button buttonOpen;
    public Text textCoins;
    public Image imageSkill;
    public Image imageSkill2;
    public Text textSkill;
    public Text textTapToContinue;   


    /// <summary>
    /// Slot cells in tournament order, then the gift cell, so Count is slots.Length + 1.
    /// SetSelectedCell matches its poses to this order by position. The player cell is not in this
    /// list.
    /// </summary>
    private List<TournamentCell> cells = new List<TournamentCell>();
    /// <summary>
    /// X of the selected cell; the player cell is mirrored at -startX.
    /// </summary>
    private float startX = 350;

    private void Start() {

        animator = GetComponent<Animator>();
        panelCollect.SetActive(false);

        // Cells are placed without animation here, so the later Check call either animates from
        // these spots or re-targets the same ones.
        AddedTournamentCells();
        AddedPlayerCell();
        Check();

        textTournamentName.text = "TOURNAMENT " + (TournamentsManager.instance.GetCurrentTournamentIndex() + 1).ToString();

        textCoins.gameObject.SetActive(false);
        imageSkill.gameObject.SetActive(false);
        imageSkill2.gameObject.SetActive(false);
        textTapToContinue.gameObject.SetActive(false);
    }

    private void Check() {

        // A pending advance flag is consumed once. Both buttons stay hidden for a second, then
        // NextSlot animates the ladder up one step.
        if (TournamentsManager.instance.GetNeedNextSlot()) {
            TournamentsManager.instance.SetNeedNextSlot(false);

            buttonFight.gameObject.SetActive(false);
            buttonCollect.gameObject.SetActive(false);

            // Invoke looks NextSlot up by name, so renaming that method silently breaks this
            // delay.
            Invoke("NextSlot", 1f);
        }
        else {
            int index = TournamentsManager.instance.GetCurrentSlotInTournament();
            SetSelectedCell(index);
        }
    }

    /// <summary>
    /// Stores the next slot index before laying out, so the manager and the screen agree. After the
    /// last fight the new index equals slots.Length, which selects the gift cell.
    /// </summary>
    private void NextSlot() {
        int index = TournamentsManager.instance.GetCurrentSlotInTournament();
        TournamentsManager.instance.SetCurrentSlotInTournament(index + 1);

        SetSelectedCell(index + 1);
    }

    
    private void AddedTournamentCells() {

        int index = TournamentsManager.instance.GetCurrentSlotInTournament();
        TournamentInfo tour = TournamentsManager.instance.GetCurrentTournament();

        foreach (TournamentSlotInfo item in tour.slots) {

            TournamentCell cell = Instantiate(prefabTournamentCell, rtParentSlots);
            cell.SetInfo(item);

            cells.Add(cell);
        }

        TournamentCell cellGift = Instantiate(prefabTournamentCellGift, rtParentSlots);
        cells.Add(cellGift);

        SetSelectedCell(index, false);
    }


    /// <summary>
    /// Computes positions in two passes, then applies them to cells in order. The first pass walks
    /// from the selected cell down to cell 0, stacking each cell below the last with a 10 gap and
    /// setting X to a third of its Y. The second pass walks up from the selected cell's top edge
    /// and sets X to two thirds of Y. With 100-high cells and index 1, cell 1 sits at (350, 0),
    /// cell 0 at about (316, -102) and cell 2 at about (418, 102). index must lie in
    /// 0..cells.Count-1.
    /// </summary>
    private void SetSelectedCell(int index, bool needAnimated = true) {

        float posXStart = 0;
        float posYStart = 0;
        
        List<Vector2> poses = new List<Vector2>();
        List<float> scales = new List<float>(); 

        float space = 10;


        float middleY = 0;

        for (int i = index; i >= 0; i--) {

            RectTransform rt = cells[i].GetComponent<RectTransform>();
            float scale = ScaleToSub(i - index);
            
            if (index != i) {
                posYStart -= rt.sizeDelta.y * scale / 2;
                posYStart -= space;
                
                posXStart = posYStart * 0.33f;
            }

            // Inserting at the front keeps poses in cell order while this loop runs backwards.
            poses.Insert(0, new Vector2(posXStart + startX, posYStart));
            scales.Insert(0, scale);

            Debug.Log("pos = " + new Vector2(posXStart + startX, posYStart));

            posYStart -= rt.sizeDelta.y * scale / 2;

            // Only the selected cell sets this: its top edge, half its height above 0, where the
            // upward pass starts.
            if (i == index) {
                middleY = -posYStart;
            }


            posXStart = posYStart * 0.33f;
        }


        posXStart = 0;
        posYStart = middleY;

        for (int i = index + 1; i < cells.Count; i++) {

            RectTransform rt = cells[i].GetComponent<RectTransform>();
            float scale = ScaleToSub(i - index);

            posYStart += rt.sizeDelta.y * scale / 2;
            posYStart += space;
            
            posXStart = posYStart * 0.66f;

            poses.Add(new Vector2(posXStart + startX, posYStart));
            scales.Add(scale);
            
            posYStart += rt.sizeDelta.y * scale / 2;
            
        }

        int id = 0;

        float timeAnimation = 0.15f;

        foreach (TournamentCell item in cells) {


            RectTransform rt = item.GetComponent<RectTransform>();
            Vector2 pos = poses[id];
            Vector3 scale = Vector3.one * scales[id];

            

            if (needAnimated) {

                StartCoroutine(ScaleTo(rt, timeAnimation, scale));
                StartCoroutine(MoveTo(rt, timeAnimation, pos));
            }
            else {
                rt.localScale = scale;
                rt.anchoredPosition = pos;
            }

            id++;
        }


        TournamentInfo tour = TournamentsManager.instance.GetCurrentTournament();
        Debug.Log("index = " + index + "    tour.slots.Length = " + tour.slots.Length);

        // The gift cell's index is slots.Length, so only it shows Collect instead of Fight.
        if (index < tour.slots.Length) {

            buttonFight.gameObject.SetActive(true);
            buttonCollect.gameObject.SetActive(false);
        }
        else {

            buttonCollect.gameObject.SetActive(true);
            buttonFight.gameObject.SetActive(false);
        }
    }



    /// <summary>
    /// Shrinks cells by distance from the selected one: 1 minus 0.08 per step, floored at 0.3, then
    /// squared. Distance 0 gives 1, 1 gives 0.8464, 2 gives 0.7056, and 9 or more gives 0.09.
    /// </summary>
    private float ScaleToSub(int sub) {
        sub = Mathf.Abs(sub);

        float scaleSub = 0.08f;
        float scale = Mathf.Max(1 - sub * scaleSub, 0.3f);

        return scale * scale;
    }
    

    private void AddedPlayerCell() {

        // Built from the slot prefab but kept out of cells, so SetSelectedCell never moves or
        // scales it.
        playerCell = Instantiate(prefabTournamentCell, rtParentSlots);
        playerCell.SetPlayerInfo();

        RectTransform rt = playerCell.GetComponent<RectTransform>();
        rt.anchoredPosition = new Vector2(-startX, 0);

        rtVS.anchoredPosition = Vector2.zero;
    }



    public void ClickPlay() {

        LoadPlayScene();
    }

    private void LoadPlayScene() {

        LoadingScreenManager.LoadScene(TournamentsManager.instance.GetRandomSceneForPlay());
    }

    

    /// <summary>
    /// The do-while always runs at least one frame. Vector2.Lerp clamps t at 1 when the last frame
    /// overshoots, and the final assignment lands exactly on the target.
    /// </summary>
    protected IEnumerator MoveTo(RectTransform rt, float time, Vector2 toPos) {

        float currentTime = 0;
        Vector2 fromPos = rt.anchoredPosition;

        do {


            rt.anchoredPosition = Vector2.Lerp(fromPos, toPos, currentTime / time);
            currentTime += Time.deltaTime;

            yield return null;
        }
        while (currentTime <= time);

        rt.anchoredPosition = toPos;

        yield return null;
    }
    
    /// <summary>
    /// Same timing as MoveTo, applied to localScale instead of position.
    /// </summary>
    protected IEnumerator ScaleTo(RectTransform rt, float time, Vector3 toScale) {

        float currentTime = 0;
        Vector3 fromScale = rt.localScale;

        do {


            rt.localScale = Vector3.Lerp(fromScale, toScale, currentTime / time);
            currentTime += Time.deltaTime;

            yield return null;
        }
        while (currentTime <= time);

        rt.localScale = toScale;

        yield return null;
    }



    public void ClickBack() {

        if (TournamentsManager.instance.IsNeedContinueTournament()) {
            LoadingScreenManager.LoadScene("MainMenu");
        }
        else {
            LoadingScreenManager.LoadScene("SelectCharacter");
        }
    }


    public void ClickCollect() {

        // Read before GoNextTournament, so the rewards shown later belong to the tournament just
        // finished, not the next one.
        rewardInfo = TournamentsManager.instance.GetCurrentTournament();

        Debug.Log("info.coinsReward = " + rewardInfo.coinsReward);
        Debug.Log("info.skillReward = " + rewardInfo.skillReward);
        Debug.Log("info.isSkillSlot2Reward = " + rewardInfo.isSkillSlot2Reward);

        PlayerManager.instance.IncCoins(rewardInfo.coinsReward);
        SkillsManager.instance.OpenSkill(rewardInfo.skillReward);

        if (rewardInfo.isSkillSlot2Reward) {
            SkillsManager.instance.OpenSkillSlot2();
        }

        TournamentsManager.instance.GoNextTournament();

        panelCollect.SetActive(true);

        animator.SetTrigger("hide");
    }


    public void ClickOpen() {

        buttonOpen.gameObject.SetActive(false);

        animatorPanelCollect.SetTrigger("open");
        animatorCase.SetTrigger("open");

        // rewardInfo is only set by ClickCollect, so opening before collecting plays the
        // animations but shows no rewards.
        if (rewardInfo != null) {

            textCoins.gameObject.SetActive(true);
            textTapToContinue.gameObject.SetActive(true);

            textCoins.text = string.Empty + rewardInfo.coinsReward;
            // Coins text starts at x -100 and moves to -305 when a skill icon or the slot unlock
            // is shown beside it.
            SetAnchoredPositionX(textCoins.gameObject, -100);

            SkillInfo skill = SkillsManager.instance.GetSkillInfo(rewardInfo.skillReward);

            if (skill != null) {

                imageSkill.gameObject.SetActive(true);
                imageSkill.sprite = skill.icon;

                SetAnchoredPositionX(textCoins.gameObject, -305);
            }

            if (rewardInfo.isSkillSlot2Reward) {

                imageSkill.gameObject.SetActive(true);
                imageSkill2.gameObject.SetActive(true);

                textSkill.text = "UNLOCK SLOT\nFOR SKILL";
                SetAnchoredPositionX(textCoins.gameObject, -305);
            }
        }
    }

    /// <summary>
    /// Changes only X and keeps Y; objects without a RectTransform are left unchanged.
    /// </summary>
    private void SetAnchoredPositionX(GameObject go, float x) {
        RectTransform rt = go.GetComponent<RectTransform>();

        if (rt) {
            rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y);
        }
    }
}
