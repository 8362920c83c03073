using UnityEngine;

namespace Extra.AudioManagers
{
    /// <summary>
    /// Loops the music at the music volume kept in PlayerPrefs (1 until first set); a new volume
    /// applies to the music already playing.
    /// </summary>
    [RequireComponent(typeof(AudioSource))]
    public class MusicPlayer : MonoBehaviour
    {
        private const string VolumeKey = "MusicVolume";

        [SerializeField] private AudioClip _music;

        public float Volume
        {
            get => PlayerPrefs.GetFloat(VolumeKey, 1);
            set
            {
                PlayerPrefs.SetFloat(VolumeKey, value);
                GetComponent<AudioSource>().volume = value;
            }
        }

        public void Play()
        {
            var source = GetComponent<AudioSource>();
            source.clip = _music;
            source.loop = true;
            source.volume = Volume;
            source.Play();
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
