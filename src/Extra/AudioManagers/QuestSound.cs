using Plugins.Extensions.Zenject.Source.Usage;
using UnityEngine;

namespace Extra.AudioManagers
{
    /// <summary>
    /// A sound of a room: plays its clip through the sound player, so the sound volume applies.
    /// </summary>
    public class QuestSound : MonoBehaviour
    {
        [SerializeField] private AudioClip _clip;
        [Inject] private AudioPlayer _player;

        public void Play()
        {
            _player.Play(_clip);
        }
    }
}
