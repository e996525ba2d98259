// Stand-in for the ads, billing and build-settings SDK (not rebuilt, a plain stand-in): the store answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
}

public static class AMEvents
{
    public static class Ad
    {
        public static event Action CrossClicked;

        public static void RaiseCrossClicked() => CrossClicked?.Invoke();

        public static class Interstitial
        {
            public static event Action VideoImpression;

            public static void RaiseVideoImpression() => VideoImpression?.Invoke();
        }

        public static class Banner
        {
            public static bool disabled;

            public static void DisableAd() => disabled = true;
        }
    }
}

public static class AMConfigsParser
{
    public static class AMBuildParamsInside
    {
        public static bool unlock = false;
        public static string build_type = "";
    }
}

public class DDDItemBase
{
    public string id;
    public string price;
    public bool bought;

    public DDDItemBase(string id, string price)
    {
        this.id = id;
        this.price = price;
    }
}

public class DDDStoreManager : MonoBehaviour
{
    public static DDDStoreManager Instance;
    public bool inited;
    // Only a test sets it; without it every purchase goes unpaid.
    public bool approve;
    public List<DDDItemBase> nonconsumables;
    public List<DDDItemBase> consumables;

    void Awake()
    {
        Instance = this;
        nonconsumables = new List<DDDItemBase> { new DDDItemBase("noads", "$1.99") };
        consumables = new List<DDDItemBase>
        {
            new DDDItemBase("pack1", "$0.99"), new DDDItemBase("pack2", "$2.99"), new DDDItemBase("pack3", "$4.99")
        };
    }

    void Start() => inited = true;

    public DDDItemBase FindItemByID(string id)
    {
        return nonconsumables.Find(i => i.id == id) ?? consumables.Find(i => i.id == id);
    }

    public void BuyItem(DDDItemBase item, Action<DDDItemBase> onSuccess, Action<DDDItemBase> onFail)
    {
        if (approve && item != null)
        {
            if (nonconsumables.Contains(item)) item.bought = true;
            onSuccess?.Invoke(item);
            return;
        }
        onFail?.Invoke(item);
        Debug.Log("Purchase not completed: " + item?.id);
    }

    public void Restore() => Debug.Log("Nothing to restore");
}
