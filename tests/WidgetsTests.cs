/*
 * Drives gameplay widgets through the Host test harness. Host advances time with Wait and Frame,
 * sends Click and Drag input, reads and writes private fields by name, and logs calls. Each test
 * builds a component with Make, sets its serialized fields and advances time. It then checks
 * positions, colours, active state, invoked events and the sounds recorded in the log.
 */
using System.Linq;
using Extra.Acme;
using Extra.AudioManagers;
using Obneria.Gameplay.Widgets;
using Plugins.Extensions.Zenject.Source.Main;
using Services;
using UnityEngine;
using UnityEngine.Events;
using Widgets.Buttons;
using Xunit;

namespace Tests
{
    public class WidgetsTests : Scene
    {
        /// <summary>
        /// Subscribes to a private UnityEvent field by name, so tests can observe events that have
        /// no public accessor.
        /// </summary>
        private static void On(object target, string field, System.Action call) => Host.Get<UnityEvent>(target, field).AddListener(call);

        /// <summary>
        /// The audio stubs write their plays to the host log with an "audio:" prefix; this keeps
        /// only those lines, in order.
        /// </summary>
        private static string[] Sounds() => Host.Logs.Where(l => l.StartsWith("audio:")).ToArray();

        private static HandheldLamp Lamp(string level = "")
        {
            var lamp = Make<HandheldLamp>();
            // The level is set before injection so the lamp already has it when its dependencies
            // are resolved.
            Host.Set(lamp, "_numbelLevel", level);
            new DiContainer().InjectGameObject(lamp.gameObject);
            return lamp;
        }

        // A 4 by 3 rectangle: 14 around.
        private static Transform[] Loop() => new[] { (0, 0), (4, 0), (4, 3), (0, 3) }
            .Select(p => new GameObject { transform = { position = new Vector3(p.Item1, p.Item2) } }.transform).ToArray();

        [Fact]
        public void Fade_in_clears_in_1_5_s_and_hides_fade_out_blackens_in_0_5_s()
        {
            var fade = Make<Fade>();
            var renderer = fade.GetComponent<SpriteRenderer>();
            var calls = 0;
            fade.FadeIn(() => calls++);
            // At 1.45 s the 1.5 s fade-in is not done; at 1.55 s the callback has run once and the
            // object is hidden.
            Host.Wait(1.45f);
            Assert.Equal(0, calls);
            Host.Wait(0.1f);
            Assert.Equal((1, false), (calls, fade.gameObject.activeSelf));
            fade.FadeOut(() => calls++);
            Host.Wait(0.55f);
            // FadeOut takes 0.5 s, ends fully black and leaves the object active.
            Assert.Equal((2, Color.black, true), (calls, renderer.color, fade.gameObject.activeSelf));
        }

        [Fact]
        public void DarkFlash_shows_fades_to_black_in_a_second_and_hides()
        {
            var flash = Make<DarkFlash>();
            var renderer = flash.gameObject.AddComponent<SpriteRenderer>();
            // The flash starts inactive to show that Animate itself turns it on.
            flash.gameObject.SetActive(false);
            flash.Animate();
            Host.Wait(0.5f);
            Assert.True(flash.gameObject.activeSelf);
            // Halfway through the one-second fade, alpha is 0.5, so the fade is linear.
            Assert.Equal(0.5f, renderer.color.a, 3);
            Host.Wait(0.55f);
            Assert.Equal((Color.black, false), (renderer.color, flash.gameObject.activeSelf));
        }

        [Fact]
        public void EventCounter_runs_step_events_within_its_array_and_fires_from_the_target_on()
        {
            var counter = Make<EventCounter>();
            var log = "";
            var steps = new[] { new UnityEvent(), new UnityEvent() };
            steps[0].AddListener(() => log += "a");
            steps[1].AddListener(() => log += "b");
            Host.Set(counter, "_onEveryInc", steps);
            Host.Set(counter, "_targetEventCount", 2);
            On(counter, "_event", () => log += "!");
            // Increment 1 runs step a; increment 2 runs step b and reaches the target of 2, firing
            // "!". Increments 3 and 4 are past the step array, so they only fire "!", which gives
            // "ab!!!".
            for (var i = 0; i < 4; i++) counter.IncrementCounter();
            Assert.Equal("ab!!!", log);
        }

        [Fact]
        public void FallingObject_fires_past_its_share_of_the_diagonal_else_fails_once_and_slides_back()
        {
            var falling = Make<FallingObject>();
            Host.Get<BoxCollider2D>(falling, "_constrain").size = new Vector2(1, 4);
            Host.Set(falling, "_triggerValue", 0.5f); // √17 / 2 ≈ 2.06
            Host.Set(falling, "_duration", 0.5f);
            var log = "";
            On(falling, "_event", () => log += "!");
            On(falling, "_failEvent", () => log += "x");
            Host.Frame();

            Host.Drag(falling.gameObject, new Vector3(9, 0)); // held at x 1
            Assert.Equal(1, falling.transform.localPosition.x, 1);
            // The drag reached only 1 of the needed 2.06, so release fires the fail event once;
            // the click during the 0.5 s slide back adds no second "x".
            Host.Click(falling.gameObject); // released again while it slides
            Host.Wait(0.5f);
            Assert.Equal(("x", Vector3.zero), (log, falling.transform.localPosition));

            Host.Drag(falling.gameObject, new Vector3(0, -2.1f));
            Host.Drag(falling.gameObject, Vector3.zero);
            // A drag of 2.1 passes 2.06 and fires the event. The later drag back to zero does not
            // move the object, so it stays where it succeeded.
            Assert.Equal(("x!", new Vector3(0, -2.1f)), (log, falling.transform.localPosition));
        }

