/*
 * Draws one character cell on the selection screen and passes clicks on open characters to
 * SelectCharacterMenu. SetInfo must be called before any other method, because Refresh, Selected
 * and Click all read info or data. Each player has a separate Animator marker on the cell. The
 * marker can be shown directly, matched by name, or played with the "selected" trigger when the
 * choice is final.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacterCell : MonoBehaviour
{
    [HideInInspector]
    public CharacterInfo info;
    [HideInInspector]
    public CharacterData data;

    public Image imageIcon;

    public Animator animatorSelectedP1;
    public Animator animatorSelectedP2;

    /// <summary>
    /// Starts true. DisabledClick sets it false, and nothing in this class sets it true again.
    /// </summary>
    private bool isClicked = true;

    void Start()
    {

    }

    public void Refresh()
    {
        imageIcon.sprite = info.icon;

        if (data.isOpen == true)
        {
            imageIcon.color = Color.white;
        }
        else
        {
            // A locked character is drawn as a black silhouette at half opacity.
            imageIcon.color = new Color(0, 0, 0, 0.50f);
        }
    }

    public void SetInfo(CharacterInfo value1, CharacterData value2)
    {
        info = value1;
        data = value2;

        Refresh();
    }

    /// <summary>
    /// Each marker is shown only when the character's name matches that player's choice. If both
    /// players picked the same character, both markers are shown.
    /// </summary>
    public void Selected(string name1, string name2)
    {
        animatorSelectedP1.gameObject.SetActive(info.name == name1);
        animatorSelectedP2.gameObject.SetActive(info.name == name2);
    }

    public void SelectedPlayer1(bool value)
    {
        animatorSelectedP1.gameObject.SetActive(value);
    }

    public void SelectedPlayer2(bool value)
    {
        animatorSelectedP2.gameObject.SetActive(value);
    }

    public void SelectedFinishPlayer1()
    {
        animatorSelectedP1.gameObject.SetActive(true);
        animatorSelectedP1.SetTrigger("selected");
    }

    public void SelectedFinishPlayer2()
    {
        animatorSelectedP2.gameObject.SetActive(true);
        animatorSelectedP2.SetTrigger("selected");
    }

    public void DisabledClick()
    {
        isClicked = false;
    }

    public void Click()
    {
        // Locked characters and cells turned off with DisabledClick ignore clicks.
        if (data.isOpen == false)  return;
        if (isClicked == false) return;

        SelectCharacterMenu m = FindObjectOfType<SelectCharacterMenu>();
        if (m)
        {
            m.SelectPlayer(this, info.name);
        }
    }

    /// <summary>
    /// Turns off the Button component itself, separately from isClicked and data.isOpen.
    /// </summary>
    public void Locked()
    {
        Button btn = GetComponent<Button>();
        btn.interactable = false;
    }
}
