using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Sells the shop's turrets, upgrades and packages through Unity IAP, and applies what a payment
/// buys to the player's data. It does not refresh the shop: the scripts refresh on their next enable.
/// </summary>
public class UIManager : MonoBehaviour, IStoreListener
{
    public static UIManager Instance;

    // The same groups as InAppBuyHelper's package sections.
    static readonly ETURRET[] level2Package =
    {
        ETURRET.GUIDE_SINGLE, ETURRET.GUIDE_MULTIPLE, ETURRET.ICE_SLOW, ETURRET.DRILL, ETURRET.FLY_TRAP,
        ETURRET.AIR_EXPLO, ETURRET.AIR_DOT, ETURRET.CROWD_CONTROL, ETURRET.GRAVITY,
    };
    static readonly ETURRET[] level3Package = { ETURRET.PASS, ETURRET.SMITE, ETURRET.AIRBOMB };
    static readonly ETURRET[] level2_5Package = { ETURRET.MINE, ETURRET.FLAME, ETURRET.ROTATE_LASER };

    IStoreController storeController;
    /// <summary>
    /// What each product's payment grants, by product id.
    /// </summary>
    readonly Dictionary<string, System.Action> grants = new Dictionary<string, System.Action>();

    void Awake()
    {
        Instance = this;

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (ETURRET turret in System.Enum.GetValues(typeof(ETURRET)))
        {
            AddProduct(builder, "turret_" + turret, ProductType.NonConsumable,
                () => PlayerInfo.Instance.myData.IsHave(turret) = true);
            // An upgrade adds five levels, the shop's +5 preview.
            AddProduct(builder, "upgrade_" + turret, ProductType.Consumable,
                () => PlayerInfo.Instance.myData.Level(turret) += 5);
        }
        AddProduct(builder, "package_level2", ProductType.Consumable, () => GrantPackage(level2Package));
        AddProduct(builder, "package_level3", ProductType.Consumable, () => GrantPackage(level3Package));
        AddProduct(builder, "package_level2_5", ProductType.Consumable, () => GrantPackage(level2_5Package));
        UnityPurchasing.Initialize(this, builder);
    }

    void AddProduct(ConfigurationBuilder builder, string id, ProductType type, System.Action grant)
    {
        builder.AddProduct(id, type);
        grants.Add(id, grant);
    }

    /// <summary>
    /// An owned turret gains five levels; an unowned one is got.
    /// </summary>
    static void GrantPackage(ETURRET[] turrets)
    {
        PlayerData data = PlayerInfo.Instance.myData;
        foreach (ETURRET turret in turrets)
        {
            if (data.IsHave(turret))
                data.Level(turret) += 5;
            else
                data.IsHave(turret) = true;
        }
    }

    public void InAppBuyTurret(ETURRET turret)
    {
        storeController.InitiatePurchase("turret_" + turret);
    }

    public void InAppUpgradeTurret(ETURRET turret)
    {
        storeController.InitiatePurchase("upgrade_" + turret);
    }

    public void InAppBuyPackageLevel2()
    {
        storeController.InitiatePurchase("package_level2");
    }

    public void InAppBuyPackageLevel3()
    {
        storeController.InitiatePurchase("package_level3");
    }

    public void InAppBuyPackageLevel2_5()
    {
        storeController.InitiatePurchase("package_level2_5");
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        grants[e.purchasedProduct.definition.id]();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + reason);
    }
}
