// The components that no scene of the match places, each run through its own code on small
// objects built here, with frames of the engine stand-in.
using System.Linq;
using System.Reflection;
using Host;
using RensaVex;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;
using static Tests.Harness;

namespace Tests
{
    /// <summary>
    /// Checks the smooth-follow camera and the two timed components from the standard utility
    /// scripts. Each runs on objects built in the test and is driven by engine frames.
    /// </summary>
    public class UtilityTests
    {
        /// <summary>
        /// Writes an instance field by name through reflection, public or not, so a test can fill
        /// serialized fields that have no setter. A name with no matching field makes GetField
        /// return null, and the SetValue call then throws.
        /// </summary>
        internal static void Set(object script, string field, object value) =>
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(script, value);

        /// <summary>
        /// The target sits at (20, 0, 0), turned to face +x. The camera starts at the origin with
        /// both dampings at 2.
        /// </summary>
        [Fact]
        public void SmoothFollowTakesTheTargetsYawAndHeightDampedThenSettlesBehindItAtItsDistance()
        {
            Boot();
            Transform target = Build.Node("target", null, new Vector3(20, 0, 0)).transform;
            target.rotation = Quaternion.Euler(0, 90, 0);
            SmoothFollow follow = Build.Node("camera", null, Vector3.zero).AddComponent<SmoothFollow>();
            Set(follow, "target", target);
            Set(follow, "rotationDamping", 2f);
            Set(follow, "heightDamping", 2f);

            // Both first-frame expectations are 4% of the way to the goal: 0.2 is 4% of the final
            // height 5, and 3.6° is 4% of the target's 90° yaw.
            Engine.Frame();
            Assert.Equal(0.2f, follow.transform.position.y, 3);
            Assert.Equal(3.6f, follow.transform.eulerAngles.y, 1);
            // After five seconds the camera should rest 10 units behind the target along its
            // facing and 5 up, at (10, 5, 0), looking at it to within half a degree.
            Engine.Run(5);
            Vector3 p = follow.transform.position;
            Assert.True(Vector3.Distance(new Vector3(10, 5, 0), p) < 0.05f, p.ToString());
            Assert.True(Vector3.Angle(follow.transform.forward, target.position - p) < 0.5f);
        }

        /// <summary>
        /// Each entry acts on its own object at its own delay: the two one-second entries together,
        /// the destroy at two seconds and the reload at three.
        /// </summary>
        [Fact]
        public void TimedObjectActivatorCarriesOutEachEntryAfterItsDelayFromAwake()
        {
            Boot();
            GameObject shown = Build.Node("shown", null, Vector3.zero), hidden = Build.Node("hidden", null, Vector3.zero), gone = Build.Node("gone", null, Vector3.zero);
            shown.SetActive(false);
            var go = new GameObject("activator");
            // Adding the component to an inactive object holds back its Awake until the object is
            // activated, so the entry list is filled in before the delays start counting.
            go.SetActive(false);
            TimedObjectActivator activator = go.AddComponent<TimedObjectActivator>();
            activator.entries.entries = new[] {
                new TimedObjectActivator.Entry { target = shown, action = TimedObjectActivator.Action.Activate, delay = 1 },
                new TimedObjectActivator.Entry { target = hidden, action = TimedObjectActivator.Action.Deactivate, delay = 1 },
                new TimedObjectActivator.Entry { target = gone, action = TimedObjectActivator.Action.Destroy, delay = 2 },
                new TimedObjectActivator.Entry { action = TimedObjectActivator.Action.ReloadLevel, delay = 3 } };
            go.SetActive(true);

            // 0.9 s is just short of the first delay, and 1.1 s is just past it.
            Engine.Run(0.9f);
            Assert.False(shown.activeSelf);
            Assert.True(hidden.activeSelf);
            Engine.Run(0.2f);
            Assert.True(shown.activeSelf);
            Assert.False(hidden.activeSelf);
            // A destroyed object compares equal to null through the engine's overloaded equality,
            // which is how these checks see a destroy.
            Assert.True(gone != null);
            Engine.Run(1);
            Assert.True(gone == null);
            // At 2.1 s the activator itself still exists. One more second passes the targetless
            // reload entry's delay: only the start scene is loaded, its script is present, and the
            // activator is gone with the old scene.
            Assert.True(go != null);
            Engine.Run(1);
            Assert.True(go == null);
            Assert.Equal(new[] { "startScene" }, Engine.loadedScenes);
            Assert.NotNull(Object.FindObjectOfType<StartSceneScript>());
        }

