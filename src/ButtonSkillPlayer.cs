/*
 * Shows one of the player's two skill slots as locked, empty or holding a skill, using the slot
 * state in SkillsManager. If the slot is not locked, a click opens the skills panel and passes
 * this button to it. SetInfo then shows the chosen skill and stores it in SkillsManager under this
 * slot number.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSkillPlayer : MonoBehaviour
{
    public string skillName;

    public Image imageIcon;
    public Image imageLocked;
    public Text textEmpty;

    private Button btn;

    /// <summary>
    /// Only 1 and 2 are read. Any other value leaves the slot locked and keeps skillName as it was
    /// set in the Inspector.
    /// </summary>
    public int skillButtonNumber = 1;

    private void Start()
    {
        btn = GetComponent<Button>();
        imageIcon.gameObject.SetActive(false);
        imageLocked.gameObject.SetActive(false);
        textEmpty.gameObject.SetActive(false);

        bool isOpen = false;

        if (skillButtonNumber == 1)
        {
            isOpen = SkillsManager.instance.isOpenSkillSlot1;
            skillName = SkillsManager.instance.skill1;
        }
        else if (skillButtonNumber == 2)
        {
            isOpen = SkillsManager.instance.isOpenSkillSlot2;
            skillName = SkillsManager.instance.skill2;
        }

        if (isOpen == true)
        {            
            SkillInfo info = SkillsManager.instance.GetSkillInfo(skillName);            
            // The slot is open, but the stored name matches no skill, so the slot is shown as
            // empty.
            if (info == null)
            {
                textEmpty.gameObject.SetActive(true);
            }
            else
            {
                // SetInfo also writes the skill back to SkillsManager for this slot, so the stored
                // value is set again to the same skill.
                SetInfo(info);
            }
        }
        else
        {
            imageLocked.gameObject.SetActive(true);
        }
    }

    
    public void Click()
    {
        // The locked image is the only record of a locked slot, so its active state decides
        // whether the click goes through.
        if (imageLocked.gameObject.activeSelf) return;
        
        SelectCharacterMenu m = FindObjectOfType<SelectCharacterMenu>();
        if (m)
        {
            m.ShowSkillsPanel(this);
        }
    }
    

    public void SetInfo(SkillInfo info)
    {
        imageIcon.sprite = info.icon;

        // The slot number given here is how SkillsManager knows which slot the skill goes into.
        SkillsManager.instance.SetSkill(info.name, skillButtonNumber);

        imageIcon.gameObject.SetActive(true);
        imageLocked.gameObject.SetActive(false);
        textEmpty.gameObject.SetActive(false);
    }
}
