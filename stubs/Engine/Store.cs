// Stand-ins for the store and platform plugins (Amazon in-app purchasing, Samsung in-app purchasing,
// Etcetera for Android). Billing and platform services are not rebuilt: the store cannot be reached,
// so an item-data request and a purchase request both fail; the other calls print what they were
// asked. Only a test's own call raises a finished item list or a successful purchase.
using System;
using System.Collections.Generic;

public class AmazonItem {
	public string sku, title, price;
	public AmazonItem(string sku, string title, string price) {
		this.sku = sku;
		this.title = title;
		this.price = price;
	}
}

public class AmazonReceipt {
	public string sku;
	public AmazonReceipt(string sku) { this.sku = sku; }
	public override string ToString() { return "<AmazonReceipt> sku: " + sku; }
}

public static class AmazonIAP {
	public static void initiateItemDataRequest(string[] items) {
		Console.WriteLine("AmazonIAP: item data asked for " + string.Join(", ", items));
		AmazonIAPManager.raise(AmazonIAPManager.itemDataRequestFailedEvent);
	}
	public static void initiatePurchaseRequest(string sku) {
		Console.WriteLine("AmazonIAP: purchase asked for " + sku);
		AmazonIAPManager.raise(AmazonIAPManager.purchaseFailedEvent);
	}
}

public static class AmazonIAPManager {
	public static Action itemDataRequestFailedEvent;
	public static Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	public static Action purchaseFailedEvent;
	public static Action<AmazonReceipt> purchaseSuccessfulEvent;
	public static Action purchaseUpdatesRequestFailedEvent;
	public static Action<List<string>, List<AmazonReceipt>> purchaseUpdatesRequestSuccessfulEvent;
	public static Action<bool> onSdkAvailableEvent;
	public static Action<string> onGetUserIdResponseEvent;

	internal static void raise(Action e) {
		if (e != null)
			e();
	}
	// For a test's own call only: what a reachable store would answer.
	public static void itemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> availableItems) {
		if (itemDataRequestFinishedEvent != null)
			itemDataRequestFinishedEvent(unavailableSkus, availableItems);
	}
	public static void purchaseSuccessful(AmazonReceipt receipt) {
		if (purchaseSuccessfulEvent != null)
			purchaseSuccessfulEvent(receipt);
	}
}

public static class IAPSamsung {
	public static void initIAP(string itemGroupId, int mode, bool showSuccessDialog) {
		Console.WriteLine("IAPSamsung: init " + itemGroupId + " mode " + mode);
	}
	public static void requestProductData(int count) {
		Console.WriteLine("IAPSamsung: product data asked for " + count + " items");
	}
}

public static class EtceteraAndroid {
	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, string url, bool isAmazonAppStore) {
		Console.WriteLine("Review prompt: " + title + " (" + url + ")");
	}
	public static void showToast(string text, bool useShortDuration) {
		Console.WriteLine("Toast: " + text);
	}
}