        /// <summary>
        /// The destructor is set to 1.5 s with child detaching on, so the child must outlive its
        /// parent and end up with no parent.
        /// </summary>
        [Fact]
        public void TimedObjectDestructorDestroysItsObjectAfterItsTimeAndLetsTheChildrenGo()
        {
            Boot();
            var go = new GameObject("destructor");
            GameObject child = Build.Node("child", go.transform, Vector3.zero);
            // The same inactive-first order as in the activator test, so both private fields are
            // set before the component wakes.
            go.SetActive(false);
            TimedObjectDestructor destructor = go.AddComponent<TimedObjectDestructor>();
            Set(destructor, "m_DetachChildren", true);
            Set(destructor, "m_TimeOut", 1.5f);
            go.SetActive(true);

            // 1.4 s and 1.6 s bracket the 1.5 s timeout.
            Engine.Run(1.4f);
            Assert.True(go != null);
            Engine.Run(0.2f);
            Assert.True(go == null);
            Assert.True(child != null);
            Assert.Null(child.transform.parent);
        }
    }

    /// <summary>
    /// Components that stand alone, each given only the objects it reads and stepped through time.
    /// </summary>
    public class LooseComponentTests
    {
        [Fact]
        public void RotateTurnsItsObjectTenDegreesASecondAboutY()
        {
            Boot();
            Rotate rotate = Build.Node("sign", null, Vector3.zero).AddComponent<Rotate>();
            // Three seconds at ten degrees a second give the expected 30° of yaw.
            Engine.Run(3);
            Assert.Equal(30, rotate.transform.eulerAngles.y, 1);
        }

        [Fact]
        public void BlinkerFadesItsImageOutInASecondAndBackInTheNext()
        {
            Boot();
            Blinker blinker = Build.Node("blinker", null, Vector3.zero).AddComponent<Blinker>();
            blinker.myImage = Build.Ui<Image>("image", null);
            // Half a second in, alpha is about 0.5; at one second it is near zero; by two seconds
            // it is back near one, which matches a fade of one second each way.
            Engine.Run(0.5f);
            Assert.Equal(0.5f, blinker.myImage.color.a, 1);
            Engine.Run(0.5f);
            Assert.True(blinker.myImage.color.a < 0.03f);
            Engine.Run(1);
            Assert.True(blinker.myImage.color.a > 0.95f);
        }

        [Fact]
        public void ClothSimulationSwaysItsChildrenWhileTheBodyTurnsAndTheSwayDiesOutOnceItStops()
        {
            Boot();
            ClothSimulation cloth = Build.Node("flag", null, Vector3.zero).AddComponent<ClothSimulation>();
            // Four segments rest at local x = 0, 1, 2, 3 under the cloth object, so segment i's
            // rest x is i.
            Transform[] segments = Enumerable.Range(0, 4).Select(i => Build.Node("segment" + i, cloth.transform, new Vector3(i, 0, 0)).transform).ToArray();
            // The body is a separate rigidbody spun at 2 rad/s about y with gravity off, so only
            // its turning can move the segments.
            cloth.body = Build.Node("body", null, Vector3.zero).AddComponent<Rigidbody>();
            cloth.body.useGravity = false;
            cloth.body.angularVelocity = new Vector3(0, 2, 0);
            // Runs 50 frames and returns the largest distance any segment's local x strayed from
            // its rest value i over those frames.
            float Sway()
            {
                float most = 0;
                for (int f = 0; f < 50; f++) { Engine.Frame(); for (int i = 0; i < 4; i++) most = Mathf.Max(most, Mathf.Abs(segments[i].localPosition.x - i)); }
                return most;
            }

            Assert.True(Sway() > 0.06f);
            // Stopping the spin and waiting five seconds lets the sway settle. The next 50 frames
            // must stay under 0.008 and leave segment 1 exactly where it was.
            cloth.body.angularVelocity = Vector3.zero;
            Engine.Run(5);
            Vector3 last = segments[1].localPosition;
            Assert.True(Sway() < 0.008f);
            Assert.Equal(last, segments[1].localPosition);
        }

