/*
 * Keeps two static tables: the bag item rows loaded from a JSON text asset, and the player's
 * settings as string pairs persisted to a file. Init must run first, because every property,
 * GetSettingData and GetBagInfo read dictionaries that stay null until then. Booleans are stored
 * as bool.ToString() and read back by comparing with "True". Each SaveSetting rewrites the whole
 * settings file through SerializationDictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameDataManager
{
    /// <summary>
    /// Maps each row's first element to the whole row; GetBagInfo reads index 1 as the sprite name,
    /// index 2 as an integer item type and index 3 as an optional big-sprite name.
    /// </summary>
    public static Dictionary<string, string[]> m_BagItemDic { get; private set; }
    public static Dictionary<string, string> m_SettingDic { get; private set; }

    public static bool IsAppraise
    {
        get
        {
            // There is no default here, so a missing key yields an empty string and therefore
            // false; Sound and Shake instead default to on.
            return GetSettingData("Appraise") == "True";
        }
        set
        {
            SaveSetting("Appraise", value.ToString());
        }
    }
    public static bool IsSoundOn
    {
        get
        {
            return GetSettingData("Sound", "True") == "True";
        }
        set
        {
            SaveSetting("Sound", value.ToString());
        }
    }
    public static bool IsShakeOn
    {
        get
        {
            return GetSettingData("Shake", "True") == "True";
        }
        set
        {
            SaveSetting("Shake", value.ToString());
        }
    }
    /// <summary>
    /// 默认值为-1；
    /// </summary>
    public static int Language
    {
        get
        {
            // int.Parse throws if the stored text is not a number.
            return int.Parse(GetSettingData("Language", "-1"));
        }
        set
        {
            SaveSetting("Language", value.ToString());
        }
    }
    public static int LevelNow
    {
        get
        {
            return int.Parse(GetSettingData("LevelNow", "0"));
        }
        set
        {
            // Only a larger value is saved: with 5 stored, assigning 3 or 5 does nothing and
            // assigning 6 saves "6", so this keeps the highest value reached.
            if (value <= int.Parse(GetSettingData("LevelNow", "0")))
            {
                return;
            }
            SaveSetting("LevelNow", value.ToString());
        }
    }
    public static bool GetAllAnswer
    {
        get
        {
            return GetSettingData("GetAllAnswer") == "True";
        }
        set
        {
            SaveSetting("GetAllAnswer", value.ToString());
        }
    }
    public static bool RemoveAd
    {
        get
        {
            return GetSettingData("RemoveAd") == "True";
        }
        set
        {
            SaveSetting("RemoveAd", value.ToString());
        }
    }

    public static void Init()
    {
        InitSettingData();
        InitBagItemDic();
    }
    public static void InitBagItemDic()
    {
        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "BagItems");
        GameDatas datas = JsonUtility.FromJson<GameDatas>(textAsset.text);
        m_BagItemDic = new Dictionary<string, string[]>();
        for (int i = 0; i < datas.Datas.Length; i++)
        {
            // Add throws if two rows share the same first element.
            m_BagItemDic.Add(datas.Datas[i].Data[0], datas.Datas[i].Data);
        }
    }
    /// <summary>
    /// Loads the sprites again on each call. An unknown name is logged and returns null, and a
    /// known row must have at least four entries because index 3 is always read.
    /// </summary>
    public static ItemInfo GetBagInfo(string ItemName)
    {
        string[] infos;
        if (m_BagItemDic.TryGetValue(ItemName, out infos))
        {
            ItemInfo itemInfo = new ItemInfo(ItemName, (ItemType)int.Parse(infos[2]));
            itemInfo.m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, infos[1]);
            if (!string.IsNullOrEmpty(infos[3]))
            {
                itemInfo.m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, infos[3]);
            }
            return itemInfo;
        }
        else
        {
            Debug.LogError("没有道具:" + ItemName + "的信息");
            return null;
        }
    }
    public static void InitSettingData()
    {
        SerializationDictionary<string, string> data = null;
        try
        {
            data = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("Setting"));
        }
        catch (System.Exception e)
        {
            // A read or parse failure is only logged; data stays null and the game continues with
            // an empty dictionary, so every setting falls back to its default until the next save
            // overwrites the file.
            Debug.LogError("设置存档损坏！" + e.ToString());
        }
        if (data == null)
        {
            m_SettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_SettingDic = data.ToDictionary();
        }
    }
    public static string GetSettingData(string Key, string DefaultValue = "")
    {
        string value;
        if (m_SettingDic.TryGetValue(Key, out value))
        {
            return value;
        }
        return DefaultValue;
    }
    public static void SaveSetting(string Key, string Value)
    {
        if (m_SettingDic.ContainsKey(Key))
        {
            m_SettingDic[Key] = Value;
        }
        else
        {
            m_SettingDic.Add(Key, Value);
        }

        // Saving a single key serializes and writes every stored setting.
        string json = JsonUtility.ToJson(new SerializationDictionary<string, string>(m_SettingDic));
        FileManager.WriteFile("Setting", json);
    }
}
/// <summary>
/// Wraps a list in an object, since JsonUtility serializes only objects at the top level.
/// </summary>
[System.Serializable]
public class SerializationList<T>
{
    [SerializeField]
    List<T> target;

    public SerializationList(List<T> target)
    {
        this.target = target;
    }
    public List<T> ToList() { return target; }
}
/// <summary>
/// JsonUtility cannot serialize a Dictionary, so the entries are copied into parallel key and value
/// lists before writing and rebuilt from them after reading.
/// </summary>
[System.Serializable]
public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    public List<TKey> keys;
    [SerializeField]
    public List<TValue> values;

    Dictionary<TKey, TValue> target;

    public SerializationDictionary(Dictionary<TKey, TValue> target)
    {
        this.target = target;
    }
    public Dictionary<TKey, TValue> ToDictionary() { return target; }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(target.Keys);
        values = new List<TValue>(target.Values);
    }

    public void OnAfterDeserialize()
    {
        // Using the shorter list's length drops unpaired trailing entries; a repeated key in the
        // lists would make Add throw.
        var count = System.Math.Min(keys.Count, values.Count);
        target = new Dictionary<TKey, TValue>(count);
        for (var i = 0; i < count; ++i)
        {
            target.Add(keys[i], values[i]);
        }
    }
}
