using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MyFirstLibrary
{
    /// <summary>
    /// Shown while a save runs: drawn when the last update was told saving, hidden otherwise.
    /// </summary>
    public class SaveIcon
    {
        Texture2D texture;
        Vector2 position;
        bool visible = false;

        public SaveIcon(Texture2D Texture, Vector2 Position)
        {
            texture = Texture;
            position = Position;
        }

        public void update(bool saving)
        {
            visible = saving;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            if (visible)
            {
                spriteBatch.Begin();
                spriteBatch.Draw(texture, position, Color.White);
                spriteBatch.End();
            }
        }
    }
}
