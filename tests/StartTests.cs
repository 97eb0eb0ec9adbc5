/*
 * Drives the game from boot through the start window and the UI root, checking the screen text
 * that Run returns, the captured log lines, files under the data path and component fields. The
 * tests cover level browsing and unlocking, screenshot sharing, progress kept across boots,
 * strings chosen by UI culture, developer buttons and the log console, canvas scaling to the
 * screen size, and timed overlays.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartTests : GameTest
    {
        [Fact]
        public void StartShowsQuestionOnePlaysTheMusicAndStartsTheAdSdk()
        {
            Boot();
            var screen = Run();

            Assert.Contains("windows: Window_Start", screen);
            Assert.Contains("Question 1", screen);
            Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
            Assert.Equal("bgm_main", SoundManager.Instance.m_ASBGM.clip.name);
            Assert.Contains(m_Logs, l => l.Contains("MainActivity.init("));
        }

        [Fact]
        public void StartWindowBrowsesUnlockedLevelsAndHidesNextOnALockedOne()
        {
            Boot();
            var start = Window<Window_Start>(WindowName.Window_Start);
            Assert.False(start.m_Next.enabled);
            Assert.False(start.m_Pre.enabled);

            Assert.Contains("Question 2", Run("Window_Start.Btn_Next 1"));
            Assert.True(start.m_Pre.enabled);

            Run("Window_Start.Btn_UnLockAll");
            // After unlocking all, starting from the shown entry gives a closing message and opens
            // the more-games link instead of a level, and Next is disabled there.
            Assert.Contains("Thanks for playing!", Run("Window_Start.Btn_StartGame"));
            Assert.Contains(m_Logs, l => l.Contains("OpenURL: " + AppConst.MoreGameUrl));
            Assert.False(start.m_Next.enabled);

            // Two steps back land on a playable entry, so Next is enabled again and starting loads
            // a level with the bag and common windows open.
            Run("Window_Start.Btn_Next -1", "Window_Start.Btn_Next -1");
            Assert.True(start.m_Next.enabled);
            var screen = Run("Window_Start.Btn_StartGame");
            Assert.Contains("windows: Window_Bag, Window_Common | level: Level25", screen);
        }

        [Fact]
        public void StartWindowSharesAScreenshot()
        {
            Boot();
            // The wait gives the screenshot time to be saved before the file and the share call
            // are checked.
            Run("Window_Start.Btn_Share", "wait 0.2");
            Assert.True(File.Exists(Path.Combine(m_DataPath, "ScreenShot.jpg")));
            Assert.Contains(m_Logs, l => l.Contains("UnityTool.Share(") && l.Contains("ScreenShot.jpg"));
        }

        [Fact]
        public void SettingsSurviveASecondStartUntilCleared()
        {
            Boot();
            Run("Window_Start.Btn_UnLockAll");

            // A second boot reads the saved progress, so the start window shows the last entry.
            Boot();
            Assert.Contains("Question 26", Run());

            // Clearing deletes the Setting file, so the following boot starts again at question 1.
            Run("Window_Start.Btn_Clear");
            Assert.False(File.Exists(Path.Combine(m_DataPath, "Setting")));
            Boot();
            Assert.Contains("Question 1", Run());
        }

        [Theory]
        [InlineData("ja-JP", "第1問")]
        [InlineData("ko-KR", "1번 문제")]
        [InlineData("zh-CN", "第1题")]
        [InlineData("fr-FR", "Question 1")]
        public void StringsComeInTheSystemLanguage(string culture, string question)
        {
            // The culture is restored in finally so a failed assertion cannot leave later tests in
            // another language.
            var saved = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo(culture);
                Boot();
                Assert.Contains(question, Run());
            }
            finally { CultureInfo.CurrentUICulture = saved; }
        }

        [Fact]
        public void AnUnknownLanguageIdLogsAnError()
        {
            Boot();
            LanguageManager.Instance.GetString("999");
            Assert.Contains("Error: ID = 999 Language Not Found", m_Logs);
        }

        [Fact]
        public void DeveloperButtonsSetFlagsAndTheConsoleListsTheLogAndReturnsOnAnError()
        {
            Boot();
            Run("Window_Start.Btn_RemoveAd", "Window_Start.Btn_GetAllAnswer", "Window_Start.Btn_OpenConsolo");
            Assert.True(GameDataManager.RemoveAd);
            Assert.True(GameDataManager.GetAllAnswer);

            Debug.Log("hello console");
            Assert.Contains("gui: [Console] | hello console", Run("wait 0.1"));

            // Hiding the console removes it from the screen, and a later error log makes it draw
            // again.
            GameManager.Instance.GetComponent<LogToScreen>().m_DrawWindow = false;
            Assert.DoesNotContain("[Console]", Run("wait 0.1"));
            Debug.LogError("broken");
            Assert.Contains("| broken", Run("wait 0.1"));

            // A destroyed console no longer listens.
            var console = GameManager.Instance.GetComponent<LogToScreen>();
            console.m_DrawWindow = false;
            Object.Destroy(console);
            Debug.LogError("broken again");
            Assert.False(console.m_DrawWindow);
        }

        [Theory]
        [InlineData(1080, 1920, 0, 800, 1422.2f)]
        [InlineData(1920, 1080, 1, 1066.7f, 600)]
        public void UIRootScalesToTheScreen(int width, int height, float match, float sizeX, float sizeY)
        {
            // The screen size is set in the callback so that it applies while booting.
            Boot(() => { Screen.width = width; Screen.height = height; });
            var root = UIRoot.Instance;
            // The expected sizes imply a reference of 800 by 600: portrait matches width, so
            // height is 800 × 1920 / 1080 ≈ 1422.2; landscape matches height, so width is 600 ×
            // 1920 / 1080 ≈ 1066.7.
            Assert.Equal(match, root.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight);
            Assert.Equal(sizeX, root.m_FullScreenSize.x, 0.1f);
            Assert.Equal(sizeY, root.m_FullScreenSize.y, 0.1f);
            Assert.Equal(root.m_FullScreenSize, root.m_FullScreenTrans[0].sizeDelta);
        }

        [Fact]
        public void UIRootShowsFloatingTextLoadingBlackAndPops()
        {
            Boot();
            Assert.Contains("Hello", Run("UIRoot.ShowFloatingText Hello"));
            // Floating text is gone within 2.5 seconds.
            Assert.DoesNotContain("Hello", Run("wait 2.5"));

            Assert.Contains("screen: black, loading", Run("UIRoot.ShowLoading"));
            Assert.DoesNotContain("screen:", Run("UIRoot.CloseLoading"));

            bool shown = false, hidden = false;
            UIRoot.Instance.ShowBlack(false, () => shown = true);
            // The show callback has not run after 0.5 seconds but has run by 1.1 seconds, and
            // hiding ends within a further 1.1 seconds.
            Run("wait 0.5");
            Assert.False(shown);
            Assert.Contains("black", Run("wait 0.6"));
            Assert.True(shown);
            UIRoot.Instance.HideBlack(false, () => hidden = true);
            Assert.DoesNotContain("black", Run("wait 1.1"));
            Assert.True(hidden);

            Assert.Contains("screen: pops", Run("UIRoot.ShowPops"));
            Assert.DoesNotContain("pops", Run("UIRoot.HidePops"));
        }
    }
}
