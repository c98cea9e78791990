/*
 * Shows which turrets the player owns and at what level on an in-app purchase screen, and passes
 * purchase requests on to UIManager. Each time the object is enabled, Refresh reads
 * PlayerInfo.Instance.myData. Depending on which inspector flags are set, it writes one turret's
 * level and, for each turret in a package, shows either an upgrade panel with the current and next
 * level or a get panel. The flags are independent, so one component can drive several sections at
 * once. The five public buy methods do no work of their own: each calls a UIManager.Instance
 * method, and the single-turret ones also pass myTurretType.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class InAppBuyHelper : MonoBehaviour
{
    /// <summary>
    /// The turret whose level Refresh shows when isUpgrade is set, and which GetTurret and
    /// UpgradeTurret pass to UIManager.
    /// </summary>
    public ETURRET myTurretType;
    /// <summary>
    /// When true, Refresh writes levelText from PlayerInfo's level for myTurretType; when false,
    /// levelText is never read, so it may stay unassigned.
    /// </summary>
    public bool isUpgrade = false;
    /// <summary>
    /// Each package flag turns on one section of Refresh. The references in that section's region
    /// are used only while its flag is true, so all of a section's UI fields must be assigned
    /// whenever its flag is set.
    /// </summary>
    public bool isLevel2Package = false;
    public bool isLevel2_5Package = false;
    public bool isLevel3Package = false;

    /// <summary>
    /// Written only when isUpgrade is true, in the form "Lv. 7" for level 7.
    /// </summary>
    [SerializeField]
    Text levelText;


    #region Level2Package
    /// <summary>
    /// Each turret here has four references: a current-level text, a next-level text, an upgrade
    /// panel shown when the turret is owned, and a get panel shown when it is not. After Refresh
    /// exactly one of the two panels is active.
    /// </summary>
    [Header("Level2 Package")]

    [SerializeField]
    Text missileLevelText;
    [SerializeField]
    Text missileNextText;
    [SerializeField]
    GameObject missileUpgrade;
    [SerializeField]
    GameObject missileGet;

    [SerializeField]
    Text multiMissileLevelText;
    [SerializeField]
    Text multiMissileNextText;
    [SerializeField]
    GameObject multiMissileUpgrade;
    [SerializeField]
    GameObject multiMissileGet;

    [SerializeField]
    Text freezerLevelText;
    [SerializeField]
    Text freezerNextText;
    [SerializeField]
    GameObject freezerUpgrade;
    [SerializeField]
    GameObject freezerGet;

    [SerializeField]
    Text drillLevelText;
    [SerializeField]
    Text drillNextText;
    [SerializeField]
    GameObject drillUpgrade;
    [SerializeField]
    GameObject drillGet;

    [SerializeField]
    Text venusLevelText;
    [SerializeField]
    Text venusNextText;
    [SerializeField]
    GameObject venusUpgrade;
    [SerializeField]
    GameObject venusGet;

    [SerializeField]
    Text explosionLevelText;
    [SerializeField]
    Text explosionNextText;
    [SerializeField]
    GameObject explosionUpgrade;
    [SerializeField]
    GameObject explosionGet;

    [SerializeField]
    Text damagingLevelText;
    [SerializeField]
    Text damagingNextText;
    [SerializeField]
    GameObject damagingUpgrade;
    [SerializeField]
    GameObject damagingGet;

    [SerializeField]
    Text EMPLevelText;
    [SerializeField]
    Text EMPNextText;
    [SerializeField]
    GameObject EMPUpgrade;
    [SerializeField]
    GameObject EMPGet;

    [SerializeField]
    Text gravityLevelText;
    [SerializeField]
    Text gravityNextText;
    [SerializeField]
    GameObject gravityUpgrade;
    [SerializeField]
    GameObject gravityGet;
    #endregion Level2Package


    #region Level3Package

    /// <summary>
    /// Same four-reference pattern as the Level2 package, for the three turrets Refresh updates
    /// when isLevel3Package is set.
    /// </summary>
    [Header("Level3 Package")]

    [SerializeField]
    Text ghostwaveLevelText;
    [SerializeField]
    Text ghostwaveNextText;
    [SerializeField]
    GameObject ghostwaveUpgrade;
    [SerializeField]
    GameObject ghostwaveGet;

    [SerializeField]
    Text energyLaserLevelText;
    [SerializeField]
    Text energyLaserNextText;
    [SerializeField]
    GameObject energyLaserUpgrade;
    [SerializeField]
    GameObject energyLaserGet;

    [SerializeField]
    Text shockwaveLevelText;
    [SerializeField]
    Text shockwaveNextText;
    [SerializeField]
    GameObject shockwaveUpgrade;
    [SerializeField]
    GameObject shockwaveGet;

    #endregion Level3Package

    #region Level2_5Package

    /// <summary>
    /// Same pattern again, used when isLevel2_5Package is set; RedPackHotTimePopup fills an
    /// identical set of fields in the same way.
    /// </summary>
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

    #endregion Level2_5Package

    /// <summary>
    /// Runs on every activation, so reopening the screen shows the data as it is at that moment.
    /// Changes made while the object stays active appear only if Refresh is called again.
    /// </summary>
    void OnEnable()
    {
        Refresh();
    }

    /// <summary>
    /// Recomputes every enabled section from PlayerInfo.Instance.myData and keeps no state between
    /// calls, so calling it repeatedly is harmless. The flag blocks run one after another: single
    /// turret, Level2, Level3, then Level2_5.
    /// </summary>
    public void Refresh()
    {
        if (isUpgrade)
        {
            int level = PlayerInfo.Instance.GetMyTurretLevel(myTurretType);
            // Concatenation converts the int, so level 3 shows as "Lv. 3".
            levelText.text = "Lv. " + level;
        }

        if (isLevel2Package)
        {
            // All turrets in this block share curLevel. Each owned turret overwrites it with its
            // own level before using it, so the starting value of 1 is never displayed.
            int curLevel = 1;
            if (PlayerInfo.Instance.myData.guideSingle_IsHave) // missile
            {
                missileUpgrade.SetActive(true);
                missileGet.SetActive(false);
                // The stored level is cast to int before display, the same way for every turret.
                curLevel = (int)PlayerInfo.Instance.myData.guideSingle_Level;
                missileLevelText.text = "Lv. " + curLevel;
                // The next-level text is always the current level plus five: a saved level of 12
                // shows "Lv. 12" and then "Lv. 17". Every turret in every package uses the same
                // step of five.
                curLevel += 5;
                missileNextText.text = "Lv. " + curLevel;
            }
            else
            {
                // When the turret is not owned, its level texts are left untouched and keep
                // whatever they showed before; only the get panel is visible.
                missileUpgrade.SetActive(false);
                missileGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.guideMultiple_IsHave) // multimissile
            {
                multiMissileUpgrade.SetActive(true);
                multiMissileGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.guideMultiple_Level;
                multiMissileLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                multiMissileNextText.text = "Lv. " + curLevel;
            }
            else
            {
                multiMissileUpgrade.SetActive(false);
                multiMissileGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.iceSlow_IsHave) // freezer
            {
                freezerUpgrade.SetActive(true);
                freezerGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.iceSlow_Level;
                freezerLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                freezerNextText.text = "Lv. " + curLevel;
            }
            else
            {
                freezerUpgrade.SetActive(false);
                freezerGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.drill_IsHave) // drill
            {
                drillUpgrade.SetActive(true);
                drillGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.drill_Level;
                drillLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                drillNextText.text = "Lv. " + curLevel;
            }
            else
            {
                drillUpgrade.SetActive(false);
                drillGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.flyTrap_IsHave) // venus
            {
                venusUpgrade.SetActive(true);
                venusGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.flyTrap_Level;
                venusLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                venusNextText.text = "Lv. " + curLevel;
            }
            else
            {
                venusUpgrade.SetActive(false);
                venusGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.airExplo_IsHave) // explosion
            {
                explosionUpgrade.SetActive(true);
                explosionGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.airExplo_Level;
                explosionLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                explosionNextText.text = "Lv. " + curLevel;
            }
            else
            {
                explosionUpgrade.SetActive(false);
                explosionGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.airDot_IsHave) // damaging
            {
                damagingUpgrade.SetActive(true);
                damagingGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.airDot_Level;
                damagingLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                damagingNextText.text = "Lv. " + curLevel;
            }
            else
            {
                damagingUpgrade.SetActive(false);
                damagingGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.crowdControl_IsHave) // emp
            {
                EMPUpgrade.SetActive(true);
                EMPGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.crowdControl_Level;
                EMPLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                EMPNextText.text = "Lv. " + curLevel;
            }
            else
            {
                EMPUpgrade.SetActive(false);
                EMPGet.SetActive(true);
            }


            if (PlayerInfo.Instance.myData.gravity_IsHave) // gravity
            {
                gravityUpgrade.SetActive(true);
                gravityGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.gravity_Level;
                gravityLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                gravityNextText.text = "Lv. " + curLevel;
            }
            else
            {
                gravityUpgrade.SetActive(false);
                gravityGet.SetActive(true);
            }
        }


        // Handles three turrets: the data fields pass_, smite_ and airbomb_ feed the ghostwave,
        // energyLaser and shockwave UI respectively, with the same owned or get logic and
        // plus-five next level.
        if (isLevel3Package)
        {
            int curLevel = 1;
            if (PlayerInfo.Instance.myData.pass_IsHave) // ghostwave
            {
                ghostwaveUpgrade.SetActive(true);
                ghostwaveGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.pass_Level;
                ghostwaveLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                ghostwaveNextText.text = "Lv. " + curLevel;
            }
            else
            {
                ghostwaveUpgrade.SetActive(false);
                ghostwaveGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.smite_IsHave) // energyLaser
            {
                energyLaserUpgrade.SetActive(true);
                energyLaserGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.smite_Level;
                energyLaserLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                energyLaserNextText.text = "Lv. " + curLevel;
            }
            else
            {
                energyLaserUpgrade.SetActive(false);
                energyLaserGet.SetActive(true);
            }

            if (PlayerInfo.Instance.myData.airbomb_IsHave) // shockwave
            {
                shockwaveUpgrade.SetActive(true);
                shockwaveGet.SetActive(false);
                curLevel = (int)PlayerInfo.Instance.myData.airbomb_Level;
                shockwaveLevelText.text = "Lv. " + curLevel;
                curLevel += 5;
                shockwaveNextText.text = "Lv. " + curLevel;
            }
            else
            {
                shockwaveUpgrade.SetActive(false);
                shockwaveGet.SetActive(true);
            }
        }

        // Reads the mine, flame and rotateLaser data into the mine, flameThrower and podLaser UI,
        // in the same way as the other packages.
        if(isLevel2_5Package)
        {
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
                curLevel = (int)PlayerInfo.Instance.myData.rotateLaser_Level ;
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
    }


    /// <summary>
    /// Passes myTurretType to UIManager for the purchase. This method does not call Refresh, so the
    /// panels here change only on the next enable or Refresh call.
    /// </summary>
    public void GetTurret()
    {
        UIManager.Instance.InAppBuyTurret(myTurretType);
    }

    /// <summary>
    /// Same forwarding, for an upgrade of myTurretType.
    /// </summary>
    public void UpgradeTurret()
    {
        UIManager.Instance.InAppUpgradeTurret(myTurretType);
    }


    /// <summary>
    /// The package methods take no turret type. Each calls its own UIManager method, regardless of
    /// which flags are set on this component.
    /// </summary>
    public void BuyPackageLevel2()
    {
        UIManager.Instance.InAppBuyPackageLevel2();
    }

    public void BuyPackageLevel3()
    {
        UIManager.Instance.InAppBuyPackageLevel3();
    }

    public void BuyPackageLevel2_5()
    {
        UIManager.Instance.InAppBuyPackageLevel2_5();
    }
}
