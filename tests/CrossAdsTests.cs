using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CrossAdsTests : GameTest
{
	/// <summary>
	/// A fixed folder is reused, and each call rewrites its files.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "game-tests-crossads");

	/// <summary>A games list in a temporary folder: this game, one not live, and three live games with blank images.</summary>
	string GamesList(bool withImages = true)
	{
		Directory.CreateDirectory(folder);
		var games = new List<string>();
		foreach (var (name, live) in new[] { (DorraLinManager.sGameName, 1), ("Old Game", 0), ("Game A", 1), ("Game B", 1), ("Game C", 1) })
		{
			string pic = Path.Combine(folder, name + ".png");
			// Without images the picture files are deleted, so fetching them fails.
			if (withImages) File.WriteAllBytes(pic, new Texture2D(4, 4).EncodeToPNG()); else File.Delete(pic);
			// The store id is the name without spaces, and the picture is a file URI.
			games.Add("{\"name\":\"" + name + "\",\"link\":\"market://details?id=" + name.Replace(" ", "") + "\",\"pic\":\"" + new Uri(pic) + "\",\"live\":" + live + "}");
		}
		string list = Path.Combine(folder, "games.json");
		File.WriteAllText(list, "[" + string.Join(",", games) + "]");
		return new Uri(list).ToString();
	}

	List<CrossAdsManager.GameData> Listen()
	{
		var got = new List<CrossAdsManager.GameData>();
		CrossAdsManager.SuccessGetImageDelegate += got.Add;
		return got;
	}

	[Fact]
	public void ListHandsOverLiveGamesRoundRobin()
	{
		string url = GamesList();
		var got = Listen();
		// This game and the game that is not live are left out, leaving three.
		CrossAdsManager.InitJson(url, DorraLinManager.sGameName, false);
		// The first call needs time to fetch the list and images before the others.
		Engine.Run(0.2f);
		// Later calls hand over the next game without fetching again; the fourth wraps back to the
		// first.
		for (int i = 0; i < 3; i++) CrossAdsManager.InitJson(url, DorraLinManager.sGameName, false);
		CrossAdsManager.SuccessGetImageDelegate -= got.Add;

		Assert.Equal(new[] { "Game A", "Game B", "Game C" }, CrossAdsManager.GameDataList.ConvertAll(g => g.Name));
		Assert.Equal(4, got.Count);
		Assert.Equal(3, new HashSet<string>(got.GetRange(0, 3).ConvertAll(g => g.Name)).Count);
		Assert.Equal(got[0].Name, got[3].Name);
	}

	[Fact]
	public void FailedFetchGoesBackToIdleSoALaterCallTriesAgain()
	{
		string url = GamesList(withImages: false);
		var got = Listen();
		CrossAdsManager.InitJson(url, DorraLinManager.sGameName, false);
		Engine.Run(0.2f);
		Assert.Empty(got);
		// When the images fail, nothing is handed over and a warning is logged.
		Assert.Contains("warning: Load Images Failed", Output);

		// A list file that does not exist gives a different warning.
		CrossAdsManager.InitJson(new Uri(Path.Combine(folder, "missing.json")).ToString(), DorraLinManager.sGameName, false);
		Engine.Run(0.2f);
		Assert.Contains("warning: Load Failed", Output);

		// The images are written again, and the same address must work now that the failures have
		// left it idle.
		GamesList();
		CrossAdsManager.InitJson(url, DorraLinManager.sGameName, false);
		Engine.Run(0.2f);
		CrossAdsManager.SuccessGetImageDelegate -= got.Add;
		Assert.Single(got);
	}

	[Fact]
	public void AmazonStoreLinkIsMadeFromTheTextAfterTheEqualsSign()
	{
		string url = GamesList();
		CrossAdsManager.InitJson(url, DorraLinManager.sGameName, true);
		Engine.Run(0.2f);
		Assert.Equal("http://www.amazon.com/gp/mas/dl/android/GameA", CrossAdsManager.GameDataList[0].Link);
	}

	[Fact]
	public void PopupShowsTheGameAndOpensItsLink()
	{
		// The scene reads the list address from CROSS_ADS_URL when it loads; the variable is
		// cleared right after so later tests are not affected.
		Environment.SetEnvironmentVariable("CROSS_ADS_URL", GamesList());
		Load("CrossAdsSample");
		Environment.SetEnvironmentVariable("CROSS_ADS_URL", null);
		Engine.Run(1);
		// The ad is still hidden after 1 s and shown by 2.5 s.
		Assert.False(Engine.FindAny("Ad").GetComponent<Renderer>().enabled);
		Engine.Run(1.5f);

		foreach (string name in new[] { "Ad", "mask1", "closeAd" })
			Assert.True(Engine.FindAny(name).GetComponent<Renderer>().enabled && Engine.FindAny(name).GetComponent<Collider>().enabled);
		Assert.EndsWith(".png", Engine.FindAny("Ad").GetComponent<Renderer>().material.GetTexture("_MainTex").name);

		Do("tap Ad");
		Assert.Contains("[open url] market://details?id=Game", Output);
		foreach (string name in new[] { "Ad", "mask1", "closeAd" })
			Assert.False(Engine.FindAny(name).GetComponent<Renderer>().enabled || Engine.FindAny(name).GetComponent<Collider>().enabled);
		// Tapping the ad hides and disables its parts, but CrossPopup itself stays active.
		Assert.True(Engine.FindAny("CrossPopup").activeSelf);
	}

	[Fact]
	public void CloseHidesThePopup()
	{
		Environment.SetEnvironmentVariable("CROSS_ADS_URL", GamesList());
		Load("CrossAdsSample");
		Environment.SetEnvironmentVariable("CROSS_ADS_URL", null);
		Engine.Run(2.5f);
		Do("tap closeAd");

		// Closing deactivates the popup and opens no link.
		Assert.False(Engine.FindAny("CrossPopup").activeSelf);
		Assert.False(Engine.FindAny("mask1").GetComponent<Collider>().enabled);
		Assert.DoesNotContain("[open url]", Output);
	}
}
