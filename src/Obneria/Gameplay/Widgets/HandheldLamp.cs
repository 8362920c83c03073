/*
 * Moves a small lit window around a dark screen and ends in a darkness and screamer sequence.
 * While _trigger is off, Update advances a time value, turns it into a light position with either
 * an ellipse or a closed waypoint loop, and resizes four dark rectangles so that they cover
 * everything except about a 5-unit square around that position. Trigger flips the mode, and the
 * first Update in triggered mode starts AnimateDarkness, which chains into AnimateScreamer. Start
 * optionally records a step for analytics in the shared ActionList.
 */
using Analytics;
using DG.Tweening;
using Extra.Acme;
using Extra.Acme.Helpers;
using Extra.AudioManagers;
using Plugins.Extensions.Zenject.Source.Usage;
using SimpleJSON;
using UnityEngine;

namespace Obneria.Gameplay.Widgets
{
    public partial class HandheldLamp : MonoBehaviour
    {
        [Inject] private AudioPlayer _source;
        [Inject] private AnalyticsController _analyticsController;
        
        [SerializeField] private AudioClip _audioClip;

        [SerializeField] private Patterns _pattern;
        [SerializeField] private SpriteRenderer _darkness;
        [SerializeField] private SpriteRenderer _screamer;
        [SerializeField] private QuestSound _screamerSound;
        [SerializeField] private AnimationCurve _darknessAnimation;
        [SerializeField] private AnimationCurve _screamerAnimation;

        [SerializeField] private Transform _light;
        [SerializeField] private Transform _top;
        [SerializeField] private Transform _bottom;
        [SerializeField] private Transform _left;
        [SerializeField] private Transform _right;
        [SerializeField] private Transform[] _path;

        [SerializeField, Range(0, 2)] private float _speedMultiplier = 1;
        [SerializeField] private float _width = 15.8f;
        [SerializeField] private float _height = 19.2f;
        [SerializeField] private float _size = 5.05f;
        [SerializeField] private Color _color = Color.black;

        /// <summary>
        /// Set on the first triggered frame, so the darkness sequence starts only once, even if
        /// Trigger is toggled again.
        /// </summary>
        private bool _screamed;
        
        private enum Patterns
        {
            CosSin,
            Path,
        }

        private bool _trigger;
        private float _time;
        
        [SerializeField] private string _numbelLevel;
        [SerializeField] private string _numbelStep;

        [SerializeField] private string _nameStep;

        private void AnimateDarkness()
        {
            _darkness.gameObject.Activate();

            _darkness.color = new Color(0, 0, 0, 0);
            // When the fade to black completes it hands over to AnimateScreamer.
            _darkness.DOColor(Color.black, 1).SetEase(_darknessAnimation).OnComplete(AnimateScreamer);
        }

        /// <summary>
        /// Ellipse with half-widths of 2.5 horizontally and 5 vertically; the angle is in radians,
        /// so one lap takes 2π of t.
        /// </summary>
        public Vector2 GetCosSinCoordinate(float distance)
        {
            var x = Mathf.Cos(distance) * 2.5f;
            var y = Mathf.Sin(distance) * 5;
            return new Vector2(x, y);
        }
        
        /// <summary>
        /// Treats _path as a closed loop and maps the fractional part of distance to a point along
        /// its perimeter.
        /// </summary>
        public Vector2 GetPathCoordinate(float distance)
        {
            // Only the fraction counts, so t = 2.3 gives the same point as 0.3.
            distance %= 1;

            Transform prevStep = _path[0];

            float length = 0;
            
            // Running to _path.Length and wrapping with the modulo adds the closing segment from
            // the last waypoint back to the first.
            for (int i = 1; i < _path.Length + 1; i++)
            {
                Transform curStep = _path[i % _path.Length];
                length += Vector2.Distance(prevStep.position, curStep.position);
                prevStep = curStep;
            }
            
            prevStep = _path[0];

            // Example: four corners of a unit square give a length of 4, so 0.3 maps to 1.2, which
            // is 0.2 along the second side.
            float currentSegmentDistance = length * distance;
            length = 0;

            for (int i = 1; i < _path.Length + 1; i++)
            {
                Transform curStep = _path[i % _path.Length];
                length += Vector2.Distance(prevStep.position, curStep.position);

                // The first segment whose running total passes the target contains the point. The
                // part of the target beyond the segment's start is then laid along its direction.
                if (length > currentSegmentDistance)
                {
                    var vector = (curStep.position - prevStep.position);
                    var l = length - vector.magnitude;
                    var d = currentSegmentDistance - l;
                    return prevStep.position + vector.normalized * d;
                }

                prevStep = curStep;
            }

            // Reached only when no segment passes the target, for example when every waypoint sits
            // on the same spot.
            return new Vector2();
        }
        
