/*
 * Grants a daily login reward when the calendar starts, then plays a coin-collect animation and
 * destroys itself. Start reads and advances DB.Instance.calenderCount, adds the matching amount
 * from coins to DB.Instance.coins and saves locally and to the server. The reward is therefore
 * credited before any button is pressed. NoReward flies the coin images to CoinImage, clears them
 * and refreshes the shown totals.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Calendar : MonoBehaviour
{
    public static Calendar Instance { get; set; }
     /// <summary>
     /// Each Awake overwrites Instance, so the last calendar to wake is the one other scripts
     /// reach.
     /// </summary>
     void Awake()
    {
        Instance = this;
    }
    public GameObject[] days;
    /// <summary>
    /// Seven rewards indexed by calenderCount 0 to 6.
    /// </summary>
    public List<int> coins = new List<int>() { 250, 500, 750, 1000, 1250, 1500, 2500};
    public GameObject CoinAnimParent;
    public GameObject[] coinsAnimImgs;

    public Image CoinImage;

    public Text totalcoinCount;
    public GameObject Star;

    public GameObject rewardAlert;
    void Start()
    {
        
        CoinAnimParent.SetActive(false);
        rewardAlert.SetActive(false);
        // Shows the balance before today's reward is added; CoinCollectAnim later replaces it with
        // the new total.
        totalcoinCount.text = DB.Instance.coins.ToString();
        // Marks every day up to and including today by enabling its third child, so days needs at
        // least seven entries.
        for (int i = 0; i < DB.Instance.calenderCount + 1; i++)
        {
            days[i].gameObject.transform.GetChild(2).gameObject.SetActive(true);
        }
        DB.Instance.coins = DB.Instance.coins + coins[DB.Instance.calenderCount];
        DB.Instance.calenderCount++;
        // Runs after the increment and before the wrap so day 7 still reaches its own case.
        // Example: count 6 pays coins[6] = 2500, becomes 7, places the animation at (105, 307) at
        // 1.5 scale, then resets to 0.
        Coinanimspositions();
        if (DB.Instance.calenderCount == 7)
        {
            DB.Instance.calenderCount = 0;
        }
        DB.Instance.SaveData();
        DB.Instance.SaveServerData();
    }

    private void OnOk()
    {
        SoundManager.PlaySFX("button");
        rewardAlert.SetActive(true);
    }
     void CoinAnims()
    {
        for (int i = 0; i < coinsAnimImgs.Length; i++)
        {
            // Each tween lasts i * 0.2 seconds, so the first coin arrives instantly and the later
            // ones trail behind.
            coinsAnimImgs[i].transform.GetComponent<RectTransform>().DOMove(new Vector3(CoinImage.transform.position.x, CoinImage.transform.position.y, 0f), i * 0.2f);
            StartCoroutine(Destroyanim());
        }
    }
    void Coinanimspositions()
    {
        switch (DB.Instance.calenderCount)
        {
            case 1:
                CoinAnimParent.transform.GetComponent<RectTransform>().localPosition = new Vector2(-236f, 411f);
                CoinAnimParent.transform.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
                break;
            case 2:
                CoinAnimParent.transform.GetComponent<RectTransform>().localPosition = new Vector2(54f, 411f);
                CoinAnimParent.transform.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
                break;
            case 3:
                CoinAnimParent.transform.GetComponent<RectTransform>().localPosition = new Vector2(358f, 411f);
                CoinAnimParent.transform.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
                break;
            case 4:
                CoinAnimParent.transform.GetComponent<RectTransform>().localPosition = new Vector2(-236f, 41f);
                CoinAnimParent.transform.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
           
                break;
            case 5:
                CoinAnimParent.transform.GetComponent<RectTransform>().localPosition = new Vector2(54f, 41f);
                CoinAnimParent.transform.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
              
                break;
            case 6:
                CoinAnimParent.transform.GetComponent<RectTransform>().localPosition = new Vector2(358f, 41f);
                CoinAnimParent.transform.GetComponent<RectTransform>().localScale = new Vector2(1f, 1f);
              
                break;
            case 7:
                CoinAnimParent.transform.GetComponent<RectTransform>().localPosition = new Vector2(105f, 307f);
                CoinAnimParent.transform.GetComponent<RectTransform>().localScale = new Vector2(1.5f, 1.5f);
               
                break;


        }
    }

    IEnumerator CoinCollectAnim()
    {
        // Coins were already credited in Start, so the menu shows the new balance at once. The
        // panel's own count updates only after 1.2 seconds.
        MenuController.Instance.CoinCountMenu.text = DB.Instance.coins.ToString();
        yield return new WaitForSeconds(1.2f);
        Star.SetActive(true);
        totalcoinCount.text = DB.Instance.coins.ToString();
        Destroy(this.gameObject, 1.0f);
    }

    public void OnStore()
    {
        MenuController.Instance.StorePanel.SetActive(true);
    }
    IEnumerator Destroyanim()
    {
        yield return new WaitForSeconds(1.2f);
        for (int i = 0; i < coinsAnimImgs.Length; i++)
        {
            Destroy(coinsAnimImgs[i]);
        }
        // KillAll stops every running DOTween tween, not only these coins.
        DOTween.KillAll();
    }
    public void DoubleReward()
    {
        AdsHelper.Instance.ShowRewardedVideo();
    }
    public void NoReward()
    {
        rewardAlert.SetActive(false);
        CoinAnimParent.SetActive(true);
        CoinAnims();
        StartCoroutine(CoinCollectAnim());
    }
}
