/*
 * Checks that a value saved through CryptPrefs survives a restart, and that a missing key returns
 * the given default.
 */
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void CryptPrefsKeepsAValueAcrossARestart()
	{
		CryptPrefs.SetInt("GoldCount", 4321);
		Restart();
		Assert.Equal(4321, CryptPrefs.GetInt("GoldCount"));
		Assert.Equal(7, CryptPrefs.GetInt("StarCount", 7));
	}
}
