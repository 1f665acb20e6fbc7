using UnityEngine;

/// <summary>
/// Sound and music switches, kept in PlayerPrefs "SoundState" / "MusicState" (1 = on, the default).
/// </summary>
public class SettingModel
{
    const string SoundKey = "SoundState";
    const string MusicKey = "MusicState";

    public bool GetSoundState()
    {
        return PlayerPrefs.GetInt(SoundKey, 1) == 1;
    }

    public bool GetMusicState()
    {
        return PlayerPrefs.GetInt(MusicKey, 1) == 1;
    }

    public void SetSoundState(bool isOn)
    {
        PlayerPrefs.SetInt(SoundKey, isOn ? 1 : 0);
    }

    public void SetMusicState(bool isOn)
    {
        PlayerPrefs.SetInt(MusicKey, isOn ? 1 : 0);
    }
}
