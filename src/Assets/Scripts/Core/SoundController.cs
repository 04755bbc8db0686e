using System.Collections.Generic;
using Assets.Scripts.Core.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Core
{
    /// <summary>
    /// Scene-wide sound player: plays the held clips by name through one AudioSource.
    /// </summary>
    public class SoundController : MonoBehaviour, IAudioSource
    {
        #region Fields

        public static SoundController Initiates;

        public AudioSource AudioSource;
        public List<AudioClip> AudioClips;

        #endregion /Fields

        #region Life Cycle

        public void Awake()
        {
            if (Initiates == null)
                Initiates = this;

            else if (Initiates != this)
                Destroy(this);
        }

        #endregion /Life Cycle

        #region Public Methods

        public void SwitchVolume()
        {
            AudioSource.volume = AudioSource.volume > 0 ? 0 : 1;
        }

        public void SetVolume(float volume)
        {
            AudioSource.volume = volume;
        }

        public float GetVolume()
        {
            return AudioSource.volume;
        }

        public void Stop()
        {
            AudioSource.Pause();
        }

        public void Continue()
        {
            AudioSource.UnPause();
        }

        public void Play(string nameAudioClip)
        {
            Play(AudioClips.Find(clip => clip.name.Equals(nameAudioClip)));
        }

        public void Play(AudioClip audioClipForPlay)
        {
            AudioSource.PlayOneShot(audioClipForPlay);
        }

        #endregion /Public Methods
    }
}
