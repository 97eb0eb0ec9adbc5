/*
 * Plays each level to its result screen through the host's command strings. Paths yields a level
 * number, the expected outcome and the commands that reach it. The theory starts the zero-based
 * mission, runs the path, waits 8 s and checks the result window, its text, saved progress and the
 * log. Pictures pairs a command list with a check on the level object or screen text. The level 17
 * test follows the winning path, then restarts and checks the old answer image no longer moves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    public class LevelTests : GameTest
    {
        /// <summary>
        /// Expands to the three commands that add an item to the bag, select it and call a handler.
        /// For example, Use("L5Mop", "Level5.Btn_HeadClick") gives "item L5Mop", "select L5Mop",
        /// "Level5.Btn_HeadClick".
        /// </summary>
        static string[] Use(string item, string handler) { return new[] { "item " + item, "select " + item, handler }; }

        public static IEnumerable<object[]> Paths()
        {
            yield return new object[] { 1, true, new[] { "Level1.CatchHand" } };
            yield return new object[] { 2, true, new[] { "Level2.Btn_BallClick" } };
            yield return new object[] { 3, true, new[] { "Level3.SetL3Fan" } };
            yield return new object[] { 3, false, new[] { "Level3.Btn_SkirtClick" } };
            yield return new object[] { 4, true, new[] { "Level4.SetL4Helmet2" } };
            yield return new object[] { 4, false, new[] { "Level4.SetL4Helmet1" } };
            // The level 5 win holds another level's apple, with a short wait between selecting it
            // and clicking the head.
            yield return new object[] { 5, true, new[] { "item L8Apple", "select L8Apple", "wait 0.1", "Level5.Btn_HeadClick" } };
            yield return new object[] { 5, false, Use("L5Mop", "Level5.Btn_HeadClick") };
            yield return new object[] { 6, true, new[] { "Level6.SetL6Fire" } };
            yield return new object[] { 6, false, new[] { "Level6.L6Rain" } };
            yield return new object[] { 7, true, new[] { "Level7.DragBlinder" } };
            yield return new object[] { 7, false, new[] { "Level7.SetL7Scissors" } };
            yield return new object[] { 8, true, Use("L8Blower", "Level8.Btn_HeadClick") };
            yield return new object[] { 8, false, Use("L8Apple", "Level8.Btn_HeadClick") };
            yield return new object[] { 9, true, new[] { "Level9.DragL9Water2" } };
            yield return new object[] { 9, false, new[] { "Level9.DragL9Cola0" } };
            yield return new object[] { 10, true, Use("L10Water", "Level10.ManClick") };
            yield return new object[] { 10, false, Use("L10HotWater", "Level10.ManClick") };
            // Six hat colour changes come before the apple is used on the man.
            yield return new object[] { 11, true, Enumerable.Repeat("Level11.HatColorChange", 6).Concat(Use("L8Apple", "Level11.ManClick")).ToArray() };
            yield return new object[] { 11, false, Use("L11Magic", "Level11.ManClick") };
            // Each of the five items is used on the magic in turn, giving 15 commands.
            yield return new object[] { 12, true, new[] { "L12Key", "L12Leaf", "L12Chicken", "L12Cola", "L12Scissors" }.SelectMany(i => Use(i, "Level12.MagicClick")).ToArray() };
            yield return new object[] { 12, false, new[] { "Level12.ManClick" } };
            yield return new object[] { 13, true, Use("L13Doll2", "Level13.OutsideClick") };
            yield return new object[] { 13, false, Use("L13Doll1", "Level13.OutsideClick") };
            yield return new object[] { 14, true, Use("L14Ball", "Level14.PiKaChewClick") };
            yield return new object[] { 14, false, new[] { "Level14.PiKaChewClick" } };
            // The 5.2 s wait happens before the two clicks of the level 15 win.
            yield return new object[] { 15, true, new[] { "wait 5.2", "Level15.JerryClick", "Level15.ManClick" } };
            yield return new object[] { 15, false, new[] { "Level15.LongTaoClick" } };
            yield return new object[] { 16, true, Use("L16Hummer", "Level16.ThorClick").Concat(Use("L16Tree", "Level16.ThorClick")).Concat(Use("L16Stone", "Level16.ThorClick"))
                .Concat(new[] { "Level16.ThorClick", "wait 0.6", "Level16.ThorClick" }).ToArray() };
            yield return new object[] { 16, false, new[] { "Level16.ManClick" } };
            yield return new object[] { 17, true, Use("L17SnowBall", "Level17.ForkClick").Concat(Use("L17Tree", "Level17.ForkClick")).Concat(Use("L17SnowBow", "Level17.ForkClick")).ToArray() };
            yield return new object[] { 17, false, Use("L17Lighter", "Level17.SnowManClick") };
            yield return new object[] { 18, true, new[] { "Level18.SetL18Nail", "Level18.SetL18Cat" } };
            yield return new object[] { 18, false, new[] { "Level18.CatClick" } };
            yield return new object[] { 19, true, new[] { "Level19.RemoveFlower", "Level19.SetL19Pen" } };
            yield return new object[] { 19, false, new[] { "Level19.NestClick" } };
            yield return new object[] { 20, true, Use("L20WaterBucket", "Level20.WindowClick") };
            yield return new object[] { 20, false, Use("L20Bucket", "Level20.WindowClick") };
            yield return new object[] { 21, true, new[] { "Level21.SetL21BananaPeer" } };
            yield return new object[] { 21, false, new[] { "Level21.StinkClick" } };
            // Level 22 is won by tilting the device rather than by calling a handler.
            yield return new object[] { 22, true, new[] { "tilt 1 0 0" } };
            yield return new object[] { 22, false, new[] { "Level22.SnakeClick" } };
            yield return new object[] { 23, true, Use("L23Antenna", "Level23.L23BoxClick") };
            yield return new object[] { 23, false, Use("L23Extinguisher", "Level23.ManClick") };
            // Levels 24 and 26 list only a winning path.
            yield return new object[] { 24, true, new[] { "Level24.SetL24Spell" } };
            yield return new object[] { 25, true, Use("L25Flower", "Level25.MonitorClick").Concat(Use("L25Cloth", "Level25.MonitorClick")).ToArray() };
            yield return new object[] { 25, false, new[] { "Level25.MirrowClick" } };
            yield return new object[] { 26, true, new[] { "Level26.Pass" } };
        }

        [Theory]
        [MemberData(nameof(Paths))]
        public void EachLevelReachesItsResult(int level, bool success, string[] commands)
        {
            Boot();
            // Missions are zero-based. Level 5 is started as "GameManager.StartMission 4", and the
            // screen must then name Level5.
            Assert.Contains("level: Level" + level, Run("GameManager.StartMission " + (level - 1)));
            Run(commands);
            // Eight seconds is enough for the result window to appear after every listed path.
            var screen = Run("wait 8");

            Assert.Contains("Window_Result", screen);
            Assert.Contains(success ? "Success!" : "Failed...", screen);
            Assert.DoesNotContain(success ? "Failed..." : "Success!", screen);
            // The save folder is fresh, so progress reads the level number after a win and stays 0
            // after a loss.
            Assert.Equal(success ? level : 0, GameDataManager.LevelNow);
            // Log lines start with the LogType name written by GameTest, so this rejects any
            // exception or error the level logged.
            Assert.DoesNotContain(m_Logs, l => l.StartsWith("Exception") || l.StartsWith("Error"));
        }

        /// <summary>
        /// Each check is cast to Func so the lambda can be carried in the object array that
        /// MemberData needs.
        /// </summary>
        public static IEnumerable<object[]> Pictures()
        {
            // The tape taken to the mouse hole leaves the bag.
            yield return new object[] { 15, Use("L15Tape", "Level15.MouseHoleClick"), (Func<LevelBase, string, bool>)((level, screen) => screen.Contains("bag: \n")) };
            // A swing without the stone and tree hides the placed hammer.
            yield return new object[] { 16, Use("L16Hummer", "Level16.ThorClick").Append("Level16.ThorClick").ToArray(), (Func<LevelBase, string, bool>)((level, screen) => !((Level16)level).m_Thors[1].enabled) };
            // Winning with the cloth first stops the hint sign as well.
            yield return new object[] { 25, Use("L25Cloth", "Level25.MonitorClick").Concat(Use("L25Flower", "Level25.MonitorClick")).ToArray(), (Func<LevelBase, string, bool>)((level, screen) => !((Level25)level).m_Sign.enabled) };
        }

        [Theory]
        [MemberData(nameof(Pictures))]
        public void AStepLeavesTheSceneAsItShows(int level, string[] commands, Func<LevelBase, string, bool> shown)
        {
            Boot();
            Run("GameManager.StartMission " + (level - 1));
            // Arguments are evaluated left to right, so the level object is read before the
            // commands run. The check then sees that same object along with the text the commands
            // printed.
            Assert.True(shown(LevelManager.Instance.m_LevelNow, Run(commands)));
        }

        [Fact]
        public void Level17TheHeartShakesThePhoneAndARestartStopsTheOldAnswerAnimation()
        {
            Boot();
            Run("GameManager.StartMission 16");
            // A reference to the level object is kept from before the restart, so its answer image
            // can be watched afterwards.
            var old = (Level17)LevelManager.Instance.m_LevelNow;
            // This is level 17's winning path plus a 1.2 s wait, which is long enough for the
            // phone shake to be logged.
            Run(Use("L17SnowBall", "Level17.ForkClick").Concat(Use("L17Tree", "Level17.ForkClick")).Concat(Use("L17SnowBow", "Level17.ForkClick")).Append("wait 1.2").ToArray());
            Assert.Contains(m_Logs, l => l.Contains("UnityTool.Shake"));

            Run("wait 3", "Window_Result.Btn_Restart");
            // The position is sampled after the restart. Three seconds later it must be unchanged,
            // showing the old answer animation has stopped.
            var position = old.m_Answer.rectTransform.anchoredPosition;
            Run("wait 3");
            Assert.Equal(position, old.m_Answer.rectTransform.anchoredPosition);
        }
    }
}
