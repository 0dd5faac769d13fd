using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace MyFirstLibrary
{
    public static class WrapText
    {
        /// <summary>
        /// The text with line breaks at spaces, so that each line, measured with the font, fits the
        /// rectangle's width less the indent. A single word wider than that stays on its own line.
        /// </summary>
        public static string wrapText(SpriteFont font, string text, Rectangle rect, int indent)
        {
            float width = rect.Width - indent;
            StringBuilder wrapped = new StringBuilder();
            string line = "";
            foreach (string word in text.Split(' '))
            {
                string longer = line.Length == 0 ? word : line + " " + word;
                if (line.Length > 0 && font.MeasureString(longer).X > width)
                {
                    wrapped.Append(line).Append('\n');
                    line = word;
                }
                else
                {
                    line = longer;
                }
            }
            return wrapped.Append(line).ToString();
        }
    }
}
