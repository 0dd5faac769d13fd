/*
 * Keeps the two volumes as ints and applies each through its property setter, which clamps it to 0
 * to 100 and passes it on as a 0 to 1 fraction to the media player or to every sound effect. The
 * constructor goes through the same setters, so the starting values take effect at once. update
 * acts on one button per frame, and draw rebuilds the labels from the current values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace MyFirstLibrary
{
    /// <summary>
    /// Music and effects volume, 0 to 100 each. Left and right change the selected one in steps of
    /// 10 and apply it at once; update returns true when B leaves the menu.
    /// </summary>
    public class StandardOptions
    {
        const int step = 10;

        SpriteFont font;
        float scale;
        Rectangle bounds;
        SoundEffect beep;
        WordStretcher wordStretcher;
        int selection = 0;
        int musicVolume;
        int fxVolume;
        public Color changeUnselectedColor = Color.Gray;

        public StandardOptions(SpriteFont Font, float Scale, Rectangle Bounds, SoundEffect Beep, int MusicVolume, int FxVolume, WordStretcher WordStretcher)
        {
            font = Font;
            scale = Scale;
            bounds = Bounds;
            beep = Beep;
            wordStretcher = WordStretcher;
            setMusicVol = (byte)MusicVolume;
            setFxVol = (byte)FxVolume;
        }

        /// <summary>
        /// The music volume, 0 to 100; setting it applies it to the media player.
        /// </summary>
        public byte setMusicVol
        {
            get { return (byte)musicVolume; }
            set
            {
                // The clamp keeps 0 to 100, and dividing by 100 gives the 0 to 1 range
                // MediaPlayer.Volume takes: 70 gives 0.7.
                musicVolume = MathHelper.Clamp(value, 0, 100);
                MediaPlayer.Volume = musicVolume / 100f;
            }
        }

        /// <summary>
        /// The effects volume, 0 to 100; setting it applies it to every sound effect.
        /// </summary>
        public byte setFxVol
        {
            get { return (byte)fxVolume; }
            set
            {
                fxVolume = MathHelper.Clamp(value, 0, 100);
                // MasterVolume scales every sound effect played, the menu's own beep included.
                SoundEffect.MasterVolume = fxVolume / 100f;
            }
        }

        public bool update(GameTime gameTime, ControllingPlayers players)
        {
            wordStretcher.update(gameTime);

            // change stays 0 unless left or right was pressed; the else-if chain lets only one
            // button act per frame, with B checked first.
            int change = 0;
            if (players.buttonPressed(0, Buttons.B))
            {
                beep.Play();
                return true;
            }
            else if (players.buttonPressed(0, Buttons.DPadUp) && selection > 0)
            {
                selection--;
                beep.Play();
            }
            else if (players.buttonPressed(0, Buttons.DPadDown) && selection < 1)
            {
                selection++;
                beep.Play();
            }
            else if (players.buttonPressed(0, Buttons.DPadLeft))
            {
                change = -step;
            }
            else if (players.buttonPressed(0, Buttons.DPadRight))
            {
                change = step;
            }

            if (change != 0)
            {
                if (selection == 0)
                {
                    // Selection 0 is music and 1 effects; the sum is clamped before the byte cast,
                    // so 100 + 10 stays 100.
                    setMusicVol = (byte)MathHelper.Clamp(musicVolume + change, 0, 100);
                }
                else
                {
                    setFxVol = (byte)MathHelper.Clamp(fxVolume + change, 0, 100);
                }
                // The beep plays on any left or right press, even when the volume is already at
                // its limit.
                beep.Play();
            }
            return false;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            // The labels are rebuilt from the current values on each draw, such as MUSIC VOLUME:
            // 70.
            string[] items = { "MUSIC VOLUME: " + musicVolume, "EFFECTS VOLUME: " + fxVolume };
            wordStretcher.drawMenu(spriteBatch, font, scale, items, selection, changeUnselectedColor, new Vector2(bounds.Center.X, bounds.Center.Y));
        }
    }
}
