/*
 * Builds one entry in a team selection list. setFootballTeam stores the team, shows its long name
 * and loads its flag. selectTeam passes the stored team to the scene script, so setFootballTeam
 * must run first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RensaVex
{
    public class TeamSelectItem : MonoBehaviour
    {
        public FootballTeam footballTeam;
        public TeamSelectSceneScript teamSelectSceneScript;
        public Text teamName;
        public Image flagImage;

        public void setFootballTeam(FootballTeam footballTeam)
        {
            this.footballTeam = footballTeam;
            teamName.text = this.footballTeam.longName;
            // Flag resource names are flagId + 1, so flagId 0 loads teams/flags/1.
            Texture2D flagTexture = (Texture2D)Resources.Load("teams/flags/" + (footballTeam.flagId + 1), typeof(Texture2D));
            Sprite flagSprite = Sprite.Create(flagTexture, new Rect(0, 0, flagTexture.width, flagTexture.height), new Vector2(0.5f, 0.5f));
            flagImage.sprite = flagSprite;
        }

        public void selectTeam()
        {
            teamSelectSceneScript.selectTeam(footballTeam);
        }
    }
}
