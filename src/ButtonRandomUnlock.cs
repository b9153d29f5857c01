/*
 * Keeps the "unlock random character" button in step with the player's coins and the number of
 * locked characters, and spends coins on a random unlock when clicked. Refresh picks the button
 * colour and label from both managers, and hides the button once nothing is left to unlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonRandomUnlock : MonoBehaviour
{
    public Button buttonUnlockRandom;
    public Text textUnlockRandom;

    void Start()
    {
        Refresh();
    }

    /// <summary>
    /// With characters still locked, the button is shown in the accent colour if coins cover the
    /// price and grey if not, and the label reads coins over price. With none locked, the button is
    /// hidden.
    /// </summary>
    public void Refresh()
    {
        if (CharactersManager.instance.GetCountLockedCharacters() > 0)
        {
            if (PlayerManager.instance.data.coins >= CharactersManager.instance.priceUnlockCharacter)
            {
                buttonUnlockRandom.image.color = new Color(222.0f / 255.0f, 89.0f / 255.0f, 83.0f / 255.0f);
            }
            else
            {
                buttonUnlockRandom.image.color = new Color(125 / 255.0f, 125 / 255.0f, 125 / 255.0f);
            }

            textUnlockRandom.text = "UNLOCK RANDOM " + PlayerManager.instance.data.coins + "/" + CharactersManager.instance.priceUnlockCharacter;

            RectTransform rt = textUnlockRandom.GetComponent<RectTransform>();

            if (rt)
            {
                // Moves the label by half its preferred width minus 20. For a preferred width of
                // 200 the label sits at x = 80.
                float posX = textUnlockRandom.preferredWidth / 2 - 20;

                rt.anchoredPosition = new Vector2(posX, rt.anchoredPosition.y);
            }
        }
        else
        {
            buttonUnlockRandom.gameObject.SetActive(false);
        }
    }

    public void Click()
    {
        // Checks the price again because the click reaches this method even when the button is
        // grey.
        if (PlayerManager.instance.data.coins >= CharactersManager.instance.priceUnlockCharacter)
        {
            CharactersManager.instance.UnlockRandomSkin();
        }
    }
}
