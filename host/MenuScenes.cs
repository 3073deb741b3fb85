// The screens before a match: team select, field select (with its preview scenes), briefing,
// garage, and the store and buy popups they open.
using RensaVex;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterMenuScenes()
        {
        }
    }
}
