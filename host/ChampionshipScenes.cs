// The championship's own screens: the result of a day, the group and knock-out tables, and the
// final result of the cup.
using System.Linq;
using RensaVex;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Binds four scene names: the two result screens need only OneScript, while the group and
        /// knock-out tables also fill their script's item fields through a setup action.
        /// </summary>
        static void RegisterChampionshipScenes()
        {
            Engine.AddScene("championShipMatchFinishedScene", () => OneScript<ChampionShipMatchFinishedSceneScript>("championShipMatchFinished"));
            Engine.AddScene("championShipFinalsFinishedScene", () => OneScript<ChampionShipFinalsFinishedSceneScript>("championShipFinalsFinished"));
            Engine.AddScene("tableGroupsScene", TableGroupsScene);
            Engine.AddScene("tableFinalsScene", TableFinalsScene);
        }

        /// <summary>A screen that is one script: its prefabs set up first, then its texts and images wired.</summary>
        static void OneScript<T>(string name, System.Action<T> setup = null) where T : MonoBehaviour
        {
            T script = Build.Ui<T>(name, MenuCanvas().transform);
            // Setup runs before Wire, so the fields it fills are already set when the script is
            // wired against its parent canvas.
            setup?.Invoke(script);
            Build.Wire(script, script.transform.parent);
        }

        static void TableGroupsScene() => OneScript<TableGroupsSceneScript>("tableGroups", script =>
        {
            // Both items are built with no parent and passed to Prefab, so they are kept as
            // templates rather than shown on the canvas.
            script.groupTeamItem = Prefab(Build.Ui<GroupsTableTeamItem>("groupTeam", null));
            script.groupMatchItem = Prefab(Build.Ui<GroupsTableMatchItem>("groupMatch", null));
        });

        static void TableFinalsScene() => OneScript<TableFinalsSceneScript>("tableFinals", script =>
        {
            // Round("quarterFinalsMatch", 4) builds quarterFinalsMatch0 to quarterFinalsMatch3
            // under the script's transform, wires each with a null parent, and returns them in
            // index order.
            FinalsTableMatchItem[] Round(string name, int matches) => Enumerable.Range(0, matches)
                .Select(i => Build.Wire(Build.Ui<FinalsTableMatchItem>(name + i, script.transform), null)).ToArray();
            // The five rounds make 8 + 4 + 2 + 1 + 1 = 16 match slots in all.
            script.gRound16MatchList = Round("round16Match", 8);
            script.gQuarterFinalsMatchList = Round("quarterFinalsMatch", 4);
            script.gSemiFinalsMatchList = Round("semiFinalsMatch", 2);
            script.g3rdFinalsMatchList = Round("thirdPlaceMatch", 1);
            script.gFinalsMatchList = Round("finalsMatch", 1);
        });
    }
}
