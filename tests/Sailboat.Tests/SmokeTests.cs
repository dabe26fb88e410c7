using Xunit;

public class SmokeTests : TestBase
{
	[Fact]
	public void FormatTime()
	{
		Assert.Equal("1:23.45", GlobalGameData.FormatTime(83.456f));
	}
}
