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
