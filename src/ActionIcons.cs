/*
 * Cuts one sprite-sheet texture into six equal-width frames laid side by side, and draws a chosen
 * frame at a given screen position. The constructor must run first, because it loads the texture
 * and builds every source rectangle that the draw methods read.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;

namespace Sliding_Threes
{
    public class ActionIcons
    {
        Texture2D texture;
        Rectangle play, next, replay, back, home, scoreTables;

        public int frameWidth; 
        
        public ActionIcons(ContentManager Content) 
        {
            texture = Content.Load<Texture2D>("HUD/actionIcon");

            // Integer division drops any remainder. For example, a sheet 300 or 302 pixels wide
            // both give 50, and the leftover pixels on the right are never drawn.
            frameWidth = texture.Width / 6;
            // From left to right the frames are play, next, replay, back, home and score tables,
            // and each one spans the full texture height.
            play = new Rectangle(0, 0, frameWidth, texture.Height);
            next = new Rectangle(frameWidth, 0, frameWidth, texture.Height);
            replay = new Rectangle(frameWidth * 2, 0, frameWidth, texture.Height);
            back = new Rectangle(frameWidth * 3, 0, frameWidth, texture.Height);
            home = new Rectangle(frameWidth * 4, 0, frameWidth, texture.Height);
            scoreTables = new Rectangle(frameWidth * 5, 0, frameWidth, texture.Height); 
        }

        public void drawPlay(SpriteBatch spriteBatch, Vector2 Position) 
        {
            // A white tint draws the texture's colours unchanged.
            spriteBatch.Draw(texture, Position, play, Color.White);
        }

        public void drawPlayNext(SpriteBatch spriteBatch, Vector2 Position) 
        {
            spriteBatch.Draw(texture, Position, next, Color.White);
        }

        public void drawReplay(SpriteBatch spriteBatch, Vector2 Position) 
        {
            spriteBatch.Draw(texture, Position, replay, Color.White);
        }

        public void drawBack(SpriteBatch spriteBatch, Vector2 Position) 
        {
            spriteBatch.Draw(texture, Position, back, Color.White);
        }

        public void drawHome(SpriteBatch spriteBatch, Vector2 Position) 
        {
            spriteBatch.Draw(texture, Position, home, Color.White);
        }

        public void drawScoreTableIcon(SpriteBatch spriteBatch, Vector2 Position) 
        {
            spriteBatch.Draw(texture, Position, scoreTables, Color.White);
        }
    }
}
