/*
 * Sets up the two in-game skill buttons from the skills stored in SkillsManager. A button appears
 * only when its stored name resolves to a SkillInfo, and then it shows that skill's icon. The
 * enable and disable methods only change the icons' opacity.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayMenu : MonoBehaviour
{
    public Button btnSkill1;
    public Button btnSkill2;

    public Image imageIconSkill1;
    public Image imageIconSkill2;

    void Start()
    {
        SkillInfo info1 = SkillsManager.instance.GetSkillInfo(SkillsManager.instance.skill1);
        SkillInfo info2 = SkillsManager.instance.GetSkillInfo(SkillsManager.instance.skill2);

        // A slot with no skill, or a name that matches nothing, hides its button.
        if (info1 != null)
        {
            btnSkill1.gameObject.SetActive(true);
            imageIconSkill1.sprite = info1.icon;
        }
        else
        {
            btnSkill1.gameObject.SetActive(false);
        }

        if (info2 != null)
        {
            btnSkill2.gameObject.SetActive(true);
            imageIconSkill2.sprite = info2.icon;
        }
        else
        {
            btnSkill2.gameObject.SetActive(false);
        }
    }

    void Deactivate()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Dims both icons to 30% opacity. The buttons' interactable state is not touched.
    /// </summary>
    public void DisabledSkillsButtons()
    {
        imageIconSkill1.color = new Color(1, 1, 1, 0.3f);
        imageIconSkill2.color = new Color(1, 1, 1, 0.3f);
    }

    public void EnabledSkillsButtons()
    {
        imageIconSkill1.color = Color.white;
        imageIconSkill2.color = Color.white;
    }
}
