/*
 * Counts the milliseconds since the logo began in time; update advances the count and reports when
 * it has passed the full length, and draw derives the logo's fade from that same count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace MyFirstLibrary
{
    /// <summary>
    /// The logo, centred at a scale, fading in, held and fading out; A or START on any pad ends it
    /// early.
    /// </summary>
    public class LogoScreen
    {
        /// <summary>
        /// Used for both the fade in and the fade out, so the logo runs fadeTime * 2 + holdTime,
        /// 3000 ms in all.
        /// </summary>
        const float fadeTime = 1000f;
        const float holdTime = 1000f;

        Texture2D texture;
        Vector2 centre;
        float scale;
        float time = 0;

        public LogoScreen(Texture2D Texture, Vector2 Centre, float Scale)
        {
            texture = Texture;
            centre = Centre;
            scale = Scale;
        }

        /// <summary>
        /// True when the logo is done.
        /// </summary>
        public bool update(GameTime gameTime)
        {
            time += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            for (PlayerIndex player = PlayerIndex.One; player <= PlayerIndex.Four; player++)
            {
                GamePadState pad = KeyboardPad.GetState(player);
                if (pad.IsButtonDown(Buttons.A) || pad.IsButtonDown(Buttons.Start))
                {
                    // Jumping to the end makes update return true this frame and draw's alpha
                    // zero.
                    time = fadeTime * 2 + holdTime;
                }
            }
            return time >= fadeTime * 2 + holdTime;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            // The nearer distance to either end, over fadeTime and clamped: at 500 ms alpha is
            // 0.5, from 1000 to 2000 ms it is 1, at 2500 ms 0.5 again.
            float alpha = MathHelper.Clamp(MathHelper.Min(time, fadeTime * 2 + holdTime - time) / fadeTime, 0f, 1f);
            spriteBatch.Begin();
            // The origin is the texture's middle, so the logo is centred on centre at any scale.
            spriteBatch.Draw(texture, centre, null, Color.White * alpha, 0f, new Vector2(texture.Width, texture.Height) / 2, scale, SpriteEffects.None, 0f);
            spriteBatch.End();
        }
    }
}
