using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using MyFirstLibrary;
using Microsoft.Xna.Framework.Input;

namespace Sliding_Threes
{
    /// <summary>
    /// Scrolling map of 100 levels laid out bottom to top. It owns per-level progress and its
    /// binary save format, and runs a small menu state machine: 0 browse, 1 level parameters, 2
    /// level summary, 3 end-of-game message.
    /// </summary>
    public class WorldMap
    {
        private const int numberOfLevels = 100;
        Camera camera;
        Texture2D worldMapEmpty;
        Texture2D worldMapLeft;
        Texture2D worldMapRight;
        Texture2D worldMapStart;
        Texture2D worldMapFinish;
        Texture2D worldMapTop;
        Vector2[] mapCoordinates;
        int state = 0;
        int levelSelection;
        /// <summary>
        /// The fixed size of 100 also sets the save format; changing it invalidates existing
        /// playerData.sav files.
        /// </summary>
        public Level[] levels = new Level[numberOfLevels];
        public int classicScoreBest = 0;
        public int sagaScoreTotal = 0;

        public bool updateClassicScoreBest(int newScore)
        {
            if (newScore > classicScoreBest)
            {
                classicScoreBest = newScore;
                TopScoreEntry tse = new TopScoreEntry(Game1.controllingPlayers.returnGamer[0].Gamertag, classicScoreBest);
                // Board 0 holds classic scores and board 1 holds saga totals.
                Game1.globalScoreBoards.addEntry(0, tse, Game1.onlineDataSyncManager);
                Game1.saveHighScores();
                Game1.savePlayerData();
                return true;
            }
            else
            {
                return false;
            }
        }

        //decoration
        Texture2D mainDecorations;
        int decorationFrameWidth;
        int decorationFrameHeight;
        Rectangle[,] mainDecorationRects;
        Rectangle[,] mainDecorationShadowRects;
        Rectangle[,] mainDecorationSource;
        //monsters decoration
        Texture2D[] monstersDecorations = new Texture2D[6];
        float monsterScale = 0.4f;
        Rectangle[] monsterDecorationRects;
        Rectangle[] monsterDecorationShadowRects;

        //shadow settings
        Color shadowColor = new Color(0, 0, 0, 50);
        float shadowScale = 0.25f;

        public WorldMap(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            //load all the texture in the texture2D variables.
            worldMapEmpty = Content.Load<Texture2D>(@"WorldMap/worldMapEmpty");
            worldMapLeft = Content.Load<Texture2D>(@"WorldMap/worldMapLeft2");
            worldMapRight = Content.Load<Texture2D>(@"WorldMap/worldMapRight2");
            worldMapStart = Content.Load<Texture2D>(@"WorldMap/worldMapStart");
            worldMapFinish = Content.Load<Texture2D>(@"WorldMap/worldMapFinish");
            worldMapTop = Content.Load<Texture2D>(@"WorldMap/worldMapTop");

            //create and define all the coordinates for the map
            mapCoordinates = new Vector2[((levels.Length / 5) + 2)];
            for (int i = 0; i < mapCoordinates.Length; ++i)
            {
                mapCoordinates[i].X = 0;
                mapCoordinates[i].Y = worldMapEmpty.Height * i;
            }

            //setup camera
            camera = new Camera(Game1.graphics.GraphicsDevice.Viewport);
            // The camera bounds run down to the bottom edge of the last tile, which is where level
            // 1 sits.
            camera.setBounds = new Rectangle(0, 0, Game1.graphics.GraphicsDevice.Viewport.Width, (int)(mapCoordinates[mapCoordinates.Length - 1].Y + worldMapEmpty.Height));

            Level.loadContent(Content);

            // diffIndex picks the X position as a fraction of the map width (0 = 0.20, 1 = 0.35, 2
            // = 0.5, 3 = 0.65, 4 = 0.8) and sweeps back and forth, so the path zigzags.
            int diffIndex = 3;//the index in this array will be the difference in points each level on that column
            bool add = true;
            int levelOffset = 0;
            // Starting at 3 means the first increment reaches 4 and pauses at once. From then on,
            // every fifth level keeps the X of the level before it and adds an extra frameHeight
            // gap above it.
            int levelsInRow = 3;//the number of levels each level is above the other

            //logic to go through all the levels building them each time incrementing one to indicate the pos of the next level.
            for (int i = 0; i < levels.Length; ++i)
            {
                levels[i] = new Level(i + 1);
                // Levels climb upward from the bottom tile, each one frameHeight higher, plus
                // levelOffset for the pauses so far. For example, level i = 10 sits at bottomY -
                // frameHeight/2 - 10*frameHeight - 2*frameHeight.
                levels[i].updateVects(new Vector2(worldMapEmpty.Width * ((diffIndex == 0 ? 0.20f : diffIndex == 1 ? 0.35f : diffIndex == 2 ? 0.5f : diffIndex == 3 ? 0.65f : 0.8f)), mapCoordinates[mapCoordinates.Length - 1].Y - Level.frameHeight / 2 - i * Level.frameHeight - levelOffset));

                levelsInRow++;

                if (levelsInRow == 5)
                {
                    levelsInRow = 0;
                    levelOffset += Level.frameHeight;
                }
                else
                {
                    if (add == true)
                    {
                        diffIndex++;
                        if (diffIndex == 4)
                            add = false;
                    }
                    else
                    {
                        diffIndex--;
                        if (diffIndex == 0)
                            add = true;
                    }
                }
            }

            //makes the first level unlocked
            levels[0].locked = false;

            loadDecorations(Content);
        }

