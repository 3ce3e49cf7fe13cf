// Stand-in for the ads and billing service (CytarenSdk). Not the service; see README.md. It shows no ads
// (it counts the requests) and answers every purchase unpaid: nothing here raises PaySuccess.
using System;

public class CytarenSdk
{
	const string ProductPrefix = "product.";

	public static readonly CytarenSdk Instance = new CytarenSdk();

	/// <summary>Raised by the service for a paid purchase, with its product id.</summary>
	public static Action<string> PaySuccess;

	public int interstitialsShown;
	public static DateTime lastWatchTime;

	public void ShowInterstitial() { interstitialsShown++; }

	public static void SetLastWatchTime() { lastWatchTime = DateTime.Now; }

	/// <summary>Unpaid: the purchase does not go through.</summary>
	public void PayFor(string productId) { }

	public static string GetProductId(string identifier) { return ProductPrefix + identifier; }

	public static string GetProductIdentifier(string productId) { return productId.Substring(ProductPrefix.Length); }
}
