/*
 * Keeps three AudioMixer volumes (music, sfx and voice) in step with PlayerPrefs and their UI
 * sliders. On Start, each saved value is pushed to the mixer, written back to prefs and shown on
 * its slider. The public SetXLvl methods take a slider and send its value down the same path. The
 * exposed mixer parameters must use the same names as the prefs keys.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class OptionManager : MonoBehaviour
{

    public AudioMixer masterMixer;
    public UnityEngine.UI.Slider musicSlider;
    public UnityEngine.UI.Slider sfxSlider;
    public UnityEngine.UI.Slider voiceSlider;
    public GameObject background;

    public float musicVolume
    {
        // PlayerPrefs.GetFloat returns 0 when the key has never been saved, so a first run starts
        // every volume at 0.
        get { return PlayerPrefs.GetFloat("musicVolume"); }
        set { PlayerPrefs.SetFloat("musicVolume", value); }
    }

    public float sfxVolume
    {
        get { return PlayerPrefs.GetFloat("sfxVolume"); }
        set { PlayerPrefs.SetFloat("sfxVolume", value); }
    }

    public float voiceVolume
    {
        get { return PlayerPrefs.GetFloat("voiceVolume"); }
        set { PlayerPrefs.SetFloat("voiceVolume", value); }
    }

    public void Start()
    {
        // Each setter writes the mixer, prefs and slider together, so all three agree after Start.
        SetSfx(sfxVolume);
        SetMusic(musicVolume);
        SetVoice(voiceVolume);
    }

    private void TurnOnBackground()
    {
        background.SetActive(true);
    }

    private void TurnOffBackground()
    {
        background.SetActive(false);
    }

    public void OnDestroy()
    {

    }

    /// <summary>
    /// Reads the given slider's current value and routes it through SetSfx, which also writes it to
    /// sfxSlider.
    /// </summary>
    public void SetSfxLvl(UnityEngine.UI.Slider sfxLvl)
    {
        SetSfx(sfxLvl.value);
    }
    public void SetVoiceLvl(UnityEngine.UI.Slider voiceLvl)
    {
        SetVoice(voiceLvl.value);
    }
    public void SetMusicLvl(UnityEngine.UI.Slider musicLvl)
    {
        SetMusic(musicLvl.value);
    }

    private void SetSfx(float value)
    {
        // The mixer must expose a parameter named exactly "sfxVolume", or SetFloat returns false
        // and the volume does not change.
        masterMixer.SetFloat("sfxVolume", value);
        sfxVolume = value;
        sfxSlider.value = value;
    }
    private void SetVoice(float value)
    {
        masterMixer.SetFloat("voiceVolume", value);
        voiceVolume = value;
        voiceSlider.value = value;
    }
    private void SetMusic(float value)
    {
        masterMixer.SetFloat("musicVolume", value);
        musicVolume = value;
        musicSlider.value = value;
    }

}
