/*
 * Replays the launch sequence of logo, advert and title splash, with launch settings restored
 * through reflection, and checks each hand-over and the advert's length.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MyFirstLibrary;
using Sliding_Threes;
using Xunit;

namespace Puzzle.Tests
{
    public class StartUpTests
    {
        [Fact]
        public void logoThenFiveSecondAdvertThenSplash()
        {
            using (GameDriver driver = new GameDriver())
            {
                // As at launch: the logo from the start and the advert's full five seconds.
                typeof(Game1).GetField("logoScreen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GameDriver.game, new LogoScreen(GameDriver.game.Content.Load<Texture2D>("prototypeLogo3"), new Vector2(640, 360), 1.0f));
                typeof(Game1).GetField("adTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(GameDriver.game, 5000.0f);
                Game1.state = Game1.State.logo;

                // The logo must give way within a limit of 400, and only to the advert.
                Assert.True(driver.runUntil(() => Game1.state != Game1.State.logo, 400));
                Assert.Equal(Game1.State.advert, Game1.state);
                // The advert must still show after 240 more frames, then hand over to the title's
                // splash screen within 120 after that.
                driver.frames(240);
                Assert.Equal(Game1.State.advert, Game1.state);
                Assert.True(driver.runUntil(() => Game1.state == Game1.State.title, 120));
                Assert.Equal(StandardTitle.State.splashScreen, GameDriver.field<StandardTitle>(null, "title").getState);
            }
        }
    }
}
