using UnityEngine;

namespace Obneria.Gameplay
{
    /// <summary>
    /// The scene object that the rooms are built under.
    /// </summary>
    public class GameRoom : MonoBehaviour
    {
    }
}
