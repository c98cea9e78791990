/*
 * Fills a popup with the mine, flame thrower and pod laser ownership and levels, plus a countdown
 * to the red pack offer's end. OnEnable first sets the three turret panels, then reads the end
 * time and starts a coroutine that rewrites the countdown every 0.1 seconds. Both steps repeat on
 * each enable, and Unity stops the coroutine when the object is deactivated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class RedPackHotTimePopup : MonoBehaviour
{
    [SerializeField]
    Text endTime;

    [Header("Level2_5 Package")]
    [SerializeField]
    Text mineLevelText;
    [SerializeField]
    Text mineNextText;
    [SerializeField]
    GameObject mineUpgrade;
    [SerializeField]
    GameObject mineGet;

    [SerializeField]
    Text flameThrowerLevelText;
    [SerializeField]
    Text flameThrowerNextText;
    [SerializeField]
    GameObject flameThrowerUpgrade;
    [SerializeField]
    GameObject flameThrowerGet;

    [SerializeField]
    Text podLaserLevelText;
    [SerializeField]
    Text podLaserNextText;
    [SerializeField]
    GameObject podLaserUpgrade;
    [SerializeField]
    GameObject podLaserGet;

    /// <summary>
    /// Like the icon, endDateTime is the offer's end, read from the player's data on every enable.
    /// </summary>
    System.DateTime endDateTime;
    StringBuilder sb = new StringBuilder();

    void OnEnable()
    {
        TextRefresh();
        endDateTime = PlayerInfo.Instance.myData.redPackHotTime_End;
        StartCoroutine(UpdateCoroutine());
    }


    /// <summary>
    /// Same logic as the Level2_5 section of InAppBuyHelper. An owned turret shows its upgrade
    /// panel with its level and that level plus five, for example 4 and 9. An unowned turret shows
    /// only its get panel and leaves its texts unchanged.
    /// </summary>
    void TextRefresh()
    {
        // Shared by all three turrets and overwritten before each use, so the initial 1 never
        // reaches a text.
        int curLevel = 1;
        if (PlayerInfo.Instance.myData.mine_IsHave) // mine
        {
            mineUpgrade.SetActive(true);
            mineGet.SetActive(false);
            curLevel = (int)PlayerInfo.Instance.myData.mine_Level;
            mineLevelText.text = "Lv. " + curLevel;
            curLevel += 5;
            mineNextText.text = "Lv. " + curLevel;
        }
        else
        {
            mineUpgrade.SetActive(false);
            mineGet.SetActive(true);
        }

        if (PlayerInfo.Instance.myData.flame_IsHave) // flame
        {
            flameThrowerUpgrade.SetActive(true);
            flameThrowerGet.SetActive(false);
            curLevel = (int)PlayerInfo.Instance.myData.flame_Level;
            flameThrowerLevelText.text = "Lv. " + curLevel;
            curLevel += 5;
            flameThrowerNextText.text = "Lv. " + curLevel;
        }
        else
        {
            flameThrowerUpgrade.SetActive(false);
            flameThrowerGet.SetActive(true);
        }

        if (PlayerInfo.Instance.myData.rotateLaser_IsHave) // podLaser
        {
            podLaserUpgrade.SetActive(true);
            podLaserGet.SetActive(false);
            curLevel = (int)PlayerInfo.Instance.myData.rotateLaser_Level;
            podLaserLevelText.text = "Lv. " + curLevel;
            curLevel += 5;
            podLaserNextText.text = "Lv. " + curLevel;
        }
        else
        {
            podLaserUpgrade.SetActive(false);
            podLaserGet.SetActive(true);
        }
    }

    IEnumerator UpdateCoroutine()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        yield return wait;

        while (true)
        {
            // Once the difference is zero or negative, the text becomes 00:00:00 and the loop
            // ends. A later end time written to the player's data is picked up only on the next
            // enable, because endDateTime is read just once there.
            System.TimeSpan time = endDateTime.Subtract(System.DateTime.Now);

            if (time.TotalSeconds > 0)
            {
                // Setting Length to 0 empties the shared builder, so each tick builds a fresh
                // string without allocating a new builder.
                sb.Length = 0;
                // Only the hours component is shown, so remaining time over a day wraps around: 25
                // hours shows 01:00:00.
                sb.Append(time.Hours.ToString("D2"));
                sb.Append(":");
                sb.Append(time.Minutes.ToString("D2"));
                sb.Append(":");
                sb.Append(time.Seconds.ToString("D2"));

                endTime.text = sb.ToString();
            }
            else
            {
                endTime.text = "00:00:00";
                break;
            }

            yield return wait;
        }
    }

}