        /// <summary>
        /// puts the player at the highest level possible on the map.
        /// </summary>
        public void enterWorldMap()
        {
            state = 0;
            // Scanning from the top picks the highest unlocked level; level 1 is always unlocked,
            // so a selection is always found.
            for (int i = levels.Length - 1; i >= 0; --i)
            {
                if (levels[i].locked == false)
                {
                    levelSelection = i;
                    break;
                }
            }
        }

        /// <summary>
        /// sets all the levels to default values equivalent to a new player starting.
        /// </summary>
        public void resetPlayerData()
        {
            for (int i = 0; i < levels.Length; ++i)
            {
                levels[i].reset();
            }
            sagaScoreTotal = 0;
            classicScoreBest = 0;
        }

        /// <summary>
        /// Layout, which must match save: for each of the 100 levels a bool for locked followed by
        /// an Int32 best score, then the saga total and the classic best as Int32 values.
        /// </summary>
        public void load(System.IO.BinaryReader br)
        {
            for (int i = 0; i < levels.Length; ++i)
            {
                levels[i].load(br.ReadBoolean(), br.ReadInt32());
            }
            sagaScoreTotal = br.ReadInt32();
            classicScoreBest = br.ReadInt32();
        }

        public void save(System.IO.BinaryWriter bw)
        {
            // The saga total is rebuilt from the best score of each level rather than trusted as
            // stored. If it has risen since the previous value, it is also posted to the saga
            // board and the high scores are saved.
            int newSagaScore = sagaScoreTotal;
            sagaScoreTotal = 0;
            for (int i = 0; i < levels.Length; ++i)
            {
                bw.Write(levels[i].locked);
                bw.Write(levels[i].bestScore);
                sagaScoreTotal += levels[i].bestScore;
            }
            bw.Write(sagaScoreTotal);
            bw.Write(classicScoreBest);
            // Writing the high scores from inside a player-data save starts a second storage
            // operation, on the other device.
            if (sagaScoreTotal > newSagaScore)
            {
                TopScoreEntry tse = new TopScoreEntry(Game1.controllingPlayers.returnGamer[0].Gamertag, sagaScoreTotal);
                Game1.globalScoreBoards.addEntry(1, tse, Game1.onlineDataSyncManager);
                Game1.saveHighScores();
            }
        }

        /// <summary>
        /// displays a summary of a level that has just be complete including the messages for the monter
        /// and the icons for the next level to go to or the level to play again plus the number of stars
        /// at the top so the player can tell if they completed all the challenges.  It can save the player
        /// data to see if the next levels need unlocking.
        /// </summary>
        /// <param name="savePlayerData"></param>
        public void showLevelSummary(bool savePlayerData)
        {
            Game1.gameplay.hud.setupLevelSummaryHud(levels[levelSelection]);
            Game1.state = Game1.State.worldMap;
            state = 2;
            if (levels[levelSelection].levelPassed)
            {
                // The last level has no next level to unlock, so only the summary icons are set.
                if (levelSelection < levels.Length - 1)
                {
                    // Unlocking a new level forces a save even when the caller passed false.
                    if (levels[levelSelection + 1].activate() == true)
                        savePlayerData = true;
                    Game1.gameplay.hud.setIcons(3, 1);
                }
                else
                {
                    Game1.gameplay.hud.setIcons(3, 1);
                }
            }
            else
            {
                Game1.gameplay.hud.setIcons(3, 2);
            }
            if (savePlayerData == true) Game1.savePlayerData();
        }

