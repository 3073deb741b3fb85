// Boots the game as the host does, on a PlayerPrefs file of its own, and runs host commands.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public static class Harness
    {
        /// <summary>A fresh run on a new, empty prefs file.</summary>
        public static void Boot()
        {
            PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "rensavex-tests", Guid.NewGuid() + ".txt");
            UnityEngine.Random.InitState(7);
            Shell.Boot();
        }

        /// <summary>Starts the program again on the same prefs file, as a second run would.</summary>
        public static void Restart() { Shell.Boot(); }

        /// <summary>Runs a command that must succeed and returns the screen after it.</summary>
        public static string Do(string command)
        {
            string error = Shell.Run(command);
            Assert.True(error == null, command + " -> " + error);
            return Shell.Screen();
        }
    }
}
