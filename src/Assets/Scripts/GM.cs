/*
 * Sets sound-effect and music volume to full or silent from the saved flags in DB, then runs a
 * once-per-day check that shows the DailyReward popup under CanvasTop. The check keeps its state
 * in DB: oldDate marks the last day it ran, and startDay with calenderCount track a run of
 * consecutive days.
 */
using DG.Tweening.CustomPlugins;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GM : MonoBehaviour
{
    public GameObject settingsPanel;
    public Text coinsMenu;
 
    System.DateTime today;

    void Start()
    {
        if(DB.Instance.isSoundOn == true)
        {
            SoundManager.SetVolumeSFX(1);
        }
        else
        {
            SoundManager.SetVolumeSFX(0);
        }

        if(DB.Instance.isMusicOn == true)
        {
            SoundManager.SetVolumeMusic(1);
        }
        else
        {
            SoundManager.SetVolumeMusic(0);
        }
        StartCoroutine(Calendar() );
    }

    
    
    /// <summary>
    /// The body runs only when today differs from oldDate. Example: startDay day 10 and
    /// calenderCount 3 give nextDay day 13; on day 13 the run continues, but on day 14 the count
    /// resets to 0 and startDay becomes day 14. The popup appears in both cases.
    /// </summary>
    IEnumerator Calendar()
    {
        today = System.DateTime.Today;
        if (today == DB.Instance.oldDate)
        {
            DB.Instance.isCalenderLoad = false;
        }
        else
        {
            DB.Instance.isCalenderLoad = true;
        }
        if (DB.Instance.isCalenderLoad == true)
        {
            DB.Instance.oldDate = today;
            if (DB.Instance.calenderCount == 0)
            {
                DB.Instance.startDay = today;
            }
            
            System.DateTime nextDay = DB.Instance.startDay.AddDays(DB.Instance.calenderCount);
            yield return new WaitForSeconds(0f);
            if (nextDay == today)
            {
                GameObject calendar = Instantiate(Resources.Load("Prefabs/DailyReward") as GameObject);
                calendar.transform.SetParent(GameObject.Find("CanvasTop").transform, false);
            }
            else
            {
                DB.Instance.calenderCount = 0;
                DB.Instance.startDay = today;
                GameObject calendar = Instantiate(Resources.Load("Prefabs/DailyReward") as GameObject);
                calendar.transform.SetParent(GameObject.Find("CanvasTop").transform, false);
            }

        }
    }

}