        [Fact]
        public void DebugInfoWritesTheSteeringWheelsInputAngleAndPressedState()
        {
            Boot();
            DebugInfo info = Build.Node("debugInfo", null, Vector3.zero).AddComponent<DebugInfo>();
            info.debugText = Build.Ui<Text>("debugText", null);
            info.steeringWheelController = Build.Ui<SteeringWheel>("wheel", null);
            // Dragging from (0, 100) to (100, 0) turns the wheel and leaves it pressed, so the
            // text ends in "Pressed: True".
            info.steeringWheelController.OnBeginDrag(new PointerEventData(null) { position = new Vector2(0, 100) });
            info.steeringWheelController.OnDrag(new PointerEventData(null) { position = new Vector2(100, 0) });
            Engine.Frame();
            SteeringWheel wheel = info.steeringWheelController;
            // The expected text is built from the wheel's own getters, so this checks the layout
            // of the line, not the angle's value.
            Assert.Equal("Input value: " + wheel.GetInput() + " Angle value: " + wheel.GetAngle() + " Pressed: True", info.debugText.text);
        }

        [Fact]
        public void TheOldBallJoinsACarThroughItsJointFollowsItAndWaitsHalfASecondAfterARelease()
        {
            Boot();
            GameObject ballObject = Build.Node("ball", null, new Vector3(0, 3, 0));
            ballObject.AddComponent<Rigidbody>().useGravity = false;
            ConfigurableJoint joint = ballObject.AddComponent<ConfigurableJoint>();
            BallOldWithConfigurableJoint ball = ballObject.AddComponent<BallOldWithConfigurableJoint>();
            ball.floor = Build.Node("floor", null, Vector3.zero).transform;
            ball.corners = new[] { new Vector3(50, 0, -30), new Vector3(0, 0, 30), new Vector3(-50, 0, 0) }.Select(p => Build.Node("corner", null, p).transform).ToArray();
            // The car starts 10 units along x at the ball's height, also without gravity, and one
            // second passes before any connect call.
            Rigidbody car = Build.Node("car", null, new Vector3(10, 3, 0)).AddComponent<Rigidbody>();
            car.useGravity = false;
            Engine.Run(1);

            // The first call joins the car through the joint. Driving the car 5 units along z for
            // a second must carry the ball to within 0.01 of it and lock the joint's x motion.
            ball.connectBallToRigidBody(car);
            Assert.Equal(car, joint.connectedBody);
            car.velocity = new Vector3(0, 0, 5);
            Engine.Run(1);
            Assert.True(Vector3.Distance(car.position, ball.transform.position) < 0.01f);
            Assert.Equal(ConfigurableJointMotion.Locked, joint.xMotion);

            // A second call with the same car while joined releases it. For the next half second
            // further calls do nothing, even with the car moved away, and the ball stays at x =
            // 10, where it was let go. Only after 0.6 s does a call join again.
            ball.connectBallToRigidBody(car);
            Assert.Null(joint.connectedBody);
            car.position = new Vector3(30, 3, 5);
            ball.connectBallToRigidBody(car);
            Assert.Null(joint.connectedBody);
            Engine.Run(0.1f);
            Assert.Equal(10, ball.transform.position.x, 2);
            Engine.Run(0.5f);
            ball.connectBallToRigidBody(car);
            Assert.Equal(car, joint.connectedBody);
        }

