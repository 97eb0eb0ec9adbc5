/*
 * Drives the sprite frame animation, the frame-rate counter and level 20's balloons through the
 * simulated clock. Anim builds an image object with sprites a, b and c from the texture bundle and
 * a 0.1 s frame speed. Play steps the simulation seconds × 30 frames and records each change of
 * sprite name, folding repeats, so "aab" is returned as "ab". Each test sets up, advances time and
 * then checks what the image showed and whether the object was disabled or destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class FrameTests : GameTest
    {
        PlayFrameBySprites Anim(PlayFrameType type, int repeat, PlayFrameEndType end)
        {
            var go = new GameObject("Anim", typeof(Image));
            // Fields are filled while the object is inactive, so activation at the end happens
            // with the configuration already in place.
            go.SetActive(false);
            var anim = go.AddComponent<PlayFrameBySprites>();
            anim.m_SpriteList = new[] { "a", "b", "c" }.Select(n => AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, n)).ToArray();
            anim.m_PlayType = type;
            anim.m_RepeatTime = repeat;
            anim.m_EndType = end;
            anim.m_PlaySpd = 0.1f;
            go.SetActive(true);
            return anim;
        }

        static string Play(PlayFrameBySprites anim, float seconds)
        {
            var image = anim.GetComponent<Image>();
            var shown = new List<string>();
            // For example, 1.5 seconds gives 45 simulated frames.
            for (int i = 0; i < seconds * 30; i++)
            {
                // The `anim &&` test uses Unity's boolean conversion, which turns false once the
                // component is destroyed, so recording stops instead of reading a dead sprite.
                if (anim && image.sprite != null && (shown.Count == 0 || shown.Last() != image.sprite.name)) shown.Add(image.sprite.name);
                Simulation.Frame();
            }
            return string.Concat(shown);
        }

        [Fact]
        public void LoopPlaysItsRepeatCountAfterItsDelaysThenDisables()
        {
            Boot();
            var anim = Anim(PlayFrameType.Loop, 2, PlayFrameEndType.Disable);
            anim.m_StartDelay = 0.5f;
            anim.m_LoopDelay = 0.3f;
            // Toggling the object re-runs its activation, so the start and loop delays set after
            // Anim are in effect.
            anim.gameObject.SetActive(false);
            anim.gameObject.SetActive(true);
            // 0.4 s is still inside the 0.5 s start delay, so no sprite has been assigned yet.
            Simulation.Run(0.4f);
            Assert.Null(anim.GetComponent<Image>().sprite);

            // Two passes of a, b, c with the 0.3 s loop delay between them fit in the next 1.5 s.
            // After the repeat count is used up, the object is disabled rather than destroyed.
            Assert.Equal("abcabc", Play(anim, 1.5f));
            Assert.False(anim.gameObject.activeSelf);
        }

        [Fact]
        public void PingPongPlaysInRealTimeWhileTimeStandsStillThenDestroys()
        {
            Boot();
            // With timeScale at zero, scaled time stands still, so only the m_RealTime animations
            // below can advance.
            Time.timeScale = 0f;
            var anim = Anim(PlayFrameType.PingPong, 2, PlayFrameEndType.Destroy);
            anim.m_RealTime = true;
            anim.gameObject.SetActive(false);
            anim.gameObject.SetActive(true);
            // One sprite bounces on itself.
            var single = Anim(PlayFrameType.PingPong, 3, PlayFrameEndType.Destroy);
            // Only the first sprite is kept, so a ping-pong over one frame has nothing to bounce
            // between.
            single.m_SpriteList = single.m_SpriteList.Take(1).ToArray();
            single.m_RealTime = true;
            single.gameObject.SetActive(false);
            single.gameObject.SetActive(true);

            // Three sprites bounce forward and back, so the folded sequence reads a, b, c, b, a.
            Assert.Equal("abcba", Play(anim, 1f));
            // Unity's overloaded == reports a destroyed object as null. This confirms that both
            // animations destroyed themselves within the second.
            Assert.True(anim == null);
            Assert.True(single == null);
        }

        [Fact]
        public void FpsCounterShowsTheFrameRate()
        {
            Boot();
            new GameObject("FPS", typeof(FPSCounter));
            Simulation.Run(1f);
            // The counter draws exactly one GUI label. After one simulated second it must parse to
            // 29 or 30, which allows for the first frame.
            Assert.InRange(int.Parse(Assert.Single(Simulation.GuiLabels)), 29, 30);
        }

        [Fact]
        public void Level20BalloonsRiseTheMatchingPenPopsOneAndItIsUsedAgain()
        {
            Boot();
            // Mission 19 is level 20. The 3 s wait lets the first balloon appear before its height
            // is sampled.
            Run("GameManager.StartMission 19", "wait 3");
            var balloon = Find<L20Balloon>().First();
            float y = balloon.m_Trans.anchoredPosition.y;
            Run("wait 1");
            Assert.True(balloon.m_Trans.anchoredPosition.y > y);

            // The colour comes from the sprite name. For example, "lv20RedBalloon" becomes "Red".
            var colour = balloon.m_Balloon.sprite.name.Replace("lv20", "").Replace("Balloon", "");
            // This picks the pen that does not match the balloon: a red balloon gets the blue pen,
            // and any other colour gets the red one.
            var other = colour == "Red" ? "L20BluePen" : "L20RedPen";
            Run("item " + other, "select " + other);
            balloon.Btn_Click();
            Run("wait 0.3");
            Assert.True(balloon.m_Balloon.enabled);

            // The wrong pen is selected again before the matching pen is added and selected.
            Run("select " + other, "item L20" + colour + "Pen", "select L20" + colour + "Pen");
            balloon.Btn_Click();
            // The second click lands while the balloon is popping. The assertions below check that
            // it is not pushed onto the stack twice.
            balloon.Btn_Click();
            Assert.Contains("effect_balloon", Run("wait 0.3"));
            Assert.False(balloon.m_Balloon.enabled);
            // A second tap while it pops still lets it fall back to the stack once.
            Run("wait 1.9");
            // Assert.Single with an item requires exactly one occurrence of this balloon in the
            // level's stack after 2.2 s in all.
            Assert.Single(((Level20)LevelManager.Instance.m_LevelNow).m_BalloonStacks, balloon);

            // Once it has fallen it goes back to the level's stack, and the next balloon is that one again.
            Run("wait 5");
            Assert.True(balloon.m_Balloon.enabled);
        }
    }
}
