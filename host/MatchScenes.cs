// The match: gameScene, the stadiums it loads, the canvas scene and the car and ball prefabs.
using RensaVex;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterMatchScenes()
        {
        }
    }
}
