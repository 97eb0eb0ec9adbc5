using UnityEngine;

namespace Host
{
    // The data that the game's prefabs would hold (sprites, frames, recipes), given to the stand-in prefabs as they are made (art is blank, named as the prefab names it).
    public static class PrefabData
    {
        static Sprite S(string name) { return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, name); }

        static Sprite[] Frames(string name, int count)
        {
            var frames = new Sprite[count];
            for (int i = 0; i < count; i++) frames[i] = S(name + i);
            return frames;
        }

        public static void Apply(GameObject prefab)
        {
            switch (prefab.name)
            {
                case "Level1":
                    prefab.GetComponent<Level1>().m_Hand.sprite = S("answerHand3");
                    break;
                case "UIRoot":
                    prefab.GetComponent<UIRoot>().m_PopCloseTrigger.enabled = false;
                    break;
                case "Window_Setting":
                    var setting = prefab.GetComponent<Window_Setting>();
                    setting.m_SoundSprites = new[] { S("soundOn"), S("soundOff") };
                    setting.m_ShakeSprites = new[] { S("shakeOn"), S("shakeOff") };
                    break;
                case "Window_Result":
                    var result = prefab.GetComponent<Window_Result>();
                    for (int i = 0; i < 2; i++)
                        result.m_ResultContents[i].SetParent(result.m_ResultGos[i].transform, false);
                    break;
                case "Level3":
                    prefab.GetComponent<Level3>().m_SkirtUpAnim.m_SpriteList = Frames("lv3SkirtUp", 3);
                    break;
            }
        }
    }
}
