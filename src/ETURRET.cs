/// <summary>
/// The turrets; each name matches a PlayerData field prefix (GUIDE_SINGLE: guideSingle_IsHave).
/// The comments give the names the shop uses.
/// </summary>
public enum ETURRET
{
    GUIDE_SINGLE,   // missile
    GUIDE_MULTIPLE, // multimissile
    ICE_SLOW,       // freezer
    DRILL,          // drill
    FLY_TRAP,       // venus
    AIR_EXPLO,      // explosion
    AIR_DOT,        // damaging
    CROWD_CONTROL,  // emp
    GRAVITY,        // gravity
    PASS,           // ghostwave
    SMITE,          // energyLaser
    AIRBOMB,        // shockwave
    MINE,           // mine
    FLAME,          // flame
    ROTATE_LASER,   // podLaser
}