        [Fact]
        public void TextureCombineBlendsAnOverlayOntoACopyInEachOrientationAndTurnsIt()
        {
            Color red = new Color(1, 0, 0), blue = new Color(0, 0, 1), green = new Color(0, 1, 0), white = new Color(1, 1, 1), black = new Color(0, 0, 0);
            Texture2D Texture(int w, int h, params Color[] pixels) { var t = new Texture2D(w, h); t.SetPixels(pixels); return t; }
            // A solid red 4×4 background, and a 2×2 overlay whose pixels in SetPixels order, row
            // by row from (0, 0), are blue, green, white and black.
            Texture2D background = Texture(4, 4, Enumerable.Repeat(red, 16).ToArray());
            Texture2D overlay = Texture(2, 2, blue, green, white, black);

            // The half-transparent blue overlay is placed at (3, 3), so only that corner pixel
            // lies under it. Its colour is halfway between red and blue, and its alpha is 0.75,
            // the mean of 1 and 0.5. Pixel (2, 2) stays red, and the background is unchanged, so
            // the blend goes to a copy.
            Texture2D half = TextureCombineUtility.CombineTextures(background, Texture(2, 2, Enumerable.Repeat(new Color(0, 0, 1, 0.5f), 4).ToArray()), 3, 3);
            Assert.Equal(new Color(0.5f, 0, 0.5f, 0.75f), half.GetPixel(3, 3));
            Assert.Equal(red, half.GetPixel(2, 2));
            Assert.Equal(red, background.GetPixel(3, 3));

            // Places the overlay at (1, 1) with orientation z and reads back the 2×2 block it
            // covers, in the overlay's own pixel order.
            Color[] Block(int z)
            {
                Texture2D t = TextureCombineUtility.CombineTextures2(background, overlay, new Vector3(1, 1, z));
                return new[] { t.GetPixel(1, 1), t.GetPixel(2, 1), t.GetPixel(1, 2), t.GetPixel(2, 2) };
            }
            // z = 0 keeps the order, 1 mirrors left to right, 2 mirrors top to bottom, and 3 does
            // both, a half turn.
            Assert.Equal(new[] { blue, green, white, black }, Block(0));
            Assert.Equal(new[] { green, blue, black, white }, Block(1));
            Assert.Equal(new[] { white, black, blue, green }, Block(2));
            Assert.Equal(new[] { black, white, green, blue }, Block(3));

            // With z = 4, a 2×1 row of blue and green placed at (0, 0) comes out as a column: blue
            // at (0, 0) and green at (0, 1), with (1, 0) left red.
            Texture2D turned = TextureCombineUtility.CombineTextures2(background, Texture(2, 1, blue, green), new Vector3(0, 0, 4));
            Assert.Equal(new[] { blue, green, red }, new[] { turned.GetPixel(0, 0), turned.GetPixel(0, 1), turned.GetPixel(1, 0) });
        }
    }

    /// <summary>
    /// Covers the driver-view camera and three input sources, each built by hand rather than taken
    /// from a scene.
    /// </summary>
    public class DriverViewAndInputTests
    {
        [Fact]
        public void TheDriverViewSitsAtTheTargetsFrontPivotAndLooksAheadOnceTheLevelIsLoaded()
        {
            Boot();
            CameraControllerDriverView view = new GameObject("cameraManager").AddComponent<CameraControllerDriverView>();
            view.cameraParentTransform = Build.Node("Main Camera", null, Vector3.zero).transform;
            // The car at (10, 0, 5) faces +x, and its front pivot sits 1.2 up and 0.5 forward in
            // the car's own space.
            Transform car = Build.Node("car", null, new Vector3(10, 0, 5)).transform;
            car.rotation = Quaternion.Euler(0, 90, 0);
            Build.Node("pivot", car, Vector3.zero).AddComponent<DriverViewFrontPivot>().transform.localPosition = new Vector3(0, 1.2f, 0.5f);
            // One frame lets the new objects start before the target is set and the level is
            // flagged as loaded.
            Engine.Frame();
            view.setTarget(car);
            RensaVexGameGlobals.getInstance().levelLoaded = true;

            // The first update leaves the camera parent at the origin; only the second places it
            // at the pivot with the car's rotation.
            view.updateCamPos();
            Assert.Equal(Vector3.zero, view.cameraParentTransform.position);
            view.updateCamPos();
            // the pivot's offset turned with the car, which faces +x
            Assert.Equal(new Vector3(10.5f, 1.2f, 5), view.cameraParentTransform.position);
            Assert.Equal(car.rotation, view.cameraParentTransform.rotation);
            Assert.Equal(ECameraControllerType.DRIVER_VIEW, ((ICameraController)view).getCameraControllerType());
        }

