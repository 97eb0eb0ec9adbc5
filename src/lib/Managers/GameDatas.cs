/// <summary>
/// Shape for JsonUtility: a table of rows, each an array of strings.
/// </summary>
[System.Serializable]
public class GameDatas
{
    public GameData[] Datas;
}
[System.Serializable]
public class GameData
{
    public string[] Data;
}
