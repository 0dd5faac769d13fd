using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MyFirstLibrary
{
    /// <summary>
    /// A view of the size of the viewport over a larger world: it moves smoothly towards centring a
    /// target and stays inside its bounds.
    /// </summary>
    public class Camera
    {
        const float smoothing = 0.1f;

        Viewport viewport;
        Rectangle bounds;
        Vector2 position;

        public Camera(Viewport Viewport)
        {
            viewport = Viewport;
        }

        /// <summary>
        /// The world rectangle the view stays inside; the view starts at its bottom.
        /// </summary>
        public Rectangle setBounds
        {
            set
            {
                bounds = value;
                position = clamp(new Vector2(bounds.X, bounds.Bottom));
            }
        }

        public void movingUpdate(Vector2 target)
        {
            Vector2 wanted = clamp(target - new Vector2(viewport.Width, viewport.Height) / 2);
            position += (wanted - position) * smoothing;
            if ((wanted - position).Length() < 1f)
            {
                position = wanted;
            }
        }

        Vector2 clamp(Vector2 topLeft)
        {
            return new Vector2(MathHelper.Clamp(topLeft.X, bounds.X, bounds.Right - viewport.Width), MathHelper.Clamp(topLeft.Y, bounds.Y, bounds.Bottom - viewport.Height));
        }

        public Matrix getTransform
        {
            get { return Matrix.CreateTranslation(-(int)position.X, -(int)position.Y, 0); }
        }

        public Rectangle cameraArea
        {
            get { return new Rectangle((int)position.X, (int)position.Y, viewport.Width, viewport.Height); }
        }
    }
}
