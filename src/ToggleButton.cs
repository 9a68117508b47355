/*
 * A switch for the sound or music setting. Start reads the saved flag, which defaults to on.
 * Toggle flips it, saves it locally and to the cloud, flushes, and swaps the on and off images.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    public enum SettingType
    {
        SOUND,
        MUSIC
    }

    public Image ImageOn;
    public Image ImageOff;

    public SettingType type;

    private bool isOn;

    private void Start()
    {
        switch (type)
        {
            case SettingType.SOUND:
                isOn = Game.Get().GetBoolForKey(Game.SOUND, true);
                break;

            case SettingType.MUSIC:
                isOn = Game.Get().GetBoolForKey(Game.MUSIC, true);
                break;

            default:
                break;
        }

        UpdateImages();
    }

    public void Toggle()
    {
        MusicManagerControl.Get().PlayButton();

        isOn = !isOn;

        switch (type)
        {
            case SettingType.SOUND:
                Game.Get().SetBoolForKey(Game.SOUND, isOn);
                Game.Get().PushToCloud(Game.SOUND, isOn);
                break;

            case SettingType.MUSIC:
                Game.Get().SetBoolForKey(Game.MUSIC, isOn);
                Game.Get().PushToCloud(Game.MUSIC, isOn);

                // Music changes take effect at once by starting or stopping both the menu music
                // and the in-game atmosphere. Sound changes only save the flag here.
                if(isOn)
                {
                    MusicManagerControl.Get().PlayMenu();
                    MusicManagerControl.Get().PlayIngameAtmo();
                }
                else
                {
                    MusicManagerControl.Get().StopMenu();
                    MusicManagerControl.Get().StopIngameAtmo();
                }
                
                
                break;

            default:
                break;
        }

        Game.Get().flush();

        UpdateImages();
    }

    private void UpdateImages()
    {
        // Exactly one of the two images is visible at any time.
        ImageOn.enabled = isOn;
        ImageOff.enabled = !isOn;
    }
}
