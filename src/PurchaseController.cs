/*
 * Persistent in-app billing controller built on the native billing plugin. It requests the
 * configured product list at Start, forwards buy and restore requests, and applies rewards when
 * the plugin's purchase or restore events arrive. A reward is chosen by matching the transaction's
 * product identifier against PurchaseId entries 0 to 5 in order. The reward can be remove-ads, a
 * level unlock or coins, and it is written to the shared Preferences and GameManager singletons.
 * Awake keeps only the first instance and destroys later copies, and both Awake and Instance mark
 * the kept one to survive scene loads.
 */
using UnityEngine;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;

public partial class PurchaseController : MonoBehaviour
{

    /// <summary>
    /// Cached singleton. It is set by Awake or, lazily, by Instance, whichever runs first.
    /// </summary>
    static PurchaseController _instance;

    private PurchaseController()
    {
    }

    public static PurchaseController Instance
    {
        get
        {
            // Unity's bool check also treats a destroyed object as missing, so a fresh lookup runs
            // after destruction.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(PurchaseController)) as PurchaseController;
                if (_instance && _instance.gameObject)
                {
                    // if you want the instance to persist between scenes
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }

    /// <summary>
    /// A controller loaded with a later scene destroys itself here, leaving the first one as the
    /// only persistent instance.
    /// </summary>
    void Awake()
    {
        Debug.Log("Awake called !" + name);

        // Make this game object as singleton object
        if (_instance == null)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Identifiers matched against transactions. Indexes 0 to 5 map to remove-ads, level unlock,
    /// and coin packs of 10, 100, 1000 and 10000.
    /// </summary>
    [SerializeField]
    public string[] PurchaseId;


    // Use this for initialization
    void Start()
    {
        RequestBillingProducts();
    }

    /// <summary>
    /// num indexes the plugin's configured product list, not PurchaseId. The result arrives later
    /// through OnDidFinishTransaction.
    /// </summary>
    public void BuyProduct(int num)
    {

        NPBinding.Billing.BuyProduct(NPSettings.Billing.Products[num]);
    }

    public void RestoreProduct()
    {
        // Results arrive through OnDidFinishRestoringPurchases.
        NPBinding.Billing.RestorePurchases();
    }

    public void RequestBillingProducts()
    {

        // The response is only logged in OnDidFinishProductsRequest. The returned products are not
        // kept.
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }


    /// <summary>
    /// Paired with OnDisable so that a disabled or destroyed controller stops receiving billing
    /// callbacks.
    /// </summary>
    void OnEnable()
    {
        // Regsiter for events
        Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;

    }

    void OnDisable()
    {
        // Remove events
        Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishProductsRequest;
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishTransaction;
        Billing.DidFinishRestoringPurchasesEvent -= OnDidFinishRestoringPurchases;
    }

    private void OnDidFinishProductsRequest(BillingProduct[] _regProductsList, string _error)
    {
        Debug.Log(string.Format("Received billing products response. Error = {0}.", _error.GetPrintableString()));
    }

    private void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        Debug.Log(string.Format("Received restore purchases response. Error = {0}.", _error.GetPrintableString()));

        // If some transaction exists
        if (_transactions != null)
        {
            Debug.Log(string.Format("Count of transaction information received = {0}.", _transactions.Length));

            foreach (BillingTransaction _transaction in _transactions)
            {
                Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
                // Skips null entries, unverified entries, and any state other than restored or
                // purchased. Only a verified restored or purchased transaction grants a reward.
                if (_transaction == null ||
                    _transaction.VerificationState != eBillingTransactionVerificationState.SUCCESS ||
                    (_transaction.TransactionState != eBillingTransactionState.RESTORED &&
                     _transaction.TransactionState != eBillingTransactionState.PURCHASED))
                {
                    continue;
                }

                // Every product is matched here, coin packs included. For example, a restored
                // transaction for PurchaseId[3] adds 100 coins.
                if (_transaction.ProductIdentifier == PurchaseId[0])
                {
                    /*Remove Ads*/
                    Preferences.Instance.RemoveAds = 1;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[1])
                {
                    /*Unlock Levels*/
                    GameManager.Instance.unlockLevel = true;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[2])
                {
                    /*Coins*/
                    Preferences.Instance.Coins += 10;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[3])
                {
                    /*Diamonds*/
                    Preferences.Instance.Coins += 100;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[4])
                {
                    /*Diamonds*/
                    Preferences.Instance.Coins += 1000;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[5])
                {
                    /*Diamonds*/
                    Preferences.Instance.Coins += 10000;
                }
            }
        }
    }

    private void OnDidFinishTransaction(BillingTransaction _transaction)
    {
        if (_transaction != null)
        {
            // Unlike the restore path, a transaction in the RESTORED state grants nothing here;
            // only PURCHASED counts.
            if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS &&
                _transaction.TransactionState == eBillingTransactionState.PURCHASED)
            {

                // Same index-to-reward mapping as the restore handler. An identifier that matches
                // none of the six grants nothing.
                if (_transaction.ProductIdentifier == PurchaseId[0])
                {
                    /*No Ads*/
                    Preferences.Instance.RemoveAds = 1;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[1])
                {
                    //Unlock Level
                    GameManager.Instance.unlockLevel = true;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[2])
                {
                    /*Coins*/
                    Preferences.Instance.Coins += 10;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[3])
                {
                    /*Diamonds*/
                    Preferences.Instance.Coins += 100;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[4])
                {
                    /*Diamonds*/
                    Preferences.Instance.Coins += 1000;
                }
                else if (_transaction.ProductIdentifier == PurchaseId[5])
                {
                    /*Diamonds*/
                    Preferences.Instance.Coins += 10000;
                }
            }
        }
    }
}
