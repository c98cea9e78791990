/*
 * Shows a countdown to the red pack offer's end. The end time is read from PlayerInfo on each
 * enable, and the display is refreshed about every 0.1 seconds until it reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;

public class RedPackHotTimeIcon : MonoBehaviour
{
    [SerializeField]
    Text endTime;
    [SerializeField]
    Transform iconTrans;
    [SerializeField]
    Transform iconOutTrans;

    /// <summary>
    /// The offer's end, read from the player's data on every enable.
    /// </summary>
    System.DateTime endDateTime;
    StringBuilder sb = new StringBuilder();

    void OnEnable()
    {
        endDateTime = PlayerInfo.Instance.myData.redPackHotTime_End;
        StartCoroutine(UpdateCoroutine());
    }

    IEnumerator UpdateCoroutine()
    {
        WaitForSeconds wait = new WaitForSeconds(0.1f);
        // The first update comes after a 0.1 second wait, so for that moment after enabling the
        // text keeps its previous value.
        yield return wait;

        while (true)
        {
            // Compares against the local clock. Once the remaining time is zero or negative, the
            // loop writes 00:00:00 and ends.
            System.TimeSpan time = endDateTime.Subtract(System.DateTime.Now);
            
            if(time.TotalSeconds > 0)
            {
                sb.Length = 0;
                // Hours is only the hours part, so whole days are dropped: 1 day 2 h 3 min 4 s
                // shows "02:03:04".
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
