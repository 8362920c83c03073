/*
 * Checks the small per-frame behaviours one at a time. Each test makes its components on fresh
 * GameObjects and then advances time with Host.Frame or Host.Wait. Afterwards it reads back
 * transform rotations, sorting settings or material texture offsets. The expected numbers follow
 * from rates per second applied over the simulated time.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BehaviourTests : Scene
    {
        [Fact]
        public void Billboard_copies_the_main_camera_rotation()
        {
            var camera = Make<Camera>();
            camera.tag = "MainCamera";
            camera.transform.rotation = Quaternion.Euler(10, 40, 0);
            var board = Make<BillBoard>();
            Host.Frame();
            Assert.Equal(camera.transform.rotation, board.transform.rotation);
        }

        [Fact]
        public void LookAt_faces_its_target_and_idles_without_one()
        {
            var look = Make<LookAtBehaviour>();
            // Target is used without being assigned, so the component must arrive with a Transform
            // already in that field.
            look.Target.position = new Vector3(5, 0, 0);
            Host.Frame();
            // The object sits at the origin and the target at (5, 0, 0), so the facing direction
            // is exactly Vector3.right.
            Assert.Equal(Vector3.right, look.transform.forward);

            look.Target = null;
            look.transform.rotation = Quaternion.identity;
            Host.Frame();
            Assert.Equal(Quaternion.identity, look.transform.rotation);
        }

        [Fact]
        public void LookAtCamera_turns_on_the_horizontal_plane_and_skips_frames_without_a_camera()
        {
            var look = Make<LookAtCameraBehaviour>();
            Host.Frame();
            Assert.Equal(Quaternion.identity, look.transform.rotation);

            var camera = Make<Camera>();
            camera.transform.position = new Vector3(-4, 10, 0);
            camera.tag = "MainCamera";
            Host.Frame();
            // The camera at (-4, 10, 0) is looked at with its height ignored. That leaves the
            // direction (-4, 0, 0), which normalises to -right.
            Assert.Equal(Vector3.right * -1, look.transform.forward);
        }

        [Fact]
        public void Rotations_are_degrees_per_second()
        {
            var rotate = Make<RotateBehaviour>();
            rotate.RotationAmount = new Vector3(0, 90, 0);
            var tazo = Make<tazo_rotate>();
            tazo.rotate_z = 45;
            Host.Wait(1);
            // 90 degrees a second on Y, and 45 on Z for tazo_rotate, over one second give 90 and
            // 45, within one decimal place.
            Assert.Equal(90, rotate.transform.eulerAngles.y, 1);
            Assert.Equal(45, tazo.transform.eulerAngles.z, 1);
        }

        [Fact]
        public void Sand_draws_at_order_200_on_the_game_layer()
        {
            var renderer = Make<SpriteRenderer>();
            renderer.gameObject.AddComponent<Sand>();
            Host.Frame();
            Assert.Equal(200, renderer.sortingOrder);
            Assert.Equal("Game", renderer.sortingLayerName);
        }

        [Fact]
        public void ScrollBehaviour_scrolls_while_shown_and_keeps_counting_while_hidden()
        {
            var renderer = Make<SpriteRenderer>();
            renderer.gameObject.AddComponent<ScrollBehaviour>();
            Host.Wait(1);
            Assert.Equal(new Vector2(1, 0), renderer.materials[0].GetTextureOffset("_MainTex"));

            renderer.enabled = false;
            Host.Wait(1);
            // While the renderer is disabled the offset stays at 1.
            Assert.Equal(new Vector2(1, 0), renderer.materials[0].GetTextureOffset("_MainTex"));
            renderer.enabled = true;
            Host.Frame();
            // The next shown frame jumps to 2 + 1/30. The counter kept running through the hidden
            // second, and one host frame adds 1/30 of a second.
            Assert.Equal(2 + 1 / 30f, renderer.materials[0].GetTextureOffset("_MainTex").x, 3);
        }

        [Fact]
        public void UVScroller_scrolls_the_main_material()
        {
            var renderer = Make<SpriteRenderer>();
            renderer.gameObject.AddComponent<tazo_UVScroller>().speedX = 2;
            Host.Wait(1);
            // With speedX set to 2, one second gives an X offset of 2. The Y offset of 0.5 comes
            // from the component's default speedY.
            Assert.Equal(new Vector2(2, 0.5f), renderer.material.mainTextureOffset);
        }
    }
}
