/*
 * Checks that the AdMobActivity calls reach AdmobController. The ads key and the on/off switch
 * round-trip, mannerMode follows ringerMode, and both memory figures are positive with LowMemory
 * matching their comparison. FileCopy copies an existing file and returns false for a missing one.
 */
using System.IO;
using jp.co.talroto.AdmobJava;
using Xunit;

public class AdMobTests
{
	[Fact]
	public void AdsKeyAndSwitch()
	{
		AdMobActivity.initAds("ca-app-pub-test");
		Assert.Equal("ca-app-pub-test", AdMobActivity.getAdsKey());
		AdMobActivity.startAds();
		Assert.True(AdmobController.adsShown);
		AdMobActivity.stopAds();
		Assert.False(AdmobController.adsShown);
	}

	[Fact]
	public void DeviceState()
	{
		Assert.Equal(2, AdMobActivity.mannerMode());
		AdmobController.ringerMode = 0;
		Assert.Equal(0, AdMobActivity.mannerMode());
		// ringerMode is static, so it is put back to 2 for the other tests.
		AdmobController.ringerMode = 2;

		int avail = AdMobActivity.AvailMem();
		int threshold = AdMobActivity.Threshold();
		Assert.True(avail > 0 && threshold > 0);
		Assert.Equal(avail <= threshold, AdMobActivity.LowMemory());
	}

	[Fact]
	public void FileCopyCopiesABundledFile()
	{
		string dir = Directory.CreateTempSubdirectory().FullName;
		// Both static paths point into a fresh temp directory, which is deleted at the end.
		AdmobController.assetsPath = Path.Combine(dir, "assets");
		AdmobController.dataPath = Path.Combine(dir, "data");
		Directory.CreateDirectory(AdmobController.assetsPath);
		File.WriteAllText(Path.Combine(AdmobController.assetsPath, "a.db"), "data");

		Assert.True(AdMobActivity.FileCopy("a.db"));
		Assert.Equal("data", File.ReadAllText(Path.Combine(AdmobController.dataPath, "a.db")));
		Assert.False(AdMobActivity.FileCopy("none.db"));
		Directory.Delete(dir, true);
	}
}
