/*
 * Checks the shop screens and purchases end to end through Host. xUnit builds a new
 * ShopScreenTests for each test, and its constructor activates a fresh PlayerInfo and UIManager,
 * so the static Instances and the player data start anew each time. A test first sets ownership,
 * levels or the offer end in data. It then loads and activates a screen and reads what its fields
 * show through Host.Shown. Purchases are declined unless Paid switches the store to answer paid,
 * and countdowns advance only on Host.Step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

// The singletons and the stand-in's coroutines and store switch are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads its own scene, PlayerInfo and UIManager first, then the screen it looks at.
/// </summary>
public class ShopScreenTests
{
    // Each package entry's field prefix, with the turret it shows.
    static readonly (string field, ETURRET turret)[] level2 =
    {
        ("missile", ETURRET.GUIDE_SINGLE), ("multiMissile", ETURRET.GUIDE_MULTIPLE), ("freezer", ETURRET.ICE_SLOW),
        ("drill", ETURRET.DRILL), ("venus", ETURRET.FLY_TRAP), ("explosion", ETURRET.AIR_EXPLO),
        ("damaging", ETURRET.AIR_DOT), ("EMP", ETURRET.CROWD_CONTROL), ("gravity", ETURRET.GRAVITY),
    };
    static readonly (string field, ETURRET turret)[] level3 =
    {
        ("ghostwave", ETURRET.PASS), ("energyLaser", ETURRET.SMITE), ("shockwave", ETURRET.AIRBOMB),
    };
    static readonly (string field, ETURRET turret)[] level2_5 =
    {
        ("mine", ETURRET.MINE), ("flameThrower", ETURRET.FLAME), ("podLaser", ETURRET.ROTATE_LASER),
    };
    /// <summary>
    /// Index order matters here. OwnEveryOther and the package test use each entry's index in this
    /// 15-entry array, so the owned entries are indexes 0, 2, …, 14 across all three sections.
    /// </summary>
    static readonly (string field, ETURRET turret)[] all = level2.Concat(level3).Concat(level2_5).ToArray();

    readonly PlayerData data;

    /// <summary>
    /// PlayerInfo is activated before UIManager. UIManager's Awake initializes the store, which
    /// calls OnInitialized at once, so purchases work as soon as the constructor returns.
    /// </summary>
    public ShopScreenTests()
    {
        PlayerInfo playerInfo = Show(Host.Load<PlayerInfo>());
        Show(Host.Load<UIManager>());
        data = playerInfo.myData;
    }

    static T Show<T>(T component) where T : MonoBehaviour
    {
        component.gameObject.SetActive(true);
        return component;
    }

    /// <summary>
    /// The flags are set before Show, so they hold when the shop's OnEnable runs.
    /// </summary>
    static InAppBuyHelper Shop(ETURRET turret)
    {
        InAppBuyHelper shop = Host.Load<InAppBuyHelper>();
        shop.myTurretType = turret;
        shop.isUpgrade = true;
        shop.isLevel2Package = true;
        shop.isLevel3Package = true;
        shop.isLevel2_5Package = true;
        return Show(shop);
    }

    /// <summary>
    /// Owns every other entry, the one at index i at level i + 1.5.
    /// </summary>
    void OwnEveryOther((string field, ETURRET turret)[] entries)
    {
        // Index 0 gets level 1.5 and index 4 gets 5.5. The extra .5 shows truncation: 5.5 must
        // appear as Lv. 5.
        for (int i = 0; i < entries.Length; i += 2)
        {
            data.IsHave(entries[i].turret) = true;
            data.Level(entries[i].turret) = i + 1.5f;
        }
    }

    static void AssertPreviews(Dictionary<string, string> shown, (string field, ETURRET turret)[] entries)
    {
        for (int i = 0; i < entries.Length; i++)
        {
            string field = entries[i].field;
            // This uses the same parity as OwnEveryOther, so both must be given the same array.
            // Index 4 at 5.5 expects Lv. 5 and a next level of Lv. 10. Unowned entries expect Get
            // shown and empty level texts.
            bool owned = i % 2 == 0;
            Assert.Equal(owned ? "shown" : "hidden", shown[field + "Upgrade"]);
            Assert.Equal(owned ? "hidden" : "shown", shown[field + "Get"]);
            Assert.Equal(owned ? "Lv. " + (i + 1) : "", shown[field + "LevelText"]);
            Assert.Equal(owned ? "Lv. " + (i + 6) : "", shown[field + "NextText"]);
        }
    }

    [Fact]
    public void UpgradeEntryShowsTheStoredLevelTruncated()
    {
        data.guideSingle_IsHave = true;
        data.guideSingle_Level = 7.9f;
        InAppBuyHelper shop = Host.Load<InAppBuyHelper>();
        shop.myTurretType = ETURRET.GUIDE_SINGLE;
        shop.isUpgrade = true;

        Dictionary<string, string> shown = Host.Shown(Show(shop));

        Assert.Equal("Lv. 7", shown["levelText"]);
        // The package sections are left alone when their flags are off.
        Assert.Equal("", shown["missileLevelText"]);
    }

    [Fact]
    public void PackageSectionsShowUpgradeWithTheNextLevelForOwnedTurretsAndGetForTheRest()
    {
        OwnEveryOther(all);

        // Parity runs across sections here. Ghostwave at index 9 expects Get, and energyLaser at
        // 10 expects Lv. 11 and Lv. 16.
        AssertPreviews(Host.Shown(Shop(ETURRET.GUIDE_SINGLE)), all);
    }

    [Fact]
    public void PopupShowsTheLevel2_5Preview()
    {
        OwnEveryOther(level2_5);

        // Within level2_5 alone, mine at 1.5 expects Lv. 1 and Lv. 6, flameThrower is unowned, and
        // podLaser at 3.5 expects Lv. 3 and Lv. 8.
        AssertPreviews(Host.Shown(Show(Host.Load<RedPackHotTimePopup>())), level2_5);
    }

    [Fact]
    public void PlanetInfoShowsWhatItIsGiven()
    {
        PlanetInfoUI planetInfo = Show(Host.Load<PlanetInfoUI>());

        planetInfo.SetLevel(4);
        planetInfo.SetSubText(1250);

        Assert.Equal("Lv. 4", Host.Shown(planetInfo)["levelText"]);
        Assert.Equal("1250", Host.Shown(planetInfo)["subText"]);
    }

    [Fact]
    public void UnpaidPurchaseLeavesThePlayerDataAsItWas()
    {
        // AnswersPaid is false here, so the store answers PaymentDeclined and no grant runs.
        Shop(ETURRET.FLAME).GetTurret();

        Assert.False(data.flame_IsHave);
        Assert.Equal(1, data.flame_Level);
    }

    /// <summary>
    /// The finally block resets the static switch even if the purchase throws, so later tests again
    /// get a declining store.
    /// </summary>
    static void Paid(Action purchase)
    {
        StandInStore.AnswersPaid = true;
        try
        {
            purchase();
        }
        finally
        {
            StandInStore.AnswersPaid = false;
        }
    }

    [Fact]
    public void PaidTurretPurchasesOwnAndUpgradeAndTheReopenedShopShowsIt()
    {
        data.guideSingle_IsHave = true;
        data.guideSingle_Level = 7.9f;
        InAppBuyHelper missile = Shop(ETURRET.GUIDE_SINGLE);

        Paid(() => Shop(ETURRET.FLAME).GetTurret());
        Paid(missile.UpgradeTurret);

        Assert.True(data.flame_IsHave);
        Assert.Equal(1, data.flame_Level);
        Assert.Equal(12.9f, data.guideSingle_Level);
        // UIManager does not refresh the screens, so the shop is disabled and enabled again to
        // rerun OnEnable. The stored 12.9 then shows as Lv. 12.
        missile.gameObject.SetActive(false);
        missile.gameObject.SetActive(true);
        Assert.Equal("Lv. 12", Host.Shown(missile)["levelText"]);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(25)]
    public void PaidPackageUpgradesItsOwnedTurretsAndGetsItsOthers(int package)
    {
        OwnEveryOther(all);
        InAppBuyHelper shop = Shop(ETURRET.GUIDE_SINGLE);
        (string field, ETURRET turret)[] group = package == 2 ? level2 : package == 3 ? level3 : level2_5;

        // Any package value other than 2 or 3, here 25, selects level2_5.
        Paid(package == 2 ? shop.BuyPackageLevel2 : package == 3 ? shop.BuyPackageLevel3 : shop.BuyPackageLevel2_5);

        for (int i = 0; i < all.Length; i++)
        {
            bool owned = i % 2 == 0;
            bool inPackage = group.Contains(all[i]);
            Assert.Equal(owned || inPackage, data.IsHave(all[i].turret));
            // Unowned turrets stay at 1 whether or not the package gets them, and owned turrets in
            // the package gain five levels. For package 3, ghostwave at 9 becomes owned at level
            // 1, and energyLaser at 10 goes from 11.5 to 16.5.
            Assert.Equal(!owned ? 1 : inPackage ? i + 6.5f : i + 1.5f, data.Level(all[i].turret));
        }
    }

    [Fact]
    public void IconAndPopupCountDownToTheOfferEnd()
    {
        data.redPackHotTime_End = DateTime.Now.AddHours(1).AddMinutes(2).AddSeconds(30);
        RedPackHotTimeIcon icon = Show(Host.Load<RedPackHotTimeIcon>());
        RedPackHotTimePopup popup = Show(Host.Load<RedPackHotTimePopup>());

        // Only the hours and minutes are checked, because the seconds depend on how much wall time
        // has passed.
        Host.Step(0.1f);

        Assert.StartsWith("01:02:", Host.Shown(icon)["endTime"]);
        Assert.StartsWith("01:02:", Host.Shown(popup)["endTime"]);
    }

    [Fact]
    public void CountdownStopsAtZeroOnceTheOfferHasEndedAndRestartsOnEnable()
    {
        data.redPackHotTime_End = DateTime.Now.AddSeconds(-1);
        RedPackHotTimeIcon icon = Show(Host.Load<RedPackHotTimeIcon>());
        Host.Step(0.1f);
        Assert.Equal("00:00:00", Host.Shown(icon)["endTime"]);

        // endTime is private, so it is read by reflection. The test overwrites its text to see
        // whether the countdown still writes.
        Text endTime = (Text)typeof(RedPackHotTimeIcon)
            .GetField("endTime", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(icon);
        endTime.text = "stopped";
        Host.Step(0.1f);
        Host.Step(0.1f);
        // Two more steps leave the marker in place, so the countdown stops writing once it has
        // reached zero.
        Assert.Equal("stopped", endTime.text);

        data.redPackHotTime_End = DateTime.Now.AddHours(1).AddMinutes(2).AddSeconds(30);
        // Disabling drops the icon's coroutines and sends OnDisable. Enabling sends OnEnable again
        // but not Awake, and the countdown restarts against the new end.
        icon.gameObject.SetActive(false);
        icon.gameObject.SetActive(true);
        Host.Step(0.1f);
        Assert.StartsWith("01:02:", endTime.text);
    }
}
