/*
 * Checks that settings are written under the persistent data path and read back by a later
 * InitSettingData, and that a file which cannot be read falls back to defaults and logs an error.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SettingsTests : GameTest
    {
        [Fact]
        public void SavedSettingsSurviveAReloadAndProgressNeverGoesDown()
        {
            Simulation.Reset();
            Application.persistentDataPath = m_DataPath;
            Directory.CreateDirectory(m_DataPath);
            GameDataManager.InitSettingData();
            GameDataManager.IsSoundOn = false;
            GameDataManager.LevelNow = 5;
            // Setting a lower level after 5 must not lower the stored progress, so the reload
            // below still expects 5.
            GameDataManager.LevelNow = 3;

            GameDataManager.InitSettingData();

            Assert.False(GameDataManager.IsSoundOn);
            Assert.Equal(5, GameDataManager.LevelNow);
        }

        [Fact]
        public void ADamagedSettingFileGivesFreshSettingsAndLogsAnError()
        {
            Simulation.Reset();
            Application.persistentDataPath = m_DataPath;
            Directory.CreateDirectory(m_DataPath);
            // This text is not valid base64, so loading has to fail; the defaults expected are
            // sound on and level 0.
            File.WriteAllText(Path.Combine(m_DataPath, "Setting"), "not base64 at all!");
            string error = null;
            // Only error-level messages are kept, and a later one overwrites an earlier one.
            Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Error) error = message; };

            GameDataManager.InitSettingData();

            Assert.Contains("设置存档损坏", error);
            Assert.True(GameDataManager.IsSoundOn);
            Assert.Equal(0, GameDataManager.LevelNow);
        }
    }
}
