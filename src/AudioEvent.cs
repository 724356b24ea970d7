/*
 * Declares data-only assets with no behavior: a named audio entry, a stage asset holding per-type
 * spawn counts and colors plus a stage object and collider part data, and a spawn asset with a
 * prefab count and positions. Two of them can be created from the editor Create menu.
 */
using UnityEngine;


public class AudioEvent : ScriptableObject
{
    public string audioName = "";
}


[CreateAssetMenu(fileName = "StageData1", menuName = "StageData", order = 1)]//创建SO菜单
public class SpawnStage : ScriptableObject
{
    public string stageName;//标签名字
    public SpawnEle[] spawnEle;//各个生成按钮不同种类生成数量
    public GameObject stageObject;
    public ColloderElePart_Data[] m_Parts;
}


//自定义按钮信息
[System.Serializable]
public class SpawnEle
{
    public int type;//cube的种类
    public Color color;//cube的颜色
    public int num;//各个cube生成数量
}

[CreateAssetMenu(fileName = "Data1", menuName = "AudioEvent", order = 2)]//创建SO菜单
public class SpawnAudioEvent : ScriptableObject
{
    //生成按钮的标签信息
    public string prefabName;//标签名字
    public int numberOfPrefabsToCreate;//按钮生成数量即按钮个数
    public Vector3[] spawnPoints;//每个按钮生成的具体数值位置信息
}
