/*
 * Tappable quest object. When unlocked, Interact fires the configured event. A locked door instead
 * plays a closed-door sound and sends an analytics error tagged with the level and the last
 * recorded step. Unlocking a door through SetLocked also fades in the background corridor and
 * starts an endless bobbing of the background arrow. RoomController and AnalyticsController arrive
 * through Zenject's Construct.
 */
using Analytics;
using Extra.Acme;
using Extra.Cola.Interfaces;
using Plugins.Extensions.Zenject.Source.Usage;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

namespace Obneria.Gameplay.Widgets
{
    [RequireComponent(typeof(BoxCollider2D))]
    public class QuestButton : AbstractInteractable
    {
        [SerializeField] private bool _locked;
        [SerializeField] private bool _door;
        [SerializeField] private UnityEvent _event;

        private RoomController _roomController;
        private GameObject _arrow;
        private AnalyticsController _analyticsController;
        
        [Inject]
        public void Construct(RoomController roomController, AnalyticsController analyticsController)
        {
            _roomController = roomController;
            _analyticsController = analyticsController;
        }

        public override void Interact()
        {
            // A locked object that is not a door ignores the interaction.
            if (_locked == false)
            {
                _event.Invoke();
            }
            else if (_door)
            {
                _roomController.PlaySoundDoorClosed();
                
                // The last entry of the action log is the most recently registered step, or "000"
                // from LoadLevel if no step has been registered yet.
                var event_json = "{\"Level_number\":{\"" + ActionList.Instance._numberlevel + "\":{\"" + ActionList.Instance._listTrueAction[ActionList.Instance._listTrueAction.Count - 1] + "\":{\"open_door\": \"door_closed\"}}}}";
                UnityEngine.Debug.Log(event_json);
                _analyticsController.SendEvent("GAME.level.error.action", JSONNode.Parse(event_json));
            }
        }

        public override double Value { get; set; }

        public void SetLocked(bool state)
        {
            _locked = state;

            // The corridor and arrow appear only when a door goes from locked to unlocked;
            // relocking changes nothing visible.
            if (_door && !_locked)
            {
                _roomController.PlaySoundKorridor();

                var imgKorridor = _roomController.GetBackground().Korridor;

                imgKorridor.color = new Color(1,1,1, 0);

                imgKorridor.gameObject.SetActive(true);

                // Starts from alpha 0, set above, and reaches full opacity in one second.
                imgKorridor.DOBlendableColor(new Color(1, 1, 1, 1), 1);

                _arrow = _roomController.GetBackground().Arrow;

                OnArrowTo();
            }
        }

        /// <summary>
        /// OnArrowTo and OnArrowBack call each other on completion, moving the arrow between world
        /// y -0.95 (2 s) and -1.95 (1.5 s) with no end condition.
        /// </summary>
        private void OnArrowBack()
        {            
            _arrow.transform.DOMoveY(-1.95f, 1.5f).OnComplete(OnArrowTo);                        
        }

        private void OnArrowTo()
        {           
            _arrow.transform.DOMoveY(-0.95f, 2f).OnComplete(OnArrowBack);            
        }
    }
}
