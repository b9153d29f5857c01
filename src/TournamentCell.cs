/*
 * Fills one ladder cell with either the player's selected character or a slot's enemies. It shows
 * the icon group matching the enemy count and hides the others.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentCell : MonoBehaviour {

    private TournamentSlotInfo info;

    public GameObject go1;
    public GameObject go2;
    public GameObject go3;

    public Image[] imagesIcon1;
    public Image[] imagesIcon2;
    public Image[] imagesIcon3;


    private void Start() {
    }

    public void SetPlayerInfo() {

        CharacterInfo value = CharactersManager.instance.GetCharacterInfo(PlayerManager.instance.data.selectedCharacter1);

        go1.SetActive(true);
        go2.SetActive(false);
        go3.SetActive(false);

        imagesIcon1[0].sprite = value.icon;
        imagesIcon1[0].transform.localScale = Vector3.one;

    }



    public void SetInfo(TournamentSlotInfo value) {
        info = value;

        go1.SetActive(false);
        go2.SetActive(false);
        go3.SetActive(false);

        // Only enemy counts 1 to 3 have a group; any other count leaves every group hidden.
        if (info.enemies.Length == 1) {
            ActiveImages(go1, imagesIcon1);
        }
        else if(info.enemies.Length == 2) {
            ActiveImages(go2, imagesIcon2);
        } 
        else if(info.enemies.Length == 3) {
            ActiveImages(go3, imagesIcon3);
        }
    }

    private void ActiveImages(GameObject go, Image[] images) {

        go.SetActive(true);

        for (int i = 0; i < info.enemies.Length; i++) {

            CharacterInfo item = CharactersManager.instance.GetCharacterInfo(info.enemies[i]);
            // Icons fill from the end of the array. With three enemies, enemy 0 goes to the last
            // image and enemy 2 to the first. The array must hold at least as many images as there
            // are enemies.
            images[(images.Length - i - 1)].sprite = item.icon;
        }
    }
}
