/*
 * Wraps Unity IAP. The constructor registers all ten product ids and starts store initialization,
 * OnInitialized keeps the store controller that buy needs, and ProcessPurchase turns a delivered
 * product into coins or an unlocked pet. Instance creates the manager on first use, which also
 * starts initialization.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// A plain C# singleton like DataManager. Products 0-3 are the store panel's coin packs, 4-9 the
/// paid pets 13, 20, 23, 27, 30 and 31, in SelectionManager's order. Only a paid purchase grants
/// anything.
/// </summary>
public class IapManager : IStoreListener
{
    /// <summary>
    /// An id's index here is the product number buy takes and ProcessPurchase works back to.
    /// Indexes 0-3 line up with coinPacks, and 4-9 with characterIds at the index minus 4.
    /// </summary>
    private static readonly string[] productIds =
    {
        "coin_pack_1", "coin_pack_2", "coin_pack_3", "coin_pack_4",
        "character_13", "character_20", "character_23", "character_27", "character_30", "character_31"
    };
    private static readonly int[] coinPacks = { 3000, 10000, 30000, 100000 };
    private static readonly int[] characterIds = { 13, 20, 23, 27, 30, 31 };

    private static IapManager instance = null;
    public static IapManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new IapManager();
            }
            return instance;
        }
    }

    public Action onCompleteRestore;
    public Action onCharacterPurchaseSucceed;

    private IStoreController storeController;

    public IapManager()
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        for (int i = 0; i < productIds.Length; i++)
        {
            // The four coin packs are consumables that can be bought again; the pets are one-time
            // products.
            builder.AddProduct(productIds[i], i < coinPacks.Length ? ProductType.Consumable : ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void buy(int _idx)
    {
        // Until OnInitialized has run, or if initialization failed, buy only logs.
        if (storeController == null)
        {
            Debug.Log("Store is not ready");
            return;
        }
        storeController.InitiatePurchase(productIds[_idx]);
    }

    public void OnInitialized(IStoreController _controller, IExtensionProvider _extensions)
    {
        storeController = _controller;
    }

    public void OnInitializeFailed(InitializationFailureReason _error)
    {
        Debug.Log("Store init failed: " + _error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs _args)
    {
        int idx = Array.IndexOf(productIds, _args.purchasedProduct.definition.id);
        // coin_pack_2 is index 1 and adds 10000 coins. character_27 is index 7, so characterIds[3]
        // gives pet 27.
        if (idx < coinPacks.Length)
        {
            DataManager.Instance.Money += coinPacks[idx];
        }
        else
        {
            // The pet is unlocked the same way a draw keeps a new pet: in the list and under its
            // id as the key.
            int id = characterIds[idx - coinPacks.Length];
            if (!DataManager.Instance.characterList.Contains(id))
            {
                DataManager.Instance.characterList.Add(id);
            }
            ObscuredPrefs.SetInt(id.ToString(), 1);
            ObscuredPrefs.Save();
            if (onCharacterPurchaseSucceed != null)
                onCharacterPurchaseSucceed();
        }
        // Complete tells Unity IAP that the product has been granted, so it is not delivered
        // again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product _product, PurchaseFailureReason _reason)
    {
        Debug.Log("Purchase failed: " + _product.definition.id + " " + _reason);
    }
}
