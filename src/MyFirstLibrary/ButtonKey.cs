/*
 * Draws an A or B button icon with its letter centred on it; both public methods hand their
 * texture and letter to one helper that measures the letter, then runs its own Begin, draw and
 * End.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace MyFirstLibrary
{
    /// <summary>
    /// The A and B button icons with their letters; each draw runs its own Begin and End.
    /// </summary>
    public class ButtonKey
    {
        Texture2D aTexture;
        Texture2D bTexture;
        SpriteFont font;

        public ButtonKey(ContentManager Content, SpriteFont Font)
        {
            aTexture = Content.Load<Texture2D>("HUD/buttonA");
            bTexture = Content.Load<Texture2D>("HUD/buttonB");
            font = Font;
        }

        public void drawATexture(SpriteBatch spriteBatch, Vector2 position)
        {
            drawButton(spriteBatch, aTexture, "A", position);
        }

        public void drawBTexture(SpriteBatch spriteBatch, Vector2 position)
        {
            drawButton(spriteBatch, bTexture, "B", position);
        }

        void drawButton(SpriteBatch spriteBatch, Texture2D texture, string letter, Vector2 position)
        {
            Vector2 size = font.MeasureString(letter);
            // The caller must not have this SpriteBatch already begun, as XNA throws on a second
            // Begin before End.
            spriteBatch.Begin();
            spriteBatch.Draw(texture, position, Color.White);
            // Half the icon size less half the letter size centres the letter on the icon, whose
            // top-left is position.
            spriteBatch.DrawString(font, letter, position + new Vector2(texture.Width, texture.Height) / 2 - size / 2, Color.White);
            spriteBatch.End();
        }
    }
}
