using System;
using UnityEngine;

/// <summary>
/// 游戏主逻辑场景控制器
/// </summary>
public class GameController : MonoBehaviour {
    public static GameController instance;
    //偏移量
    private int offset=1;
    void Awake() {
        instance = this;
    }

    void Start() {
        DontDestroyOnLoad(gameObject);
        if (!PlayerPrefs.HasKey("Dayyy")) {
            PlayerPrefs.SetInt("Dayyy", DateTime.Now.Day);
        }
    }

    public void OpenQianDao()
    {
        if (!PlayerPrefs.HasKey("7DayTime2"))
        {
            PlayerPrefs.SetInt("7DayTime2", DateTime.Now.Day);
        }
        Debug.Log(DateTime.Now.Day);
    }

    public int LastUnlockDays()
    {
        int num;
        DateTime dt = DateTime.Now;
        // Uses day-of-month only; when today's day is smaller than the saved one, the saved day
        // is taken to be in the previous month.
        num = dt.Day - PlayerPrefs.GetInt("7DayTime2", DateTime.Now.Day)+offset;
        if (num - offset < 0)
        {
            DateTime prev = dt.AddMonths(-1);
            num += DateTime.DaysInMonth(prev.Year, prev.Month);
        }
        Debug.Log(num);
        return num;
    }

    public bool isNewDay()
    {
        DateTime dt = DateTime.Now;
        // Compares day-of-month only; any day number different from the saved one counts as new.
        return dt.Day - PlayerPrefs.GetInt("Dayyy", DateTime.Now.Day) != 0;
    }

    public bool isNewWeek()
    {
        // True all day Monday, not just on the first visit of the week.
        return DateTime.Now.DayOfWeek == DayOfWeek.Monday;
    }

    public bool IsHaveTask()
    {
        return false;
    }

    public bool IsHave7Day()
    {
        return false;
    }
    
    void OnGUI()
    {
        if (PlayerPrefs.GetString("ccc", "-1") == "1")
        {
            return;
        }
    }
}
