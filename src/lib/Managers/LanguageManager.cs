/*
 * Lazily created singleton that maps text IDs to strings in the device's language. Init picks a
 * column index from Application.systemLanguage, stores it in GameDataManager.Language, then fills
 * the dictionary from the GameData_Language table. GetString only finds text after that. Each
 * row's first string is the ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager
{
    private static LanguageManager m_Instance;
    private int m_LanguageNow;
    Dictionary<string, string> m_LanguageDic = new Dictionary<string, string>();
    public static LanguageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new LanguageManager();
            }
            return m_Instance;
        }
    }

    public void Init()
    {
        GameDataManager.Language = m_LanguageNow = GetNowLanguage();
        GetLanguageInfo();
    }
    public void GetLanguageInfo()
    {
        m_LanguageDic.Clear();
        TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "GameData_Language");
        GameDatas datas = JsonUtility.FromJson<GameDatas>(textAsset.text);
        for (int i = 0; i < datas.Datas.Length; i++)
        {
            // Example: on an English device the index is 2, so a row ["7", a, b, c, d] maps "7" to
            // b. A repeated ID makes Add throw.
            m_LanguageDic.Add(datas.Datas[i].Data[0], datas.Datas[i].Data[m_LanguageNow]);
        }
    }
    public string GetString(string ID)
    {
        string value = string.Empty;
        // On a miss TryGetValue sets value to null, so null is returned, not the empty string.
        if (!m_LanguageDic.TryGetValue(ID, out value))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", ID));
        }
        return value;
    }
    public string GetString(LanguageID LanguageID)
    {
        string value = string.Empty;
        // The enum's number as text is the key, so LanguageID values must match the first column.
        if (!m_LanguageDic.TryGetValue(((int)LanguageID).ToString(), out value))
        {
            Debug.LogError(string.Format("ID = {0} Language Not Found", ((int)LanguageID).ToString()));
        }
        return value;
    }
    public int GetNowLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
                return 1;
            case SystemLanguage.English:
                return 2;
            case SystemLanguage.Japanese:
                return 3;
            case SystemLanguage.Korean:
                return 4;
            // Any other system language falls back to the English column.
            default: return 2;
        }
    }
}
