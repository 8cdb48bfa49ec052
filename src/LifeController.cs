/*
 * Keeps the player's lives, up to lifeMax, and regenerates one per 60 seconds while below the cap.
 * Count, countdown and a timestamp are stored in PlayerPrefs. On start and on resume from pause,
 * the stored or paused timestamp is compared with the clock, and lives are granted for the time
 * away. GetLife spends a life and reports whether one was available, and the instance field
 * exposes the component once Start runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LifeController : MonoBehaviour
{

    public static LifeController instance;
    /// <summary>
    /// AddLife clamps to this cap and regeneration stops there.
    /// </summary>
    public const int lifeMax = 5;
    public int lifeNum;
    /// <summary>
    /// Seconds until the next life; Update counts it down only below the cap.
    /// </summary>
    public float nextLifeTime;

    float saveTime = 0;
    /// <summary>
    /// Pause events save only once some save has already happened.
    /// </summary>
    bool firstSaved = false;

    float saveInterval = 10f;
    /// <summary>
    /// Timestamp taken when the app pauses; empty means no pause is pending.
    /// </summary>
    string pauseTimeStr = string.Empty;

    private void Start()
    {
        instance = this;
        Ini();
    }

    private void Update()
    {
        if (lifeNum < lifeMax)
        {
            nextLifeTime -= Time.deltaTime;
            if (nextLifeTime <= 0)
            {
                // Grants one life and restarts the countdown at 60 s.
                AddLife(1, 60);
                if (GameObject.Find("Canvas").GetComponent<UiController>() != null)
                {
                    GameObject.Find("Canvas").GetComponent<UiController>().ShowHeart();
                }
            }
        }
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            pauseTimeStr = CurrTimeToString();
        }
        else
        {
            // On resume, the paused span is credited like time away, then cleared.
            if (pauseTimeStr != string.Empty)
            {
                GetTimeForLife(StringToTime(pauseTimeStr),
                    StringToTime(CurrTimeToString()));
                pauseTimeStr = string.Empty;
            }
        }
        if (firstSaved)
        {
            SavePlayerPrefs();
        }
    }

    private void OnApplicationQuit()
    {
        SavePlayerPrefs();
    }

    public bool GetLife()
    {
        if (lifeNum == lifeMax)
        {
            // At full lives the countdown was idle, so spending the first life starts a fresh 60
            // s.
            nextLifeTime = 60;
        }
        // Availability is decided before spending; at 0 it returns false and the count stays 0.
        bool hasLife = lifeNum > 0;
        lifeNum--;
        if (lifeNum < 0)
        {
            lifeNum = 0;
        }
        SavePlayerPrefs();
        return hasLife;
    }

    void Ini()
    {
        SetAudio();
        // First launch: full lives, nothing saved yet, and the countdown left at 0.
        if (!PlayerPrefs.HasKey("LifeNum"))
        {
            lifeNum = 5;
            return;
        }
        lifeNum = PlayerPrefs.GetInt("LifeNum");
        nextLifeTime = PlayerPrefs.GetFloat("NextLifeTime");
        // Time since the last save is credited at start.
        GetTimeForLife(StringToTime(PlayerPrefs.GetString("LastTime")),
            StringToTime(CurrTimeToString()));
    }
    #region 时间处理
    string CurrTimeToString()
    {
        // Comma-separated "Name value" pairs, which StringToTime reads back.
        string str = "Year " + DateTime.Now.Year +
            ",Month " + DateTime.Now.Month +
            ",Day " + DateTime.Now.Day +
            ",Hour " + DateTime.Now.Hour +
            ",Minute " + DateTime.Now.Minute +
            ",Second " + DateTime.Now.Second;
        return str;
    }
    Dictionary<string, int> StringToTime(string _str)
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
        string[] strs = _str.Split(',');
        foreach (string str in strs)
        {
            // Each pair splits at the space into a name and an integer.
            string[] rt = str.Split(' ');
            dic.Add(rt[0], int.Parse(rt[1]));
        }
        return dic;
    }
    void GetTimeForLife(Dictionary<string, int> _previous, Dictionary<string, int> _now)
    {
        Dictionary<string, int> dic = new Dictionary<string, int>();
        dic.Add("Year", _now["Year"] - _previous["Year"]);
        dic.Add("Day", _now["Day"] - _previous["Day"]);
        dic.Add("Month", _now["Month"] - _previous["Month"]);
        dic.Add("Hour", _now["Hour"] - _previous["Hour"]);
        dic.Add("Minute", _now["Minute"] - _previous["Minute"]);
        dic.Add("Second", _now["Second"] - _previous["Second"]);
        // Any later day, month or year fills lives outright; otherwise only the hour, minute and
        // second differences count.
        if (dic["Year"] > 0 || dic["Day"] > 0 || dic["Month"] > 0)
        {
            AddLife(lifeMax, 0);
            return;
        }
        int sec = (dic["Hour"] * 60 + dic["Minute"]) * 60 + dic["Second"];
        Debug.Log("hour:" + dic["Hour"] + "minute:" + dic["Minute"] + "second:" + sec);
        // One life when the pending countdown runs out, plus one per further whole minute; less
        // time away only shortens the countdown. Example: 130 s away with 20 s left gives 1 + 1
        // lives and a new countdown of 60 - 110 % 60 = 10, cast to int.
        int addNum = sec - nextLifeTime > 0 ? 1 + (int)(sec - nextLifeTime) / 60 : 0;
        float cold = (sec - nextLifeTime) > 0 ?
            (60 - (sec - nextLifeTime) % 60) : nextLifeTime - sec;
        AddLife(addNum, (int)cold);
    }
    int AddLife(int _count, int _cold)
    {
        // Clamped to lifeMax. The countdown is replaced rather than added to, and saved at once.
        lifeNum = lifeNum + _count > lifeMax ? lifeMax : lifeNum + _count;
        nextLifeTime = _cold;
        SavePlayerPrefs();
        return lifeNum;
    }

    #endregion

    void SetAudio()
    {
        // GetInt returns 0 for a missing key, so audio is on unless -1 was stored.
        AudioController.isPlayAudio = PlayerPrefs.GetInt("IsPlayAudio") != -1;
    }

    public void LifeToMax()
    {
        AddLife(lifeMax, 0);
    }
    void SavePlayerPrefs()
    {
        firstSaved = true;
        PlayerPrefs.SetInt("LifeNum", lifeNum);
        PlayerPrefs.SetFloat("NextLifeTime", nextLifeTime);
        // Ini measures time away from the timestamp saved here.
        PlayerPrefs.SetString("LastTime", CurrTimeToString());
        PlayerPrefs.Save();
    }
}
