/*
 * Checks gameplay-scene behaviour loaded through Play(mission, level): the orbit and action
 * cameras, small animated props, the spawn point, the EasyTouch multi-camera and multi-layer
 * demos, and the Obi rope helper's path and pins. Two tests need no scene. One builds an
 * ObiEmitterMaterial directly. The other drives EditorCoroutine with a local iterator, advancing
 * it with Frames. Mouse and scroll input are set through "set" commands, and each "wait" lets the
 * scene update before the asserts read component fields or transforms.
 */
using System.Collections;
using HedgehogTeam.EasyTouch;
using Obi;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // GamePlayScene's cameras and props, the touch demos, the Obi helper and fluid material, EditorCoroutine.
    public class PropsTests : GameTest
    {
        [Fact]
        public void OrbitCameraTurnsZoomsClampsAndPullsIn()
        {
            Play(1, 1);
            CameraCustomControls orbit = Object.FindObjectOfType<CameraCustomControls>();
            // While Mouse0 is held, one 0.02 s step with Mouse X at 1 turns x by 5. After the
            // button is released, x stays at 5 even though Mouse X is still 1, so turning only
            // happens while the button is down.
            Run("key Mouse0 down");
            Run("set \"Input.Mouse X\" 1");
            Run("wait 0.02");
            Assert.Equal(5f, orbit.x, 3);
            Run("key Mouse0 up");
            Run("wait 0.02");
            Assert.Equal(5f, orbit.x, 3);
            Run("key Mouse0 down");
            // A Mouse Y of -100 would overshoot, and y is clamped at 80.
            Run("set \"Input.Mouse Y\" -100");
            Run("wait 0.02");
            Assert.Equal(80f, orbit.y);
            Run("key Mouse0 up");

            // Scrolling by 1 for 0.2 s brings distance to 4. Once the wheel returns to 0, distance
            // is expected to reach 16 within 0.5 s, so it does not stay at the zoomed value.
            Run("set \"Input.Mouse ScrollWheel\" 1");
            Run("wait 0.2");
            Assert.Equal(4f, orbit.distance);
            Run("set \"Input.Mouse ScrollWheel\" 0");
            Run("wait 0.5");
            Assert.Equal(16f, orbit.distance);

            // A box collider is placed on the line between the target and the camera, 2 units from
            // the target. The expected distance is written as 15 minus 1.5, which is 13.5.
            orbit.x = orbit.y = 0;
            orbit.transform.position = orbit.target.position + new Vector3(0, 0, -10);
            GameObject wall = new GameObject("Wall");
            wall.transform.position = orbit.target.position + new Vector3(0, 0, -2);
            wall.AddComponent<BoxCollider>();
            Run("wait 0.02");
            Assert.Equal(15f - 1.5f, orbit.distance, 3);
        }

        [Fact]
        public void ActionCameraSlowsTimeMovesAndSwapsBack()
        {
            Play(1, 1);
            ActionCameraOnEnd action = Object.FindObjectOfType<ActionCameraOnEnd>();
            // Starting the action on GameOver sets isGameOver, activates ActionCamera and
            // deactivates FighterCamera in the same call.
            Run("tap ActionCameraOnEnd._startAction GameOver");
            Assert.True(action.isGameOver);
            Assert.True(action.ActionCamera.activeSelf);
            Assert.False(Find("FighterCamera").activeSelf);
            Vector3 from = action.ActionCamera.transform.position;
            Run("wait 1");
            // After 1 s, time is slowed below 1 and the camera has moved closer to points[0] than
            // where it started.
            Assert.True(Time.timeScale < 1f);
            Assert.True(Vector3.Distance(action.ActionCamera.transform.position, action.points[0].position)
                < Vector3.Distance(from, action.points[0].position));
            // By 4.1 s in total the action has ended and timeScale is back to exactly 1, while the
            // action camera stays on until resetCamera swaps the cameras back.
            Run("wait 3.1");
            Assert.False(action.StartAction);
            Assert.Equal(1f, Time.timeScale);
            Run("tap ActionCameraOnEnd.resetCamera");
            Assert.False(action.ActionCamera.activeSelf);
            Assert.True(Find("FighterCamera").activeSelf);
        }

        [Fact]
        public void PropsFaceSpinScrollLevelAndGivePoses()
        {
            Play(1, 2);
            Transform slider = Find("WorldSlider").transform, cam = Find("FighterCamera").transform;
            Run("wait 0.02");
            // After one step, WorldSlider's forward axis points at FighterCamera to within 0.01
            // degrees.
            Assert.True(Vector3.Angle(cam.position - slider.position, slider.forward) < 0.01f);

            Transform rotor = Find("Rotor").transform;
            float before = rotor.localEulerAngles.y;
            Run("wait 0.1");
            // The rotor gains 25 degrees in 0.1 s. Mathf.Repeat wraps the expected angle, so a
            // start of 350 is expected to become 15.
            Assert.Equal(Mathf.Repeat(before + 25f, 360f), rotor.localEulerAngles.y, 1);

            Material billboard = Find("Billboard").GetComponent<Renderer>().material;
            // The billboard stores its offset negated, and each 0.02 s step adds 0.6 × 0.02 =
            // 0.012 to the negated value. For example, an offset of -0.5 is expected to become
            // -0.512, and a negated value that reaches 1 is expected to wrap to an offset of 1.
            float next = -billboard.GetTextureOffset("_MainTex").x + 0.6f * 0.02f;
            Run("wait 0.02");
            Assert.Equal(-(next >= 1 ? -1f : next), billboard.GetTextureOffset("_MainTex").x, 3);

            Transform heli = Find("Helicopter").transform;
            heli.localRotation = Quaternion.Euler(10, 20, 30);
            // SetRotaion resets the helicopter's local rotation to identity, whatever rotation it
            // had before.
            Run("tap Heli.SetRotaion");
            Assert.Equal(Quaternion.identity, heli.localRotation);

            PlayerVehicleSpawnPoint exit = Object.FindObjectOfType<PlayerVehicleSpawnPoint>();
            Transform car = Object.FindObjectOfType<PlayerController>().transform;
            // The exit point sits 2.5 units along -x from the car. Its local position is that
            // offset alone, and its rotation matches the car's.
            Assert.Equal(car.position + new Vector3(-2.5f, 0, 0), exit.getPosition());
            Assert.Equal(new Vector3(-2.5f, 0, 0), exit.getLocalPosition());
            Assert.Equal(car.rotation, exit.getRotation());
        }

        [Fact]
        public void TapsPickCubesThroughTheListedCamerasAndLayers()
        {
            Play(1, 1);
            GameObject demo = Find("TouchDemo");
            Renderer first = demo.transform.GetChild(0).GetComponent<Renderer>(), second = demo.transform.GetChild(2).GetComponent<Renderer>();
            // Only the cameras and layers switched on are searched by a tap at the screen centre.
            // With camera 2, the first cube turns red. With camera 3 alone, the second cube is
            // missed until Layer2 is enabled, and the first cube then returns to its base colour.
            Run("tap MultiCameraUI.AddCamera2 true");
            Run("tap EasyTouch.Tap 0.5,0.5,0");
            Assert.Equal(Color.red, first.material.color);

            Run("tap MultiCameraUI.AddCamera2 false");
            Run("tap MultiCameraUI.AddCamera3 true");
            Run("tap EasyTouch.Tap 0.5,0.5,0");
            Assert.NotEqual(Color.red, second.material.color);
            Run("tap MultiLayerUI.Layer2 true");
            Run("tap EasyTouch.Tap 0.5,0.5,0");
            Assert.Equal(Color.red, second.material.color);
            Assert.Equal(new Color(60f / 255f, 143f / 255f, 201f / 255f), first.material.color);

            Run("tap MultiLayerUI.Layer1 true");
            Run("tap MultiLayerUI.Layer3 true");
            Run("tap MultiLayerUI.Layer2 false");
            // With layers 1 and 3 on and layer 2 off, the pickable mask is bits 0, 8 and 10: 1 +
            // 256 + 1024 = 1281.
            Assert.Equal((1 << 0) | (1 << 8) | (1 << 10), (int)EasyTouch.Get3DPickableLayer());
            Run("tap MultiLayerUI.SetAutoSelect false");
            Run("tap MultiLayerUI.SetAutoUpdate false");
            Assert.False(EasyTouch.GetEnableAutoSelect());
            Assert.False(EasyTouch.GetAutoUpdatePickedObject());
        }

        [Fact]
        public void ObiHelperLaysThePathAndPinsBothEnds()
        {
            Play(1, 1);
            ObiRope rope = Find("ObiRope").GetComponent<ObiRope>();
            // The helper lays four control points at height 6. The outer two lie one unit past the
            // inner two along z.
            Assert.Equal(new[] { new Vector3(0, 6, -1), new Vector3(0, 6, 0), new Vector3(0, 6, 10), new Vector3(0, 6, 11) },
                rope.ropePath.controlPoints.ToArray());
            ObiSolver solver = Object.FindObjectOfType<ObiSolver>();
            int first = rope.particleIndices[0], last = rope.particleIndices[rope.particleIndices.Count - 1];
            // More than two particles guarantees that index 1 is an interior particle. The end
            // particles are pinned with inverse mass 0, and the interior particle keeps 1.
            Assert.True(rope.particleIndices.Count > 2);
            Assert.Equal(0f, solver.invMasses[first]);
            Assert.Equal(0f, solver.invMasses[last]);
            Assert.Equal(1f, solver.invMasses[rope.particleIndices[1]]);
        }

        [Fact]
        public void FluidMaterialCopiesItsValues()
        {
            ObiEmitterMaterial material = ScriptableObject.CreateInstance<ObiEmitterMaterial>();
            material.viscosity = 0.5f;
            material.vorticity = 2f;
            Oni.FluidMaterial oni = material.GetEquivalentOniMaterial();
            Assert.Equal(0.5f, oni.viscosity);
            Assert.Equal(2f, oni.vorticity);
            // restDensity and buoyancy are never set by the test, so 1000 and -1 are the
            // material's default values carried into the copy.
            Assert.Equal(1000f, oni.restDensity);
            Assert.Equal(-1f, oni.buoyancy);
        }

        /// <summary>
        /// Yields the integers 1 to n in order, or nothing when n is 0.
        /// </summary>
        static IEnumerator Steps(int n)
        {
            for (int i = 1; i <= n; i++)
                yield return i;
        }

        [Fact]
        public void EditorCoroutineRunsItsFirstStepAtOnceThenOneAFrame()
        {
            // StartCoroutine runs the first step at once, so Result is 1 before any frame has
            // passed. Two frames later the iterator has been exhausted, with Result left at 2.
            EditorCoroutine running = EditorCoroutine.StartCoroutine(Steps(2));
            Assert.False(running.IsDone);
            Assert.Equal(1, running.Result);
            Frames(2);
            Assert.True(running.IsDone);
            Assert.Equal(2, running.Result);
            // An empty iterator is done immediately and its Result stays null.
            EditorCoroutine done = EditorCoroutine.StartCoroutine(Steps(0));
            Assert.True(done.IsDone);
            Assert.Null(done.Result);
        }
    }
}
