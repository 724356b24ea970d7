/*
 * Scene singleton holding game tuning values: level count, background and element colours,
 * starting bomb count and bomb radius. Awake publishes it as Instance and copies the starting bomb
 * count to the player. Other code reads the values through Instance, for example the element name
 * and background colour helpers. OpenSignin checks the stored last sign-in time.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ValueManager : MonoBehaviour
{
    [Serializable]
    public enum Ele_Type
    {
        ET_Zore = 0,
        ET_One = 1,
        ET_Two = 2,
        ET_Three = 3,
        ET_Four = 4,
        ET_Five = 5,
        ET_Six = 6,
        ET_Seven = 7,
        ET_8,
        ET_9,
        ET_10,
        ET_11,
        ET_12,
        ET_13,
        ET_14,
        ET_15,
        ET_16,
        ET_17,
        ET_18,
        ET_19,
    }

    public bool debug;

    public static ValueManager Instance;

    void Awake()
    {
        Instance = this;
        // Copied once in Awake, so later changes to InitBombNum do not reach the player.
        G.player.proBomb = InitBombNum;
    }

    

    // Use this for initialization
    void Start()
    {
        if (debug)
        {
            loadDebugData();
        }
    }

    private void loadDebugData()
    {
        var stageDataEditor = FindObjectOfType<StageDataEditorMono>() != null;
    }

    public int MAX_LEVEL = 5;
    public static bool firstOpen = true;
    public Color[] GameBGColor =
    {
        new Color(127 / 255f, 239 / 255f, 178 / 255f),
        new Color(254 / 255f, 180 / 255f, 205 / 255f)
    };

    public Color[] ElementColor =
    {
        new Color(255, 0, 0),
        new Color(0, 0, 255),
        new Color(255, 255, 0),
        new Color(0, 255, 0)
    };

    public int InitBombNum = 2;

    public float BombRadius = 1.0f;

    #region 每日签到

    static bool m_OpenedSignin = false;

    public void OpenSignin()
    {
        // If no sign-in has been stored, a fixed early date is used, so the first check finds it
        // more than a day old.
        var notTodaySigned = Convert.ToDateTime(PlayerPrefs.GetString("Signin Date",new System.DateTime(2000,1,1).ToString()));
        
        // This tests for less than 24 hours since the stored time, not for the same calendar day.
        // For example, a sign-in 20 hours ago counts as today.
        var isFirstToday = (DateTime.Now - notTodaySigned).TotalDays < 1 &&
                           (DateTime.Now - notTodaySigned).TotalDays > 0;
        // m_OpenedSignin is static, so it is set at most once per run of the app.
        if (!m_OpenedSignin && !isFirstToday)
        {
            m_OpenedSignin = true;
        }
    }

    #endregion

    internal string getEleName(int eleType)
    {
        return "ele"+eleType;
    }

    internal Color getBgColor(int stageNum)
    {
        // Even stage numbers get the first colour and odd ones the second.
        return GameBGColor[stageNum%2];
    }
}

[System.Serializable]
public class SigninDetail
{
    public int num;
}
