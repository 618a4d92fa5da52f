using UnityEngine;

/// <summary>
/// Plays its clip as a sound effect, at pitch 1.
/// </summary>
public class SoundLaunch : MonoBehaviour
{
    [SerializeField]
    private AudioClip m_sound;

    public void playAsFx()
    {
        playAsFx(1f);
    }

    public void playAsFx(float _volume)
    {
        NGUITools.PlaySound(m_sound, _volume, 1f);
    }
}
