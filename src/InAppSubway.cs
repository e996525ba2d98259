/*
 * Removes ads once the no-ads purchase is owned, and starts that purchase when asked. While
 * enabled, it listens to ad events: a cross-promo click starts the purchase and pauses the game,
 * and an interstitial impression also pauses it. Each frame it checks the store and, if the first
 * non-consumable is bought, hides the banner and the shop's no-ads price. It also buys when
 * ShopSubway has raised its no-ads flag.
 */
using UnityEngine;
using EasyMobile;

public class InAppSubway : MonoBehaviour
{
    public bool boughtAds, pushRemoveAds;
    int numPack;

    void OnEnable()
    {
        // These handlers are removed with the same delegates in OnDisable, so disabling and
        // enabling again does not stack subscriptions.
        AMEvents.Ad.CrossClicked += BuyNoADS;
        AMEvents.Ad.CrossClicked += Pause;
        AMEvents.Ad.Interstitial.VideoImpression += Pause;
        Debug.Log("Подписались");
    }

    void OnDisable()
    {
        AMEvents.Ad.CrossClicked -= BuyNoADS;
        AMEvents.Ad.CrossClicked -= Pause;
        AMEvents.Ad.Interstitial.VideoImpression -= Pause;
    }

    private void Update()
    {
        if(DDDStoreManager.Instance.inited)
        {
            if(DDDStoreManager.Instance.nonconsumables[0].bought)
            {
                AMEvents.Ad.Banner.DisableAd();

                //скрываем ад локально
                if(ShopSubway.Instance != null)
                {
                    ShopSubway.Instance.DisabledADS();
                }
            }
        }
        
        if(ShopSubway.Instance != null)
        {
            if(ShopSubway.Instance.pushedNoAds)
            {
                pushRemoveAds = false;
                // The shop flag is cleared only when the store is initialized, so a press made
                // earlier stays pending and is retried on later frames.
                if(DDDStoreManager.Instance.inited)
                {
                    ShopSubway.Instance.pushedNoAds = false;
                    BuyNoADS();
                }
            }
        }
    }

    public void BuyNoADS()
    {
        var item = DDDStoreManager.Instance.FindItemByID("noads");
        
        // The purchase is skipped when the item is already owned; no failure callback is passed,
        // so OnSuccessADS runs only on success.
        if(!DDDStoreManager.Instance.nonconsumables[0].bought)
        {
            DDDStoreManager.Instance.BuyItem(item, OnSuccessADS, null);
        }
    }

    void OnSuccessADS(DDDItemBase item)
    {
        AMEvents.Ad.Banner.DisableAd();
        SoundPlayer.Instance.Play("coins");
        CDebug.Log("Реклама отключена!");
    }

    void Pause()
    {
        if(NGameMenu.Instance != null) NGameMenu.Instance.OnPauseButton_Click();
    }
}
