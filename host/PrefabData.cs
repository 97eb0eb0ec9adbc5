/*
 * Fills in fields on the game's prefabs as each one is made, run through Simulation.PrefabMade,
 * which GameHost.Boot hooks up before the first scene is created. Apply chooses the work by the
 * prefab's exact name. It loads sprites by name from the textures bundle, singly through S or as
 * numbered runs through Frames. It also hides images a level shows later and moves objects under
 * the parents the code expects. For some levels it adds a copy of an operation prefab through Part
 * and sets that copy's fields. A prefab whose name has no case is left as it is.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The data that the game's prefabs would hold (sprites, frames, recipes), given to the stand-in prefabs as they are made (art is blank, named as the prefab names it).
    public static class PrefabData
    {
        /// <summary>
        /// Loads one sprite from the textures bundle by its exact name, e.g. S("soundOn").
        /// </summary>
        static Sprite S(string name) { return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, name); }

        /// <summary>
        /// Names are the base plus a zero-based index, so Frames("lv3SkirtUp", 3) loads
        /// lv3SkirtUp0, lv3SkirtUp1 and lv3SkirtUp2 in that order.
        /// </summary>
        static Sprite[] Frames(string name, int count)
        {
            var frames = new Sprite[count];
            for (int i = 0; i < count; i++) frames[i] = S(name + i);
            return frames;
        }

        // A part the level's prefab holds: a copy of the stand-in prefab of that class, inside the level.
        static T Part<T>(GameObject level) where T : Component
        {
            // Loads the prefab named after the class, so Part<OperationAnim> copies the prefab
            // called OperationAnim; SetParent with false keeps the copy's local position and
            // scale, now relative to the level.
            var part = Object.Instantiate(AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, typeof(T).Name)).GetComponent<T>();
            part.transform.SetParent(level.transform, false);
            return part;
        }

        // Images that the prefab holds hidden until the level shows them.
        static void Hide(params Image[] images)
        {
            foreach (var image in images) image.enabled = false;
        }

        public static void Apply(GameObject prefab)
        {
            switch (prefab.name)
            {
                case "Level1":
                    prefab.GetComponent<Level1>().m_Hand.sprite = S("answerHand3");
                    break;
                case "UIRoot":
                    // GameHost.Print reads an enabled trigger as pops being open, so starting it
                    // off keeps the boot screen from listing pops.
                    prefab.GetComponent<UIRoot>().m_PopCloseTrigger.enabled = false;
                    break;
                case "Window_Setting":
                    var setting = prefab.GetComponent<Window_Setting>();
                    // In each pair the sprite named with On sits at index 0 and the one named with
                    // Off at index 1.
                    setting.m_SoundSprites = new[] { S("soundOn"), S("soundOff") };
                    setting.m_ShakeSprites = new[] { S("shakeOn"), S("shakeOff") };
                    break;
                case "Window_Bag":
                    // The item template, reached through the window's field, is set up here once,
                    // when the window prefab is made.
                    var item = prefab.GetComponent<Window_Bag>().m_BagItemPrefab.GetComponent<BagItem>();
                    item.m_Icon.enabled = false;
                    item.transform.SetParent(null, false); // a prefab of its own, not a part of the window
                    break;
                case "Window_Result":
                    var result = prefab.GetComponent<Window_Result>();
                    // Each of the first two result contents goes under the result object with the
                    // same index, and the next text goes under the next object, so showing or
                    // hiding a parent does the same to its child.
                    for (int i = 0; i < 2; i++)
                        result.m_ResultContents[i].SetParent(result.m_ResultGos[i].transform, false);
                    result.m_NextText.transform.SetParent(result.m_NextGo.transform, false);
                    break;
                case "Level3":
                    prefab.GetComponent<Level3>().m_SkirtUpAnim.m_SpriteList = Frames("lv3SkirtUp", 3);
                    break;
                case "Level6":
                    // The window is a copy of the OperationAnim prefab placed inside the level;
                    // its Animation component gets the lv6MoveWindow clip from the others bundle.
                    var window = Part<OperationAnim>(prefab);
                    window.m_OperationName = "MoveWindow";
                    window.m_CanReverse = true;
                    window.m_Anim = window.GetComponent<Animation>();
                    window.m_Anim.clip = AssetBundleManager.Instance.LoadAsset<AnimationClip>(AssetBundleNames.others, "lv6MoveWindow");
                    break;
                case "Level7":
                    var blinder = Part<OperationDrag>(prefab);
                    blinder.m_OperationName = "DragBlinder";
                    // One target entry, with minimum (100, 100) and maximum (200, 200) at the same
                    // index.
                    blinder.m_TargetPosMin = new[] { new Vector2(100, 100) };
                    blinder.m_TargetPosMax = new[] { new Vector2(200, 200) };
                    blinder.m_FailedReverse = true;
                    break;
                case "Level11":
                    var level11 = prefab.GetComponent<Level11>();
                    // Eight colors in a fixed order; index 5 is pure blue (0, 0, 1) and index 7 is
                    // magenta (1, 0, 1).
                    level11.m_HatColors = new[] { Color.white, Color.red, Color.yellow, Color.black, Color.clear, new Color(0, 0, 1), Color.green, new Color(1, 0, 1) };
                    level11.m_LookMirrowSprites = Frames("lv11LookMirrow", 2);
                    break;
                case "Level12":
                    var level12 = prefab.GetComponent<Level12>();
                    // Resize keeps the entries already there and sets the length to exactly five;
                    // the array then goes to Hide as the params array itself, so each of its
                    // images is disabled.
                    System.Array.Resize(ref level12.m_MagicItems, 5);
                    Hide(level12.m_MagicItems);
                    var flower = Part<OperationGetSet>(prefab);
                    flower.m_OperationName = "CutFlower";
                    // The part lists L12Scissors as the item it needs and its own Image as the one
                    // to make invisible.
                    flower.m_GetItemNames = new[] { "L12Scissors" };
                    flower.m_InVisiable = new[] { flower.GetComponent<Image>() };
                    break;
                case "Level13":
                    var screws = Part<LockClickBase>(prefab);
                    screws.m_OperationName = "WrenchScrew";
                    screws.m_Keys = new[] { "11", "22", "33", "44" };
                    screws.m_CompleteClose = true;
                    break;
                case "Level15":
                    var level15 = prefab.GetComponent<Level15>();
                    Hide(level15.m_Dark, level15.m_JerryRun, level15.m_HomeTape, level15.m_HomeCheess, level15.m_JerryTakeChess, level15.m_JerryStand, level15.m_JerryLook, level15.m_Happy, level15.m_Shock);
                    level15.m_RightHandAnim.m_SpriteList = Frames("lv15RightHand", 2);
                    break;
                case "Level16":
                    var level16 = prefab.GetComponent<Level16>();
                    Hide(level16.m_Tree, level16.m_Stone);
                    break;
                case "Level17":
                    var level17 = prefab.GetComponent<Level17>();
                    // The whole m_SnowWomans array is passed as Hide's params array, so every
                    // image in it starts disabled.
                    Hide(level17.m_SnowWomans);
                    level17.m_AnswerSprites = Frames("lv17Answer", 3);
                    level17.m_HeartSprite = S("lv17Heart");
                    break;
                case "Level20":
                    var level20 = prefab.GetComponent<Level20>();
                    level20.m_BalloonSprites = new[] { S("lv20RedBalloon"), S("lv20BlueBalloon"), S("lv20YellowBalloon"), S("lv20GreenBalloon") };
                    var balloon = level20.m_BalloonGo.GetComponent<L20Balloon>();
                    // m_Trans holds the balloon's own transform cast to RectTransform; the cast
                    // throws if the balloon has only a plain Transform.
                    balloon.m_Trans = (RectTransform)balloon.transform;
                    balloon.transform.SetParent(null, false); // a prefab of its own, not a part of the level
                    break;
                case "Level22":
                    var level22 = prefab.GetComponent<Level22>();
                    level22.m_PaintSprites = Frames("lv22Paint", 2);
                    // The snake's PlayFrameBySprites gets two frames, lv22Snake0 and lv22Snake1.
                    level22.m_Snake.GetComponent<PlayFrameBySprites>().m_SpriteList = Frames("lv22Snake", 2);
                    break;
                case "Level23":
                    var level23 = prefab.GetComponent<Level23>();
                    Hide(level23.m_Anternna);
                    // Five fire frames, lv23Fire0 to lv23Fire4.
                    level23.m_FireSprites = Frames("lv23Fire", 5);
                    break;
                case "Level25":
                    var level25 = prefab.GetComponent<Level25>();
                    Hide(level25.m_WearCloths);
                    Hide(level25.m_WearFlowers);
                    level25.m_SignSprites = Frames("lv25Sign", 3);
                    break;
            }
        }
    }
}
