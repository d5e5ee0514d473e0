/*
 * Drives the main menu settings: the music and sound buttons show SoundManager's mute states, and
 * the settings panel opens and closes by animation.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainController : MonoBehaviour
{
    public GameObject panelSetting;

    public GameObject musicBtn;
    public GameObject soundBtn;
    public Sprite musicSpriteOff;
    public Sprite soundSpriteOff;
    public Sprite musicSpriteOn;
    public Sprite soundSpriteOn;

	/// <summary>
	/// True while the settings panel is closed; it starts closed, so the first OpenSetting call
	/// plays openSetting.
	/// </summary>
	bool close = true;
    void Start()
    {



        // Icons are set from SoundManager's current state rather than assumed, so they match
        // whatever mute state is already in effect.
        musicBtn.GetComponent<Image>().sprite = SoundManager.GetMusicMuted() ? musicSpriteOff : musicSpriteOn;
        soundBtn.GetComponent<Image>().sprite = SoundManager.GetSoundMuted() ? soundSpriteOff : soundSpriteOn;

    }
	void Update(){

	}
	public void OpenSetting(){
		SoundManager.PlaySound("impact-apple");
        if (close)
        {
            panelSetting.GetComponent<Animator>().Play("openSetting");
            close = false;
        } else if (!close)
        {
            panelSetting.GetComponent<Animator>().Play("closeSetting");
            close = true;
        }
		
    }
    public void OnMusic()
    {
        // Each press flips the mute state and swaps the icon to match, reading the state from
        // SoundManager rather than from the icon.
        if (!SoundManager.GetMusicMuted())
        {
            musicBtn.GetComponent<Image>().sprite = musicSpriteOff;
            SoundManager.SetMusicMuted(true);

        }
        else if (SoundManager.GetMusicMuted())
        {
            musicBtn.GetComponent<Image>().sprite = musicSpriteOn;
            SoundManager.SetMusicMuted(false);
        }

    }
    public void OnSound()
    {
        if (!SoundManager.GetSoundMuted())
        {
            soundBtn.GetComponent<Image>().sprite = soundSpriteOff;
            SoundManager.SetSoundMuted(true);
         

        }
        else if (SoundManager.GetSoundMuted())
        {
            soundBtn.GetComponent<Image>().sprite = soundSpriteOn;
            SoundManager.SetSoundMuted(false);
        }

    }
}
