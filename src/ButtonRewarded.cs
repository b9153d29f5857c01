/*
 * Colours a rewarded-video button by whether a rewarded video has loaded, and asks for the video
 * only when it has. Refresh stores the load state in isEnabled, which Click then reads. So the
 * button's look and whether it responds both come from the same most recent check.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonRewarded : MonoBehaviour
{
    private Button btn;

    public Text[] texts;
    public Image[] images;

    /// <summary>
    /// Starts true, so a click before the first Refresh is let through.
    /// </summary>
    private bool isEnabled = true;

    private void Start()
    {
        btn = GetComponent<Button>();

        Refresh();
    }

    public void Refresh()
    {
        isEnabled = AdmobManager.instance.IsLoadVideoRewarded();

        Color colorBtn = new Color(222.0f / 255.0f, 89.0f / 255.0f, 83.0f / 255.0f);
        Color colorElements = Color.white;

        // With no video loaded, the button turns grey and its texts and images drop to half
        // opacity.
        if (isEnabled == false)
        {
            colorBtn = new Color(130.0f / 255.0f, 130.0f / 255.0f, 130.0f / 255.0f);
            colorElements = new Color(1.0f, 1.0f, 1.0f, 0.5f);
        }

        btn.image.color = colorBtn;

        foreach (Text item in texts)
        {
            item.color = colorElements;
        }

        foreach (Image item in images)
        {
            item.color = colorElements;
        }
    }

    public void Click()
    {
        if (isEnabled == true)
        {
            // On macOS the reward handler is called directly with null arguments, and no video is
            // shown.
            if (SystemInfo.operatingSystemFamily == OperatingSystemFamily.MacOSX)
            {
                AdmobManager.instance.HandleRewardBasedVideoRewarded(null, null);
            }
            else
            {
                AdmobManager.instance.ShowVideoRewarded();
            }

        }
    }
}
