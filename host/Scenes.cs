// Registers one builder per scene name. A scene whose builder isn't written yet is simply not
// registered: loading it ends the command with an error that names it.
using RensaVex;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public static void Register()
        {
            Engine.AddScene("startScene", StartScene);
            RegisterMenuScenes();
            RegisterMatchScenes();
            RegisterChampionshipScenes();
        }

        /// <summary>
        /// The body of car n (0..25) as the briefing and garage show it: a chassis renderer and the
        /// texture setter that dresses it; the match prefab adds the drive and the colliders.
        /// </summary>
        public static GameObject CarBody(int type)
        {
            string name = "car" + (type + 1).ToString("00");
            var car = new GameObject(name);
            var chassis = Build.Node("chassis", car.transform, Vector3.zero).AddComponent<MeshRenderer>();
            chassis.material = new Material();
            var setter = car.AddComponent<RealisticCarControllerV2TextureSetter>();
            setter.chassisRenderer = chassis;
            setter.textureNames = new[] { name, name + "_trim" };
            return car;
        }

        static void StartScene()
        {
            Transform canvas = Build.Ui<Canvas>("Canvas", null).transform;
            var script = Build.Ui<StartSceneScript>("startSceneScript", canvas);
            Build.Wire(script, canvas);
            script.continueChampShipButton.gameObject.AddComponent<UnityEngine.UI.Button>();
        }
    }
}
