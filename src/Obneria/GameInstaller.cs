using Acme.DataService;
using Acme.DataService.Interfaces;
using Acme.Quests;
using Extra.Acme.Gui.Controllers;
using Obneria.Gameplay;
using Obneria.Gameplay.Levels;
using Obneria.Settings;
using Obneria.Ux;
using Plugins.Extensions.Zenject.Source.Main;
using UnityEngine;

namespace Obneria
{
    /// <summary>
    /// The start, as the scene's installer: binds the services, the shipped assets and the scene's
    /// objects, makes the quests and opens the menu. Everything else is made by the container when
    /// first asked for.
    /// </summary>
    public class GameInstaller : MonoBehaviour
    {
        [SerializeField] private RoomController _roomController;
        [SerializeField] private GameRoom _gameRoom;
        [SerializeField] private RoomsData _roomsData;

        public void InstallBindings(DiContainer container)
        {
            container.Bind<IDataService, PrefsDataService>();
            container.BindInstance(Resources.Load<QuestsDatabase>("QuestsDatabase"));
            container.BindInstance(Resources.Load<LevelsMap>("LevelsMap"));
            container.BindInstance(_roomsData);
            container.BindInstance(_gameRoom);
            container.BindInstance(_roomController);
            container.InjectGameObject(_roomController.gameObject);

            container.Resolve<QuestManager>();
            container.Resolve<WindowManager>().Window<Menu>().Fire();
        }
    }
}
