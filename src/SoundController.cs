using UnityEngine;

/// <summary>
/// Music, the customer's talk sound and the one-shot effects. A music pitch of 1 is normal.
/// </summary>
public class SoundController : MonoBehaviour
{
    [Header("Sources")]
    public AudioSource musicSource;
    public AudioSource npcTalkSource;
    public AudioSource effectsSource;

    [Header("Clips")]
    public AudioClip chaChingClip;
    public AudioClip yayClip;

    public void ChangePitch(float pitch)
    {
        musicSource.pitch = pitch;
    }

    public void PlayNPCTalks()
    {
        npcTalkSource.Play();
    }

    public void PauseNPCTalks()
    {
        npcTalkSource.Pause();
    }

    public void PlayChaChing()
    {
        effectsSource.PlayOneShot(chaChingClip);
    }

    public void PlayYay()
    {
        effectsSource.PlayOneShot(yayClip);
    }
}
