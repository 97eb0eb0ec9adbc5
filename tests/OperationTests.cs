/*
 * Places operation, lock, pop and panel prefabs into a running level and drives them with pointer
 * events, button taps and host commands. Level boots and starts mission level − 1. Place loads the
 * prefab named after the component type, lets the test edit it, instantiates a copy and parents it
 * under the current level. At builds a pointer event at a screen position, and Tap invokes the
 * button of one lock trigger. Checks read the printed screen, the level's fields and the
 * component's own state.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Operations, locks, pops and panels placed in a level, as the level's prefab places them.
    public class OperationTests : GameTest
    {
        void Level(int level)
        {
            Boot();
            Run("GameManager.StartMission " + (level - 1));
        }

        static T Place<T>(Action<T> data) where T : Component
        {
            var prefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, typeof(T).Name);
            // The callback edits the loaded prefab's component before instantiation, so the copy
            // starts with those values.
            data(prefab.GetComponent<T>());
            var copy = UnityEngine.Object.Instantiate(prefab).GetComponent<T>();
            // Passing false keeps the prefab's local position, rotation and scale under the
            // level's transform.
            copy.transform.SetParent(LevelManager.Instance.m_LevelNow.transform, false);
            return copy;
        }

        static PointerEventData At(float x, float y) { return new PointerEventData(EventSystem.current) { position = new Vector2(x, y) }; }

        /// <summary>
        /// For LockClickBase, tapping trigger n enters the digit n, as the tests below show with 5,
        /// 6, 3, 4 and 7.
        /// </summary>
        static void Tap(LockBase lockPop, int trigger) { lockPop.m_Triggers[trigger].GetComponent<Button>().onClick.Invoke(); }

        [Fact]
        public void OperationClickNeedsItsItemSelectedThenGivesTakesAndTellsTheLevel()
        {
            Level(12);
            var click = Place<OperationClick>(o =>
            {
                o.m_OperationName = "OpenCupboard";
                o.m_SelectItemName = "L12Key";
                o.m_GetItemNames = new[] { "L12Leaf" };
                o.m_DeleteItemNames = new[] { "L12Key" };
            });
            Run("item L12Key");
            // The key is in the bag but not selected, so the click must not reach the level; no
            // result follows.
            click.OnPointerClick(At(0, 0));
            Assert.DoesNotContain("Window_Result", Run("wait 3.5"));

            Run("select L12Key");
            click.OnPointerClick(At(0, 0));
            // Once the key is selected, the click takes the key away and gives the leaf, leaving
            // only L12Leaf in the bag.
            Assert.Contains("bag: L12Leaf\n", Run());
            // The level is told about "OpenCupboard", and level 12 answers with a failed result
            // within 3.5 s.
            Assert.Contains("Failed...", Run("wait 3.5"));
        }

        [Fact]
        public void OperationDragReturnsFromOutsideAndSendsTheAreaIndexFromInside()
        {
            Level(9);
            var drag = Place<OperationDrag>(o =>
            {
                o.m_OperationName = "DragL9Water";
                // Three target areas are indexed 0 to 2. A drop at (70, 70) falls between area 0
                // (up to 50) and area 1 (from 100).
                o.m_TargetPosMin = new[] { new Vector2(0, 0), new Vector2(100, 100), new Vector2(200, 200) };
                o.m_TargetPosMax = new[] { new Vector2(50, 50), new Vector2(150, 150), new Vector2(250, 250) };
                o.m_FailedReverse = true;
                o.m_InVisiable = new[] { o.GetComponent<Image>() };
            });
            Run("wait 0.1");
            drag.OnBeginDrag(At(0, 0));
            drag.OnDrag(At(70, 70));
            Assert.Equal(new Vector2(70, 70), drag.m_trans.anchoredPosition);
            drag.OnEndDrag(At(70, 70));
            // The drop missed every area and m_FailedReverse is set, so the drag returns to its
            // starting position.
            Assert.Equal(Vector2.zero, drag.m_trans.anchoredPosition);
            Assert.DoesNotContain("Window_Result", Run("wait 2.5"));

            // The drop at (220, 230) lies inside area 2. Level 9 then reports success, as it does
            // for DragL9Water2 in LevelTests.
            Run("OperationDrag.OnBeginDrag", "OperationDrag.OnDrag 220 230", "OperationDrag.OnEndDrag");
            // The dragged image is listed in m_InVisiable, so a successful drop makes it fully
            // transparent.
            Assert.Equal(0f, drag.GetComponent<Image>().color.a);
            Assert.Contains("Success!", Run("wait 2.5"));
        }

        [Fact]
        public void OperationDragNeedsItsItemSelectedForEachDrag()
        {
            Level(12);
            var drag = Place<OperationDrag>(o =>
            {
                o.m_OperationName = "DragKey";
                o.m_SelectItemName = "L12Key";
                o.m_GetItemNames = new[] { "L12Leaf" };
                o.m_TargetPosMin = new[] { new Vector2(100, 100) };
                o.m_TargetPosMax = new[] { new Vector2(200, 200) };
            });
            Run("item L12Key", "select L12Key", "OperationDrag.OnBeginDrag", "OperationDrag.OnDrag 150 150", "OperationDrag.OnEndDrag");
            // After the first drag, the key stays in the bag shown in brackets and the leaf is
            // added.
            Assert.Contains("bag: [L12Key], L12Leaf\n", Run());

            Run("select L12Key", "OperationDrag.OnBeginDrag", "OperationDrag.OnDrag 120 120", "OperationDrag.OnEndDrag");
            // The second drag starts with the key no longer selected, so the drag stays where the
            // first drop left it.
            Assert.Equal(new Vector2(150, 150), drag.m_trans.anchoredPosition);
            // No second leaf is given.
            Assert.Contains("bag: L12Key, L12Leaf\n", Run());
        }

        [Fact]
        public void OperationAnimPlaysForwardThenBackwardTellingTheLevel()
        {
            Level(6);
            var clip = AssetBundleManager.Instance.LoadAsset<AnimationClip>(AssetBundleNames.others, "MoveWindow");
            var anim = Place<OperationAnim>(o =>
            {
                o.m_OperationName = "MoveWindow";
                o.m_CanReverse = true;
                o.m_Anim = o.GetComponent<Animation>();
                o.m_Anim.clip = clip;
            });
            var level = (Level6)LevelManager.Instance.m_LevelNow;
            // L6MoveClound is called on the level before the window is clicked.
            level.L6MoveClound();

            anim.OnPointerClick(At(0, 0));
            // The first click tells the level at once, which turns on face 0 before any time
            // passes.
            Assert.True(level.m_Face[0].enabled);
            Run("wait 0.5");
            Assert.True(anim.m_Anim.isPlaying);
            // Half a second in, the clip sits near its midpoint; by 1.1 s it has finished.
            Assert.InRange(anim.m_Anim["MoveWindow"].normalizedTime, 0.4f, 0.6f);
            Run("wait 0.6");
            Assert.False(anim.m_Anim.isPlaying);

            // The second click plays the clip back the other way. It switches the level from face
            // 0 to face 1, and half a second later the clip is again near its midpoint.
            anim.OnPointerClick(At(0, 0));
            Assert.True(level.m_Face[1].enabled);
            Assert.False(level.m_Face[0].enabled);
            Run("wait 0.5");
            Assert.InRange(anim.m_Anim["MoveWindow"].normalizedTime, 0.4f, 0.6f);
        }

        [Fact]
        public void OperationGetSetGivesItemsShowsHidesAndTellsTheLevel()
        {
            Level(12);
            Image hide = null, show = null;
            var getSet = Place<OperationGetSet>(o =>
            {
                o.m_OperationName = "CutFlower";
                o.m_GetItemNames = new[] { "L12Scissors" };
                o.m_InVisiable = new[] { hide = o.GetComponent<Image>() };
                o.m_Visiable = new[] { show = new GameObject("Flower", typeof(Image)).GetComponent<Image>() };
                // The raycast list shares the hidden array, so the clicked image also stops
                // receiving clicks.
                o.m_InRaycast = o.m_InVisiable;
                // The shown image starts clear, so alpha 1 afterwards proves the operation
                // revealed it.
                show.color = Color.clear;
            });
            getSet.OnPointerClick(At(0, 0));
            Assert.Equal(0f, getSet.GetComponent<Image>().color.a);
            Assert.False(getSet.GetComponent<Image>().raycastTarget);
            Assert.Equal(1f, show.color.a);
            Assert.True(((Level12)LevelManager.Instance.m_LevelNow).m_ScissorsGos[0].activeSelf);
            Assert.Contains("bag: L12Scissors", Run());
        }

        [Fact]
        public void PlayEffectPlaysItsSoundOnATap()
        {
            Level(1);
            Place<PlayEffect>(o => o.m_EffectName = "effect_bird");
            Assert.Contains("sounds: effect_bird", Run("PlayEffect.OnPointerClick"));
            // The effect source must have played a clip named effect_bird, not only printed the
            // sound.
            Assert.Contains(SoundManager.Instance.m_ASEffect.m_Played, c => c.name == "effect_bird");
        }

        [Fact]
        public void LockClickBaseEntersCodesFlashesAWrongOneAndOpensOnTheRightOne()
        {
            Level(13);
            var lockPop = Place<LockClickBase>(l =>
            {
                // "12" and "34" are both accepted codes. The test enters "56" as the wrong one and
                // "34" as the right one.
                l.m_Keys = new[] { "12", "34" };
                l.m_OperationName = "WrenchScrew";
                l.m_DeleteItemNames = new[] { "L13Key" };
                l.m_CompleteClose = true;
            });
            // The key is put in the bag so the lock's deletion of L13Key can be seen when it
            // opens.
            Run("item L13Key", "LockClickBase.Btn_Open");
            Tap(lockPop, 5);
            Assert.Equal("5", lockPop.m_Text.text);
            // Back removes the last digit, so "5" becomes empty.
            lockPop.Btn_Back();
            Assert.Equal("", lockPop.m_Text.text);

            Tap(lockPop, 5);
            Tap(lockPop, 6);
            Run("wait 0.15");
            // After 0.15 s the wrong code is flashing in a colour other than white, and the
            // triggers ignore taps.
            Assert.NotEqual(Color.white, lockPop.m_Text.color);
            Assert.False(lockPop.m_Triggers[0].raycastTarget);
            Run("wait 0.4");
            // By 0.55 s the entry is cleared and the triggers take taps again.
            Assert.Equal("", lockPop.m_Text.text);
            Assert.True(lockPop.m_Triggers[0].raycastTarget);

            Tap(lockPop, 3);
            Tap(lockPop, 4);
            // The right code locks the triggers at once, before any time passes.
            Assert.False(lockPop.m_Triggers[0].raycastTarget);
            var screen = Run("wait 0.6");
            // Opening deletes the key, leaving the bag empty. m_CompleteClose closes the pop so no
            // pops line is printed, and the level has hidden its second wrench.
            Assert.Contains("bag: \n", screen);
            Assert.DoesNotContain("pops", screen);
            Assert.False(((Level13)LevelManager.Instance.m_LevelNow).m_WrenchTrans[1].gameObject.activeSelf);
        }

        [Fact]
        public void LockClickMBaseTurnsItsWheelsAndLockOpenShowsAndHidesImages()
        {
            Level(13);
            var lockPop = Place<LockClickMBase>(l =>
            {
                // Three wheels and the codes "999" and "120" are set on the prefab before the copy
                // is made.
                Array.Resize(ref l.m_Text, 3);
                l.m_Keys = new[] { "999", "120" };
                l.m_OperationName = "WrenchScrew";
                Array.Resize(ref l.m_ShowImages, 1);
                // The single shown image starts clear, so a fade up to alpha 1 is visible.
                l.m_ShowImages[0].color = Color.clear;
            });
            Run("LockClickMBase.Btn_Open");
            Tap(lockPop, 0);
            Tap(lockPop, 1);
            // One tap on trigger 0 shows 1 on the first wheel.
            Assert.Equal("1", lockPop.m_Text[0].text);
            Tap(lockPop, 1);
            // Two taps on trigger 1 bring the second wheel to 2. With the third wheel untouched
            // this matches "120", which locks the triggers.
            Assert.False(lockPop.m_Triggers[0].raycastTarget);

            Run("wait 1.1");
            // After 1.1 s the hidden images have faded out and the shown image has faded in, each
            // within 0.01.
            Assert.Equal(0f, lockPop.m_HideImages[0].color.a, 0.01f);
            Assert.Equal(1f, lockPop.m_ShowImages[0].color.a, 0.01f);
            Assert.False(((Level13)LevelManager.Instance.m_LevelNow).m_WrenchTrans[1].gameObject.activeSelf);
        }

        [Fact]
        public void ALockOpenedAsABagPopTakesOneDigitATap()
        {
            Level(3);
            // The LockClickBase prefab's keys are edited directly before the level opens it by
            // name as a bag pop.
            AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.prefabs, "LockClickBase").GetComponent<LockClickBase>().m_Keys = new[] { "1234" };
            LevelManager.Instance.OpenBagPop("LockClickBase");
            Run("wait 0.1");
            // Single also checks that only one lock exists after opening.
            var lockPop = Find<LockClickBase>().Single();
            Tap(lockPop, 7);
            // A single tap enters a single digit.
            Assert.Equal("7", lockPop.m_Text.text);
        }

        [Fact]
        public void PopsOpenOverTheLevelAndCloseOneOrAll()
        {
            Level(3);
            // Empty callbacks keep each prefab's own values.
            var first = Place<PopBase>(p => { });
            var second = Place<LockClickBase>(p => { });
            first.Btn_Open();
            second.Btn_Open();
            // Pops are listed in the order they opened.
            Assert.Contains("pops: PopBase, LockClickBase", Run());

            // UIRoot's close button closes the latest pop, leaving PopBase; PopBase's own close
            // button then leaves none.
            Assert.Contains("pops: PopBase\n", Run("UIRoot.Btn_ClosePop"));
            Assert.DoesNotContain("pops", Run("PopBase.Btn_Close"));

            first.Btn_Open();
            second.Btn_Open();
            // CloseAllPop closes every open pop and deactivates both objects.
            LevelManager.Instance.CloseAllPop();
            Assert.DoesNotContain("pops", Run());
            Assert.False(first.gameObject.activeSelf || second.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(true, true)]
        [InlineData(false, true)]
        [InlineData(true, false)]
        public void PanelsOpenAndCloseThroughTheDarkWhenTheySaySo(bool darkOpen, bool darkClose)
        {
            Level(3);
            // The first flag decides whether opening passes through the dark screen, and the
            // second whether closing does.
            var panel = Place<PanelBase>(p => p.m_IsDrakOpenClose = new[] { darkOpen, darkClose });
            panel.gameObject.SetActive(false);

            panel.Btn_Open();
            // Opening through the dark leaves the panel inactive at first; otherwise it is active
            // at once.
            Assert.Equal(!darkOpen, panel.gameObject.activeSelf);
            // The dark screen appears within the first second only when opening goes through it.
            Assert.Equal(darkOpen, Run("wait 1").Contains("black"));
            Assert.True(panel.gameObject.activeSelf);
            // After 2.1 s in all, the panel is up and no dark screen remains.
            Assert.DoesNotContain("black", Run("wait 1.1"));

            Run("Level3.Btn_ClosePanel");
            // Closing through the dark keeps the panel active for now; otherwise it is deactivated
            // at once.
            Assert.Equal(darkClose, panel.gameObject.activeSelf);
            Run("wait 2.2");
            // Either way the panel is inactive 2.2 s later.
            Assert.False(panel.gameObject.activeSelf);
        }
    }
}
