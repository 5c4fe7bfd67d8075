using UnityEngine;

namespace NnUtilityNS
{
	/// <summary>
	/// Persistent wrapper over the store; product 0 removes ads. An owned product is saved as 1 under
	/// its id in PlayerPrefs.
	/// </summary>
	public class InAppController : MonoBehaviour
	{
		public static InAppController Instance;

		public string[] products = { "remove_ads" };

		// The first instance is kept across scene loads, so ads stay off in every scene once bought.
		void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
				DontDestroyOnLoad(gameObject);
			}
		}

		public void BuyInAppProduct(int index)
		{
			Store.Buy(products[index], (_paid) => {
				if (_paid)
				{
					PlayerPrefs.SetInt(products[index], 1);
				}
			});
		}

		public void RestorePurchases()
		{
			Store.Restore((_product) => {
				PlayerPrefs.SetInt(_product, 1);
			});
		}
	}
}
