/*
 * Plays short effect clips through one shared AudioSource, reached through the static instance set
 * in Awake. Each public Play method swaps the clip and restarts playback at full volume, so a new
 * effect cuts off the one before it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    public AudioSource audioSource;
    public AudioClip transColor;
    public AudioClip popupUI;
    public AudioClip opendoor;
    public AudioClip closedoor;
    public AudioClip headWheel;
    public AudioClip transitions;

    void Awake()
    {
        instance = this;
    }

    public void PlayChangeColor()
    {
        audioSource.clip = transColor;
        Play();
    }

    public void PlayShowUI()
    {
        audioSource.clip = popupUI;
        Play();
    }

    public void PlayOpenDoor()
    {
        audioSource.clip = opendoor;
        Play();
    }

    public void PlayCloseDoor()
    {
        audioSource.clip = closedoor;
        Play();
    }

    public void PlayTransitions()
    {
        audioSource.clip = transitions;
        Play();
    }

    public void PlayChangeWheel()
    {
        audioSource.clip = headWheel;
        Play();
    }

    public void invokeTime()
    {
        // Invoke finds the method by its name string, so renaming PlayCloseDoor stops this call
        // silently; the close-door sound plays 1.5 seconds after the call.
        Invoke("PlayCloseDoor", 1.5f);
    }

    private void Play()
    {
        audioSource.Play();
        audioSource.volume = 1f;
    }


}