        public void Trigger()
        {
            // A toggle rather than a setter: two calls return to lamp movement.
            _trigger = !_trigger;
        }
        
       
        public void DeactivateAll()
        {
            _top.gameObject.Deactivate();
            _bottom.gameObject.Deactivate();
            _left.gameObject.Deactivate();
            _right.gameObject.Deactivate();
            _light.gameObject.Deactivate();
        }

        private void Start()
        {
            // Registers this step in the shared action log so that later error events, such as
            // QuestButton's locked door, cite it as the last step.
            if (_numbelLevel != string.Empty)
            {
                ActionList.Instance._listTrueAction.Add(_numbelStep);
                // Nests the step name under the level label and step id, for example
                // {"Level_number":{"005":{"<step>":"<name>"}}}.
                var event_json = "{\"Level_number\":{\"" + ActionList.Instance._numberlevel + "\":{\"" + _numbelStep + "\":\"" + _nameStep + "\"}}}";
                UnityEngine.Debug.Log(event_json);
                _analyticsController.SendEvent("GAME.level.action", JSONNode.Parse(event_json));
            }
        }

        private void Update()
        {
            if (_trigger)
            {
                if (_screamed) return;
                _screamed = true;

                AnimateDarkness();
            }
            else
            {
                _time += Time.deltaTime;
                // _speedMultiplier (0 to 2) stretches time, so 2 moves the light twice as fast
                // along the same pattern.
                float t = _time * _speedMultiplier;

                var light = new Vector2();
                switch (_pattern)
                {
                    case Patterns.CosSin:
                        light = GetCosSinCoordinate(t);
                        break;
                    
                    case Patterns.Path:
                        light = GetPathCoordinate(t);
                        break;
                }

                // The top strip spans from 2.5 above the light to the top edge at height/2. With
                // height 19.2 and light.y = 0, h is 7.1 and the centre is at 6.05.
                var h = _height * 0.5f - 2.5f - light.y;
                _top.transform.localScale = new Vector3(_width, h);
                _top.transform.localPosition = new Vector3(0, h * 0.5f + light.y + 2.5f, 0);
            
                // The bottom strip takes the rest of the height minus the 5-unit gap, so it spans
                // from the bottom edge to 2.5 below the light.
                h = _height - 5f - h;
            
                _bottom.transform.localScale = new Vector3(_width, h);
                _bottom.transform.localPosition = new Vector3(0, -h * 0.5f + light.y - 2.5f, 0);

                // The side strips are only 5.25 tall and centred on the light's y, so together
                // with the top and bottom strips they frame the lit square. The "left" strip
                // covers the positive-x side.
                var w = _width * 0.5f - 2.5f - light.x;
                _left.transform.localScale = new Vector3(w, 5.25f);
                _left.transform.localPosition = new Vector3(w * 0.5f + light.x + 2.5f, light.y, 0);
            
                w = _width - 5f - w;
            
                _right.transform.localScale = new Vector3(w, 5.25f);
                _right.transform.localPosition = new Vector3(-w * 0.5f + light.x - 2.5f, light.y, 0);

                // Scales act as sizes here, with each strip resized in place every frame.
                _light.transform.localPosition = new Vector3(light.x, light.y, 0);
            }
        }
    }
}
