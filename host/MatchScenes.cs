// The match: gameScene, the stadiums it loads, the canvas scene and the car and ball prefabs,
// and the result screens of a quick match and a multiplayer match.
using System.Globalization;
using JalderenUtils;
using RensaVex;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// The same name is registered as a scene and handed to GameController as canvasScreenName,
        /// so the canvas the controller asks for is the one GameCanvas builds.
        /// </summary>
        const string CanvasScene = "gameCanvasScene";
        /// <summary>
        /// Sets the ball collider and every height and offset tied to it: the ball starts at 3 (2.5
        /// + 0.5), and the goal trigger begins 5 (2 × 2.5) past the line.
        /// </summary>
        const float BallRadius = 2.5f;

        static void RegisterMatchScenes()
        {
            Engine.AddScene("gameScene", GameScene);
            Engine.AddScene(CanvasScene, GameCanvas);
            // Each lambda captures its own iteration's name, so field3 builds the stadium of
            // field3 and not of the last name in the list.
            foreach (string field in new[] { "field1", "field2", "field3", "field4", "field6", "field9", "field11" })
                Engine.AddScene(field, () => Stadium(field));
            Engine.AddScene("quickMatchFinishedScene", () => OneScript<QuickMatchFinishedSceneScript>("quickMatchFinished"));
            Engine.AddScene("multiplayerMatchFinishedScene", () => OneScript<MultiplayerMatchFinishedSceneScript>("multiplayerMatchFinished"));
        }

        static void GameScene()
        {
            Ball ball = MatchBall();
            // Builds 26 car prefabs, types 0 to 25, in one array that both teams share.
            Transform[] cars = new Transform[26];
            for (int i = 0; i < cars.Length; i++) cars[i] = Engine.ToPrefab(MatchCar(i));

            var cameras = new GameObject("cameraManager");
            CameraManager cameraManager = cameras.AddComponent<CameraManager>();
            var follow = cameras.AddComponent<CameraControllerSmoothFollow>();
            var side = cameras.AddComponent<CameraControllerSideView>();
            var replay = cameras.AddComponent<CameraControllerReplay>();
            GameObject mainCamera = Build.Node("Main Camera", null, new Vector3(0, 10, -20));
            mainCamera.tag = "MainCamera";
            cameraManager.mainCamera = mainCamera.AddComponent<Camera>();
            cameraManager.cameraForwardAngleRotater = mainCamera.AddComponent<CameraForwardAngleRotater>();
            cameraManager.backCamera = follow.backCamera = Build.Node("backCamera", null, Vector3.zero).AddComponent<Camera>();
            cameraManager.cameraControllerSmoothFollow = follow;
            follow.cameraParentTransform = side.cameraParentTransform = replay.cameraParentTransform = mainCamera.transform;
            side.target = ball.transform;

            var indicator = new GameObject("playerSelectedIndicator").AddComponent<PlayerSelectedIndicator>();
            indicator.selectedIndicator = Build.Node("selectedIndicator", indicator.transform, Vector3.zero).AddComponent<MeshRenderer>();
            indicator.jalderenDirectionIndicatorParentTransform = Build.Node("directionParent", indicator.transform, Vector3.zero).transform;
            // Node sets a world position and the indicator sits at the origin, so this child ends
            // 4 units along z, under directionParent.
            indicator.jalderenDirectionIndicatorTransformTakoz = Build.Node("directionTakoz", indicator.jalderenDirectionIndicatorParentTransform, new Vector3(0, 0, 4)).transform;
            indicator.jalderenDirectionIndicatorTransform = Build.Node("direction", indicator.transform, Vector3.zero).transform;
            indicator.jalderenDirectionIndicator = indicator.jalderenDirectionIndicatorTransform.gameObject.AddComponent<MeshRenderer>();
            indicator.normalSelectedIndicatorMaterial = new Material();
            indicator.cathTheBallSelectedIndicatorMaterial = new Material();

            var controller = new GameObject("gameController").AddComponent<GameController>();
            controller.canvasScreenName = CanvasScene;
            controller.startScreenName = "startScene";
            controller.ball = ball;
            // Both teams get the same controller, camera manager, ball and car prefabs; only the
            // name and isMyTeam differ.
            Team myTeam = MatchTeam("myTeam", true, controller, cameraManager, ball, cars);
            Team oppTeam = MatchTeam("oppTeam", false, controller, cameraManager, ball, cars);
            myTeam.opponentTeam = oppTeam;
            oppTeam.opponentTeam = myTeam;
            controller.myTeamAI = myTeam.GetComponent<TeamAI>();
            controller.oppTeamAI = oppTeam.GetComponent<TeamAI>();

            var initializer = new GameObject("gameInitializer").AddComponent<GameInitializer>();
            initializer.myTeam = myTeam;
            initializer.oppTeam = oppTeam;
            initializer.cameraManager = cameraManager;
            initializer.cameraControllerSideView = side;
            initializer.cameraControllerReplay = replay;
            initializer.playerSelectedIndicator = indicator;
            initializer.ball = ball;
            new GameObject("adMob").AddComponent<JalderenAdMobMonoBehaviour>();
            new GameObject("audioMusicManager").AddComponent<JalderenAudioMusicManager>();
        }

        /// <summary>
        /// Each team gets its own flag texture named after it, such as myTeamFlag. A TeamAI on the
        /// same object points back at the controller, and GameScene reads it through GetComponent.
        /// </summary>
        static Team MatchTeam(string name, bool isMyTeam, GameController controller, CameraManager cameraManager, Ball ball, Transform[] cars)
        {
            var go = new GameObject(name);
            Team team = go.AddComponent<Team>();
            team.isMyTeam = isMyTeam;
            team.cameraManager = cameraManager;
            team.ball = ball;
            team.playerPrefabs = cars;
            team.flagTexture = Build.Blank(name + "Flag");
            go.AddComponent<TeamAI>().gameController = controller;
            return team;
        }

        /// <summary>The ball: its name holds "ball"; the main replayer sits on a mesh-only child.</summary>
        static Ball MatchBall()
        {
            // Starts 3 units up, half a unit above where it rests on the ground top at y 0, so it
            // drops and settles.
            var go = Build.Node("ball", null, new Vector3(0, BallRadius + 0.5f, 0));
            var body = go.AddComponent<Rigidbody>();
            body.mass = 20;
            body.drag = 0.3f;
            var sphere = go.AddComponent<SphereCollider>();
            sphere.radius = BallRadius;
            Ball ball = go.AddComponent<Ball>();
            ball.ballRadius = BallRadius;
            ball.ballShadow = Build.Node("ballShadow", null, Vector3.zero).transform;
            // There is one material per surface. Only the ice one lowers friction, and sand
            // bounces least (0.2).
            ball.ballAsphaltPhysicMaterial = new PhysicMaterial { bounciness = 0.6f };
            ball.ballGrassPhysicMaterial = new PhysicMaterial { bounciness = 0.5f };
            ball.ballIcePhysicMaterial = new PhysicMaterial { bounciness = 0.6f, dynamicFriction = 0.05f };
            ball.ballSandPhysicMaterial = new PhysicMaterial { bounciness = 0.2f };
            sphere.material = ball.ballGrassPhysicMaterial;
            // Passing the ball's own world position puts the mesh at the ball's centre with zero
            // local offset.
            GameObject mesh = Build.Node("ballMesh", go.transform, go.transform.position);
            mesh.AddComponent<MeshRenderer>();
            mesh.AddComponent<ObjectReplayer>().isMainObjectReplayer = true;
            return ball;
        }

        /// <summary>
        /// A match car: the body of CarBody with its drive, the game's car scripts and a body
        /// collider whose front lies 1.8 ahead of the pivot, where the carried ball touches it.
        /// </summary>
        static GameObject MatchCar(int type)
        {
            GameObject car = CarBody(type);
            car.AddComponent<Rigidbody>().mass = 1500;
            var player = car.AddComponent<RealisticCarControllerV2Player>();
            player.playerShadow = Build.Node("shadow", car.transform, Vector3.zero).transform;
            car.AddComponent<RealisticCarControllerV2BallMagnet>();
            // 4.3 is the collider's front face at 1.8 plus the ball radius 2.5, which is where the
            // ball's centre lies when it touches the front. The car is at the origin, so this
            // world position is also the local one.
            car.AddComponent<RealisticCarControllerV2TargetChaser>().targetTransform = Build.Node("ballTarget", car.transform, new Vector3(0, 0, 4.3f)).transform;
            car.AddComponent<RealisticCarControllerV2InputController>();
            car.AddComponent<RealisticCarControllerV2CollisionController>();
            var particles = car.AddComponent<RealisticCarControllerV2ParticleController>();
            // The nitro point sits on the back face of the 3.6-long collider (-1.8). The jump
            // point sits near the collider's bottom, which spans y -1.0 to 0.5.
            particles.nitroPoints = new[] { Build.Node("nitroPoint", car.transform, new Vector3(0, 0, -1.8f)).transform };
            particles.jumpPoints = new[] { Build.Node("jumpPoint", car.transform, new Vector3(0, -0.9f, 0)).transform };
            particles.nitroParticle = Engine.ToPrefab(new GameObject("nitroParticle"));
            particles.jumpParticle = Engine.ToPrefab(new GameObject("jumpParticle"));
            car.AddComponent<RCCCarControllerV2>();
            var body = Build.Node("Collider", car.transform, Vector3.zero).AddComponent<BoxCollider>();
            body.center = new Vector3(0, -0.25f, 0);
            body.size = new Vector3(2, 1.5f, 3.6f);
            return car;
        }

        /// <summary>
        /// A stadium sized by the field that plays on it ("14mx25m": width along z, length along
        /// x): my goal at the high-x end, the named points GameInitializer finds, the ground named
        /// "Field", walls, and a goal trigger behind each goal line.
        /// </summary>
        static void Stadium(string scene)
        {
            // The scene name must match the fieldScene of some entry in gFieldList; otherwise
            // Array.Find returns the default value and there is no size to read.
            string size = System.Array.Find(RensaVexFieldManager.getInstance().gFieldList, f => f.fieldScene == scene).sizeText;
            // Example: 14mx25m becomes 14x25 and splits into 14 and 25. A size without an x leaves
            // one part, and reading parts[1] then throws.
            string[] parts = size.Replace("m", "").Split('x');
            // Invariant culture makes a decimal point parse the same under any machine locale.
            float w = float.Parse(parts[0], CultureInfo.InvariantCulture), l = float.Parse(parts[1], CultureInfo.InvariantCulture);
            // For 14x25: hw is 7, hl is 12.5 and goalWidth is 6 + 2.1 = 8.1, so the goal mouth is
            // 8.1 wide and 7 high.
            float hw = w / 2, hl = l / 2, goalWidth = 6 + w * 0.15f, goalHeight = 7, goalDepth = 8, wallHeight = 30;
            Transform root = new GameObject(scene).transform;
            // Places named markers under the stadium root. Inside Stadium, this four-argument
            // local function hides the class's three-argument Point.
            void Point(string name, float x, float y, float z) { Build.Node(name, root, new Vector3(x, y, z)); }
            Point("ortaNokta", 0, 0, 0);
            Point("ballStartPoint", 0, BallRadius + 0.5f, 0);
            Point("myKale", hl, BallRadius, 0);
            Point("opponentKale", -hl, BallRadius, 0);
            // Left and right mirror between the goals: my left lies at -z, and the opponent's left
            // lies at +z.
            Point("myKaleLeft", hl, BallRadius, -goalWidth / 2);
            Point("myKaleRight", hl, BallRadius, goalWidth / 2);
            Point("oppKaleLeft", -hl, BallRadius, goalWidth / 2);
            Point("oppKaleRight", -hl, BallRadius, -goalWidth / 2);
            // Ball's in-field test counts z > myLeft.z + r and x > oppLeft.x + r as inside, so
            // those two corners sit half a unit out, and a ball against a wall stays in.
            Point("myLeftKornerPoint", hl, 0, -hw - 0.5f);
            // With w 14 and l 25, a ball against the left wall has z -7 + 2.5 = -4.5, which is
            // above -7.5 + 2.5 = -5. One against the low-x end has x -10, which is above -13 + 2.5
            // = -10.5. Both therefore count as inside.
            Point("myRightKornerPoint", hl, 0, hw);
            Point("oppLeftKornerPoint", -hl - 0.5f, 0, hw);
            Point("oppRightKornerPoint", -hl - 0.5f, 0, -hw);
            // The camera bounds span the full length in x but only the middle half of the width in
            // z: ±3.5 for w 14.
            Point("cameraEdgeX1", -hl, 0, 0);
            Point("cameraEdgeX2", hl, 0, 0);
            Point("cameraEdgeZ1", 0, 0, hw / 2);
            Point("cameraEdgeZ2", 0, 0, -hw / 2);
            // The side camera sits above and beside the -z side, and farther out on longer fields:
            // for l 25 it is at height 12.5 and z -7 - 10 = -17.
            Point("sideViewCameraPos", 0, l * 0.5f, -hw - l * 0.4f);
            // Sign -1 is the opponent's low-x end and +1 is my high-x end. Putting Left at -sign
            // times hw keeps each team's left on the same side as its goal points.
            foreach ((string side, float sign) in new[] { ("opp", -1f), ("my", 1f) })
            {
                // Middle is 10 inside the goal line and BackGoal is 16 beyond it, 8 behind the
                // net's back. Left and Right are 5 inside the line, at the side walls.
                Point(side + "KaleReplayCameraPosMiddle", sign * (hl - 10), 8, 0);
                Point(side + "KaleReplayCameraPosBackGoal", sign * (hl + goalDepth + 8), 10, 0);
                Point(side + "KaleReplayCameraPosLeft", sign * (hl - 5), 8, -sign * hw);
                Point(side + "KaleReplayCameraPosRight", sign * (hl - 5), 8, sign * hw);
            }
            // Takes opposite corners and sizes the box from their difference, so min must not
            // exceed max on any axis or the size goes negative. The Min and Max calls below order
            // the corners for either sign.
            void Box(string name, Vector3 min, Vector3 max)
            {
                var box = Build.Node(name, root, (min + max) / 2).AddComponent<BoxCollider>();
                box.size = max - min;
            }
            // The ground's top face is at y 0; it is 1 thick and runs 30 past every edge of the
            // pitch.
            Box("Field", new Vector3(-hl - 30, -1, -hw - 30), new Vector3(hl + 30, 0, hw + 30));
            // Side walls are 1 thick, just outside z ±hw, and each runs 1 farther at both ends so
            // the corners close against the end walls.
            Box("KENARCOL_left", new Vector3(-hl - 1, 0, -hw - 1), new Vector3(hl + 1, wallHeight, -hw));
            Box("KENARCOL_right", new Vector3(-hl - 1, 0, hw), new Vector3(hl + 1, wallHeight, hw + 1));
            foreach (float sign in new[] { -1f, 1f })
            {
                // For sign -1 these values run the other way, for example line -12.5, back -20.5
                // and outer -13.5, hence the Min and Max calls.
                float line = sign * hl, back = sign * (hl + goalDepth), outer = sign * (hl + 1);
                // The end wall is 1 thick behind the line: two pieces run from the side walls to
                // the posts, and a lintel sits above goalHeight. This leaves the mouth open at z
                // -4.05 to 4.05 and y 0 to 7 for w 14.
                Box("KENARCOL_end", new Vector3(System.Math.Min(line, outer), 0, -hw), new Vector3(System.Math.Max(line, outer), wallHeight, -goalWidth / 2));
                Box("KENARCOL_end", new Vector3(System.Math.Min(line, outer), 0, goalWidth / 2), new Vector3(System.Math.Max(line, outer), wallHeight, hw));
                Box("KENARCOL_end", new Vector3(System.Math.Min(line, outer), goalHeight, -goalWidth / 2), new Vector3(System.Math.Max(line, outer), wallHeight, goalWidth / 2));
                float near = System.Math.Min(line, back), far = System.Math.Max(line, back);
                // The net has a back panel 1 thick beyond back, plus two side panels and a roof
                // from the line to the back, each reaching 1 past the mouth's edges.
                Box("goalNet", new Vector3(System.Math.Min(back, back + sign), 0, -goalWidth / 2 - 1), new Vector3(System.Math.Max(back, back + sign), goalHeight + 1, goalWidth / 2 + 1));
                Box("goalNet", new Vector3(near, 0, -goalWidth / 2 - 1), new Vector3(far, goalHeight + 1, -goalWidth / 2));
                Box("goalNet", new Vector3(near, 0, goalWidth / 2), new Vector3(far, goalHeight + 1, goalWidth / 2 + 1));
                Box("goalNet", new Vector3(near, goalHeight, -goalWidth / 2), new Vector3(far, goalHeight + 1, goalWidth / 2));
                // The trigger begins a ball's width past the line: a goal is a ball wholly over it.
                float depth = goalDepth - 2 * BallRadius;
                // With a depth of 3, the box runs from hl + 5 to hl + 8, out to the back net. For
                // hl 12.5 that is x 17.5 to 20.5, centred at 19, filling y 0 to 7 and the full
                // mouth width.
                var trigger = Build.Node(sign > 0 ? "myGoal" : "oppGoal", root, new Vector3(sign * (hl + 2 * BallRadius + depth / 2), goalHeight / 2, 0));
                var box = trigger.AddComponent<BoxCollider>();
                box.size = new Vector3(depth, goalHeight, goalWidth);
                box.isTrigger = true;
                // Only the high-x trigger, named myGoal, is flagged isMyTeamCollider.
                trigger.AddComponent<GoalCollider>().isMyTeamCollider = sign > 0;
            }
        }

        static void GameCanvas()
        {
            Transform canvas = Build.Ui<Canvas>("gameCanvas", null).transform;
            new GameObject("eventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();

            GameObject inputs = Build.Ui("inputManager", canvas);
            InputManager inputManager = inputs.AddComponent<InputManager>();
            inputManager.backGroundLoaders = new Sprite[9];
            for (int i = 0; i < 9; i++) inputManager.backGroundLoaders[i] = Build.BlankSprite("loader" + i);
            var panels = new GameObject[5];
            // All five controllers live on the inputManager object. Their order matters, since
            // below index 0 is cast to the gas slider, 1 to the joystick and 2 to the steering
            // wheel.
            InputController[] controllers = {
                inputs.AddComponent<InputControllerAcceleratorWithGasSlider>(), inputs.AddComponent<InputControllerJoystick>(),
                inputs.AddComponent<InputControllerSteeringWheel>(), inputs.AddComponent<InputControllerAccelerator>(),
                inputs.AddComponent<InputControllerSteeringButtons>() };
            for (int i = 0; i < 5; i++)
            {
                // Each panel is named from its type, so InputControllerJoystick gives
                // panelInputJoystick; panels[i] belongs to controllers[i].
                panels[i] = Build.Ui("panelInput" + controllers[i].GetType().Name.Replace("InputController", ""), canvas);
                // the press-ball button, found by its name under a finger: bottom right, or bottom left where the gas slider is
                controllers[i].pressKickButton = Place(Build.Ui<Image>("btpr", panels[i].transform), i == 0 ? 140 : 1140, 140, 160, 160);
                // Wire runs after pressKickButton is set, so it keeps that button and only creates
                // the still-empty fields under this controller's own panel.
                Build.Wire(controllers[i], panels[i].transform);
            }
            // the joystick: the paddle follows a finger on imjoy, 300 px wide round its background at (220, 220)
            var joystick = (InputControllerJoystick)controllers[1];
            Place(Build.Ui<Image>("imjoy", panels[1].transform), 220, 220, 300, 300);
            // backGround and paddle exist only after the Wire call above, and they are placed at
            // the same point as imjoy.
            Place(joystick.backGround, 220, 220, 200, 200);
            Place(joystick.paddle, 220, 220, 80, 80);
            // the gas slider at x 1140: imjoy over its track, paddle stops at y 120 and 440 (480 without ads), centre y 300
            var slider = (InputControllerAcceleratorWithGasSlider)controllers[0];
            Place(Build.Ui<Image>("imjoy", panels[0].transform), 1140, 300, 160, 440);
            Place(slider.backGround, 1140, 300, 100, 400);
            Place(slider.paddleMinY, 1140, 120, 100, 10);
            Place(slider.paddleMaxYWithads, 1140, 440, 100, 10);
            Place(slider.paddleMaxYWithoutAds, 1140, 480, 100, 10);
            // The paddle starts at y 440, on the top stop used with ads.
            Place(slider.paddle, 1140, 440, 100, 60);
            SteeringWheel wheel = Build.Ui<SteeringWheel>("steeringWheel", panels[2].transform);
            Place(wheel.gameObject.AddComponent<Image>(), 220, 220, 300, 300);
            ((InputControllerSteeringWheel)controllers[2]).steeringWheel = wheel;

            GameUIController ui = Build.Ui<GameUIController>("gameUIController", canvas);
            ui.panelInputs = panels;
            ui.backCameraDistanceSlider = Build.Ui<Slider>("backCameraDistanceSlider", canvas);
            ui.backCameraDistanceSlider.minValue = 7;
            ui.backCameraDistanceSlider.maxValue = 22;
            GameObject crash = Build.Ui("crashScoreText", null);
            crash.AddComponent<CrashScoreText>().textCrashScore = Build.Ui<Text>("textCrashScore", crash.transform);
            ui.crashScoreTextTransform = Engine.ToPrefab(crash);
            // Runs after panelInputs, the slider and crashScoreTextTransform are set, so Wire
            // keeps them and fills only the rest under the canvas.
            Build.Wire(ui, canvas);
            // Wire made the alert texts children of the canvas. They can move under their panels
            // only once both exist, so these two lines must follow Wire.
            ui.textGameRoundStartingAlert.transform.SetParent(ui.panelRoundStart.transform);
            ui.textGameRoundEndingAlert.transform.SetParent(ui.panelRoundEnd.transform);

            Build.Wire(Build.Ui<ShootPassPowerProgressBar>("ShootPassPowerProgressBar", canvas), canvas);
        }

        /// <summary>Lays a UI element out at that screen point (1280x720, origin bottom left) with that size.</summary>
        static T Place<T>(T element, float x, float y, float width, float height) where T : Component
        {
            // The cast below needs the element to sit on a RectTransform; every element made by
            // Build.Ui has one.
            element.transform.position = new Vector3(x, y, 0);
            ((RectTransform)element.transform).sizeDelta = new Vector2(width, height);
            return element;
        }
    }
}
