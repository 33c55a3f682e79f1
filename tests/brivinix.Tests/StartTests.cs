/*
 * Checks the start screen: the splash view with its logo and loading text comes before the main
 * menu, and the menu lists its buttons and image in a fixed order.
 */
using Xunit;

namespace brivinix.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheLauncherShowsTheSplashThenTheMainMenu()
        {
            var start = Phone.Run()[0];

            // The splash is everything shown before the main menu header.
            var splash = start.Substring(0, start.IndexOf("=== MainMenu"));
            Assert.Contains("=== LoadView", splash);
            Assert.Contains("Image: logo_big.png", splash);
            Assert.Contains("(loading…)", splash);
            var menu = Phone.Lines(start.Substring(start.IndexOf("=== MainMenu")));
            // menu[0] is the header line, so menu[1..] skips it.
            Assert.Equal(new[] { "[Unterkünfte]", "[Gastronomie]", "[Karte]", "[Radservice]", "[Fähren]", "[Neuigkeiten und Baustellen]",
                "[Veranstaltungen]", "[Sehenswürdigkeiten]", "Image: mainmenu_bottom.png", "[Impressum]" }, menu[1..]);
        }
    }
}
