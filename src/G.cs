/*
 * Keeps game-wide settings and progress as static members of G, most of them saved in PlayerPrefs
 * under fixed keys. Numeric values use a -1 sentinel: the first read loads the stored value (or a
 * default) into a field, later reads return that field, and setters skip the write when the value
 * is unchanged. loadData, called from Game.Awake, compares today's local date with the last saved
 * one and clears signFinish on a new day. The nested Player instance holds level, maxLevel and
 * proBomb the same way and forwards gold to MenuGlobal. Raising level also raises maxLevel, which
 * then notifies the task button.
 */
using UnityEngine;
using System;

using VelviBex;
using UnityEngine.Events;

public class G
{
    public static string lastDateStr
    {
        get{
            return PlayerPrefs.GetString(m_LastDateKey);
        }
        set{
            PlayerPrefs.SetString(m_LastDateKey,value);
        }
    }
    /// <summary>
    /// Subtracting midnight of 1 January 1970 from UtcNow gives the Unix epoch offset. With bflag
    /// true the result is in seconds, and with false it is in milliseconds. Convert.ToInt64 rounds
    /// to the nearest whole number rather than truncating, so 12.6 seconds becomes 13.
    /// </summary>
    public static long GetTimeStamp(bool bflag = true){
		TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0);
		long ret;
		if(bflag)
			ret = Convert.ToInt64(ts.TotalSeconds);
		else
			ret = Convert.ToInt64(ts.TotalMilliseconds);
		return ret;
	}
    /// <summary>
    /// 元素收入金币窗口显示的时间戳间隔。
    /// </summary>
	public static readonly float ELE_INCOME_GOLD_SHOW_INTERVAL = 40*100;
    /// <summary>
    /// Game.Awake calls this once, and its only work is the daily reset.
    /// </summary>
    public static void loadData(){
        resetDataByDaily();
    }
    private static string m_LastDateKey = "save-id-lastDateStr";
    private static void resetDataByDaily(){
		// Formats the local date as eight digits: year, then month, then day. If it equals the
		// saved string, loadData already ran today and nothing changes. Otherwise the new date is
		// saved before signFinish is cleared.
		string todayStr = DateTime.Now.ToString("yyyyMMdd");
		if(todayStr.Equals(lastDateStr)){
			return;
		}
		lastDateStr = todayStr;
        signFinish = false;
    }
    /// <summary>
    /// Not saved in PlayerPrefs, so it starts true on every launch. resetDataByDaily sets it false
    /// on the first launch of a new day, and a later launch on the same day leaves it true.
    /// </summary>
    public static bool signFinish = true;
    /// <summary>
    /// A value of -1 means not yet loaded; the getter fills it from PlayerPrefs with default 0.
    /// </summary>
    private static int m_SignDay = -1;
    private static string m_SignDayID = "game.SignDay";
    /// <summary>
    /// 签到次数
    /// </summary>
    /// <returns></returns>
    public static int signDay{
        get{
             if(m_SignDay < 0){
                m_SignDay = PlayerPrefs.GetInt(m_SignDayID,0);
			}
            return m_SignDay;
        }
        set{
            // Compares with the cached field, so a set made before any get still writes, because
            // the field is still -1.
            if(m_SignDay == value){
                return;
            }
            m_SignDay = value;
            PlayerPrefs.SetInt(m_SignDayID,m_SignDay);
        }
    }

    private static int m_TaskNum = -1;
    private static string m_TaskNumID = "game.TaskNum";
    /// <summary>
    /// 任务领取进度
    /// </summary>
    /// <returns></returns>
    public static int taskNum{
        get{
             if(m_TaskNum < 0){
                m_TaskNum = PlayerPrefs.GetInt(m_TaskNumID,0);
			}
            return m_TaskNum;
        }
        // Uses the same caching as signDay. Model_TaskBtn.checkNotice compares this value with
        // task targets.
        set{
            if(m_TaskNum == value){
                return;
            }
            m_TaskNum = value;
            PlayerPrefs.SetInt(m_TaskNumID,m_TaskNum);
        }
    }

    private static string m_IsFristEnterGameKey = "save-id-fristEnterGame";
    /// <summary>
    /// 首次进入游戏
    /// </summary>
    /// <returns></returns>
    public static bool fristEnterGame{
        get{
            // The stored flag is inverted: 0 or no key means first entry. The getter returns true
            // until the setter is given false, which stores 1.
            if( PlayerPrefs.GetInt(m_IsFristEnterGameKey,0) != 0){
                return false;
            }
            else{
                return true;
            }
        }
        set{
            // Writes 0 for true and 1 for false, to match the inverted reading in the getter.
            PlayerPrefs.SetInt(m_IsFristEnterGameKey,value ? 0 : 1);
        }
    }
    private static string m_needShowNewbieGuideKey = "save-id-needShowNewbieGuide";
    /// <summary>
    /// 新手引导步骤
    /// </summary>
    public static int newbieGuideStep{
        get{
            // Read straight from PlayerPrefs on every access with no cache, defaulting to step 0.
            return PlayerPrefs.GetInt(m_needShowNewbieGuideKey,0);
        }
        set{
            PlayerPrefs.SetInt(m_needShowNewbieGuideKey,value);
        }
    }
    private static int m_Vibrate = -1;
    public static bool vibrate{
        get{
            if(m_Vibrate < 0){
                // Stored as 1 or 0 under the key "vibrate"; a missing key counts as on.
                m_Vibrate = PlayerPrefs.GetInt("vibrate",1);
			}
            return m_Vibrate == 1;
        }
        set{
            m_Vibrate = value ? 1 : 0;
            PlayerPrefs.SetInt("vibrate",m_Vibrate);
        }
    }
    /// <summary>
    /// Instance version of the same lazy PlayerPrefs pattern; the one shared instance lives in
    /// G.player.
    /// </summary>
    public class Player
    {
        private int m_Level = -1;
        private string m_LevelID = "game.level";
        /// <summary>
        /// 玩家级别
        /// </summary>
        /// <returns></returns>
        public int level{
            get{
                if(m_Level < 0){
                    // Defaults to level 1 when nothing is saved.
                    m_Level = PlayerPrefs.GetInt(m_LevelID,1);
                }
                return m_Level;
            }
            set{
                if(m_Level == value){
                    return;
                }
                m_Level = value;
                // Keeps maxLevel at least as high as level. For example, setting level from 4 to 5
                // while maxLevel is 4 also sets maxLevel to 5, before level itself is saved.
                if(m_Level > maxLevel){
                    maxLevel = m_Level;
                }
                PlayerPrefs.SetInt(m_LevelID,m_Level);
            }
        }

        private int m_MaxLevel = -1;
        private string m_MaxLevelID = "game.maxLevel";
        /// <summary>
        /// 已过关卡记录
        /// </summary>
        /// <returns></returns>
        public int maxLevel{
            get{
                if(m_MaxLevel < 0){
                    m_MaxLevel = PlayerPrefs.GetInt(m_MaxLevelID,1);
                }
                return m_MaxLevel;
            }
            set{
                if(m_MaxLevel == value){
                    return;
                }
                m_MaxLevel = value;
                // Notifies the task button through the static instance that Model_TaskBtn sets in
                // Awake, before the new value is saved.
                Model_TaskBtn.instance.updateNotice();
                PlayerPrefs.SetInt(m_MaxLevelID,m_MaxLevel);
            }
        }
        /// <summary>
        /// 玩家金币
        /// </summary>
        /// <returns></returns>
        public int gold{
            get{
                // Has no cache or key of its own; gold lives in MenuGlobal.gold, so
                // G.player.gold++ in Model_ColliderGold reads and writes through it.
                return VelviBex.UI.MenuGlobal.gold;
            }
            set{
                VelviBex.UI.MenuGlobal.gold = value;
            }
        }

        private int m_ProBomb = -1;
        private string m_ProBombID = "game.proBomb";
        /// <summary>
        /// 玩家超级火箭拥有数量
        /// </summary>
        /// <returns></returns>
        public int proBomb{
            get{
                if(m_ProBomb < 0){
                    // Defaults to zero owned.
                    m_ProBomb = PlayerPrefs.GetInt(m_ProBombID,0);
                }
                return m_ProBomb;
            }
            set{
                if(m_ProBomb == value){
                    return;
                }
                m_ProBomb = value;
                PlayerPrefs.SetInt(m_ProBombID,m_ProBomb);
            }
        }
    }
    /// <summary>
    /// The single shared Player; each of its fields loads on first access.
    /// </summary>
    public static Player player = new Player();

    public enum RewardType{
        ET_Gold,
        ET_Diamond
    }

