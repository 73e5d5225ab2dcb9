using UnityEngine;

/// <summary>
/// Starts billing and asks the store's inventory for a product; BillingEventListener carries the
/// purchase on from there.
/// </summary>
public class BillingManager : MonoBehaviour {

	[HideInInspector] public bool isInitDone;
	[SerializeField] private string publicKey;
	[SerializeField] private GameObject purchaseWattingBg;

	void Start () {
		GoogleIAB.init(publicKey);
	}

	public void Purchase (string productId) {
		if (!isInitDone) {
			return;
		}
		purchaseWattingBg.SetActive(true);
		GoogleIAB.queryInventory(new string[] { productId });
	}
}
