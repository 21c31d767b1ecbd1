// Stand-in for the Voxel Busters Native Plugins billing (in-app purchases) and its utility.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED, REFUNDED }
    public enum eBillingTransactionVerificationState { SUCCESS, NOT_CHECKED, FAILED }

    public class BillingProduct
    {
        public string ProductIdentifier;
        public string Name;
    }

    public class BillingTransaction
    {
        public string ProductIdentifier;
        public eBillingTransactionState TransactionState;
        public eBillingTransactionVerificationState VerificationState;
        public string Error;
    }

    public class BillingSettings
    {
        public BillingProduct[] Products;
    }

    public static class NPSettings
    {
        static BillingProduct P(string id, string name) => new BillingProduct { ProductIdentifier = id, Name = name };

        public static BillingSettings Billing { get; } = new BillingSettings
        {
            Products = new[]
            {
                P("remove_ads", "Remove Ads"), P("unlock_levels", "Unlock Levels"), P("coins_10", "10 Coins"),
                P("coins_100", "100 Coins"), P("coins_1000", "1000 Coins"), P("coins_10000", "10000 Coins"),
            }
        };
    }

    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishRequestForBillingProductsEvent;
        public static event Action<BillingTransaction> DidFinishProductPurchaseEvent;
        public static event Action<BillingTransaction[], string> DidFinishRestoringPurchasesEvent;

        /// <summary>Test switch only (nothing in src, stubs or example sets it): the store answers paid.</summary>
        public static bool AnswersPaid;

        /// <summary>
        /// Purchases live only in this instance's memory, so RestorePurchases sees nothing bought
        /// through another Billing or held by a store account.
        /// </summary>
        readonly List<string> bought = new List<string>();

        public void RequestForBillingProducts(BillingProduct[] products)
        {
            Debug.Log($"[Billing] RequestForBillingProducts({products?.Length ?? 0})");
            // Answers at once with the same array it was given and no error; no store is queried.
            DidFinishRequestForBillingProductsEvent?.Invoke(products, null);
        }

        public void BuyProduct(BillingProduct product)
        {
            string id = product?.ProductIdentifier;
            var t = new BillingTransaction { ProductIdentifier = id };
            // No store is contacted: the outcome follows AnswersPaid alone, and the event fires
            // before BuyProduct returns.
            if (AnswersPaid)
            {
                t.TransactionState = eBillingTransactionState.PURCHASED;
                t.VerificationState = eBillingTransactionVerificationState.SUCCESS;
                if (!bought.Contains(id)) bought.Add(id);
            }
            else
            {
                t.TransactionState = eBillingTransactionState.FAILED;
                t.VerificationState = eBillingTransactionVerificationState.NOT_CHECKED;
                t.Error = "payment not completed";
            }
            Debug.Log($"[Billing] BuyProduct({id}) {t.TransactionState}");
            DidFinishProductPurchaseEvent?.Invoke(t);
        }

        public void RestorePurchases()
        {
            BillingTransaction[] restored = AnswersPaid
                ? bought.Select(id => new BillingTransaction
                {
                    ProductIdentifier = id,
                    TransactionState = eBillingTransactionState.RESTORED,
                    VerificationState = eBillingTransactionVerificationState.SUCCESS,
                }).ToArray()
                : new BillingTransaction[0];
            string error = AnswersPaid ? null : "no purchases to restore";
            Debug.Log($"[Billing] RestorePurchases() {restored.Length} restored");
            DidFinishRestoringPurchasesEvent?.Invoke(restored, error);
        }
    }

    public static class NPBinding
    {
        static Billing billing;
        public static Billing Billing => billing ??= new Billing();
    }
}

namespace VoxelBusters.Utility
{
    public static class StringExtensions
    {
        public static string GetPrintableString(this string s) => s ?? "null";
    }
}