        /// <summary>
        /// updates the camera to the level which is selected then based on the state which the player is in either
        /// changes to the next level or back to the previous level if the player moves a level along or selects
        /// to play the level they are on.
        /// </summary>
        /// <param name="gameTime"></param>
        public void update(GameTime gameTime)
        {
            // The camera follows the selected level in every state, including while the menus are
            // showing.
            camera.movingUpdate(levels[levelSelection].position);
            switch (state)
            {
                case 0:
                    levels[levelSelection].updateSparkle(gameTime);
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.A) == true)
                    {
                        Game1.gameplay.hud.setIcons(3, 0);
                        Game1.gameplay.hud.setupLevelParametersHud(levels[levelSelection]);
                        state = 1;
                        Game1.beep.Play();
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.B) == true)
                    {
                        Game1.state = Game1.State.selectingGame;
                        Game1.beep.Play();
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadUp) == true || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickUp) == true)
                    {
                        // Moving up can only step onto an unlocked level, which keeps the
                        // selection inside the unlocked run.
                        if (levelSelection < levels.Length - 1 && levels[levelSelection + 1].locked == false)
                        {
                            levelSelection++;
                            Game1.beep.Play();
                        }
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadDown) == true || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickDown) == true)
                    {
                        if (levelSelection > 0)
                        {
                            levelSelection--;
                            Game1.beep.Play();
                        }
                    }
                    break;
                case 1:
                    // If level has been selected to play
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.A) == true)
                    {
                        // In trial mode, levels numbered above 20 divert to Game1.setUpPush
                        // instead of starting play.
                        if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode == true && levels[levelSelection].number > 20)
                        {
                            Game1.setUpPush();
                        }
                        else
                        {
                            Game1.state = Game1.State.playingGame;
                            Game1.gameplay.setUpChallenge(levels[levelSelection]);
                            Game1.beep.Play();
                        }
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.B) == true)
                    {
                        state = 0;
                        Game1.beep.Play();
                    }
                    break;
                case 2:
                    // If level has been selected to play, but level has been passed move to next level
                    // If level has been selected to play and the level has not been passed then play the level
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.A) == true)
                    {
                        if (levels[levelSelection].levelPassed == true)
                        {
                            if (levelSelection + 1 < levels.Length)
                            {
                                levelSelection++;
                                state = 0;
                            }
                            else
                            {
                                Game1.gameplay.hud.createSpeech("Congratulations, you have completed all 100 levels of Match A Monster. If you want a real challenge why not go back and see if you can get 3 stars on every level.");
                                // Moves from state 2 to state 3, which shows the completion
                                // message until A or B is pressed.
                                state++;
                            }
                            Game1.beep.Play();
                        }
                        else
                        {
                            Game1.state = Game1.State.playingGame;
                            Game1.gameplay.setUpChallenge(levels[levelSelection]);
                            Game1.beep.Play();
                        }
                    }
                    // If level has been selected to play move back to world map
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.B) == true)
                    {
                        state = 0;
                        Game1.beep.Play();
                    }
                    break;
                case 3:
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.A) == true || Game1.controllingPlayers.buttonPressed(0, Buttons.B) == true)
                    {
                        state = 0;
                        Game1.beep.Play();
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws the background to the overworld as well as the levels.  Then depending on the state of the overworld
        /// draws the texts associated in the hud.
        /// </summary>
        /// <param name="spriteBatch"></param>
        public void draw(SpriteBatch spriteBatch)
        {
            //draws the levels, and the decorations.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null, null, camera.getTransform);
            for (int i = 0; i < mapCoordinates.Length; ++i)
            {
                //draws the top of the map.
                if (i == 0)
                {
                    //checks to see if the element is on screen to save on drawing time.
                    if (new Rectangle((int)mapCoordinates[i].X, (int)mapCoordinates[i].Y, worldMapEmpty.Width, worldMapEmpty.Height).Intersects(camera.cameraArea))
                    {
                        // Index 0 is the topmost tile and index 1 the finish tile below it. The
                        // last two indices are the start tile and a plain tile at the bottom, and
                        // the middle tiles alternate between right and left by parity.
                        spriteBatch.Draw(worldMapTop, mapCoordinates[i], Color.White);
                    }
                }
                //draws the bottom of the map.
                else if (i == 1)
                {
                    //checks to see if the element is on screen to save on drawing time.
                    if (new Rectangle((int)mapCoordinates[i].X, (int)mapCoordinates[i].Y, worldMapEmpty.Width, worldMapEmpty.Height).Intersects(camera.cameraArea))
                    {
                        spriteBatch.Draw(worldMapFinish, mapCoordinates[i], Color.White);
                    }
                }
                //draws the start of the map.
                else if (i == mapCoordinates.Length - 2)
                {
                    //checks to see if the element is on screen to save on drawing time.
                    if (new Rectangle((int)mapCoordinates[i].X, (int)mapCoordinates[i].Y, worldMapEmpty.Width, worldMapEmpty.Height).Intersects(camera.cameraArea))
                    {
                        spriteBatch.Draw(worldMapStart, mapCoordinates[i], Color.White);
                    }
                }
                //draws a plain middle of the map.
                else if (i == mapCoordinates.Length - 1)
                {
                    //checks to see if the element is on screen to save on drawing time.
                    if (new Rectangle((int)mapCoordinates[i].X, (int)mapCoordinates[i].Y, worldMapEmpty.Width, worldMapEmpty.Height).Intersects(camera.cameraArea))
                    {
                        spriteBatch.Draw(worldMapEmpty, mapCoordinates[i], Color.White);
                    }
                }
                //draws the rest of the middle of the map.
                else
                {
                    //checks to see if the element is on screen to save on drawing time.
                    if (new Rectangle((int)mapCoordinates[i].X, (int)mapCoordinates[i].Y, worldMapEmpty.Width, worldMapEmpty.Height).Intersects(camera.cameraArea))
                    {
                        spriteBatch.Draw((i % 2 == 0 ? worldMapRight : worldMapLeft), mapCoordinates[i], Color.White);
                    }
                }
            }
            // Decorations are drawn before the levels so that level icons appear on top of them.
            drawDecoration(spriteBatch);
            for (int i = 0; i < levels.Length; ++i)
            {
                if (i == levelSelection)
                {
                    levels[i].drawSelected(spriteBatch, camera.cameraArea);
                }
                else
                {
                    levels[i].draw(spriteBatch, camera.cameraArea);
                }
            }
            spriteBatch.End();
            //draws all the text associated with the current state of the world map.
            switch (state)
            {
                case 1:
                case 2:
                    Game1.gameplay.hud.drawBackgroundFader(spriteBatch);
                    Game1.gameplay.hud.drawLevelParametersHUD(spriteBatch);
                    Game1.gameplay.hud.drawMonsterTalk(spriteBatch);
                    Game1.gameplay.hud.drawResponse1(spriteBatch);
                    Game1.gameplay.hud.drawResponse2(spriteBatch);
                    break;
                case 3:
                    Game1.gameplay.hud.drawTutorialMessage(spriteBatch);
                    break;
            }
        }

        private void loadDecorations(Microsoft.Xna.Framework.Content.ContentManager Content)
        {
            //make a randomly generated world map based on a constant seed value
            Random random = new Random(1);

            //load sprite sheet and calculate measurements of each frame
            mainDecorations = Content.Load<Texture2D>(@"WorldMap/decorations");
            decorationFrameWidth = mainDecorations.Width / 6;
            decorationFrameHeight = mainDecorations.Height / 1;
            // One row per tile, leaving out the top and finish tiles, with nine trees in each row;
            // row i sits on tile i + 1.
            mainDecorationRects = new Rectangle[mapCoordinates.Length - 2, 9];
            mainDecorationShadowRects = new Rectangle[mapCoordinates.Length - 2, 9];
            mainDecorationSource = new Rectangle[mapCoordinates.Length - 2, 9];
            for (int i = 0; i < mainDecorationRects.GetLength(0); ++i)
            {
                for (int j = 0; j < mainDecorationRects.GetLength(1); ++j)
                {
                    //rectangles that hold the pos of the trees.
                    mainDecorationRects[i, j] = new Rectangle((i % 2) == 0 ? (Game1.graphics.GraphicsDevice.Viewport.Width - (j + 1) * decorationFrameWidth) : (j * decorationFrameWidth), (int)(mapCoordinates[i + 1].Y + random.Next((int)(-decorationFrameHeight + decorationFrameHeight * (j * 0.25f)), (int)(worldMapEmpty.Height - (decorationFrameHeight + decorationFrameHeight * (j * 0.125f))))), decorationFrameWidth, decorationFrameHeight);

                    //creates rectangles for drawing the shadows of the trees
                    mainDecorationShadowRects[i, j] = new Rectangle(mainDecorationRects[i, j].X, mainDecorationRects[i, j].Bottom, mainDecorationRects[i, j].Width, (int)(mainDecorationRects[i, j].Height * shadowScale));

                    //creates and starts the rectangles that define which part of the tress sprite the is shown.
                    mainDecorationSource[i, j] = new Rectangle(decorationFrameWidth * random.Next(0, 6), 0, decorationFrameWidth, decorationFrameHeight);
                }
            }

            //sets up monster decorations.
            monstersDecorations[0] = Content.Load<Texture2D>(@"WorldMap/monster1Large");
            monstersDecorations[1] = Content.Load<Texture2D>(@"WorldMap/monster2Large");
            monstersDecorations[2] = Content.Load<Texture2D>(@"WorldMap/monster3Large");
            monstersDecorations[3] = Content.Load<Texture2D>(@"WorldMap/monster4Large");
            monstersDecorations[4] = Content.Load<Texture2D>(@"WorldMap/monster5Large");
            monstersDecorations[5] = Content.Load<Texture2D>(@"WorldMap/monster6Large");
            monsterDecorationRects = new Rectangle[mapCoordinates.Length - 2];
            // This is sized by the total number of tree cells, not by the monster count, so only
            // its first monsterDecorationRects.Length entries are filled and used.
            monsterDecorationShadowRects = new Rectangle[mainDecorationRects.Length];
            for (int i = 0; i < monsterDecorationRects.Length; ++i)
            {
                // Every monster uses the size of the first monster texture scaled by 0.4, and sits
                // on the opposite side from that row's trees, near the bottom of its tile.
                monsterDecorationRects[i] = new Rectangle((i % 2 == 0) ? (int)(Game1.graphics.GraphicsDevice.Viewport.Width * 0.1f) : (int)(Game1.graphics.GraphicsDevice.Viewport.Width * 0.9f - (int)(monstersDecorations[0].Width * monsterScale)), (int)(mapCoordinates[i + 1].Y + worldMapEmpty.Height - (int)(monstersDecorations[0].Height * monsterScale) * 0.6f), (int)(monstersDecorations[0].Width * monsterScale), (int)(monstersDecorations[0].Height * monsterScale));
                monsterDecorationShadowRects[i] = new Rectangle(monsterDecorationRects[i].X, (int)(monsterDecorationRects[i].Y + monsterDecorationRects[i].Height * 0.9f), monsterDecorationRects[i].Width, (int)(monsterDecorationRects[i].Height * shadowScale));
            }
        }

        private void drawDecoration(SpriteBatch spriteBatch)
        {
            //draws the trees and their shadows
            for (int i = 0; i < mainDecorationRects.GetLength(0); ++i)
            {
                for (int j = 0; j < mainDecorationRects.GetLength(1); ++j)
                {
                    // The cull test uses the full sheet size with the shadow height added, so it
                    // is looser than any single frame.
                    if (new Rectangle(mainDecorationRects[i, j].X, mainDecorationRects[i, j].Y, mainDecorations.Width, (int)(mainDecorations.Height * (1.0f + shadowScale))).Intersects(camera.cameraArea))
                    {
                        spriteBatch.Draw(mainDecorations, mainDecorationRects[i, j], mainDecorationSource[i, j], Color.White);
                        spriteBatch.Draw(mainDecorations, mainDecorationShadowRects[i, j], mainDecorationSource[i, j], shadowColor, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    }
                }
            }

            //draws the monsters and the shadows
            for (int i = 0; i < monsterDecorationRects.Length; ++i)
            {
                if (new Rectangle(monsterDecorationRects[i].X, monsterDecorationRects[i].Y, monsterDecorationRects[i].Width, (int)(monsterDecorationRects[i].Height * (1.0f + shadowScale))).Intersects(camera.cameraArea))
                {
                    // The six monster textures repeat every six tiles.
                    int monsterType = i % 6;
                    spriteBatch.Draw(monstersDecorations[monsterType], monsterDecorationShadowRects[i], null, shadowColor, 0, Vector2.Zero, SpriteEffects.FlipHorizontally, 0);
                    spriteBatch.Draw(monstersDecorations[monsterType], monsterDecorationRects[i], Color.White);
                }
            }
        }
    }
}
