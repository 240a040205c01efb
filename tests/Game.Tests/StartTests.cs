using Xunit;

namespace Game.Tests
{
	public class StartTests
	{
		[Fact]
		public void FirstStartAsksForTheLanguageThenChecksThePatch()
		{
			using (Session session = new Session())
			{
				string screen = session.Play("wait 1", "screen");
				Assert.Contains("[Panel_SelectLanguage]", screen);
				Assert.Contains("English", screen);

				screen = session.Play("tap Panel_SelectLanguage.OnClick_Eng", "tap Panel_SelectLanguage.OnClick_Ok", "wait 2", "screen");
				Assert.DoesNotContain("[Panel_SelectLanguage]", screen);
				Assert.Contains("Additional game data must be downloaded. Download now?", screen);
			}
		}
	}
}