        [Fact]
        public void HandheldLamp_masks_follow_the_oval_or_the_waypoint_loop_which_wraps_and_closes()
        {
            var lamp = Lamp();
            var light = Host.Get<Transform>(lamp, "_light");
            Host.Frame(Mathf.PI / 2);
            // After π/2 s on the oval pattern the light is at (0, 5), and the top mask sits 3.55
            // above it.
            Assert.Equal(new Vector3(0, 5), light.localPosition);
            Assert.Equal(new Vector3(0, 8.55f), Host.Get<Transform>(lamp, "_top").localPosition);

            Host.Set(lamp, "_pattern", 1);
            Host.Set(lamp, "_path", Loop());
            // Total time 2.5 s is half the loop: 7 of the 14 units, along 4 to (4, 0) then 3 up to
            // (4, 3).
            Host.Frame(2.5f - Mathf.PI / 2); // half the loop
            Assert.Equal(new Vector3(4, 3), light.localPosition);
            Assert.Equal(new Vector3(7.2f, 3), Host.Get<Transform>(lamp, "_left").localPosition);
            // 1.25 wraps to 0.25, and 0.25 × 14 = 3.5 along the first side.
            Assert.Equal(new Vector2(3.5f, 0), lamp.GetPathCoordinate(1.25f)); // wrapped
            // 0.875 × 14 = 12.25, which is 1.25 past the 11 units of the first three sides, so it
            // lands on the closing side at y = 3 - 1.25.
            Assert.Equal(new Vector2(0, 1.75f), lamp.GetPathCoordinate(0.875f)); // on the closing side
            Host.Set(lamp, "_path", new[] { light, light });
            Assert.Equal(Vector2.zero, lamp.GetPathCoordinate(0.5f)); // no length
        }

        [Fact]
        public void HandheldLamp_trigger_darkens_then_shows_the_screamer_once()
        {
            var lamp = Lamp();
            var screamer = Host.Get<SpriteRenderer>(lamp, "_screamer");
            screamer.gameObject.SetActive(false);
            lamp.Trigger();
            Host.Wait(0.9f);
            // At 0.9 s only the darkening has run; by 1.1 s darkness is black and both sounds have
            // played.
            Assert.False(screamer.gameObject.activeSelf);
            Host.Wait(0.2f);
            Assert.Equal(Color.black, Host.Get<SpriteRenderer>(lamp, "_darkness").color);
            Assert.Equal(new[] { "audio: play audioClip at volume 1", "audio: play clip at volume 1" }, Sounds());

            lamp.Trigger();
            Host.Frame();
            lamp.Trigger();
            Host.Wait(1.1f);
            // The later triggers play no further sound and leave the screamer white, so the
            // sequence runs only once.
            Assert.Equal((2, Color.white), (Sounds().Length, screamer.color));
        }

        [Fact]
        public void HandheldLamp_with_a_level_records_its_step_and_sends_the_action_event()
        {
            ActionList.Instance._numberlevel = "4";
            var lamp = Lamp("4");
            Host.Set(lamp, "_numbelStep", "007");
            Host.Set(lamp, "_nameStep", "lamp");
            // A second lamp with no level is made so that the single-event check shows it sends
            // nothing.
            Lamp();
            Host.Frame();
            Assert.Equal("007", ActionList.Instance._listTrueAction.Last());
            Assert.Equal(("GAME.level.action", "{\"Level_number\":{\"4\":{\"007\":\"lamp\"}}}"), AnalyticsService.Events.Single());
        }

        [Fact]
        public void LampOnCeiling_flickers_in_a_loop_until_End()
        {
            var lamp = Make<LampOnCeiling>();
            Host.Set(lamp, "_duration", 0.5f);
            var bulb = Host.Get<SpriteRenderer>(lamp, "_lamp1");
            Host.Wait(0.6f);
            // With a 0.5 s pass, 0.6 s is 0.1 s into the second pass, which shows the flicker
            // loops.
            Assert.Equal(0.08f, bulb.color.a, 3); // the second pass, 0.1 s in
            lamp.End();
            Host.Wait(1);
            // After End the loop stops and the bulb settles at alpha 0.9.
            Assert.Equal(0.9f, bulb.color.a, 3);
        }

        [Fact]
        public void Buttons_run_their_callback_on_a_click_until_unlistened()
        {
            var simple = Make<SimpleButton>();
            var indexed = Make<IndexedButton>();
            var log = "";
            simple.Listen(() => log += "s");
            indexed.Listen(i => log += i, 3);
            // The second round of clicks comes after Unlisten and adds nothing, so each button
            // logs once; the indexed button passes its index 3.
            for (var i = 0; i < 2; i++)
            {
                Host.Click(simple.gameObject);
                Host.Click(indexed.gameObject);
                simple.Unlisten();
                indexed.Unlisten();
            }
            Assert.Equal("s3", log);
        }

        [Fact]
        public void Players_play_toggle_and_keep_their_volume()
        {
            var container = new DiContainer();
            var audio = container.Resolve<AudioPlayer>();
            var music = container.Resolve<MusicPlayer>();
            music.Play();
            audio.Toggle();
            audio.Play(new AudioClip { name = "door" });
            music.Toggle();
            // Music starts before any toggle at volume 1. The door clip plays at 0 because the
            // audio player was already toggled off.
            Assert.Equal(new[] { "audio: play music (loop) at volume 1", "audio: play door at volume 0" }, Sounds());
            Assert.Equal(0, music.GetComponent<AudioSource>().volume);
            audio.Toggle();
            var again = new DiContainer();
            // A new container reads the saved volumes: audio was toggled back to 1 and music stays
            // at 0.
            Assert.Equal((1f, 0f), (again.Resolve<AudioPlayer>().Volume, again.Resolve<MusicPlayer>().Volume));
        }
    }
}
