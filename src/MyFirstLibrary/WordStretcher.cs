using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MyFirstLibrary
{
    /// <summary>
    /// The effect the title, options and extras menus share: the selected item's text stretches
    /// gently in and out over time. Draws a menu's items as a centred column.
    /// </summary>
    public class WordStretcher
    {
        float time;

        public void update(GameTime gameTime)
        {
            time += (float)gameTime.ElapsedGameTime.TotalSeconds;
        }

        /// <summary>
        /// Draws the items one line apart, centred on centre; the selected one is stretched and
        /// white, the others drawn in unselectedColor. Runs its own Begin and End.
        /// </summary>
        public void drawMenu(SpriteBatch spriteBatch, SpriteFont font, float scale, string[] items, int selected, Color unselectedColor, Vector2 centre)
        {
            float lineHeight = font.LineSpacing * scale * 1.5f;
            spriteBatch.Begin();
            for (int i = 0; i < items.Length; i++)
            {
                Vector2 size = font.MeasureString(items[i]);
                Vector2 position = new Vector2(centre.X, centre.Y + lineHeight * (i - (items.Length - 1) / 2.0f));
                Vector2 stretch = new Vector2(scale, scale);
                if (i == selected)
                {
                    stretch.X *= 1.0f + 0.1f * (float)Math.Sin(time * 4.0f);
                    stretch.Y *= 1.0f + 0.05f * (float)Math.Cos(time * 4.0f);
                }
                spriteBatch.DrawString(font, items[i], position, i == selected ? Color.White : unselectedColor, 0f, size / 2, stretch, SpriteEffects.None, 0f);
            }
            spriteBatch.End();
        }
    }
}
