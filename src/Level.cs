using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Sliding_Threes
{
    /// <summary>
    /// One challenge level: its goal, limits, star scores and starting board from levels.txt, and
    /// the player's progress on it. Maps are indexed [x,y] like Gameplay.blocks.
    /// </summary>
    public class Level
    {
        public static int frameHeight;
        static Texture2D icons;
        static Texture2D sparkle;
        static int sparkleFrameWidth;
        /// <summary>
        /// levels.txt split into words, and where each level's block starts in it.
        /// </summary>
        static string[] data;
        static Dictionary<int, int> levelStart = new Dictionary<int, int>();

        public int number;
        public bool locked = true;
        public int bestScore = 0;
        public int latestScore = 0;
        public bool levelPassed = false;
        public int stars = 0;
        /// <summary>
        /// The scores for one, two and three stars; the first is also the score goal.
        /// </summary>
        public int[] scores = new int[3];
        /// <summary>
        /// 0 score, 1 free every trapped monster, 2 score and keep one trapped, 3 clear the goo, 4
        /// score and keep some goo, 5 destroy the destructable stones, 6 clear traps, goo and stones.
        /// </summary>
        public int challengeGoal;
        /// <summary>
        /// 0 no limit, 1 time, 2 moves, 3 both.
        /// </summary>
        public int challengeType;
        public int time;
        public int moves;
        public int[,] monsterMap = new int[Gameplay.gridSize, Gameplay.gridSize];
        public int[,] specialMap = new int[Gameplay.gridSize, Gameplay.gridSize];
        public int[,] floorMap = new int[Gameplay.gridSize, Gameplay.gridSize];
        public Vector2 position;

        Rectangle sparkleSource;
        float sparkleTimer = 0;

        public static void loadContent(ContentManager Content)
        {
            icons = Content.Load<Texture2D>("WorldMap/levelIcons");
            frameHeight = icons.Height;
            sparkle = Content.Load<Texture2D>("WorldMap/levelSparkle");
            sparkleFrameWidth = sparkle.Width / 4;

            List<string> words = new List<string>();
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream(Path.Combine(Content.RootDirectory, "levels.txt"))))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (!line.StartsWith("#"))
                    {
                        words.AddRange(line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                    }
                }
            }
            data = words.ToArray();
            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] == "level")
                {
                    levelStart[int.Parse(data[i + 1])] = i;
                }
            }
        }

        public Level(int Number)
        {
            number = Number;
            int at = levelStart[number] + 2;
            challengeGoal = read(ref at, "goal");
            challengeType = read(ref at, "type");
            time = read(ref at, "time");
            moves = read(ref at, "moves");
            for (int i = 0; i < scores.Length; i++)
            {
                scores[i] = read(ref at, i == 0 ? "scores" : null);
            }
            readMap(ref at, "monsters", monsterMap);
            readMap(ref at, "specials", specialMap);
            readMap(ref at, "floor", floorMap);
            sparkleSource = new Rectangle(0, 0, sparkleFrameWidth, sparkle.Height);
            reset();
        }

        /// <summary>
        /// Reads the next number, after the label when one is given.
        /// </summary>
        static int read(ref int at, string label)
        {
            if (label != null && data[at++] != label)
            {
                throw new InvalidDataException("levels.txt: expected " + label + " before word " + at);
            }
            return int.Parse(data[at++]);
        }

        /// <summary>
        /// A map is written as six rows, top to bottom, of six cells, left to right.
        /// </summary>
        static void readMap(ref int at, string label, int[,] map)
        {
            for (int y = 0; y < Gameplay.gridSize; y++)
            {
                for (int x = 0; x < Gameplay.gridSize; x++)
                {
                    map[x, y] = read(ref at, x == 0 && y == 0 ? label : null);
                }
            }
        }

        public void updateVects(Vector2 Position)
        {
            position = Position;
        }

        /// <summary>
        /// A new player's progress: only level 1 is open.
        /// </summary>
        public void reset()
        {
            locked = number != 1;
            bestScore = 0;
            latestScore = 0;
            levelPassed = false;
            stars = 0;
        }

        public void load(bool Locked, int BestScore)
        {
            locked = Locked;
            bestScore = BestScore;
            stars = starsFor(bestScore);
        }

        int starsFor(int score)
        {
            int reached = 0;
            while (reached < scores.Length && score >= scores[reached])
            {
                reached++;
            }
            return reached;
        }

        /// <summary>
        /// Unlocks the level; true when it was locked.
        /// </summary>
        public bool activate()
        {
            bool wasLocked = locked;
            locked = false;
            return wasLocked;
        }

        /// <summary>
        /// Records an attempt; a passed attempt with a better score raises the best score and the
        /// stars. True when the best score changed, so the player data must be saved.
        /// </summary>
        public bool updateLevelData(bool passed, int score)
        {
            latestScore = score;
            levelPassed = passed;
            if (passed && score > bestScore)
            {
                bestScore = score;
                stars = starsFor(bestScore);
                return true;
            }
            return false;
        }

        public void updateSparkle(GameTime gameTime)
        {
            sparkleTimer -= gameTime.ElapsedGameTime.Milliseconds;
            if (sparkleTimer <= 0)
            {
                sparkleTimer = 100;
                sparkleSource.X = (sparkleSource.X + sparkleFrameWidth) % sparkle.Width;
            }
        }

        /// <summary>
        /// The icon, locked or open with its stars, and the number; only when inside cameraArea.
        /// </summary>
        public void draw(SpriteBatch spriteBatch, Rectangle cameraArea)
        {
            Rectangle area = new Rectangle((int)position.X - frameHeight / 2, (int)position.Y - frameHeight / 2, frameHeight, frameHeight);
            if (area.Intersects(cameraArea))
            {
                spriteBatch.Draw(icons, area, new Rectangle(locked ? 0 : frameHeight * (stars + 1), 0, frameHeight, frameHeight), Color.White);
                Vector2 size = Game1.font2.MeasureString(number.ToString());
                spriteBatch.DrawString(Game1.font2, number.ToString(), position - size / 2, locked ? Color.Gray : Color.White);
            }
        }

        public void drawSelected(SpriteBatch spriteBatch, Rectangle cameraArea)
        {
            Rectangle area = new Rectangle((int)position.X - sparkleFrameWidth / 2, (int)position.Y - sparkle.Height / 2, sparkleFrameWidth, sparkle.Height);
            if (area.Intersects(cameraArea))
            {
                spriteBatch.Draw(sparkle, area, sparkleSource, Color.White);
            }
            draw(spriteBatch, cameraArea);
        }
    }
}
