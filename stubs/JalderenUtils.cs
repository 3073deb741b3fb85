// Stand-ins for the maker's service library (namespace JalderenUtils): sign-in and leaderboards
// (JalderenSocialUtil), ads (JalderenAdMobMonoBehaviour) and music (JalderenAudioMusicManager).
// Nothing is sent anywhere: they print what they are asked and keep what they must answer.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalderenUtils
{
    public class JalderenSocialUtil
    {
        static JalderenSocialUtil instance;
        /// <summary>Every score reported this run, with its leaderboard.</summary>
        public readonly List<(int score, string board)> reportedScores = new List<(int, string)>();

        public static JalderenSocialUtil getInstance() => instance ?? (instance = new JalderenSocialUtil());

        public void authenticate() { Console.WriteLine("sign-in: authenticate asked (stand-in, nothing sent)"); }
        public void showLeaderBoards() { Console.WriteLine("sign-in: leaderboards asked (stand-in, nothing sent)"); }
        public void reportScore(int score, string boardId)
        {
            reportedScores.Add((score, boardId));
            Console.WriteLine("sign-in: score " + score + " reported to " + boardId + " (stand-in, nothing sent)");
        }
    }

    public class JalderenAdMobMonoBehaviour : MonoBehaviour
    {
        public void showAds() { Console.WriteLine("ads: show banner (stand-in, shows nothing)"); }
        public void hideAds() { Console.WriteLine("ads: hide banner (stand-in)"); }
        public void requestInterstital() { Console.WriteLine("ads: interstitial requested (stand-in, never ready)"); }
        public bool isInterstitalReady() => false;
        public void displayInterstital() { Console.WriteLine("ads: display interstitial (stand-in, shows nothing)"); }
    }

    public class JalderenAudioMusicManager : MonoBehaviour
    {
        public bool isMusicOn = true;
        public bool isSoundOn = true;
        public void switchMusicPref() { isMusicOn = !isMusicOn; }
        public void switchSoundPref() { isSoundOn = !isSoundOn; }
    }
}
