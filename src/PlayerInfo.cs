/*
 * Keeps the player's turret ownership and levels, and makes them reachable by turret. PlayerInfo's
 * Awake publishes the component as the static Instance, and UIManager's grants reach myData
 * through it. Instance stays null until the component is first activated. PlayerData holds one
 * ownership flag and one float level per turret. IsHave and Level map an ETURRET to those fields
 * by reference, so callers can read and assign through them, as in Level(t) += 5. GetMyTurretLevel
 * turns the stored float into a whole level.
 */
using UnityEngine;

/// <summary>
/// Holds the player's data; the shop screens read turret ownership and levels from myData.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    /// <summary>
    /// Each Awake overwrites this, so if several PlayerInfo components exist it refers to the one
    /// activated last.
    /// </summary>
    public static PlayerInfo Instance;

    /// <summary>
    /// It is created with the component rather than in Awake, so it can be filled while the
    /// GameObject is still inactive.
    /// </summary>
    public PlayerData myData = new PlayerData();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The stored level truncated toward zero: 7.9 gives 7.
    /// </summary>
    public int GetMyTurretLevel(ETURRET turret)
    {
        // The cast drops the fraction instead of rounding, so 12.9, reached by a five-level
        // upgrade from 7.9, gives 12. Level throws ArgumentOutOfRangeException for any value
        // outside the named turrets.
        return (int)myData.Level(turret);
    }
}

/// <summary>
/// A turret not yet owned is at level 1.
/// </summary>
[System.Serializable]
public class PlayerData
{
    public bool guideSingle_IsHave;
    /// <summary>
    /// Levels are floats, so a fractional level stays fractional after a +5 grant: 3.5 becomes 8.5.
    /// </summary>
    public float guideSingle_Level = 1;
    public bool guideMultiple_IsHave;
    public float guideMultiple_Level = 1;
    public bool iceSlow_IsHave;
    public float iceSlow_Level = 1;
    public bool drill_IsHave;
    public float drill_Level = 1;
    public bool flyTrap_IsHave;
    public float flyTrap_Level = 1;
    public bool airExplo_IsHave;
    public float airExplo_Level = 1;
    public bool airDot_IsHave;
    public float airDot_Level = 1;
    public bool crowdControl_IsHave;
    public float crowdControl_Level = 1;
    public bool gravity_IsHave;
    public float gravity_Level = 1;
    public bool pass_IsHave;
    public float pass_Level = 1;
    public bool smite_IsHave;
    public float smite_Level = 1;
    public bool airbomb_IsHave;
    public float airbomb_Level = 1;
    public bool mine_IsHave;
    public float mine_Level = 1;
    public bool flame_IsHave;
    public float flame_Level = 1;
    public bool rotateLaser_IsHave;
    public float rotateLaser_Level = 1;

    /// <summary>
    /// The end of the limited offer that RedPackHotTimeIcon and RedPackHotTimePopup count down to.
    /// </summary>
    public System.DateTime redPackHotTime_End;

    /// <summary>
    /// The turret's ownership field, for reading and writing.
    /// </summary>
    public ref bool IsHave(ETURRET turret)
    {
        // The switch covers every named turret, so only an integer cast to ETURRET outside them
        // reaches the default. The ref return hands back the field itself, so
        // IsHave(ETURRET.FLAME) = true sets flame_IsHave.
        switch (turret)
        {
            case ETURRET.GUIDE_SINGLE: return ref guideSingle_IsHave;
            case ETURRET.GUIDE_MULTIPLE: return ref guideMultiple_IsHave;
            case ETURRET.ICE_SLOW: return ref iceSlow_IsHave;
            case ETURRET.DRILL: return ref drill_IsHave;
            case ETURRET.FLY_TRAP: return ref flyTrap_IsHave;
            case ETURRET.AIR_EXPLO: return ref airExplo_IsHave;
            case ETURRET.AIR_DOT: return ref airDot_IsHave;
            case ETURRET.CROWD_CONTROL: return ref crowdControl_IsHave;
            case ETURRET.GRAVITY: return ref gravity_IsHave;
            case ETURRET.PASS: return ref pass_IsHave;
            case ETURRET.SMITE: return ref smite_IsHave;
            case ETURRET.AIRBOMB: return ref airbomb_IsHave;
            case ETURRET.MINE: return ref mine_IsHave;
            case ETURRET.FLAME: return ref flame_IsHave;
            case ETURRET.ROTATE_LASER: return ref rotateLaser_IsHave;
            default: throw new System.ArgumentOutOfRangeException(nameof(turret));
        }
    }

    /// <summary>
    /// The turret's level field, for reading and writing.
    /// </summary>
    public ref float Level(ETURRET turret)
    {
        // This uses the same mapping as IsHave. Level(ETURRET.GUIDE_SINGLE) += 5 reads and writes
        // guideSingle_Level in one expression.
        switch (turret)
        {
            case ETURRET.GUIDE_SINGLE: return ref guideSingle_Level;
            case ETURRET.GUIDE_MULTIPLE: return ref guideMultiple_Level;
            case ETURRET.ICE_SLOW: return ref iceSlow_Level;
            case ETURRET.DRILL: return ref drill_Level;
            case ETURRET.FLY_TRAP: return ref flyTrap_Level;
            case ETURRET.AIR_EXPLO: return ref airExplo_Level;
            case ETURRET.AIR_DOT: return ref airDot_Level;
            case ETURRET.CROWD_CONTROL: return ref crowdControl_Level;
            case ETURRET.GRAVITY: return ref gravity_Level;
            case ETURRET.PASS: return ref pass_Level;
            case ETURRET.SMITE: return ref smite_Level;
            case ETURRET.AIRBOMB: return ref airbomb_Level;
            case ETURRET.MINE: return ref mine_Level;
            case ETURRET.FLAME: return ref flame_Level;
            case ETURRET.ROTATE_LASER: return ref rotateLaser_Level;
            default: throw new System.ArgumentOutOfRangeException(nameof(turret));
        }
    }
}
