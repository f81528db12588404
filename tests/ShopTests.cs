/*
 * Loads World and drives IAPManager against the UnityPurchasing hooks. Prices, paid products and
 * owned products are set before the store answers; then buttons are pressed and GameManager.AA is
 * checked. Grants are read back after DataManager.Load to show they were saved.
 */
using System;
using Prime31;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
	/// <summary>Loads World and lets the store answer; `ready` runs between the scene's load and that answer.</summary>
	private static IAPManager Shop(Action<IAPManager> ready = null)
	{
		// One frame loads the scene before the store has answered, so `ready` can still set prices
		// and payments.
		Play("World", 1f / 60);
		var shop = Find<IAPManager>();
		ready?.Invoke(shop);
		EngineHost.Run(0.1f);
		return shop;
	}

	private static void Buy(IAPManager shop, int index)
	{
		shop.iaps[index].button.onClick.Invoke();
		EngineHost.Run(0.1f);
	}

	[Fact]
	public void PricesShowAndPaidPacksAreGrantedAndSaved()
	{
		GameManager.AA.AdFree = true;
		var shop = Shop(s => {
			UnityPurchasing.prices[s.iaps[0].sku] = "0,99 €";
			UnityPurchasing.paid.Add(s.iaps[0].sku);
			UnityPurchasing.paid.Add(s.iaps[2].sku);
		});
		Assert.Equal("0,99 €", shop.iaps[0].label.text);
		// With AdFree already true, the ad-free item (index 4) shows a check mark instead of a
		// price.
		Assert.Equal("✔", shop.iaps[4].label.text);

		Buy(shop, 0);
		// Item 0 adds 5 hints to the default 3.
		Assert.Equal(8, GameManager.AA.AvailableHints);
		Assert.Equal("8", shop.hints.text);
		Buy(shop, 2);
		// Item 2 brings the medals to 10, and both grants survive a reload.
		Assert.Equal(10, GameManager.AA.TotalMedals);
		DataManager.Load();
		Assert.Equal(8, GameManager.AA.AvailableHints);
		Assert.Equal(10, GameManager.AA.TotalMedals);
	}

	[Fact]
	public void UnpaidGrantsNothingAndOwnedAdFreeIsRestored()
	{
		var shop = Shop(s => UnityPurchasing.owned.Add(s.iaps[4].sku));
		Buy(shop, 0);
		Assert.Equal(3, GameManager.AA.AvailableHints);
		// An unpaid purchase adds nothing and logs the declined payment.
		Assert.Contains(EngineHost.Log, line => line.Contains("response: Payment Declined"));

		// The owned ad-free item is restored: its button is disabled, the check mark shows, and
		// AdFree is saved.
		Buy(shop, 4);
		Assert.False(shop.iaps[4].button.enabled);
		Assert.Equal("✔", shop.iaps[4].label.text);
		DataManager.Load();
		Assert.True(GameManager.AA.AdFree);
	}

	[Fact]
	public void StarterPackAndUnlockGrantWhatTheyHold()
	{
		var shop = Shop(s => {
			UnityPurchasing.paid.Add(s.iaps[5].sku);
			UnityPurchasing.paid.Add(s.iaps[6].sku);
		});
		// The starter pack (index 6) gives 5 more hints, 10 medals, 20 stars and ad-free. It also
		// disables the ad-free button and records StarterPack as 1.
		Buy(shop, 6);

		Assert.Equal(8, GameManager.AA.AvailableHints);
		Assert.Equal(10, GameManager.AA.TotalMedals);
		Assert.Equal(20, GameManager.AA.TotalStars);
		Assert.True(GameManager.AA.AdFree);
		Assert.False(shop.iaps[4].button.enabled);
		Assert.Equal(1, PlayerPrefs.GetInt("StarterPack"));
		Assert.DoesNotContain(EngineHost.Log, line => line.StartsWith("Error"));

		GameManager.AA.CurrentStageID = 6;
		Buy(shop, 5);
		EngineHost.Run(1);
		Assert.True(GameManager.AA.Stages[6].Unlock);
		// Index 7 of the split is the seventh Stage element of the saved XML, the stage with id 6,
		// because index 0 is the text before the first element.
		Assert.Contains("<Unlock>true</Unlock>", PlayerPrefs.GetString("GameData").Split("<Stage>")[7].Split("</Stage>")[0]);
		// After one second the IAPManager is gone, since the scene has changed, and no load error
		// is logged.
		Assert.Null(Find<IAPManager>());
		Assert.DoesNotContain(EngineHost.Log, line => line.Contains("couldn't be loaded"));
	}

	[Fact]
	public void FacebookShareGivesOneHintOncePerInterval()
	{
		var shop = Shop();
		var button = shop.facebook.GetComponent<Button>();
		var label = shop.facebook.GetComponentInChildren<Text>();
		Assert.Equal("OK", label.text);
		button.onClick.Invoke();
		// The share dialog gets four parameters.
		Assert.Equal(4, FacebookAndroid.shareParameters.Count);

		FacebookManager.shareDialogSucceeded("post-1");
		EngineHost.Run(0.1f);
		Assert.Equal(4, GameManager.AA.AvailableHints);
		// LastTimeFacebook holds the share time in epoch seconds, within 5 of now.
		Assert.True(Math.Abs(DateTime.Now.toEpochTime() - GameManager.AA.LastTimeFacebook) < 5);
		Assert.Equal("✔", label.text);
		Assert.False(button.enabled);

		// A second success within the interval gives no hint.
		FacebookManager.shareDialogSucceeded(string.Empty);
		EngineHost.Run(0.1f);
		Assert.Equal(4, GameManager.AA.AvailableHints);

		// Moving the last share back by the interval plus 300 s makes the button available again.
		GameManager.AA.LastTimeFacebook -= (long)shop.facebookInterval + 300;
		EngineHost.Run(0.1f);
		Assert.Equal("OK", label.text);
		Assert.True(button.enabled);
	}
}
