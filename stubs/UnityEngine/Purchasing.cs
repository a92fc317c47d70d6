// Stand-in for Unity IAP (UnityEngine.Purchasing), only what GameData calls. StoreController takes the
// place of the IStoreController that UnityPurchasing.Initialize hands out. A purchase is answered on a
// later frame: paid (ProcessPurchase) only if a test has set StoreController.Paying, else declined
// (OnPurchaseFailed).
namespace UnityEngine.Purchasing
{
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public class ProductDefinition { public string id; }
	public class Product { public ProductDefinition definition; }
	public class PurchaseEventArgs { public Product purchasedProduct; }

	public interface IStoreListener
	{
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	public class StoreController
	{
		public static bool Paying;
		IStoreListener listener;

		public StoreController(IStoreListener listener) { this.listener = listener; }

		public void InitiatePurchase(string productId)
		{
			GameObject answer = new GameObject("PurchaseAnswer");
			Object.DontDestroyOnLoad(answer);
			PurchaseAnswer a = answer.AddComponent<PurchaseAnswer>();
			a.listener = listener;
			a.product = new Product { definition = new ProductDefinition { id = productId } };
			a.paid = Paying;
		}
	}

	public class PurchaseAnswer : MonoBehaviour
	{
		public IStoreListener listener;
		public Product product;
		public bool paid;

		void Update()
		{
			Destroy(gameObject);
			if (paid) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
		}
	}
}
