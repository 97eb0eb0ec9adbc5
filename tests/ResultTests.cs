/*
 * Checks the result window, settings, tips, ads and quitting through screen text, logs, time scale
 * and saved progress. Pass boots, starts mission level − 1 and runs level 3's fan step with a 3.2
 * s wait. That step wins only when the level is 3, which is the only value any caller passes.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ResultTests : GameTest
    {
        void Pass(int level)
        {
            Boot();
            Run("GameManager.StartMission " + (level - 1));
            Run("Level3.SetL3Fan", "wait 3.2");
        }

        [Fact]
        public void TimeOverOpensTheFailedResultAndStopsTime()
        {
            Boot();
            Run("Window_Start.Btn_StartGame");
            // Starting from the title screen, no result appears in the first 29 s.
            Assert.DoesNotContain("Window_Result", Run("wait 29"));
            // By 31.5 s the time limit has run out, so the failed result, the time-over sound and
            // the stopped clock appear together.
            var screen = Run("wait 2.5");
            Assert.Contains("screen: time stopped", screen);
            Assert.Contains("Failed...", screen);
            Assert.Contains("effect_timeOver", screen);
        }

        [Fact]
        public void ResultTitleIsWrittenOneCharacterAtATimeAndFallsIntoPlace()
        {
            Pass(3);
            var result = Window<Window_Result>(WindowName.Window_Result);
            // Each title character is its own Text object under the first result content, and
            // together they spell the title.
            var chars = Find<Text>().Where(t => t.transform.parent == result.m_ResultContents[0]).ToList();
            Assert.Equal("Success!", string.Concat(chars.Select(c => c.text)));
            // Right after the win, the last character is still more than 100 above its place. Two
            // seconds later every character has landed at 0.
            Assert.True(chars.Last().rectTransform.anchoredPosition.y > 100f);
            Run("wait 2");
            Assert.All(chars, c => Assert.Equal(0f, c.rectTransform.anchoredPosition.y, 0.01f));
            Assert.Equal(3, GameDataManager.LevelNow);
        }

        [Fact]
        public void ResultButtonsGoOnRestartAndGoBackWithTimeRunningAgain()
        {
            Pass(3);
            var screen = Run("Window_Result.Btn_Next");
            // Next loads level 4 with the bag and common windows and sets timeScale back to 1.
            Assert.Contains("windows: Window_Bag, Window_Common | level: Level4", screen);
            Assert.Equal(1f, Time.timeScale);

            // SetL4Helmet1 loses level 4, so the result offers Restart, which reloads Level4 with
            // time running.
            Run("Level4.SetL4Helmet1", "wait 7");
            Assert.Contains("level: Level4", Run("Window_Result.Btn_Restart"));
            Assert.Equal(1f, Time.timeScale);

            // A mop is put in the bag before the next loss, so going back can be seen to empty the
            // bag: no BagItem keeps its info.
            Run("item L5Mop", "Level4.SetL4Helmet1", "wait 7", "Window_Result.Btn_Share");
            Assert.Contains(m_Logs, l => l.Contains("UnityTool.Share("));
            screen = Run("Window_Result.Btn_Back");
            Assert.Contains("windows: Window_Start\n", screen);
            Assert.Null(LevelManager.Instance.m_LevelNow);
            Assert.DoesNotContain(Find<BagItem>(), b => b.m_Info != null);
        }

        [Fact]
        public void NextIsHiddenAfterTheLastLevelAndProgressNeverGoesDown()
        {
            Boot();
            // With all levels unlocked, mission 25 is Level26. Its result has no Next button
            // because it is the last level.
            Assert.DoesNotContain("Next level", Run("Window_Start.Btn_UnLockAll", "GameManager.StartMission 25", "Level26.Pass", "wait 3"));

            // Replaying level 3 afterwards shows Next again, but progress stays at 26 instead of
            // dropping to 3.
            Assert.Contains("Next level", Run("Window_Result.Btn_Back", "GameManager.StartMission 2", "Level3.SetL3Fan", "wait 3.2"));
            Assert.Equal(26, GameDataManager.LevelNow);
        }

        [Fact]
        public void TipsAskForAnAdUnlessAllAnswersAreOwned()
        {
            Pass(3);
            // Without all answers owned, asking for a tip opens the confirm window offering an ad.
            var screen = Run("Window_Result.Btn_GetTip");
            Assert.Contains("Window_CW", screen);
            Assert.Contains("Watch an ad", screen);
            Assert.DoesNotContain("Window_CW", Run("Window_CW.Btn_CWCancel"));
            // Cancelling closes the window without asking the SDK for a rewarded ad.
            Assert.DoesNotContain(m_Logs, l => l.Contains("showReward"));

            Run("Window_Result.Btn_GetTip");
            screen = Run("Window_CW.Btn_CWYes");
            // Confirming shows the rewarded ad and then the Tip2 picture for level 3.
            Assert.Contains(m_Logs, l => l.Contains("MainActivity.showReward()"));
            Assert.Contains("tip picture Tip2", screen);

            Run("Window_Tip.Btn_CloseWindow");
            GameDataManager.GetAllAnswer = true;
            // The log is cleared so the earlier showReward entry cannot satisfy the check below.
            m_Logs.Clear();
            // With all answers owned, the tip picture opens directly, with no confirm window and
            // no ad.
            Assert.Contains("tip picture Tip2", Run("Window_Result.Btn_GetTip"));
            Assert.DoesNotContain("Window_CW", Run());
            Assert.DoesNotContain(m_Logs, l => l.Contains("showReward"));
        }

        [Fact]
        public void SettingsStopTimeAndSwitchSoundAndShake()
        {
            Boot();
            Run("GameManager.StartMission 2");
            // Opening settings from a level stops time.
            Assert.Contains("time stopped", Run("Window_Common.Btn_OpenSetting"));

            Assert.Contains("sound off", Run("Window_Setting.Btn_Sound"));
            Assert.False(GameDataManager.IsSoundOn);
            // Turning sound off sets the effect volume to 0, and turning it back on restores 1.
            Assert.Equal(0f, SoundManager.Instance.m_ASEffect.volume);
            Run("Window_Setting.Btn_Sound");
            Assert.Equal(1f, SoundManager.Instance.m_ASEffect.volume);

            Run("Window_Setting.Btn_Shake");
            Assert.False(GameDataManager.IsShakeOn);
            // Switching shake off means nothing is logged. Switching it back on logs a shake.
            Assert.DoesNotContain(m_Logs, l => l.Contains("UnityTool.Shake"));
            Run("Window_Setting.Btn_Shake");
            Assert.Contains(m_Logs, l => l.Contains("UnityTool.Shake"));

            // Closing settings lets time run again.
            Assert.DoesNotContain("time stopped", Run("Window_Setting.Btn_CloseWindow"));
        }

        [Fact]
        public void SettingsRestartGoBackGetTipAndShare()
        {
            Boot();
            Run("GameManager.StartMission 2", "Window_Common.Btn_OpenSetting");
            // Restart from settings reloads Level3 with the bag and common windows, and time
            // running.
            var screen = Run("Window_Setting.Btn_Restart");
            Assert.Contains("windows: Window_Bag, Window_Common | level: Level3", screen);
            Assert.DoesNotContain("time stopped", screen);

            Run("Window_Common.Btn_OpenSetting");
            Assert.Contains("Window_CW", Run("Window_Setting.Btn_GetTip"));
            Run("Window_CW.Btn_CWCancel");

            // Share hides the settings window at once, and it is shown again within 0.3 s.
            Assert.DoesNotContain("Window_Setting", Run("Window_Setting.Btn_Share"));
            Assert.Contains("Window_Setting", Run("wait 0.3"));
            Assert.Contains(m_Logs, l => l.Contains("UnityTool.Share("));

            // Back from settings returns to the start window only.
            Assert.Contains("windows: Window_Start\n", Run("Window_Setting.Btn_Back"));
        }

        [Fact]
        public void BannersShowOnLevelsAndResultsAndEscapeQuitsThroughTheSdk()
        {
            Boot();
            Run("GameManager.StartMission 2");
            // Starting a level shows the first banner, and the result screen shows the second.
            Assert.Contains(m_Logs, l => l.Contains("showBanner(BANNER_AD_1)"));
            Run("Level3.SetL3Fan", "wait 3.2");
            Assert.Contains(m_Logs, l => l.Contains("showBanner(BANNER_AD_2)"));

            Run("key Escape");
            // Escape goes through the SDK's exit call and marks the application as quitting.
            Assert.Contains(m_Logs, l => l.Contains("MainActivity.onExit()"));
            Assert.True(Application.isQuitting);
        }
    }
}
