using UnityEngine;

/// <summary>
/// Offers four public methods that each play one assigned AudioSource, so other components can
/// start a given sound through a single reference.
/// </summary>
public class Sound_Controller : MonoBehaviour
{
    public AudioSource audioSource1;
    public AudioSource audioSource2;
    public AudioSource audioSource3;
    public AudioSource audioSource4;

    public void PlaySound1()
    {
        audioSource1.Play();
    }

    public void PlaySound2()
    {
        audioSource2.Play();
    }

    public void PlaySound3()
    {
        audioSource3.Play();
    }

    public void PlaySound4()
    {
        audioSource4.Play();
    }
}
