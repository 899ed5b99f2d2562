/*
 * Exercises the in-game store through its singleton by recording counts from the game context
 * before purchases, comparing them afterwards and checking the text left in the message window.
 * Purchases are steered by the static Store.answer, which Buy sets and always restores to Unpaid,
 * so a purchase made without Buy is declined. xUnit builds a new instance for each test, so the
 * constructor's frame step runs before every test.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests
{
    private readonly StoreClass store;

    public StoreTests()
    {
        Scene.Frame(0);
        store = StoreClass.storeClass;
    }

    private static string Shown()
    {
        return MessageWindow.Instance.message;
    }

    private static int Owned(string kind)
    {
        int count;
        // TryGetValue leaves count at 0 when the kind was never granted, so a missing entry reads
        // as none owned.
        GameContext.gameContext.counts.TryGetValue(kind, out count);
        return count;
    }

    private static void Buy(StoreAnswer answer, string id)
    {
        Store.answer = answer;
        try
        {
            StoreClass.storeClass.DoIapPurchase(id);
        }
        finally
        {
            // Restoring in finally keeps a throwing purchase from leaking a Paid or Deferred
            // answer into later tests.
            Store.answer = StoreAnswer.Unpaid;
        }
    }

    [Fact]
    public void StartInitialisesWithFifteenProductsThatTheStoreDeclinesUnpaid()
    {
        Assert.Contains("OnInitialized", Scene.started);
        // Every const field of StoreClass is taken as a product id, so adding a constant changes
        // the expected 15.
        string[] ids = typeof(StoreClass).GetFields().Where(f => f.IsLiteral).Select(f => (string)f.GetValue(null)).ToArray();
        Assert.Equal(15, ids.Length);
        int diamonds = Owned("diamonds");
        foreach (string id in ids)
        {
            store.DoIapPurchase(id);
            Assert.Equal("purchase failed of reason : PaymentDeclined", Shown());
        }
        Assert.Equal(diamonds, Owned("diamonds"));
    }

    [Fact]
    public void PurchaseIsRefusedForAnUnknownIdAndBeforeInitialising()
    {
        store.DoIapPurchase("nope");
        Assert.Equal("no available product", Shown());
        // A fresh instance was never initialised, so it gives the generic refusal and does not
        // look up the product.
        new StoreClass().DoIapPurchase(StoreClass.diamonds100);
        Assert.Equal("Sorry, we can't complete your transaction at present.", Shown());
    }

    [Fact]
    public void PaidPurchasesGrantTheirContent()
    {
        int diamonds = Owned("diamonds");
        int nos = Owned("nos");
        int removeads = Owned(StoreClass.removeads);
        Buy(StoreAnswer.Paid, StoreClass.diamonds100);
        Buy(StoreAnswer.Paid, StoreClass.nos0);
        Buy(StoreAnswer.Paid, StoreClass.removeads);
        Assert.Equal(diamonds + 100, Owned("diamonds"));
        // nos0 grants 30 nos, and removeads is counted under its own product id.
        Assert.Equal(nos + 30, Owned("nos"));
        Assert.Equal(removeads + 1, Owned(StoreClass.removeads));
    }

    [Fact]
    public void ReceiptForAnotherGameOrProductGrantsNothing()
    {
        int diamonds = Owned("diamonds");
        // One receipt names another bundle, and the other names this game but a different product
        // from the one processed.
        string[] receipts = { Store.Issue("com.example.other", StoreClass.diamonds100), Store.Issue(Application.bundleIdentifier, StoreClass.nos0) };
        foreach (string receipt in receipts)
        {
            Product product = new Product(StoreClass.diamonds100) { receipt = receipt };
            // Rejected receipts still return Complete even though nothing is granted.
            Assert.Equal(PurchaseProcessingResult.Complete, store.ProcessPurchase(new PurchaseEventArgs(product)));
            Assert.Equal("Invalid receipt, not unlocking content", Shown());
        }
        Assert.Equal(diamonds, Owned("diamonds"));
    }

    [Fact]
    public void DeferredPurchaseIsShown()
    {
        Buy(StoreAnswer.Deferred, StoreClass.gift1);
        Assert.Equal("Purchase deferred: gift1", Shown());
    }

    [Theory]
    [InlineData(InitializationFailureReason.AppNotKnown, "Is your App correctly uploaded on the relevant publisher console?")]
    [InlineData(InitializationFailureReason.PurchasingUnavailable, "Billing disabled!")]
    [InlineData(InitializationFailureReason.NoProductsAvailable, "No products available for purchase!")]
    public void InitialisationFailureShowsItsReason(InitializationFailureReason reason, string message)
    {
        store.OnInitializeFailed(reason);
        Assert.Equal(message, Shown());
    }
}
