// Stands in for the DRATADEX in-app billing plug-in's Unity side: the base InAppUnityPlugin implements, its callback interfaces and value types.
using UnityEngine;

public abstract class DRATADEXInAppPluginInterface : MonoBehaviour
{
	public abstract int iapInitialize(int billingTarget, string[] pids, string appid, bool useAutoLogging);
	public abstract void iapUninitialize();
	public abstract void iapStoreStart();
	public abstract void iapStoreEnd();
	public abstract void iapRestoreItem(string hubuid);
	public abstract void iapBuyItem(string pid, int quantity, string hubuid, string orderKey);
	public abstract void iapUseTestServer();
	public abstract void iapBuyFinish();
	public abstract int iapRequestBalance(string uid);
	public abstract void iapAuthorizeLicense(ILicenseCallback licenseCallback);
	public abstract void iapSelectTarget(ISelectTargetCallback selectTargetCallback);
	public abstract void setLogged(bool b);
	public abstract void onActivityResumed();
	public abstract void onActivityPaused();

	// For tests only: the store answers the next purchase as paid, the way a real store does; every other purchase comes back unpaid.
	public static void SucceedNextPurchaseForTest()
	{
		JavaInAppBilling.s_bSucceedNextPurchase = true;
	}
}

public interface IInAppCallback
{
	void GET_ITEM_LIST(string pid, int quantity, string hubuid, string orderKey, object stateValue);
	void BUY_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue);
	void BUY_FAILED(string pid, int quantity, string hubuid, string orderKey, object stateValue);
	void BUY_CANCELED(string pid, int quantity, string hubuid, string orderKey, object stateValue);
	void RESTORE_SUCCESS(string pid, int quantity, string hubuid, string orderKey, object stateValue);
}

public interface ILicenseCallback
{
	void AUTHORIZE_LICENSE_SUCCESS(object stateValue);
	void AUTHORIZE_LICENSE_FAILED(object stateValue);
}

public interface ISelectTargetCallback
{
	void TARGETING_SUCCESS(int target);
	void TARGETING_FAILED(int error);
}

// One product of the store's item list.
public class ItemList
{
	public string productID;
	public string formattedString;
	public string localizedTitle;
	public string localizedDescription;
}

// Why a purchase failed: the store's code, value and message.
public class ErrorStateValue
{
	public string errorCode;
	public string errorValue;
	public string errorMsg;
}
