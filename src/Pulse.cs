/*
 * Plays a one-shot eight-frame burst sprite at a fixed position after a delay chosen when it is
 * started. create arms it and sets the delay, update advances it and reports whether it is still
 * running, and draw shows it only while active. load must run before any Pulse is constructed,
 * since the constructor sizes its frame from the sheet.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Sliding_Threes
{
    public class Pulse
    {

        static Texture2D specialPulse;

        static int frameWidth;

        public bool active;

        Rectangle source;

        Vector2 position;

        float timer;

        float animationTime = 32;

        public Pulse(Vector2 Position)
        {
            source = new Rectangle(0, 0, frameWidth, specialPulse.Height);
            position = Position;
        }

        public static void load(ContentManager Content)
        {
            specialPulse = Content.Load<Texture2D>("Monsters/specialBursting"); frameWidth = specialPulse.Width / 8;
        }

        /// <summary>
        /// Ignored while active. The delay is 64 ms per unit of distance, so distance 3 waits 192
        /// ms; source starts one frame left of the sheet so the first step lands on frame 0.
        /// </summary>
        public void create(float distance)
        {
            if(!active)
            {
                timer = distance * 16 * 4;
                source.X = -frameWidth;
                active = true;
            }
        }

        /// <summary>
        /// After the delay, advances a frame every 32 ms and turns inactive once past the last
        /// frame; the return value tells the caller when it has finished.
        /// </summary>
        public bool update(GameTime gameTime)
        {
            if(active)
            {
                timer -= gameTime.ElapsedGameTime.Milliseconds;
                if (timer <= 0)
                {
                    timer += animationTime;

                    source.X += frameWidth;

                    if (source.Right > specialPulse.Width)
                    {
                        active = false;
                    }
                }
            }

            return active;
        }

        public void draw(SpriteBatch spriteBatch)
        {
            if (active)
            {
                spriteBatch.Draw(specialPulse, position, source, Color.White);
            }
        }

    }
}
