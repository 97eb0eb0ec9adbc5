/*
 * xUnit tests of the bag window, each booting the game and starting a level, then driving it with
 * text commands through Run and checking the printed screen text and component state. They cover
 * items entering and being selected, tip items with a big picture, combining and splitting, bag
 * pops, and the level 14 phone keypad and photo. Some tests first write item rows or combine and
 * split tables directly, so only the data they set matters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BagTests : GameTest
    {
        static Window_Bag Bag { get { return Window<Window_Bag>(WindowName.Window_Bag); } }

        /// <summary>
        /// StartMission takes a zero-based index, so Level(8) sends "GameManager.StartMission 7".
        /// </summary>
        void Level(int level)
        {
            Boot();
            Run("GameManager.StartMission " + (level - 1));
        }

        static void AddItemData(string name, ItemType type, string bigSprite = "")
        {
            // The row holds the name twice, the item type as its integer text and the big sprite
            // name. It overwrites any row already stored under that name.
            GameDataManager.m_BagItemDic[name] = new[] { name, name, ((int)type).ToString(), bigSprite };
        }

        [Fact]
        public void ItemsFloatIntoTheBagAndAreSelectedUnselectedAndUsed()
        {
            Level(8);
            var screen = Run("item L8Apple");
            Assert.Contains("bag: L8Apple", screen);
            // The new item is the only slot with info set, so Single picks its slot.
            var slot = Find<BagItem>().Single(b => b.m_Info != null);
            // The icon stays hidden while the item is still flying in and shows only after the 0.6
            // s wait.
            Assert.False(slot.m_Icon.enabled);
            Run("wait 0.6");
            Assert.True(slot.m_Icon.enabled);

            // Selecting marks the item with brackets and scales its icon to 1.75. A second select
            // unselects it and restores a scale of 1.
            Assert.Contains("bag: [L8Apple]", Run("select L8Apple"));
            Assert.Equal(1.75f, slot.m_Icon.rectTransform.localScale.x);
            Assert.Contains("bag: L8Apple\n", Run("select L8Apple"));
            Assert.Equal(1f, slot.m_Icon.rectTransform.localScale.x);

            // The item is selected again so that UseItem has something to use. Afterwards the
            // selection is null and the bag line is empty.
            Run("select L8Apple");
            Bag.UseItem();
            Assert.Null(Bag.m_SelectedItem);
            Assert.Contains("bag: \n", Run());
        }

        [Fact]
        public void ATipItemShowsItsBigPictureUntilClosed()
        {
            Level(14);
            Assert.Contains("big picture L14PasswordBig", Run("item L14Password", "select L14Password"));
            Assert.DoesNotContain("big picture", Run("Window_Bag.Btn_CloseBig"));
            Assert.Null(Bag.m_SelectedItem);
        }

        [Fact]
        public void ACombiPairCombinesIntoItsResultUsingUpBothParts()
        {
            Level(20);
            AddItemData("L20Bucket", ItemType.Combi, "L20BucketBig");
            AddItemData("L20Water", ItemType.Combi, "L20WaterBig");
            // The combine table is replaced, so this bucket and water pair is the only recipe.
            Bag.m_CombiInfos = new[] { new CSInfo { m_Part1Name = "L20Bucket", m_Part2Name = "L20Water", m_CombiName = new[] { "L20WaterBucket" } } };

            Run("item L20Bucket", "item L20Water", "select L20Bucket", "select L20Water");
            // With both parts selected, the combine icon shows the first part's big sprite until
            // it is clicked.
            Assert.Equal("L20BucketBig", Bag.m_CSIcon.sprite.name);
            var screen = Run("Window_Bag.Btn_BigIconClick");
            Assert.Contains("bag: [L20WaterBucket]\n", screen);
        }

        [Fact]
        public void ASplitItemSplitsIntoItsParts()
        {
            Level(20);
            AddItemData("L20Pens", ItemType.Split, "L20PensBig");
            Bag.m_SplitInfos = new[] { new CSInfo { m_Part1Name = "L20Pens", m_CombiName = new[] { "L20RedPen", "L20BluePen" } } };

            Run("item L20Pens", "select L20Pens");
            // Splitting puts both parts in the bag in table order, with the first part selected.
            Assert.Contains("bag: [L20RedPen], L20BluePen\n", Run("Window_Bag.Btn_BigIconClick"));
        }

        [Fact]
        public void ABagPopItemOpensItsPopAndASecondTapClosesIt()
        {
            Level(14);
            Run("item L14Phone");
            Assert.Contains("pops: L14Phone", Run("select L14Phone"));
            var screen = Run("select L14Phone");
            Assert.DoesNotContain("pops", screen);
            Assert.Contains("bag: L14Phone\n", screen);
        }

        [Fact]
        public void ABagPopThatDeletesItsItemDoesSoOnClosing()
        {
            Level(14);
            Run("item L14Phone", "select L14Phone");
            var pop = Find<L14Phone>().Single();
            // The private delete flag is set by reflection so that closing the pop also removes
            // its item.
            typeof(BagPopBase).GetField("m_IsDelete", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(pop, true);
            var screen = Run("UIRoot.Btn_ClosePop");
            Assert.Contains("bag: \n", screen);
            // Unity-style equality makes the destroyed pop compare equal to null.
            Assert.True(pop == null);
        }

        [Fact]
        public void L14PhoneKeypadShakesAWrongCodeAwayAndOpensOn9527()
        {
            Level(14);
            Run("item L14Password", "item L14Phone", "select L14Phone");
            var phone = Find<L14Phone>().Single();
            // The wrong code 1234 turns the first digit red and makes the loading background catch
            // raycasts. Both are undone after the 0.6 s wait.
            Run("L14Phone.Btn_NumberClick 1", "L14Phone.Btn_NumberClick 2", "L14Phone.Btn_NumberClick 3", "L14Phone.Btn_NumberClick 4");
            Assert.Equal(Color.red, phone.m_PhoneTexts[0].color);
            Assert.True(UIRoot.Instance.m_LoadingBg.raycastTarget);
            Run("wait 0.6");
            Assert.Equal(Color.clear, phone.m_PhoneTexts[0].color);
            Assert.False(UIRoot.Instance.m_LoadingBg.raycastTarget);

            // The code 9527 opens the phone, and the phone item stays selected in the bag.
            var screen = Run("L14Phone.Btn_NumberClick 9", "L14Phone.Btn_NumberClick 5", "L14Phone.Btn_NumberClick 2", "L14Phone.Btn_NumberClick 7");
            Assert.True(phone.m_OpenGo.activeSelf);
            Assert.Contains("bag: [L14Phone]\n", screen);
        }

        [Fact]
        public void L14PhonePhotoClosesThePopAndReachesLevel14LookPhoto()
        {
            Level(14);
            Run("item L14Phone", "select L14Phone", "L14Phone.Btn_Photo");
            // After two seconds the pop is closed and effect_wink has played. 2.5 s more bring the
            // failure text.
            var screen = Run("wait 2");
            Assert.DoesNotContain("pops", screen);
            Assert.Contains("effect_wink", screen);
            Assert.Contains("Failed...", Run("wait 2.5"));
        }
    }
}
