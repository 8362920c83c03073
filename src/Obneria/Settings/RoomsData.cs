using Obneria.Gameplay;
using UnityEngine;

namespace Obneria.Settings
{
    /// <summary>
    /// The room prefabs by room index: the study rooms first, then the ordinary ones.
    /// </summary>
    [CreateAssetMenu(menuName = "Settings/RoomsData", fileName = "RoomsData")]
    public class RoomsData : ScriptableObject
    {
        [SerializeField] private RoomScene[] _studyRooms;
        [SerializeField] private RoomScene[] _ordinaryRooms;

        /// <summary>
        /// Whether the room given by the last GetLevel is a study room.
        /// </summary>
        public bool IsStudyRoom { get; private set; }

        /// <summary>
        /// The index among the ordinary rooms of the room given by the last GetLevel; negative for a
        /// study room.
        /// </summary>
        public int OrdinaryRoom { get; private set; }

        public RoomScene GetLevel(int index)
        {
            IsStudyRoom = index < _studyRooms.Length;
            OrdinaryRoom = index - _studyRooms.Length;
            return IsStudyRoom ? _studyRooms[index] : _ordinaryRooms[OrdinaryRoom];
        }

        public int GetAmountOrdinary()
        {
            return _ordinaryRooms.Length;
        }

        public int GetLastLevel()
        {
            return _studyRooms.Length + _ordinaryRooms.Length - 1;
        }
    }
}
