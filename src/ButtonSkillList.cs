/*
 * Shows one entry in the skill list as open or locked, using the skill's info and saved data from
 * SkillsManager. If the entry is open, a click passes the skill to the character selection menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkillList : MonoBehaviour
{
    public SkillType type;

    public Image imageIcon;
    public Image imageBorder;
    public Text textName;

    public Text textForUnlock;

    private SkillInfo info;
    private SkillData data;

    void Start()
    {
        info = SkillsManager.instance.GetSkillInfo(type);
        // The saved data is looked up by the name taken from the info, so the info must be found
        // for this type first.
        data = SkillsManager.instance.GetSkillData(info.name);

        imageIcon.sprite = info.icon;

        textName.text = info.name;

        // The tournament index counts from zero. An index of 0 shows "FINISH 1", followed by a
        // line break and "TOURNAMENT".
        textForUnlock.text = "FINISH " + (info.openTournamentIndex+1) + "\nTOURNAMENT";

        if (data.isOpen == true)
        {
            imageIcon.color = Color.white;
            imageBorder.color = Color.white;
            textName.color = Color.white;

            textForUnlock.gameObject.SetActive(false);
        }
        else
        {
            // A locked skill is drawn at a quarter opacity and its name at 30%, and the unlock
            // hint is shown.
            imageIcon.color = new Color(1, 1, 1, 0.25f);
            imageBorder.color = new Color(1, 1, 1, 0.25f);
            textName.color = new Color(1, 1, 1, 0.30f);

            textForUnlock.gameObject.SetActive(true);
        }
    }

    public void Click()
    {
        Debug.Log("ButtonSkillList click = " + data.name+"     is open = "+data.isOpen);

        // Clicks on locked skills are ignored. An open skill is passed to the first
        // SelectCharacterMenu found, if there is one.
        if (data.isOpen == true)
        {
            SelectCharacterMenu c = FindObjectOfType<SelectCharacterMenu>();

            if (c)
            {
                c.SetSkill(info);
            }
        }
    }
}
