/*
 * Runs the achievements pop-up. Listen subscribes to CloseAchiv and fills the view with one "uid:
 * state" line per quest from QuestManager. Taking a line looks the quest up by the same index.
 * Only a Finished quest fires the quest Done signal and GetPrizeForAchiv; the view is then rebuilt
 * so the states shown are current. Closing, from the button or the signal, opens the map.
 */
using System.Linq;
using Acme.Quests;
using Acme.Quests.Enums;
using Acme.Quests.Signals;
using Extra.Acme.Gui.Controllers;
using Extra.Acme.Gui.Signals;
using Obneria.Signals;
using Plugins.Extensions.Zenject.Source.Usage;

namespace Obneria.Ux.Map
{
    /// <summary>
    /// The achievements pop-up: each quest with its state; a finished one gives its prize when
    /// taken. It closes to the map, also when the map fires CloseAchiv.
    /// </summary>
    public class AchivUx : UxManager
    {
        private readonly Ui.Achiv _view;
        private readonly Transitions _transitions;
        private readonly QuestManager _questManager;
        private readonly QuestSignals _signals;
        private readonly QuestSignal.CloseAchiv _closeAchiv;
        private readonly QuestSignal.GetPrizeForAchiv _getPrize;

        public AchivUx(Ui.Achiv view, Transitions transitions, QuestManager questManager, QuestSignals signals,
            QuestSignal.CloseAchiv closeAchiv, QuestSignal.GetPrizeForAchiv getPrize) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _questManager = questManager;
            _signals = signals;
            _closeAchiv = closeAchiv;
            _getPrize = getPrize;
        }

        public override void Listen()
        {
            _closeAchiv.Listen(OnClose);
            _view.Listen(_questManager.GetAll().Select(quest => quest.Uid + ": " + quest.State).ToList(), OnTake, OnClose);
        }

        public override void Unlisten()
        {
            base.Unlisten();
            _closeAchiv.Unlisten(OnClose);
        }

        private void OnTake(int index)
        {
            // The index is valid only while GetAll returns the quests in the same order as when
            // the list was built.
            var quest = _questManager.GetAll()[index];
            if (quest.State != QuestState.Finished) return;
            _signals.Done.Fire(quest.Uid);
            _getPrize.Fire();
            // Unlisten runs before Listen so that the old buttons are cleared and the CloseAchiv
            // subscription is not doubled.
            Unlisten();
            Listen();
        }

        private void OnClose()
        {
            _transitions.Map.Fire();
        }

        public class Transitions
        {
            public readonly OpenSignal<MapUx> Map;

            [Inject]
            public Transitions(WindowManager window)
            {
                Map = window.Window<MapUx>();
            }
        }
    }
}
