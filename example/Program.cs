// The start: does the engine's part (loads the shop's components as a scene would, steps frames in
// real time) and prints what the shop screens show.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

// Each Load leaves its component on an inactive GameObject, so Awake and OnEnable wait for the
// activation loop below. Everything set before that loop is in place when they run.
PlayerInfo playerInfo = Host.Load<PlayerInfo>();
UIManager uiManager = Host.Load<UIManager>();
InAppBuyHelper shop = Host.Load<InAppBuyHelper>();
shop.myTurretType = ETURRET.GUIDE_SINGLE;
shop.isUpgrade = true;
shop.isLevel2Package = true;
shop.isLevel3Package = true;
shop.isLevel2_5Package = true;
RedPackHotTimeIcon icon = Host.Load<RedPackHotTimeIcon>();
RedPackHotTimePopup popup = Host.Load<RedPackHotTimePopup>();
PlanetInfoUI planetInfo = Host.Load<PlanetInfoUI>();

PlayerData data = playerInfo.myData;
data.guideSingle_IsHave = true;
// A fractional level is shown truncated, so 7.9 appears as Lv. 7.
data.guideSingle_Level = 7.9f;
data.drill_IsHave = true;
data.drill_Level = 3;
data.smite_IsHave = true;
data.smite_Level = 10;
data.mine_IsHave = true;
data.mine_Level = 3;
data.redPackHotTime_End = DateTime.Now.AddMinutes(90);

// Components are activated in this order, so PlayerInfo's Awake sets PlayerInfo.Instance before
// any other component here is enabled.
MonoBehaviour[] scene = { playerInfo, uiManager, shop, icon, popup, planetInfo };
foreach (MonoBehaviour component in scene)
    component.gameObject.SetActive(true);

for (int frame = 1; frame <= 10; frame++)
{
    // The sleep keeps the wall clock, against which the offer end was set, moving with the 0.1 s
    // of game time that each Step adds.
    Thread.Sleep(100);
    Host.Step(0.1f);
    Console.WriteLine("frame " + frame + ": icon " + Host.Shown(icon)["endTime"] + ", popup " + Host.Shown(popup)["endTime"]);
}

planetInfo.SetLevel(4);
planetInfo.SetSubText(1250);

foreach (MonoBehaviour component in scene)
{
    Console.WriteLine(component.GetType().Name + ":");
    foreach (KeyValuePair<string, string> field in Host.Shown(component))
        Console.WriteLine("  " + field.Key + ": " + field.Value);
}

// StandInStore.AnswersPaid is never set here, so any purchase this starts through the store is
// declined and logged by UIManager.OnPurchaseFailed instead of granted.
Console.WriteLine("Pressing the missile's Upgrade button:");
shop.UpgradeTurret();
Console.WriteLine("missile stored level: " + data.guideSingle_Level);
