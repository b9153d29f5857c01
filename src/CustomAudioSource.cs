/*
 * Wraps the required AudioSource and gates its playback on SoundManager's global isSound and
 * isMusic flags. Awake silences the source, then Start calls RefreshState, so a music source
 * begins playing only if music is enabled.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CustomAudioSource : MonoBehaviour
{
  public AudioSource audioSource;
  public bool isSoundSource;

  private void Awake()
  {
    if(audioSource == null)
    {
      audioSource = GetComponent<AudioSource>();
    }

    // Turning off autoplay and stopping keeps the source silent until RefreshState decides in
    // Start.
    audioSource.playOnAwake = false;
    audioSource.Stop();
  }

  private void Start()
  {
    RefreshState();
  }

  public void Play()
  {
    // Gated by isSound regardless of isSoundSource.
    if(SoundManager.instance.isSound)
    {
      audioSource.Play();
    }
  }

  public void Stop()
  {
    audioSource.Stop();
  }

  public void SetPitch(float value)
  {
    if(audioSource)
    {
      audioSource.pitch = value;
    }
  }

  public void SetVolume(float value)
  {
    if(audioSource)
    {
      audioSource.volume = value;
    }
  }

  public void SetAudioClip(AudioClip clip)
  {
    if(audioSource)
    {
      audioSource.clip = clip;
    }
  }

  public float GetVolume()
  {
    if(audioSource)
    {
      return audioSource.volume;
    }
    else
    {
      return 0;
    }
  }

  /// <summary>
  /// A music source plays while music is on; any source stops once its setting is off.
  /// </summary>
  public void RefreshState()
  {
    if(!isSoundSource)
    {
      if(SoundManager.instance.isMusic)
      {
        // Checking isPlaying avoids restarting music from the beginning on every refresh.
        if(!audioSource.isPlaying)
        {
          audioSource.Play();
        }
      }
      else
      {
        audioSource.Stop();
      }
    }
    else if(!SoundManager.instance.isSound)
    {
      audioSource.Stop();
    }
  }
}
