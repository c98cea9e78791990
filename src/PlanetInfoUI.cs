/*
 * Writes a level as "Lv. N" and a plain integer into two assigned Text fields on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetInfoUI : MonoBehaviour
{
    [SerializeField]
    Text levelText;
    [SerializeField]
    Text subText;
    
    public void SetLevel(int level)
    {
        levelText.text = "Lv. " + level.ToString();
    }

    public void SetSubText(int i)
    {
        subText.text = i.ToString();
    }

}
