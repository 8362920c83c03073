using UnityEngine;

namespace Extra.AudioManagers
{
    /// <summary>
    /// Plays the game's sounds at the sound volume kept in PlayerPrefs (1 until first set).
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class AudioPlayer : MonoBehaviour
    {
        private const string VolumeKey = "SoundVolume";

        public float Volume
        {
            get => PlayerPrefs.GetFloat(VolumeKey, 1);
            set => PlayerPrefs.SetFloat(VolumeKey, value);
        }

        public void Play(AudioClip clip)
        {
            var source = GetComponent<AudioSource>();
            source.volume = Volume;
            source.PlayOneShot(clip);
        }

        /// <summary>
        /// Switches between full volume and silence.
        /// </summary>
        public void Toggle()
        {
            Volume = Volume > 0 ? 0 : 1;
        }
    }
}
