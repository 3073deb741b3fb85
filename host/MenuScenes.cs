// The screens before a match: team select, field select (with its preview scenes), briefing,
// garage, and the store and buy popups they open.
using System.Linq;
using RensaVex;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void RegisterMenuScenes()
        {
            Engine.AddScene("teamSelectScene", TeamSelectScene);
            Engine.AddScene("fieldSelectScene", FieldSelectScene);
            // Each field also gets a preview scene named with an _ffs suffix, such as field3_ffs.
            foreach (string field in new[] { "field1", "field2", "field3", "field4", "field6", "field9", "field11" })
                Engine.AddScene(field + "_ffs", () => FieldPreview(field));
            Engine.AddScene("briefingScene", BriefingScene);
            Engine.AddScene("garageScene", GarageScene);
        }

        static void TeamSelectScene()
        {
            Canvas canvas = MenuCanvas();
            var script = Build.Ui<TeamSelectSceneScript>("teamSelectSceneScript", canvas.transform);
            script.mainCanvas = canvas;
            script.parentPanel = Grid(canvas);
            // Prefab wires the item's own fields under the item itself before it is stored, so the
            // prefab holds those children.
            script.teamSelectItem = Prefab(Build.Ui<TeamSelectItem>("teamSelectItem", null));
            // Wire comes after mainCanvas, parentPanel and teamSelectItem are set, so it keeps
            // them and only creates the remaining fields under the canvas.
            Build.Wire(script, canvas.transform);
            // Into needs the elements Wire has just made. It moves the quick-match pieces under
            // panelQuickMatch and the championship ones under panelChampMatch.
            Into(script.panelQuickMatch.transform, script.imageQuickMatchMyTeamBackGround, script.imageQuickMatchOppTeamBackGround,
                script.flagMyTeamQuickMatch, script.flagOppTeamQuickMatch, script.textMyTeamNameQuickMatch, script.textOppTeamNameQuickMatch,
                script.textMyTeamWorldRankQuickMatch, script.textOppTeamWorldRankQuickMatch);
            Into(script.panelChampMatch.transform, script.flagMyTeamChampMatch, script.textMyTeamNameChampMatch, script.textMyTeamWorldRankChampMatch);
            // Art runs after Wire, so the images exist and carry their field names; for example,
            // it makes a sprite named imageQuickMatchMyTeamBackGround.
            Art(script.imageQuickMatchMyTeamBackGround, script.imageQuickMatchOppTeamBackGround);
        }

        static void FieldSelectScene()
        {
            Canvas canvas = MenuCanvas();
            var script = Build.Ui<FieldSelectSceneScript>("fieldSelectSceneScript", canvas.transform);
            script.mainCanvas = canvas;
            script.parentPanel = Grid(canvas);
            script.fieldSelectItem = Prefab(Build.Ui<FieldSelectItem>("fieldSelectItem", null));
            (script.storeGUIPanel, script.buyItemCoinsPanel, script.notEnoughCoinsPanel) = Popups();
            Build.Wire(script, canvas.transform);
            Into(script.buttonCash.transform, script.textButtonCash);
            Into(script.buttonInApp.transform, script.textButtonInApp);
            Art(script.lockImage, script.imageBallWithMagnet, script.imageBallWithoutMagnet);
        }

        /// <summary>The preview of a field behind the field list: its orbit centre and camera point.</summary>
        static void FieldPreview(string field)
        {
            GameObject root = Build.Node(field + "_ffs", null, Vector3.zero);
            // Every preview root carries the tag fieldSelectObjs.
            root.tag = "fieldSelectObjs";
            Build.Node("ortaNokta", root.transform, Vector3.zero);
            // The root sits at the origin, so the world positions of the centre and of the camera
            // point (0, 15, -25) are also their local ones.
            Build.Node("cameraNokta", root.transform, new Vector3(0, 15, -25));
        }

        static void BriefingScene()
        {
            // my half of a pitch 200 long and 120 wide, seen from above its front edge, so that
            // the cars, scaled up to 18 times, stand apart on the screen
            GameObject camera = Build.Node("Main Camera", null, new Vector3(-20, 80, -70));
            camera.AddComponent<Camera>();
            camera.tag = "MainCamera";
            camera.transform.LookAt(new Vector3(-20, 0, 0));
            Canvas canvas = MenuCanvas();
            var script = Build.Ui<BriefingSceneScript>("briefingSceneScript", canvas.transform);
            // Goals at x -100 and 100 and sides at z ±60 give the 200 by 120 pitch. All markers
            // lie at y 0, from the class-level Point.
            script.myKalePos = Point("myKalePos", -100, 0);
            script.oppKalePos = Point("oppKalePos", 100, 0);
            script.leftPos = Point("leftPos", 0, -60);
            script.rightPos = Point("rightPos", 0, 60);
            script.middlePos = Point("middlePos", 0, 0);
            GameObject item = Build.Node("playerItem", null, Vector3.zero);
            item.AddComponent<BriefingPlayerItem>();
            item.AddComponent<BoxCollider>();
            script.playerItemPrebab = Engine.ToPrefab(item);
            // Each load of this scene builds 26 new car prefabs through CarPrefabs.
            script.playerPrefabs = CarPrefabs();
            // Wire runs last, so the positions, prefabs and car list set above are kept.
            Build.Wire(script, canvas.transform);
            Art(script.imageTooltip);
        }

        static void GarageScene()
        {
            Canvas canvas = MenuCanvas();
            var script = Build.Ui<GarageSceneScript>("garageSceneScript", canvas.transform);
            script.parentCylinder = Point("parentCylinder", 0, 0);
            script.playerItemPrebab = Engine.ToPrefab(Build.Node("playerItem", null, Vector3.zero).AddComponent<GaragePlayerItem>().gameObject);
            script.playerPrefabs = CarPrefabs();
            (script.storeGUIPanel, script.buyItemCoinsPanel, script.notEnoughCoinsPanel) = Popups();
            // Each progress bar is its own object under the canvas, with its fields wired beneath
            // it. The bars are built before Wire, so the script keeps all four.
            script.speedProgressBar = Bar("speedProgressBar", canvas);
            script.magnetProgressBar = Bar("magnetProgressBar", canvas);
            script.shootProgressBar = Bar("shootProgressBar", canvas);
            script.nitroProgressBar = Bar("nitroProgressBar", canvas);
            Build.Wire(script, canvas.transform);
            // These moves need Wire above to have created both the button and its caption.
            Into(script.buttonUpgradeSpeed.transform, script.textButtonUpgradeSpeed);
            Into(script.buttonUpgradeBallMagnet.transform, script.textButtonUpgradeBallMagnet);
            Into(script.buttonUpgradeShootKick.transform, script.textButtonUpgradeShootKick);
            Into(script.buttonUpgradeNitroJump.transform, script.textButtonUpgradeNitroJump);
            Into(script.buttonBuyItemWithCoins.transform, script.buttonBuyItemWithCoinsText);
            Into(script.buttonBuyItemWithInApp.transform, script.buttonBuyItemWithInAppText);
            Art(script.imageLocker);
        }

        /// <summary>The store, buy-with-coins and not-enough-coins popups that field select and the garage open.</summary>
        static (Transform store, Transform buy, Transform notEnough) Popups() => (StorePanel(),
            Prefab(Build.Ui<BuyItemCoinsAlertPanelScript>("buyItemCoinsPanel", null)),
            Prefab(Build.Ui<NotEnoughCoinsAlertPanelScript>("notEnoughCoinsPanel", null)));

        /// <summary>
        /// The panel is wired under its own transform, then Into and Art run, and only then is it
        /// taken out as a prefab. The prefab therefore includes the moved captions and the sprites.
        /// </summary>
        static Transform StorePanel()
        {
            var store = Build.Ui<StorePanelScript>("storeGUIPanel", null);
            Build.Wire(store, store.transform);
            Into(store.buttonCashDoubler.transform, store.textCashDoubler);
            Into(store.buttonRemoveAds.transform, store.textRemoveAds);
            Art(store.imageCashDoublerSuccess, store.imageRemoveAdsSuccess, store.imageRestorePreviousTransactionsSuccess);
            return Engine.ToPrefab(store.gameObject);
        }

        static Canvas MenuCanvas()
        {
            // Sized to the screen as it is when the scene is built.
            var canvas = Build.Ui<Canvas>("Canvas", null);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            return canvas;
        }

        /// <summary>The grid the list items go into.</summary>
        static Transform Grid(Canvas canvas) => Build.Ui<GridLayoutGroup>("parentPanel", canvas.transform).transform;

        static PlayerParameterProgressBar Bar(string name, Canvas canvas)
        {
            // Wired under the bar itself rather than under the canvas, so the bar's parts stay
            // grouped with it.
            var bar = Build.Ui<PlayerParameterProgressBar>(name, canvas.transform);
            return Build.Wire(bar, bar.transform);
        }

        /// <summary>
        /// All these markers lie on the ground plane at y 0, at the scene root.
        /// </summary>
        static Transform Point(string name, float x, float z) => Build.Node(name, null, new Vector3(x, 0, z)).transform;

        /// <summary>
        /// Types 0 to 25 give car01 to car26, the same bodies the match cars are built from.
        /// </summary>
        static Transform[] CarPrefabs() => Enumerable.Range(0, 26).Select(type => Engine.ToPrefab(CarBody(type))).ToArray();

        /// <summary>A script on an object of its own, its UI fields wired as children, taken out as a prefab.</summary>
        static Transform Prefab(MonoBehaviour script) => Engine.ToPrefab(Build.Wire(script, script.transform).gameObject);

        /// <summary>Moves elements under the element they belong to, so they show and hide with it.</summary>
        static void Into(Transform parent, params Component[] children)
        {
            // worldPositionStays false keeps each child's local position, so its world place
            // follows the new parent.
            foreach (Component child in children) child.transform.SetParent(parent, false);
        }

        /// <summary>Gives fixed pictures of the scene (locks, backgrounds, badges) a blank sprite named after them.</summary>
        static void Art(params Image[] images)
        {
            // Each image gets a new sprite and texture named after the image, such as imageLocker.
            foreach (Image image in images) image.sprite = Build.BlankSprite(image.name);
        }
    }
}
