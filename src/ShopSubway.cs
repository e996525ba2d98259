/*
 * Runs the shop screen: it shows store prices and connection state, spends silver and gold on
 * trains, adds gold from paid packs and animates the coin counters. Awake publishes the instance,
 * which InAppSubway polls for the no-ads flag and calls to hide the no-ads price. Store readiness
 * is checked every frame, and prices refresh every second once the store is initialized.
 * ChangePrice must run before tryPaySilver or tryPayGold, because both spend the price at the
 * index it stores. Balance changes go through AnimationCoins, which tweens the labels from the
 * last shown values to the current ones.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ShopSubway : MonoBehaviour
{
    public static ShopSubway Instance = null;

    [Header ("Контент который отключается в платной версии:")]
    public GameObject ShopBtn;
    public Image PlusShop;

    [Header ("Обозначения в интерфейсе:")]
    public Text[] SilverUI;
    public Text[] GoldUI;

    [Header ("Ценники:")]
    public Text PriceSilver;
    public Text PriceGold;

    [Header ("Здесь указываем цены на платный контент:")]
    public int Pack1;
    public int Pack2;
    public int Pack3;


    [Header ("Здесь указываем цены в серебре за игровой контент:")]
    public int[] pricesSilver;

    [Header ("Здесь указываем цены в золоте за игровой контент:")]
    public int[] pricesGold;

    public Image SilverBtn;

    [Header ("Окно Магазина:")]
    public GameObject ShopWindow;

    float duration = 2f;
    float durationColor = 0.5f;

    [Header ("Ценники в магазине:")]
    public Text[] prices;

    [Header ("Статус покупки ADS:")]
    public GameObject priceNoAds;
    public GameObject BuyedAds;

    [Header ("Контент который реагирует на интернет соединение:")]
    public GameObject[] NoInternet;

    int current;
    int lastSilver, lastGold;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // In a screenshot build the shop entry is hidden and the balances are set to fixed
        // amounts.
        if(AMConfigsParser.AMBuildParamsInside.build_type == "screenshot")
        {
            PlusShop.enabled = false;
            ShopBtn.SetActive(false);
            Stats.Silver = 500;
            Stats.Gold = 5000;
            CDebug.Log("Платная или скриншотная версия.");
        }

        // A gold balance below 20 resets both balances at start, so the player gets 500 silver and
        // 5000 gold.
        if(Stats.Gold < 20)
        {
            Stats.Silver = 500;
            Stats.Gold = 5000;
        }

        //обновьление интерфейса
        Invoke("AnimationCoins", 0.5f);
        
        // The first refresh runs after one second and repeats every second, so prices appear once
        // the store finishes initializing. The direct call below fills them at once if the store
        // is already ready.
        InvokeRepeating("UpdatePrices", 1, 1);

        if(DDDStoreManager.Instance != null)
        {
            if(DDDStoreManager.Instance.inited)
            {   
                UpdatePrices();
            }

            foreach (var item in NoInternet)
            {
                item.SetActive(!DDDStoreManager.Instance.inited);
            }
        }
    }

    void OnDisable()
    {
        CancelInvoke("UpdatePrices");
    }

    void Update()
    {
        if(DDDStoreManager.Instance != null)
        {
            // Price labels are hidden, and the no-internet objects shown, whenever the store is
            // not initialized.
            foreach (var item in prices)
            {   
                item.enabled = DDDStoreManager.Instance.inited;
            }

            foreach (var item in NoInternet)
            {
                item.SetActive(!DDDStoreManager.Instance.inited);
            }

            //если куплено, то цену "без рекламы" скрываем
            if(DDDStoreManager.Instance.inited)
            {
                if(DDDStoreManager.Instance.nonconsumables[0].bought)
                {
                    priceNoAds.SetActive(false);
                    BuyedAds.SetActive(true);
                } 
            }
        }    
    }

    public void DisabledADS()
    {
        priceNoAds.SetActive(false);
        BuyedAds.SetActive(true);
    }

    public void OpenShop()
    {
        ShopWindow.SetActive(true);
        SoundPlayer.Instance.PlayClick();
    }

    int numPack;
    public bool pushedNoAds, bought;

    public void NoAds()
    {
        // This only sets a flag; InAppSubway's Update makes the purchase and clears the flag.
        pushedNoAds = true;
    }

    public void BuyPack(int i)
    {
        // The number is kept in a field so that OnSuccessPack credits the same pack. The store ID
        // is "pack" plus the number, so 2 gives "pack2".
        numPack = i;
        var item = DDDStoreManager.Instance.FindItemByID("pack"+numPack);
        DDDStoreManager.Instance.BuyItem(item, OnSuccessPack, null);
    }

    void OnSuccessPack(DDDItemBase item)
    {
        AccessPack(numPack);
        CDebug.Log("Купили пак = " + numPack);
    }


    void UpdatePrices()
    {
        if(DDDStoreManager.Instance != null)
        {
            if(DDDStoreManager.Instance.inited)
            {
                // Slot 0 shows the first non-consumable and slots 1 to 3 show the three
                // consumables, so prices needs at least four entries.
                prices[0].text = DDDStoreManager.Instance.nonconsumables[0].price;
                prices[1].text = DDDStoreManager.Instance.consumables[0].price;
                prices[2].text = DDDStoreManager.Instance.consumables[1].price;
                prices[3].text = DDDStoreManager.Instance.consumables[2].price;
            }
        }
    }


    public void ChangePrice(int numTrain)
    {
        // numTrain must be a valid index into both pricesSilver and pricesGold.
        current = numTrain;

        PriceSilver.text = string.Empty +  pricesSilver[numTrain];
        PriceGold.text = string.Empty +  pricesGold[numTrain];
    }

    public void tryPaySilver()
    {
        if(Stats.Silver >= pricesSilver[current])
        {
            // The train is granted before any charge, and silver is taken only if MenuScores then
            // confirms access.
            Stats.BuyTrain(current);
            if(MenuScores.Instance.checkAccess(current))
            {
                Stats.Silver -= pricesSilver[current];
                MenuScores.Instance.CheckScores();
                AnimationCoins();
                SoundPlayer.Instance.Play("coins");
            } else
            {
                CDebug.Log("В режиме покупки tryPaySilver что-то пошло не так.");
            }
        } else
        {
            // Stopping by name first restarts a red flash that is already running instead of
            // overlapping it.
            StopCoroutine("LerpBlock");
            StartCoroutine("LerpBlock");
            SoundPlayer.Instance.Play("speed_ticket");
        }
    }

    public void tryPayGold()
    {
        if(Stats.Gold >= pricesGold[current])
        {
            Stats.BuyTrain(current);
            if(MenuScores.Instance.checkAccess(current))
            {
                Stats.Gold -= pricesGold[current];
                MenuScores.Instance.CheckScores();
                AnimationCoins();
                SoundPlayer.Instance.Play("coins");
            } else
            {
                CDebug.Log("В режиме покупки tryPayGold что-то пошло не так.");
            }
        } else
        {
            // When gold is short, the shop opens through MenuController.
            MenuController.Instance.OpenShop();
        }
    }

  


    public void AccessPack(int num)
    {
        switch(num)
        {
            case 1:
                Stats.Gold += Pack1;
            break;
            case 2:
                Stats.Gold += Pack2;
            break;
            case 3:
                Stats.Gold += Pack3;
            break;
            // Any pack number outside 1 to 3 adds Pack1.
            default:
                Stats.Gold += Pack1;
            break;
        }

        SoundPlayer.Instance.Play("cashier");
        AnimationCoins();
    }

    // animation Coins
    public void AnimationCoins()
    {
        // Restarting by name stops an earlier tween, so only one coroutine writes the labels at a
        // time.
        StopCoroutine("LerpCoins");
        StartCoroutine("LerpCoins");
    }

    IEnumerator LerpCoins ()
    {
        float targetS =  Stats.Silver;
        float targetG =  Stats.Gold;

        float end = Time.unscaledTime + duration;
        while (Time.unscaledTime < end) 
        {
             // t rises from 0 to 1 in unscaled time, so the tween also runs while timeScale is 0.
             // With duration 2, half a second in t = 1 - 1.5/2 = 0.25, and silver going from 100
             // to 500 shows 200.
             float t = (end - Time.unscaledTime) / duration;
            t = 1f - t;
            
            foreach (var item in SilverUI)
            {   
                item.text = string.Empty +  (int) Mathf.Lerp(lastSilver, targetS, t);
            }

            foreach (var item in GoldUI)
            {   
                item.text = string.Empty +  (int) Mathf.Lerp(lastGold, targetG, t);
            }

            yield return null;
        }

        // Final labels are read from Stats, not from the targets, so changes made during the tween
        // still show.
        foreach (var item in SilverUI) item.text = string.Empty +  Stats.Silver;
        foreach (var item in GoldUI)   item.text = string.Empty +  Stats.Gold;
        // These are only set when a tween completes, so a tween cut short leaves the next one
        // starting from the older values.
        lastSilver = Stats.Silver;
        lastGold = Stats.Gold;
        
    }

    // block animation
    IEnumerator LerpBlock ()
    {
        float end = Time.unscaledTime + durationColor;
        while (Time.unscaledTime < end) 
        {
            // The button fades from red to white over 0.5 seconds, so it is halfway after 0.25
            // seconds.
            float t = (end - Time.unscaledTime) / durationColor;
            t = 1f - t;
            SilverBtn.color = Color.Lerp(Color.red, Color.white, t);
            yield return null;
        }
        SilverBtn.color = Color.white;
    }



    public void Restore()
    {
        // Restore is attempted only when the store is initialized; otherwise it just logs.
        if(DDDStoreManager.Instance.inited)
        {
            DDDStoreManager.Instance.Restore();
            SoundPlayer.Instance.PlayClick();
        } else
        {
            CDebug.Log("Не получилось вызвать Restore.");
        }
    }
}