        [Fact]
        public void TheKeyboardTurnsTheAxesAndTheResetKeyIntoUserInputs()
        {
            Boot();
            IInputController keyboard = new GameObject("inputManager").AddComponent<InputControllerKeyboard>();
            Engine.Frame();
            // Vertical at -2 means reversing: forward input reads 0 and reverse reads 1, not 2.
            // Horizontal passes through as steering, Jump becomes the handbrake, and Return held
            // down asks for a reset.
            Input.axes["Horizontal"] = -0.5f;
            Input.axes["Vertical"] = -2;
            Input.axes["Jump"] = 1;
            Input.keysDown.Add(KeyCode.Return);

            UserInputs inputs = keyboard.getUserInputs();
            Assert.Equal((-0.5f, 0f, 1f, 1f, true), (inputs.steerInput, inputs.forwardInput, inputs.reverseInput, inputs.handbrakeInput, inputs.m_doReset));
            Assert.Equal(EInputControllerType.KEYBOARD, inputs.inputControllerType);
            // With the key released and Vertical at 0.7, forward takes the value, reverse drops to
            // 0 and no reset is asked for.
            Input.keysDown.Clear();
            Input.axes["Vertical"] = 0.7f;
            inputs = keyboard.getUserInputs();
            Assert.Equal((0.7f, 0f, false), (inputs.forwardInput, inputs.reverseInput, inputs.m_doReset));
        }

        [Fact]
        public void TheJoystickAndTheGasSliderFollowADragAndTheJoystickCentresWhenLetGo()
        {
            Boot();
            // Builds a pointer event at a screen position, with its event system left null.
            PointerEventData At(float x, float y) => new PointerEventData(null) { position = new Vector2(x, y) };
            RensaVexJoystick joystick = Build.Ui<RensaVexJoystick>("joystick", null);
            joystick.backGround = Build.Ui<Image>("backGround", joystick.transform);
            joystick.paddle = Build.Ui<Image>("paddle", joystick.transform);
            // The joystick is centred at (200, 150). The gas slider is centred at (1000, 200) with
            // a 60×300 background, so half its height is 150.
            joystick.transform.position = new Vector3(200, 150, 0);
            RensaVexGasSlider slider = Build.Ui<RensaVexGasSlider>("gasSlider", null);
            slider.backGround = Build.Ui<Image>("backGround", slider.transform);
            slider.backGround.rectTransform.sizeDelta = new Vector2(60, 300);
            slider.paddle = Build.Ui<Image>("paddle", slider.transform);
            slider.transform.position = new Vector3(1000, 200, 0);
            Engine.Frame();

            // A drag to (260, 120) gives the offset from the centre, (60, -30), as the direction.
            // Ending the drag zeroes it and puts the paddle back at the centre.
            joystick.OnBeginDrag(At(200, 150));
            joystick.OnDrag(At(260, 120));
            Assert.Equal(new Vector3(60, -30, 0), joystick.direction);
            joystick.OnEndDrag(At(260, 120));
            Assert.Equal(Vector3.zero, joystick.direction);
            Assert.Equal(new Vector3(200, 150, 0), joystick.paddle.rectTransform.position);

            // Dragged 75 px up and 100 px right, the slider reports 75 / 150 = 0.5 on y and
            // nothing on x, and its paddle keeps x = 1000, so only vertical motion counts.
            slider.OnBeginDrag(At(1000, 200));
            slider.OnDrag(At(1100, 275));
            Assert.Equal(new Vector3(0, 0.5f, 0), slider.direction);
            Assert.Equal(1000, slider.paddle.rectTransform.position.x);
        }
    }
}