private static int m_OpenCartoon = -1;
    /// <summary>
    /// 是否开启新手卡通手
    /// </summary>
    /// <returns></returns>
    public static bool openCartoon{
        get{
            if(m_OpenCartoon < 0){
                // Uses the same 1/0 scheme as vibrate under the key "openCartoon", defaulting to
                // on.
                m_OpenCartoon = PlayerPrefs.GetInt("openCartoon",1);
            }
            return m_OpenCartoon == 1;
        }
        set{
            m_OpenCartoon = value ? 1 : 0;
            PlayerPrefs.SetInt("openCartoon",m_OpenCartoon);
        }
    }


    public static void LoadJson(string path, UnityAction<string> onComplete){
        // Loads the TextAsset from Resources synchronously, so onComplete runs before LoadJson
        // returns. Game.loadStage passes paths such as "stage/stage3". A null onComplete skips the
        // callback.
        TextAsset json = Resources.Load(path) as TextAsset;
        if(onComplete != null)
            onComplete(json.text);
    }

    public static bool freeAll = false;
	public static bool watchFullAdsComplete = false;

	public static  void updateGoldUI(){
      
	}

	/// <summary>
	/// 获取关卡可领取体力次数
	/// </summary>
	/// <returns>The level passed times.</returns>
	/// <param name="level">Level.</param>
	public static int GetLevelPassedTimes(int level){
		// Returns its argument unchanged.
		return level;
	}
}
