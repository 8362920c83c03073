// The host's part: what the Unity scene would hold. The RoomController with its RoomBackground,
// the GameRoom, a blank room prefab for each map slot (a RoomScene with background numbers and a
// door whose event ends the level; the three kinds of room repeat: in Room2 a button unlocks the
// door, in Room3 dragging the picture away does), the rooms data, and the start (GameInstaller)
// that the scene's context runs.
using System.Linq;
using Extra.Cola.Interfaces;
using Obneria;
using Obneria.Gameplay;
using Obneria.Gameplay.Widgets;
using Obneria.Settings;
using Plugins.Extensions.NGUI.Scripts.UI;
using Plugins.Extensions.Zenject.Source.Main;
using UnityEngine;
using UnityEngine.Events;

public static class DemoScene
{
    public static DiContainer Start()
    {
        const int studyRooms = 1, ordinaryRooms = 19;
        var roomController = new GameObject("RoomController").AddComponent<RoomController>();
        new GameObject("RoomBackground").AddComponent<RoomBackground>().transform.SetParent(roomController.transform);
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);

        var rooms = new RoomScene[studyRooms + ordinaryRooms];
        for (var i = 0; i < rooms.Length; i++)
        {
            var room = rooms[i] = new GameObject("Room" + (i % 3 + 1)).AddComponent<RoomScene>();
            room.transform.SetParent(prefabs.transform);
            Host.Set(room, "_background", new RoomBackground.Background { Wall = i, Floor = i, Door = i, Plinth = i });
            var door = Button(room, "door");
            Host.Set(door, "_door", true);
            Host.Get<UnityEvent>(door, "_event").AddListener(room.EndLevel);
            if (i % 3 == 0) continue;
            Host.Set(door, "_locked", true);
            if (i % 3 == 1)
            {
                Host.Get<UnityEvent>(Button(room, "button"), "_event").AddListener<bool>(door.SetLocked, false);
                continue;
            }
            var picture = new GameObject("picture").AddComponent<FallingObject>();
            picture.transform.SetParent(room.transform);
            Host.Set(picture, "_triggerValue", 0.5f);
            Host.Get<UnityEvent>(picture, "_event").AddListener<bool>(door.SetLocked, false);
        }

        var roomsData = ScriptableObject.CreateInstance<RoomsData>();
        Host.Set(roomsData, "_studyRooms", rooms[..studyRooms]);
        Host.Set(roomsData, "_ordinaryRooms", rooms[studyRooms..]);

        var installer = new GameObject("SceneContext").AddComponent<GameInstaller>();
        Host.Set(installer, "_roomController", roomController);
        Host.Set(installer, "_gameRoom", new GameObject("GameRoom").AddComponent<GameRoom>());
        Host.Set(installer, "_roomsData", roomsData);
        var container = new DiContainer();
        installer.InstallBindings(container);
        Host.Frame();
        return container;
    }

    /// <summary>The active object of that name that a tap or drag reaches, or null.</summary>
    public static GameObject Find(string name)
        => Host.AllObjects().LastOrDefault(g => g.activeInHierarchy && g.name == name && Clickable(g));

    public static bool Clickable(GameObject g)
        => g.GetComponent<UIEventListener>()?.onClick != null || g.GetComponent<AbstractInteractable>() != null || g.GetComponent<SliderInput>() != null;

    private static QuestButton Button(RoomScene room, string name)
    {
        var button = new GameObject(name).AddComponent<QuestButton>();
        button.transform.SetParent(room.transform);
        return button;
    }
}
