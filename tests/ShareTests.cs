/*
 * Presses the Level scene's FacebookShare with its HTTP post routed through http_proxy to a local
 * ShareServer. It checks the posted form, the dialog parameters and the label.
 */
using System;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShareTests : GameTest
{
	/// <summary>Presses the Level scene's share button with the share server behind the proxy setting.</summary>
	private static Text Share(ShareServer server, string levelName)
	{
		Environment.SetEnvironmentVariable("http_proxy", server.Proxy);
		GameManager.AA.CurrentLevelName = levelName;
		GameManager.AA.Moves = 12;
		Play("Level");
		var share = Find<FacebookShare>();
		share.InitFacebook();
		var label = share.GetComponentInChildren<Text>();
		// Waits until the label leaves "Sharing..." or the dialog parameters exist. The proxy is
		// cleared afterwards so later requests go direct.
		Until(() => label.text != "Sharing..." || FacebookAndroid.shareParameters != null);
		Environment.SetEnvironmentVariable("http_proxy", null);
		return label;
	}

	[Fact]
	public void ShareSendsTheLevelAndOpensTheDialogWithItsImage()
	{
		using (var server = new ShareServer())
		{
			var label = Share(server, "A-1");
			Assert.Equal("A-1", server.lastForm["levelName"]);
			// Moves of 12 is sent as steps, and the time is sent in the FloatToTime format.
			Assert.Equal("1:15.500", server.lastForm["time"]);
			Assert.Equal("12", server.lastForm["steps"]);
			Assert.Equal("http://www.studio.example/uploads/share_A-1_12.png", FacebookAndroid.shareParameters["contentURL"]);
			// Both URLs point at the uploaded image for this level and move count.
			Assert.Equal(FacebookAndroid.shareParameters["contentURL"], FacebookAndroid.shareParameters["imageURL"]);
			Assert.Contains("A-1", (string)FacebookAndroid.shareParameters["description"]);

			FacebookManager.shareDialogSucceeded("post-1");
			EngineHost.Run(0.1f);
			Assert.Equal("OK", label.text);
		}
	}

	[Fact]
	public void FailedPostOrErrorAnswerShowsErrorAndNoDialog()
	{
		// A disposed server refuses the post, which shows Error.
		var closed = new ShareServer();
		closed.Dispose();
		Assert.Equal("Error", Share(closed, "A-1").text);

		Start();
		using (var server = new ShareServer())
			Assert.Equal("Error", Share(server, string.Empty).text);
		Assert.Null(FacebookAndroid.shareParameters);
	}

	[Fact]
	public void FloatToTimeFormats()
	{
		Play("Level");
		var share = Find<FacebookShare>();
		// 75.5 s is 1 minute 15.5 seconds. "#0:00.000" gives 1:15.500, "#00:00" pads the minutes
		// to 01:15, "00.00" gives seconds and hundredths as 15:50, and "mm:ss" gives an empty
		// string.
		Assert.Equal("1:15.500", share.FloatToTime(75.5f, "#0:00.000"));
		Assert.Equal("01:15", share.FloatToTime(75.5f, "#00:00"));
		Assert.Equal("15:50", share.FloatToTime(75.5f, "00.00"));
		Assert.Equal("1:15.5", share.FloatToTime(75.5f, "0:00.0"));
		Assert.Equal(string.Empty, share.FloatToTime(75.5f, "mm:ss"));
	}
}
