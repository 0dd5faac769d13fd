/*
 * Runs a 6-by-6 sliding match-three board in two modes: a classic game that restarts itself, and
 * challenge levels with time, move and goal limits. update and draw branch on gamePlayType, then
 * on state (example, countdown, play) and, during play, on gamePlayState, so each frame performs
 * one step of the current phase. A direction press calls respond, which starts a pipeline driven
 * by responseStage: slide the blocks, insert the preview monster on the side they moved away from,
 * animate, find runs of three or more, play pops and pulses, bank points times multiplier, then
 * test for the end. The stages share the blocks, pulses, direction, points, multiplier and
 * specialIndex fields, so they must run in order, and setUpClassic or setUpChallenge must run
 * before a game starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace Sliding_Threes
{
    /// <summary>
    /// Keeps board, scoring, pause and timer state for one game at a time; the instance is reused
    /// across games, so setUpClassic and setUpChallenge reset its fields instead of building a new
    /// board.
    /// </summary>
    public class Gameplay
    {
        #region Fields
        /// <summary>
        /// Cells per row and per column. The loops, the centring in the constructor and the
        /// insertion shuffle are all sized from it, and the run scans start no later than gridSize
        /// - 3 because a run of three can't begin closer to the edge.
        /// </summary>
        public const int gridSize = 6;
        /// <summary>
        /// One generator serves the next monster's kind, the insertion order shuffle and the
        /// multiplier text colour.
        /// </summary>
        Random random = new Random();

        /// <summary>
        /// Base points for each monster popped by a run, a bubble hit or a pulse; the sum is
        /// multiplied by multiplier only when the move's pops have finished.
        /// </summary>
        const int awardedPoints = 10;

        public HUD hud;

        /// <summary>
        /// Set to 0 by setUpClassic and 1 by setUpChallenge; update and draw dispatch on it.
        /// </summary>
        private int gamePlayType = 0; // 0=classic; 1=challenge;
        /// <summary>
        /// Besides 0 and 1, the code sets 2 when the game or level has ended and, in classic only,
        /// 3 while the board is cleared out before a restart. respond sets 1, and the end-of-move
        /// checks set 0 again.
        /// </summary>
        private int gamePlayState = 0; // 0: playerInput; 1: makingMove

        /// <summary>
        /// setUpClassic starts at 1; setChallengeState chooses 0 only for levels that show a speech
        /// first. The update methods advance 0 to 1 on A and 1 to 2 when the countdown ends.
        /// </summary>
        private int state = 0; // 0 = Example; 1 = CountDown; 2 = Game

        private enum Direction { up, down, left, right };
        /// <summary>
        /// Direction of the move in progress, set by respond. destroyBlocks also writes it when a
        /// line special fires, so a second line special in the same move sweeps the other axis.
        /// </summary>
        private Direction direction;

        Texture2D gridModule;
        /// <summary>
        /// Top-left screen position of each cell, indexed [column, row]; fixed once in the
        /// constructor and used for tiles, cells and HUD anchors.
        /// </summary>
        Vector2[,] gridVects;
        /// <summary>
        /// Indexed [column, row], like gridVects. An index of 0 marks an empty cell everywhere
        /// here: slides move into it, inserts fill it and the end checks search for it.
        /// </summary>
        Monster[,] blocks;
        /// <summary>
        /// When true, stage 5 of a move sends the pipeline back to stage 2 to slide again after the
        /// pops instead of finishing the move.
        /// </summary>
        bool momentum = false;
        /// <summary>
        /// One pulse effect per cell, triggered by destroyBlocks when a special pops; stage 6 waits
        /// until every pulse reports finished.
        /// </summary>
        Pulse[,] pulses;
        SoundEffectInstance pulseSound;
        SoundEffectInstance gameBegin;
        SoundEffectInstance gameEnd;

        /// <summary>
        /// Preview monster shown in the HUD; its index is the kind that the next insertion places
        /// on the board, after which setUpNextBlock rolls a new one.
        /// </summary>
        Monster nextBlock;
        /// <summary>
        /// The column or row numbers 0 to gridSize - 1, reshuffled in place before each insertion
        /// so the entry line is random while every line is still tried once.
        /// </summary>
        int[] nextBlockPosition;

        /// <summary>
        /// Special kind handed to the next inserted monster. checkBlockDestruction clears it and
        /// sets 7 for a run of four or 8 for a run of five or more, and addMonster in the following
        /// move uses that value, so a long run turns the next new monster into a special.
        /// </summary>
        int specialIndex = 0;
        /// <summary>
        /// Added to multiplier for each monster a line special (7) or a cross special (8) destroys.
        /// </summary>
        const int specialMultiplierLine = 2;
        const int specialMultiplierCross = 3;

        /// <summary>
        /// While paused, update only drives the pause menu; pauseState 0 is the main list and 1 the
        /// how-to-play page.
        /// </summary>
        bool paused = false;
        int pauseMenuSelection;
        int pauseState;

        /// <summary>
        /// Selects single-step play: each block slides at most one cell and an insert fills only
        /// the edge cell. When false, blocks slide until blocked and inserts go as deep as the
        /// empty run from the edge allows.
        /// </summary>
        bool move1 = true;
        /// <summary>
        /// Set by the slide methods whenever any block moved; checkGameEndChallenge uses it with
        /// addBlock to decide whether a move counted.
        /// </summary>
        bool movement = false;
        /// <summary>
        /// Whether the last insertion found room; stays false when every entry line's edge cell was
        /// occupied.
        /// </summary>
        bool addBlock = false;
        /// <summary>
        /// Step of the move pipeline, 0 to 7. drawClassic and drawChallenge also read it to show
        /// points at stage 5 and pulses and the multiplier text from stage 5 on.
        /// </summary>
        int responseStage = 0;

        /// <summary>
        /// True while the multiplier text is fading; stage 6 of a move does not finish until it
        /// turns false.
        /// </summary>
        bool display = false;
        string multiplierString;
        Vector2 multiplierStringVect;
        Color multiplierColor;
        /// <summary>
        /// Per-frame amounts taken off each colour channel, sized so the channels reach about zero
        /// as alpha does.
        /// </summary>
        byte RDegradation, GDegradation, BDegradation;
        /// <summary>
        /// Alpha drops by 5 a frame, so the opaque text fades from 255 in 51 frames before display
        /// is cleared.
        /// </summary>
        byte ADegradation = 5;
        /// <summary>
        /// Multiplier contributions for runs of 4, 5 and 6; a run of exactly 3 adds 1.
        /// </summary>
        const int line4Multiplier = 2;
        const int line5Multiplier = 4;
        const int line6Multiplier = 8;
        SoundEffectInstance multiplierSound;
        /// <summary>
        /// Scale applied to the multiplier text both when measuring it for centring and when
        /// drawing it.
        /// </summary>
        float scale = 3.0f;

        /// <summary>
        /// Countdown value; resetCountDown and updateGameCountDown keep it in step with the
        /// milliseconds left in the current second, the text shown and its centred position below.
        /// </summary>
        int countDown = 0;
        float countDownSecond = 0;
        string countDownString;
        Vector2 countDownStringVect;
        float countDownScale = 2;
        Color countDownColor = Color.Orange;

        /// <summary>
        /// Set when a finished classic game beat the stored best score, so the game-over screen
        /// adds the new high score banner.
        /// </summary>
        bool newHighScoreClassic = false;

        /// <summary>
        /// Per-move totals, cleared by checkBlockDestruction: points is 10 per popped monster and
        /// multiplier the sum of run and pulse bonuses; the score rises by their product.
        /// </summary>
        int points;
        int multiplier;

        //For Challenge
        Level currentLevel;
        /// <summary>
        /// baseTime is the pause in milliseconds between a challenge ending and its summary;
        /// secondCounter holds the milliseconds left before timeLeft drops by one.
        /// </summary>
        float baseTime = 2000; float secondCounter = 1000;
        /// <summary>
        /// Counts down from baseTime once a challenge has ended; the summary opens when it reaches
        /// zero.
        /// </summary>
        float timer;
        /// <summary>
        /// Remaining seconds and moves for timed and move-limited levels, shown on the HUD and
        /// checked by the end-of-level tests.
        /// </summary>
        int timeLeft; int movesLeft;
        #endregion

        #region Initialization
        /// <summary>
        /// Builds the board once: the tile texture sets the cell size, cell positions are centred
        /// on the viewport, and each cell gets its own Monster and Pulse, after which sounds load
        /// and HUD pieces are aligned with rows 0, 2 and 4.
        /// </summary>
        public Gameplay(ContentManager Content)
        {
            gridModule = Content.Load<Texture2D>("gridModule2");
            blocks = new Monster[gridSize, gridSize];

            gridVects = new Vector2[gridSize, gridSize];
            nextBlockPosition = new int[gridSize];

            // The grid's top-left is the viewport centre minus half the grid; for example, on a
            // 1280-wide viewport with 64-pixel tiles, originX = 640 - 64 * 3 = 448.
            float originX = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - gridModule.Width * (gridSize / 2.0f);
            float originY = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y - gridModule.Height * (gridSize / 2.0f);

            for (int x = 0; x < gridSize; x++)
            {
                // Starts the insertion order as 0 to gridSize - 1; randomiseIntArray only permutes
                // these values, so the set stays complete.
                nextBlockPosition[x] = x;

                for (int y = 0; y < gridSize; y++)
                {
                    // Cell (x, y) sits x tiles right and y tiles down from the origin, so x is the
                    // column and y the row.
                    gridVects[x, y].X = originX + x * gridModule.Width;
                    gridVects[x, y].Y = originY + y * gridModule.Height;

                    blocks[x, y] = new Monster(gridVects[x, y]);
                }
            }

            // Pulse.load is given the content manager before any per-cell Pulse is built below.
            Pulse.load(Content);
            pulses = new Pulse[gridSize, gridSize];
            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    pulses[i, j] = new Pulse(gridVects[i, j]);
                }
            }
            pulseSound = Content.Load<SoundEffect>("SoundEffects/pulse").CreateInstance();
            gameBegin = Content.Load<SoundEffect>("SoundEffects/countDown").CreateInstance();
            gameEnd = Content.Load<SoundEffect>("SoundEffects/gameEnd").CreateInstance();
            hud = new HUD(Content);
            // HUD elements take the screen y of rows 0, 2 and 4 so they line up with those rows of
            // the board.
            hud.repositionScoreHUD(true, gridVects[0, 0].Y);
            hud.repositionNextHUD(false, gridVects[0, 0].Y);
            hud.repositionBestScoreHUD(true, gridVects[0, 2].Y);
            hud.repositionStarProgressHUD(true, gridVects[0, 4].Y);

            // The preview monster lives at the HUD's next-monster spot rather than on the grid.
            nextBlock = new Monster(hud.nextMonsterVect);

            multiplierSound = Content.Load<SoundEffect>("SoundEffects/twang3").CreateInstance();
        }
        #endregion

        #region Shared
        /// <summary>
        /// Only records the direction and starts the move pipeline from stage 0; the slide itself
        /// happens on the next updateResponse call.
        /// </summary>
        private void respond(Direction input)
        {
            direction = input;

            gamePlayState = 1;
            responseStage = 0;
        }
        
        /// <summary>
        /// random.Next(1, 7) excludes its upper bound, so the preview kind is 1 to 6.
        /// </summary>
        private void setUpNextBlock()
        {
            nextBlock.reallocateNext(random.Next(1, 7));
        }

        /// <summary>
        /// Each opening returns to the main page with the first entry selected.
        /// </summary>
        private void openPauseMenu()
        {
            paused = true;
            pauseState = 0;
            pauseMenuSelection = 0;
        }

        /// <summary>
        /// pauseState 0 handles the main list, where A acts on the selected entry and B resumes;
        /// pauseState 1 shows the how-to-play text until A or B returns to the list.
        /// </summary>
        private void updatePause()
        {
            switch (pauseState)
            {
                case 0: // Main Pause
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.A))
                    {
                        switch (pauseMenuSelection)
                        {
                            case 0: // Continue Playing
                                paused = false;
                                Game1.beep.Play();
                                break;
                            case 1: // End Game
                                // pauseMenuEndGame moves the game to its ended state, and
                                // unpausing lets the normal update run the game-over handling from
                                // the next frame.
                                pauseMenuEndGame();
                                paused = false;
                                break;
                            case 2: // How To Play
                                hud.setUpHowToPlay("Press UP, DOWN, LEFT or RIGHT to move all the monsters. If there is room each monster will move 1 space in the direction you press. Create columns and rows of 3 or more identical monsters to POP them and score points.");
                                pauseState = 1;
                                Game1.beep.Play();
                                break;
                        }
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.B))
                    {
                        // B resumes without the beep that the Continue entry plays.
                        paused = false;
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadDown) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickDown))
                    {
                        // Selection is clamped to the HUD's pause entries, so with three entries
                        // it stays between 0 and 2 with no wrapping.
                        if (pauseMenuSelection < (hud.pauseStrings.Length - 1))
                        {
                            pauseMenuSelection++;
                            Game1.beep.Play();
                        }
                    }
                    else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadUp) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickUp))
                    {
                        if (pauseMenuSelection > 0)
                        {
                            pauseMenuSelection--;
                            Game1.beep.Play();
                        }
                    }
                    break;
                case 1: // How To Play
                    // Either button leaves the how-to-play page for the main list; the game stays
                    // paused.
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.A) || Game1.controllingPlayers.buttonPressed(0, Buttons.B))
                    {
                        pauseState = 0;
                        Game1.beep.Play();
                    }
                    break;
            }
        }

        /// <summary>
        /// Ends the game as if it had run out: both modes play the end sound and set gamePlayState
        /// 2, and classic also submits the score as a possible best.
        /// </summary>
        private void pauseMenuEndGame()
        {
            switch (gamePlayType)
            {
                case 0: //Classic
                    gameEnd.Play();
                    gamePlayState = 2;

                    if (Game1.worldMap.updateClassicScoreBest(hud.score))
                    {
                        newHighScoreClassic = true;
                    }
                    break;
                case 1: //Challenge
                    gameEnd.Play();
                    gamePlayState = 2;
                    break;
            }
        }

        /// <summary>
        /// Draws either the main list with the current highlight or the how-to-play text, matching
        /// pauseState.
        /// </summary>
        private void drawPauseMenu(SpriteBatch spriteBatch)
        {
            switch (pauseState)
            {
                case 0:
                    hud.drawPause(spriteBatch, pauseMenuSelection);
                    break;
                case 1:
                    hud.drawTutorialMessage(spriteBatch);
                    break;
            }
        }

        #endregion
        #region Update
        /// <summary>
        /// Per-frame entry point. A paused game only runs the menu; otherwise player 0 must be
        /// connected, and a Start press or a lost connection during play opens the pause menu
        /// instead of advancing the game that frame.
        /// </summary>
        public void update(GameTime gameTime)
        {
            if (paused)
            {
                updatePause();
            }
            else
            {
                if (Game1.controllingPlayers.current[0].IsConnected)
                {
                    // Start is checked before the mode update so the frame that opens the menu
                    // does no game step; in the example or countdown states Start opens nothing
                    // but still skips that frame's update.
                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.Start))
                    {
                        if (state == 2)
                        {
                            openPauseMenu();
                        }
                    }
                    else
                    {
                        switch (gamePlayType)
                        {
                            case 0: // Classic
                                updateClassic(gameTime);
                                break;
                            case 1: //Challenge
                                updateChallenge(gameTime);
                                break;
                        }
                    }
                }
                else
                {
                    // A disconnected controller pauses an active game; in the example and
                    // countdown states nothing is updated until it reconnects.
                    if (state == 2)
                    {
                        openPauseMenu();
                    }
                }
            }
        }

        /// <summary>
        /// Only one direction is accepted per frame, checked in the order up, down, left, right;
        /// D-pad and left stick are treated alike. respond moves gamePlayState to 1, so no further
        /// input is read until the move ends.
        /// </summary>
        private void updatePlayerInput()
        {
            if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadUp) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickUp))
            {
                respond(Direction.up);
            }
            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadDown) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickDown))
            {
                respond(Direction.down);
            }
            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadLeft) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickLeft))
            {
                respond(Direction.left);
            }
            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.DPadRight) || Game1.controllingPlayers.buttonPressed(0, Buttons.LeftThumbstickRight))
            {
                respond(Direction.right);
            }
        }

        /// <summary>
        /// Runs one stage of a classic move per frame. The usual path is 0 (slide), 1 (insert), 3
        /// (animate until still), 4 (find runs), 5 (play pops and pulses, then score), 6 (wait for
        /// effects), 7 (end check). Stage 2, a re-slide without an insert, is reached only from
        /// stage 5 when momentum is set.
        /// </summary>
        private void updateResponseClassic(GameTime gameTime)
        {
            switch (responseStage)
            {
                case 0:
                    setUpMovement();
                    responseStage++;
                    break;
                case 1:
                    // After the insert, stage 2 is skipped because the slide has already been set
                    // up; moved and inserted blocks animate together in stage 3.
                    addMonster();
                    responseStage = 3;
                    break;
                case 2:
                    setUpMovement();
                    // With nothing left to slide the pipeline skips animation and matching and
                    // goes straight to waiting on effects.
                    if (movement)
                    {
                        responseStage ++;
                    }
                    else
                    {
                        responseStage = 6;
                    }
                    break;
                case 3:
                    // moveBlocks increments responseStage itself once no block reports movement.
                    moveBlocks(gameTime);
                    break;
                case 4:
                    checkBlockDestruction();
                    responseStage++;
                    break;
                case 5:
                    // The pulses are advanced every frame here, but the stage only waits for
                    // destroyBlocks; stage 6 then waits for the pulses.
                    updatePulses(gameTime);
                    if (destroyBlocks(gameTime) == true)
                    {
                        if (momentum == true)
                        {
                            responseStage = 2;
                        }
                        else
                        {
                            responseStage++;
                            // Score is banked once per move; for example two runs of three popped
                            // together give points 60 and multiplier 2, adding 120, while one run
                            // of four gives 40 times 2, so 80.
                            if (points > 0)
                            {
                                hud.updateScore(1, points * multiplier);
                                setUpMultiplierString();
                            }
                        }
                    }
                    break;
                case 6:
                    // Pulses must finish first, then the multiplier text must finish fading,
                    // before the end check runs.
                    if (updatePulses(gameTime))
                    {
                        if (!updateMultiplerString())
                        {
                            responseStage++;
                        }
                    }
                    break;
                case 7:
                    checkGameEndClassic();
                    break;
            }
        }

        /// <summary>
        /// Sets the value to 4 with no time left in the current second, so the first countdown
        /// update immediately ticks to 3 and plays the first sound.
        /// </summary>
        private void resetCountDown()
        {
            countDownSecond = 0;
            countDown = 4;

            updateCountDownStringVect();
        }

        /// <summary>
        /// Shows the number while it is above zero and GO at zero, centred by measuring the scaled
        /// text and offsetting by half its size.
        /// </summary>
        private void updateCountDownStringVect()
        {
            countDownString = countDown > 0 ? countDown.ToString() : "GO";

            countDownStringVect = Game1.font1.MeasureString(countDownString) * countDownScale;
            countDownStringVect.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - countDownStringVect.X / 2;
            countDownStringVect.Y = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y - countDownStringVect.Y / 2;
        }

        /// <summary>
        /// Returns true once the countdown has passed GO. Each time a second runs out 1000 ms is
        /// added back, carrying any overshoot, and the value drops: 3, 2, 1, then GO, then true on
        /// the next tick, about four seconds after the reset.
        /// </summary>
        private bool updateGameCountDown(GameTime gameTime)
        {
            countDownSecond -= gameTime.ElapsedGameTime.Milliseconds;
            if (countDownSecond <= 0)
            {
                countDownSecond += 1000;
                countDown--;

                if (countDown < 0)
                {
                    return true;
                }
                else
                {
                    // Numbers play at normal pitch; GO plays the same sound at 1, the top of
                    // Pitch's -1 to 1 range.
                    gameBegin.Pitch = countDown > 0 ? 0 : 1;
                    gameBegin.Play();

                    updateCountDownStringVect();
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Drawn in its own batch with point sampling, so the text scaled by 2 keeps hard pixel
        /// edges.
        /// </summary>
        private void drawCountDownString(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, null, null, null);
            spriteBatch.DrawString(Game1.font1, countDownString, countDownStringVect, countDownColor, 0f, Vector2.Zero, countDownScale, SpriteEffects.None, 0f);
            spriteBatch.End();
        }

        /// <summary>
        /// Only a multiplier above 1 gets the floating text. It picks a colour, works out
        /// per-channel fade steps, centres the scaled string and plays the twang sound.
        /// </summary>
        private void setUpMultiplierString()
        {
            if (multiplier > 1)
            {
                display = true;

                // Next(0, 6) gives 0 to 5; orange appears for two of these values, so it comes up
                // twice as often as each other colour.
                int i = random.Next(0, 6);

                switch (i)
                {
                    case 0:
                        multiplierColor = Color.Blue;
                        break;
                    case 1:
                        multiplierColor = Color.Orange;
                        break;
                    case 2:
                        multiplierColor = Color.Violet;
                        break;
                    case 3:
                        multiplierColor = Color.Orange;
                        break;
                    case 4:
                        multiplierColor = Color.Green;
                        break;
                    case 5:
                        multiplierColor = Color.Red;
                        break;
                }

                // 255 / 5 = 51 fade frames, so each channel loses its value divided by 51 per
                // frame; for red (255, 0, 0) that is 5 from R and 0 from G and B, ending near
                // black as alpha reaches 0.
                int wholeNumber = 255 / ADegradation;

                RDegradation = (byte)(multiplierColor.R / wholeNumber);
                GDegradation = (byte)(multiplierColor.G / wholeNumber);
                BDegradation = (byte)(multiplierColor.B / wholeNumber);


                multiplierString = "x" + multiplier;

                multiplierStringVect = Game1.font1.MeasureString(multiplierString) * scale;
                multiplierStringVect.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - multiplierStringVect.X / 2;
                multiplierStringVect.Y = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y - multiplierStringVect.Y / 2;

                multiplierSound.Play();
            }
        }

        /// <summary>
        /// Advances the fade by one frame and returns whether the text is still showing; it returns
        /// false at once when no text was set up.
        /// </summary>
        private bool updateMultiplerString()
        {
            if (display)
            {
                // Alpha goes 255, 250, ... 5, 0 over 51 frames; on the next call alpha 0 is below
                // 5 and display is cleared. The text also rises one pixel per faded frame, and the
                // channel checks keep each byte from wrapping below zero.
                if (multiplierColor.A >= ADegradation)
                {
                    multiplierColor.A -= ADegradation;
                    if (multiplierColor.R >= RDegradation)
                    {
                        multiplierColor.R -= RDegradation;
                    }
                    if (multiplierColor.G >= GDegradation)
                    {
                        multiplierColor.G -= GDegradation;
                    }
                    if (multiplierColor.B >= BDegradation)
                    {
                        multiplierColor.B -= BDegradation;
                    }

                    multiplierStringVect.Y -= 1f;
                }
                else
                {
                    display = false;
                }
            }

            return display;
        }

        /// <summary>
        /// Classic ends only when the board has no empty cell left; otherwise control returns to
        /// player input for the next move.
        /// </summary>
        private void checkGameEndClassic()
        {
            bool noMoreMovement = true;
            for (int i = 0; i < Gameplay.gridSize; i++)
            {
                for (int j = 0; j < Gameplay.gridSize; j++)
                {
                    // Finding one empty cell is enough; the flag plus the outer check break out of
                    // both loops.
                    if (blocks[i, j].index == 0)
                    {
                        noMoreMovement = false;
                        break;
                    }
                }
                if (noMoreMovement == false)
                {
                    break;
                }
            }

            if (noMoreMovement)
            {
                gameEnd.Play();
                gamePlayState = 2;

                // updateClassicScoreBest returns true when the score is a new best, which sets the
                // banner flag for the game-over screen.
                if (Game1.worldMap.updateClassicScoreBest(hud.score))
                {
                    newHighScoreClassic = true;
                }
            }
            else
            {
                // Back to input; resetting responseStage also stops the drawPoints pass, which
                // checks only for stage 5.
                responseStage = 0;
                gamePlayState = 0;
            }
        }
        
        #region Movement
        /// <summary>
        /// Clears movement first so it reports only this slide, then slides every block in the
        /// stored direction.
        /// </summary>
        private void setUpMovement()
        {
            movement = false;

            switch (direction)
            {
                case Direction.up:
                    slideUp();
                    break;
                case Direction.down:
                    slideDown();
                    break;
                case Direction.left:
                    slideLeft();
                    break;
                case Direction.right:
                    slideRight();
                    break;
            }
        }

        /// <summary>
        /// Inserts the preview monster from the side opposite the slide: up fills from the bottom,
        /// down from the top, left from the right and right from the left.
        /// </summary>
        private void addMonster()
        {
            switch (direction)
            {
                case Direction.up:
                    addUp();
                    break;
                case Direction.down:
                    addDown();
                    break;
                case Direction.left:
                    addLeft();
                    break;
                case Direction.right:
                    addRight();
                    break;
            }
        }

        /// <summary>
        /// Steps every block's move animation and advances the pipeline when none reports still
        /// moving, which can take many frames.
        /// </summary>
        private void moveBlocks(GameTime gameTime)
        {
            bool isMoving = false;

            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    if (blocks[i, j].move(gameTime))
                    {
                        isMoving = true;
                    }
                }
            }

            if (isMoving == false)
            {
                responseStage++;
            }
        }
        
        /// <summary>
        /// Keeps animations going for the preview and every cell; the callers run it each play
        /// frame whatever the sub-state.
        /// </summary>
        private void animateMonster(GameTime gameTime)
        {
            nextBlock.updateAnimation(gameTime);

            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    blocks[i, j].updateAnimation(gameTime);
                }
            }
        }

        /// <summary>
        /// Moves blocks toward row 0. Rows are visited top to bottom, so a block moved into y - 1
        /// is never visited again and the cell it left can take the block below. For a column
        /// holding empty, A, B the result is A, B, empty, each block moving one step.
        /// </summary>
        private void slideUp()
        {
            if (move1)
            {
                for (int x = 0; x < gridSize; x++)
                {
                    // Row 0 has no cell above it, so the scan starts at row 1.
                    for (int y = 1; y < gridSize; y++)
                    {
                        // Only mobile blocks move; a block whose mobile flag is false stays put
                        // and stops the blocks behind it.
                        if (blocks[x, y].mobile)
                        {
                            if (blocks[x, y - 1].index == 0)
                            {
                                movement = true;

                                // The target cell takes the moving block's kind, special and
                                // current basePosition, and the source is emptied; moveBlocks
                                // later animates the block into its new cell.
                                blocks[x, y - 1].reallocate(blocks[x, y].index, blocks[x, y].specialIndex, blocks[x, y].basePosition);
                                blocks[x, y].empty();
                            }
                        }
                    }
                }
            }
            else
            {
                for (int x = 0; x < gridSize; x++)
                {
                    for (int y = 1; y < gridSize; y++)
                    {
                        if (blocks[x, y].mobile)
                        {
                            bool moved = false;
                            int moveToY = 0;

                            // Walks upward while cells are empty and keeps the last one, so the
                            // block lands against the nearest occupied cell or row 0.
                            for (int i = y - 1; i > -1; i--)
                            {
                                if (blocks[x, i].index == 0)
                                {
                                    moved = true;
                                    moveToY = i;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            if (moved)
                            {
                                movement = true;

                                blocks[x, moveToY].reallocate(blocks[x, y].index, blocks[x, y].specialIndex, blocks[x, y].basePosition);
                                blocks[x, y].empty();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of slideUp toward the last row: rows are visited from gridSize - 2 down to 0, so
        /// the block nearest the bottom moves first and each block moves once per call.
        /// </summary>
        private void slideDown()
        {
            if (move1)
            {
                for (int x = 0; x < gridSize; x++)
                {
                    for (int y = (gridSize - 2); y > -1; y--)
                    {
                        if (blocks[x, y].mobile)
                        {
                            if (blocks[x, y + 1].index == 0)
                            {
                                movement = true;

                                blocks[x, y + 1].reallocate(blocks[x, y].index, blocks[x, y].specialIndex, blocks[x, y].basePosition);
                                blocks[x, y].empty();
                            }
                        }
                    }
                }
            }
            else
            {
                for (int x = 0; x < gridSize; x++)
                {
                    for (int y = (gridSize - 2); y > -1; y--)
                    {
                        if (blocks[x, y].mobile)
                        {
                            bool moved = false;
                            int moveToY = 0;

                            // Walks down while cells are empty, keeping the furthest empty one
                            // before an occupied cell or the bottom edge.
                            for (int i = y + 1; i < gridSize; i++)
                            {
                                if (blocks[x, i].index == 0)
                                {
                                    moved = true;
                                    moveToY = i;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            if (moved)
                            {
                                movement = true;

                                blocks[x, moveToY].reallocate(blocks[x, y].index, blocks[x, y].specialIndex, blocks[x, y].basePosition);
                                blocks[x, y].empty();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as slideUp along rows: columns are visited left to right from column 1, so each
        /// block moves at most once toward column 0.
        /// </summary>
        private void slideLeft()
        {
            if (move1)
            {
                for (int y = 0; y < gridSize; y++)
                {
                    for (int x = 1; x < gridSize; x++)
                    {
                        if (blocks[x, y].mobile)
                        {
                            if (blocks[x - 1, y].index == 0)
                            {
                                movement = true;
                                blocks[x - 1, y].reallocate(blocks[x, y].index, blocks[x, y].specialIndex, blocks[x, y].basePosition);
                                blocks[x, y].empty();
                            }
                        }
                    }
                }
            }
            else
            {
                for (int y = 0; y < gridSize; y++)
                {
                    for (int x = 1; x < gridSize; x++)
                    {
                        if (blocks[x, y].mobile)
                        {
                            bool moved = false;
                            int moveToX = 0;

                            for (int i = x - 1; i > -1; i--)
                            {
                                if (blocks[i, y].index == 0)
                                {
                                    moved = true;
                                    moveToX = i;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            if (moved)
                            {
                                movement = true;
                                blocks[moveToX, y].reallocate(blocks[x, y].index, blocks[x, y].specialIndex, blocks[x, y].basePosition);
                                blocks[x, y].empty();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same as slideDown along rows: columns are visited from gridSize - 2 down to 0, so the
        /// rightmost block moves first toward the last column.
        /// </summary>
        private void slideRight()
        {
            if (move1)
            {
                for (int y = 0; y < gridSize; y++)
                {
                    for (int x = (gridSize - 2); x > -1; x--)
                    {
                        if (blocks[x, y].mobile)
                        {
                            if (blocks[x + 1, y].index == 0)
                            {
                                movement = true;
                                blocks[x + 1, y].reallocate(blocks[x, y].index, blocks[x, y].specialIndex, blocks[x, y].basePosition);
                                blocks[x, y].empty();
                            }
                        }
                    }
                }
            }
            else
            {
                for (int y = 0; y < gridSize; y++)
                {
                    for (int x = (gridSize - 2); x > -1; x--)
                    {
                        if (blocks[x, y].mobile)
                        {
                            bool moved = false;
                            int moveToX = 0;

                            for (int i = x + 1; i < gridSize; i++)
                            {
                                if (blocks[i, y].index == 0)
                                {
                                    moved = true;
                                    moveToX = i;
                                }
                                else
                                {
                                    break;
                                }
                            }

                            if (moved)
                            {
                                movement = true;
                                blocks[moveToX, y].reallocate(blocks[x, y].index, blocks[x, y].specialIndex, blocks[x, y].basePosition);
                                blocks[x, y].empty();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if some move could still change the board: any empty edge cell means an
        /// insert from that side has room, and any mobile block with an empty neighbour in one of
        /// the four directions could slide. Only when both fail does checkGameEndChallenge end the
        /// level for being stuck.
        /// </summary>
        private bool canPlayerStillMove()
        {
                for (int i = 0; i < gridSize; i++ )
                {
                    // Row 0 and the last row are checked together, one column at a time; the next
                    // loop does the same for the first and last columns.
                    if (blocks[i, 0].index == 0 || blocks[i, (gridSize - 1)].index == 0)
                    {
                        return true;
                    }
                }

                for (int i = 0; i < gridSize; i++)
                {
                    if (blocks[0, i].index == 0 || blocks[(gridSize - 1), i].index == 0)
                    {
                        return true;
                    }
                }

                    // These four scans repeat the adjacency tests of the single-step slides,
                    // returning on the first block that could move.
                    for (int x = 0; x < gridSize; x++)
                    {
                        for (int y = 1; y < gridSize; y++)
                        {
                            if (blocks[x, y].mobile)
                            {
                                if (blocks[x, y - 1].index == 0)
                                {
                                    return true;
                                }       
                            }
                        }
                    }

                    for (int x = 0; x < gridSize; x++)
                    {
                        for (int y = (gridSize - 2); y > -1; y--)
                        {
                            if (blocks[x, y].mobile)
                            {
                                if (blocks[x, y + 1].index == 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    for (int y = 0; y < gridSize; y++)
                    {
                        for (int x = 1; x < gridSize; x++)
                        {
                            if (blocks[x, y].mobile)
                            {
                                if (blocks[x - 1, y].index == 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    for (int y = 0; y < gridSize; y++)
                    {
                        for (int x = (gridSize - 2); x > -1; x--)
                        {
                            if (blocks[x, y].mobile)
                            {
                                if (blocks[x + 1, y].index == 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }

                return false;
        }

        /// <summary>
        /// Picks an entry column and inserts the preview monster from below the grid. Columns are
        /// tried in shuffled order; in each, the scan climbs from the bottom while cells are empty.
        /// In single-step mode it takes the bottom cell if free; otherwise it keeps climbing to the
        /// highest cell of the empty run. A column whose bottom cell is full is skipped.
        /// </summary>
        private void addUp()
        {
            addBlock = false;

            int x = 0;
            int y = 0;

            nextBlockPosition = randomiseIntArray(nextBlockPosition);

            for (int j = 0; j < nextBlockPosition.Length; j++)
            {
                x = nextBlockPosition[j];

                for (int i = (gridSize - 1); i > -1; i--)
                {
                    // The first occupied cell ends the climb, so y is the last empty cell seen; if
                    // the bottom cell is occupied nothing is set for this column.
                    if (blocks[nextBlockPosition[j], i].index == 0)
                    {
                        y = i;
                        addBlock = true;
                        if (move1)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                if (addBlock)
                {
                    break;
                }
            }

            if (addBlock == true)
            {
                // The monster gets the pending specialIndex and starts one tile below the last
                // row, so the move animation brings it in from off the grid.
                blocks[x, y].reallocate(nextBlock.index, specialIndex, new Vector2(blocks[x, y].basePosition.X, blocks[x, (gridSize - 1)].basePosition.Y + gridModule.Height));
                // The preview is rerolled only after a successful insert; when no column had room,
                // the same monster waits for the next move.
                setUpNextBlock();
            }
        }

        /// <summary>
        /// Mirror of addUp: the scan runs down from row 0 and the new monster enters from one tile
        /// above the grid.
        /// </summary>
        private void addDown()
        {
            addBlock = false;

            int x = 0;
            int y = 0;

            nextBlockPosition = randomiseIntArray(nextBlockPosition);

            for (int j = 0; j < nextBlockPosition.Length; j++)
            {
                x = nextBlockPosition[j];

                for (int i = 0; i < gridSize; i++)
                {
                    if (blocks[nextBlockPosition[j], i].index == 0)
                    {
                        y = i;
                        addBlock = true;
                        if (move1)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                if (addBlock)
                {
                    break;
                }
            }

            if (addBlock == true)
            {
                blocks[x, y].reallocate(nextBlock.index, specialIndex, new Vector2(blocks[x, y].basePosition.X, blocks[x, 0].basePosition.Y - gridModule.Height));
                setUpNextBlock();
            }
        }

        /// <summary>
        /// Row version of addUp: rows are tried in shuffled order, the scan runs leftward from the
        /// last column and the monster enters from one tile right of the grid.
        /// </summary>
        private void addLeft()
        {
            addBlock = false;

            int x = 0;
            int y = 0;

            nextBlockPosition = randomiseIntArray(nextBlockPosition);

            for (int j = 0; j < nextBlockPosition.Length; j++)
            {
                y = nextBlockPosition[j];

                for (int i = (gridSize - 1); i > -1; i--)
                {
                    if (blocks[i, nextBlockPosition[j]].index == 0)
                    {
                        x = i;
                        addBlock = true;
                        if (move1)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                if (addBlock)
                {
                    break;
                }
            }

            if (addBlock == true)
            {
                blocks[x, y].reallocate(nextBlock.index, specialIndex, new Vector2(blocks[(gridSize - 1), y].basePosition.X + gridModule.Width, blocks[x, y].basePosition.Y));
                setUpNextBlock();
            }
        }

        /// <summary>
        /// Row version of addDown: the scan runs rightward from column 0 and the monster enters one
        /// tile left of the grid.
        /// </summary>
        private void addRight()
        {
            addBlock = false;

            int x = 0;
            int y = 0;

            nextBlockPosition = randomiseIntArray(nextBlockPosition);

            for (int j = 0; j < nextBlockPosition.Length; j++)
            {
                y = nextBlockPosition[j];

                for (int i = 0; i < gridSize; i++)
                {
                    if (blocks[i, nextBlockPosition[j]].index == 0)
                    {
                        x = i;
                        addBlock = true;
                        if (move1)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                if (addBlock)
                {
                    break;
                }
            }

            if (addBlock == true)
            {
                blocks[x, y].reallocate(nextBlock.index, specialIndex, new Vector2(blocks[0, y].basePosition.X - gridModule.Width, blocks[x, y].basePosition.Y));
                setUpNextBlock();
            }
        }
        #endregion
        #region Block Destruction
        /// <summary>
        /// Clears the per-move totals and specialIndex, then scans rows and then columns for runs;
        /// every run found marks its monsters and nearby bubbles for destruction and adds to points
        /// and multiplier.
        /// </summary>
        private void checkBlockDestruction()
        {
            specialIndex = 0;
            points = 0;
            multiplier = 0;

            checkHorizontalBlockDestruction();

            checkVerticalBlockDestruction();
        }

        /// <summary>
        /// Scans each row for runs of three or more untrapped monsters of one kind, starting from a
        /// destructable, untrapped cell. Each run adds to multiplier, may set specialIndex, pops
        /// its monsters for 10 points each and hits the bubbles around it.
        /// </summary>
        private void checkHorizontalBlockDestruction()
        {
            for (int y = 0; y < gridSize; y++)
            {
                // Starts stop at gridSize - 3 because a run of three must fit before the edge.
                for (int x1 = 0; x1 < (gridSize - 2); x1++)
                {
                    int index = blocks[x1, y].index;

                    if (blocks[x1, y].destructable && !blocks[x1, y].isTrapped)
                    {
                        int numberInLine = 1;

                        for (int x2 = x1 + 1; x2 < gridSize; x2++)
                        {
                            // A trapped cell of the same kind ends the run, as a cell of any other
                            // kind does.
                            if (blocks[x2, y].index == index && !blocks[x2, y].isTrapped)
                            {
                                numberInLine++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        if (numberInLine > 2)
                        {
                            // Run length maps to multiplier 3→1, 4→2, 5→4, 6→8.
                            multiplier += (numberInLine == 3 ? 1 : (numberInLine == 4 ? line4Multiplier : (numberInLine == 5 ? line5Multiplier : line6Multiplier)));

                            // A run of four sets 7 only if no run has set a special yet this move;
                            // a run of five or more sets 8 and overrides a 7. So one run of four
                            // and one of five in a move give 8 whatever their order.
                            if (numberInLine > 3)
                            {
                                if (numberInLine == 4)
                                {
                                    if (specialIndex == 0)
                                    {
                                        specialIndex = 7;
                                    }
                                }
                                else
                                {
                                    specialIndex = 8;
                                }
                            }

                            // The cell just before the run is checked for a bubble hit with the
                            // run's kind.
                            if (x1 - 1 >= 0)
                            {
                                //Check for bubble trap
                                checkBubbleTrapDestruction(x1 - 1, y, index);
                            }

                            for (int x2 = x1; x2 < gridSize; x2++)
                            {
                                if (blocks[x2, y].index == index && !blocks[x2, y].isTrapped)
                                {
                                    if (blocks[x2, y].destroyMonster())
                                    {
                                        points += awardedPoints;
                                    }

                                    // Every popped cell also checks the cells directly above and
                                    // below it for bubble hits.
                                    if (y - 1 >= 0)
                                    {
                                        checkBubbleTrapDestruction(x2, y - 1, index);
                                    }
                                    if (y + 1 < gridSize)
                                    {
                                        checkBubbleTrapDestruction(x2, y + 1, index);

                                    }

                                    // Moving x1 to the last run cell makes the outer loop resume
                                    // just past the run, so a run is never counted again from a
                                    // later start.
                                    x1 = x2;
                                }
                                else
                                {
                                    // The first cell after the run is checked for a bubble too;
                                    // when the run reaches the row's end there is no cell after it
                                    // and the loop ends without this call.
                                    checkBubbleTrapDestruction(x2, y, index);
                                    break;
                                }
                            }

                        }

                    }
                }
            }
        }
        
        /// <summary>
        /// Column version of the row scan with the same counts, specials and bubble hits; above and
        /// below become left and right, and the end checks use the cells before and after the run
        /// in the column.
        /// </summary>
        private void checkVerticalBlockDestruction()
        {
            for (int x = 0; x < gridSize; x++)
            {
                for (int y1 = 0; y1 < (gridSize - 2); y1++)
                {
                    int index = blocks[x, y1].index;

                    if (blocks[x, y1].destructable && !blocks[x, y1].isTrapped)
                    {
                        int numberInLine = 1;

                        for (int y2 = y1 + 1; y2 < gridSize; y2++)
                        {
                            if (blocks[x, y2].index == index && !blocks[x, y2].isTrapped)
                            {
                                numberInLine++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        if (numberInLine > 2)
                        {
                            multiplier += (numberInLine == 3 ? 1 : (numberInLine == 4 ? line4Multiplier : (numberInLine == 5 ? line5Multiplier : line6Multiplier)));

                            if (numberInLine > 3)
                            {
                                if (numberInLine == 4)
                                {
                                    if (specialIndex == 0)
                                    {
                                        specialIndex = 7;
                                    }
                                }
                                else
                                {
                                    specialIndex = 8;
                                }
                            }
                            if (y1 - 1 >= 0)
                            {
                                //Check for bubble trap
                                checkBubbleTrapDestruction(x, y1 - 1, index);
                            }

                            for (int y2 = y1; y2 < gridSize; y2++)
                            {
                                if (blocks[x, y2].index == index && !blocks[x, y2].isTrapped)
                                {
                                    if (blocks[x, y2].destroyMonster())
                                    {
                                        points += awardedPoints;
                                    }
                                    
                                    if (x - 1 >= 0)
                                    {
                                        checkBubbleTrapDestruction(x - 1, y2, index);
                                    }
                                    if (x + 1 < gridSize)
                                    {
                                        checkBubbleTrapDestruction(x + 1, y2, index);
                                    }
                                    y1 = y2;
                                }
                                else
                                {
                                    checkBubbleTrapDestruction(x, y2, index);
                                    break;
                                }
                            }

                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Hits a bubble only if the cell is trapped and its specialIndex equals the popping
        /// monster's kind or is 9 or more; a successful destroyMonster adds 10 points. For a run of
        /// kind 3, a trapped cell with specialIndex 3 or 12 is hit, one with 5 is not.
        /// </summary>
        private void checkBubbleTrapDestruction(int x, int y, int Index)
        {
            if (blocks[x, y].isTrapped)
            {
                if (blocks[x, y].specialIndex == Index || blocks[x, y].specialIndex >= 9)
                {
                    if (blocks[x, y].destroyMonster())
                    {
                        points += awardedPoints;
                    }
                }
            }
        }

        /// <summary>
        /// Advances every cell's pop animation and returns true when none is still running. Any
        /// updateDestroy result above 0 counts as running, and a result of 2 from a cell holding
        /// special 7 or 8 fires that special's pulses and extra pops.
        /// </summary>
        private bool destroyBlocks(GameTime gameTime)
        {
            bool destructionComplete = true;

            for (int x = 0; x < gridSize; x++)
            {
                for (int y = 0; y < gridSize; y++)
                {
                    int response = blocks[x, y].updateDestroy(gameTime);

                    if (response > 0)
                    {
                        destructionComplete = false;

                        if (response == 2)
                        {
                            if (blocks[x, y].specialIndex == 7)
                            {
                                pulseSound.Play();

                                // A line special fires along the column after an up or down move
                                // and along the row after a left or right move.
                                if (direction == Direction.up || direction == Direction.down)
                                {
                                    for (int i = 0; i < gridSize; i++)
                                    {
                                        // Setting direction inside the loop flips the axis the
                                        // next line special will use; it also becomes the
                                        // direction if the pipeline re-slides through stage 2.
                                        direction = Direction.left;
                                        // Each pulse is given its distance from the special; with
                                        // the special at row 2, the column's pulses get 2, 1, 0,
                                        // 1, 2, 3.
                                        pulses[x, i].create(Math.Abs(y - i));
                                        // Empty cells and cells whose destructable flag is false
                                        // are skipped.
                                        if (blocks[x, i].index > 0 && blocks[x, i].destructable)
                                        {
                                            // Each monster the pulse destroys adds 10 points and 2
                                            // to multiplier; four monsters destroyed this way add
                                            // 40 points and 8 to multiplier.
                                            if (blocks[x, i].destroyMonsterPulse())
                                            {
                                                points += awardedPoints;
                                                multiplier += specialMultiplierLine;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < gridSize; i++)
                                    {
                                        direction = Direction.up;
                                        pulses[i, y].create(Math.Abs(x - i));
                                        if (blocks[i, y].index > 0 && blocks[i, y].destructable)
                                        {
                                            if (blocks[i, y].destroyMonsterPulse())
                                            {
                                                points += awardedPoints;
                                                multiplier += specialMultiplierLine;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (blocks[x, y].specialIndex == 8)
                            {
                                // A cross special sweeps both its row and its column; every
                                // monster it destroys adds 10 points and 3 to multiplier.
                                pulseSound.Play();

                                for (int i = 0; i < gridSize; i++)
                                {
                                    // The row is handled first, then the column; the special's own
                                    // cell lies on both lines and is reached by both loops.
                                    pulses[i, y].create(Math.Abs(x - i));
                                    if (blocks[i, y].index > 0 && blocks[i, y].destructable)
                                    {
                                        if (blocks[i, y].destroyMonsterPulse())
                                        {
                                            points += awardedPoints;
                                            multiplier += specialMultiplierCross;
                                        }
                                    }
                                }

                                for (int i = 0; i < gridSize; i++)
                                {
                                    pulses[x, i].create(Math.Abs(y - i));
                                    if (blocks[x, i].index > 0 && blocks[x, i].destructable)
                                    {
                                        if (blocks[x, i].destroyMonsterPulse())
                                        {
                                            points += awardedPoints;
                                            multiplier += specialMultiplierCross;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return destructionComplete;
        }

        /// <summary>
        /// Used after a classic game to wait for the clear-out pops; it tracks running animations
        /// like destroyBlocks but fires no specials and scores nothing.
        /// </summary>
        private bool destroyBlocksEndGame(GameTime gameTime)
        {
            bool destructionComplete = true;

            for (int x = 0; x < gridSize; x++)
            {
                for (int y = 0; y < gridSize; y++)
                {
                    if (blocks[x, y].updateDestroy(gameTime) > 0)
                    {
                        destructionComplete = false;
                    }
                }
            }

            return destructionComplete;
        }

        /// <summary>
        /// Steps every pulse and returns true when none reports still active.
        /// </summary>
        private bool updatePulses(GameTime gameTime)
        {
            bool pulsesFinished = true;

            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    if (pulses[i, j].update(gameTime))
                    {
                        pulsesFinished = false;
                    }
                }
            }

            return pulsesFinished;
        }
        
        /// <summary>
        /// Draws every pulse; callers wrap this in their own Begin and End.
        /// </summary>
        private void drawPulses(SpriteBatch spritebatch)
        {
            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    pulses[i, j].draw(spritebatch);
                }
            }
        }

        #endregion
        #endregion
        #region Draw
        /// <summary>
        /// Draws the active mode, then the pause menu over it when paused.
        /// </summary>
        public void draw(SpriteBatch spriteBatch)
        {
            switch (gamePlayType)
            {
                case 0:
                    drawClassic(spriteBatch);
                    break;
                case 1:
                    drawChallenge(spriteBatch);
                    break;
            }
            if (paused)
            {
                drawPauseMenu(spriteBatch);
            }
        }
        #endregion
        #region Classic
        /// <summary>
        /// Resets everything for a new classic game, including after the game-over clear-out. It
        /// skips the example state and starts the countdown, rolls a preview monster, empties every
        /// cell and clears any floor left by a challenge.
        /// </summary>
        public void setUpClassic()
        {
            paused = false;
            newHighScoreClassic = false;
            gamePlayType = 0;
            gamePlayState = 0;
            state = 1;
            resetCountDown();
            setUpNextBlock();

            for (int i = 0; i < gridSize; i++)
            {
                for (int j = 0; j < gridSize; j++)
                {
                    blocks[i, j].empty();
                    blocks[i, j].setFloor(0);
                }
            }

            // Score goes to zero and the best shown is the stored classic best.
            hud.updateScore(0, 0);
            hud.changeBestScore(Game1.worldMap.classicScoreBest);
        }

        /// <summary>
        /// The example and countdown states advance on A and on the countdown finishing; in play,
        /// gamePlayState 2 waits for A to clear and restart or B to go to the title, and 3 waits
        /// for the clear-out to finish.
        /// </summary>
        private void updateClassic(GameTime gameTime)
        {
            switch (state)
            {
                case 0:
                    hud.updateExampleMonster(gameTime);

                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.A))
                    {
                        state++;
                    }
                    break;
                case 1:
                    if (updateGameCountDown(gameTime))
                    {
                        state++;
                    }
                    break;
                case 2:
                    animateMonster(gameTime);
                    switch (gamePlayState)
                    {
                        case 0:
                            updatePlayerInput();
                            break;
                        case 1:
                            updateResponseClassic(gameTime);
                            break;
                        case 2:
                            if (Game1.controllingPlayers.buttonPressed(0, Buttons.A))
                            {
                                // Pops every occupied cell so the restart begins after the board
                                // visibly clears.
                                for (int i = 0; i < gridSize; i++)
                                {
                                    for (int j = 0; j < gridSize; j++)
                                    {
                                        int index = blocks[i, j].index;

                                        if (index != 0)
                                        {
                                            blocks[i, j].destroyMonster();
                                        }
                                    }
                                }
                                // Moves to 3, where destroyBlocksEndGame waits for these pops
                                // before setUpClassic runs.
                                gamePlayState++;
                                Game1.beep.Play();
                            }
                            else if (Game1.controllingPlayers.buttonPressed(0, Buttons.B))
                            {
                                Game1.returnToTitle();
                                Game1.beep.Play();
                            }
                            break;
                        case 3:
                            if (destroyBlocksEndGame(gameTime))
                            {
                                setUpClassic();
                            }
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws HUD panels first, then in one batch the preview monster, all tiles and then all
        /// monsters so monsters cover tiles; the countdown, effects and game-over overlays follow
        /// in their own batches.
        /// </summary>
        private void drawClassic(SpriteBatch spriteBatch)
        {
            hud.drawScore(spriteBatch);
            hud.drawBestScore(spriteBatch);
            hud.drawNext(spriteBatch);

            spriteBatch.Begin();
            nextBlock.draw(spriteBatch);
            for (int x = 0; x < gridSize; x++)
            {
                for (int y = 0; y < gridSize; y++)
                {
                    spriteBatch.Draw(gridModule, gridVects[x, y], Color.White);
                }
            }
            for (int x = 0; x < gridSize; x++)
            {
                for (int y = 0; y < gridSize; y++)
                {
                    blocks[x, y].draw(spriteBatch);

                    // Point values are drawn only during stage 5, while pops play.
                    if (responseStage == 5)
                    {
                        blocks[x, y].drawPoints(spriteBatch);
                    }
                }
            }
            spriteBatch.End();

            switch (state)
            {
                case 0: //Example Monster
                    break;
                case 1: //Count Down
                    drawCountDownString(spriteBatch);
                    break;
                case 2: //Gameplay
                    if (gamePlayState == 1)
                    {
                        // Pulses and the floating multiplier text appear from stage 5 until the
                        // move returns to input.
                        if (responseStage >= 5)
                        {
                            spriteBatch.Begin();
                            drawPulses(spriteBatch);
                            if (display)
                            {
                                spriteBatch.DrawString(Game1.font1, multiplierString, multiplierStringVect, multiplierColor, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
                            }
                            spriteBatch.End();
                        }
                    }
                    if (gamePlayState == 2)
                    {
                        if (newHighScoreClassic)
                        {
                            hud.drawnewHighScore(spriteBatch);
                        }
                        hud.drawGameOver(spriteBatch);
                    }
                    break;
            }
        }
        #endregion
        #region Challenge
        /// <summary>
        /// Loads a level: resets pause and mode, picks the first state, resets countdown and
        /// preview, sets the score, best and star progress, fills the board from the level's maps
        /// and sets time or move limits by challengeType (1 timed, 2 moves, 3 both).
        /// </summary>
        public void setUpChallenge(Level level)
        {
            paused = false;
            gamePlayType = 1;
            gamePlayState = 0;
            resetCountDown();
            setUpNextBlock();

            hud.updateScore(0, 0);
            hud.changeBestScore(level.bestScore);
            hud.resetStarProgress(level.scores);

            currentLevel = level;
            // The level number decides whether play opens on a tutorial speech or the countdown.
            setChallengeState(currentLevel.number);

            switch (level.challengeType)
            {
                case 1://Timed
                    timeLeft = level.time;
                    secondCounter = 1000;

                    hud.repositionTimeHUD(false, gridVects[0, 2].Y);
                    // The HUD shows the time in seconds; secondCounter restarts at a full second.
                    hud.updateTime(timeLeft);
                    break;
                case 2://Moves
                    movesLeft = level.moves;
                    hud.repositionMoveHUD(false, gridVects[0, 2].Y);
                    hud.updateMoves(movesLeft);
                    break;
                case 3://Both
                    timeLeft = level.time;
                    secondCounter = 1000;

                    hud.repositionTimeHUD(false, gridVects[0, 2].Y);
                    hud.updateTime(timeLeft);

                    movesLeft = level.moves;
                    // With both limits, moves sit at row 4 so they don't overlap the time at row
                    // 2.
                    hud.repositionMoveHUD(false, gridVects[0, 4].Y);
                    hud.updateMoves(movesLeft);
                    break;
            }

            for (int i = 0; i < Gameplay.gridSize; i++)
            {
                for (int j = 0; j < Gameplay.gridSize; j++)
                {
                    // Each cell takes its kind, special and floor from the level, with its own
                    // cell position where moves pass the source position.
                    blocks[i, j].reallocate(currentLevel.monsterMap[i, j], currentLevel.specialMap[i, j], gridVects[i, j]);
                    blocks[i, j].setFloor(currentLevel.floorMap[i, j]);
                    // Clears any pending pop left from the previous game.
                    blocks[i, j].destroy = false;
                }
            }

            // Arms the 2000 ms delay that runs after the level ends.
            timer = baseTime;
        }

        /// <summary>
        /// Levels 1, 2, 3, 6, 9, 11, 12, 14, 16, 21, 26, 31 and 36 open with a tutorial speech in
        /// state 0, which waits for A; every other level goes straight to the countdown.
        /// </summary>
        private void setChallengeState(int level)
        {
            if (level == 1)
            {
                state = 0;
                hud.createSpeech("Press UP, DOWN, LEFT or RIGHT to move all the monsters. If there is room each monster will move 1 space in the direction you press. Create columns and rows of 3 or more identical monsters to POP them and score points.");
            }
            else if (level == 2)
            {
                state = 0;
                hud.createSpeech("Matching 4 or more identical monsters creates a SPECIAL MONSTER. When a special monster is popped all the other monsters in the same column or row are popped as well.", 1, 7);
            }
            else if (level == 3)
            {
                state = 0;
                hud.createSpeech("Create score multipliers by popping multiple lines, popping lines with more than 3 monsters and popping monsters with specials.");
            }
            else if (level == 6)
            {
                state = 0;
                hud.createSpeech("Sometimes the floor tiles are covered in black goo. To clear the goo pop any monster stood on it.");
            }
            else if (level == 9)
            {
                state = 0;
                hud.createSpeech("Make sure you pay attention to the goals of the level. Just because there is goo on the floor it doesn't mean you need get rid of it! Make sure some goo remains to complete the level.");
            }
            else if (level == 11)
            {
                state = 0;
                hud.createSpeech("Some monsters can't move because they are trapped in white bubbles. To free them pop any adjacent monster.", 5, 9);
            }
            else if (level == 12)
            {
                state = 0;
                hud.createSpeech("Monsters trapped in bubbles can also be released by hitting them with a special.");
            }
            else if (level == 14)
            {
                state = 0;
                hud.createSpeech("Make sure you pay attention to the goals of the level. Just because a monster is trapped it doesn't mean you need to free it! Make sure this monster stays trapped to complete the level.");
            }
            else if (level == 16)
            {
                state = 0;
                hud.createSpeech("Some levels also have destructable stones scattered around them. To destroy them hit them with a special.", 8, 0);
            }
            else if (level == 21)
            {
                state = 0;
                hud.createSpeech("Floor goo can also be colored. When a monster of the same color is stood on the goo pop the monster to remove the goo.");
            }
            else if (level == 26)
            {
                state = 0;
                hud.createSpeech("Some bubbles can be colored. To free a monster trapped in a colored bubble pop an adjacent monster that has the same color as the bubble.", 1, 5);
            }
            else if (level == 31)
            {
                state = 0;
                hud.createSpeech("Not all stones are destructable. Indestructable stones scattered around the level change the layout of the playing field.", 7, 0);
            }
            else if (level == 36)
            {
                state = 0;
                hud.createSpeech("Some monsters can get trapped in black bubbles. The number displayed on a black bubble indicates the number of hits it will take before it bursts. Black bubbles can be damaged just like white bubbles.", 4, 14);
            }
            else
            {
                state = 1;
            }
        }

        /// <summary>
        /// Same example and countdown flow as classic. In play, star progress updates every frame,
        /// timed levels (types 1 and 3) tick their clock, and updateStandardChallenge handles the
        /// move pipeline and end of level.
        /// </summary>
        private void updateChallenge(GameTime gameTime)
        {
            switch (state)
            {
                case 0:
                    hud.updateExampleMonster(gameTime);

                    if (Game1.controllingPlayers.buttonPressed(0, Buttons.A))
                    {
                        state++;
                    }
                    break;
                case 1:
                    if (updateGameCountDown(gameTime))
                    {
                        state++;
                    }
                    break;
                case 2:
                    hud.updateStarProgress();
                    switch (currentLevel.challengeType)
                    {
                        case 0:
                            break;
                        case 1:
                            updateTimer(gameTime);
                            break;
                        case 2:
                            break;
                        case 3:
                            updateTimer(gameTime);
                            break;
                    }
                    updateStandardChallenge(gameTime);
                    break;
            }
        }

        /// <summary>
        /// Same stages as updateResponseClassic; the differences are that scoring also refreshes
        /// star progress and stage 7 uses checkGameEndChallenge, which also counts moves and checks
        /// level goals.
        /// </summary>
        private void updateResponseChallenge(GameTime gameTime)
        {
            switch (responseStage)
            {
                case 0:
                    setUpMovement();
                    responseStage++;
                    break;
                case 1:
                    addMonster();
                    responseStage = 3;
                    break;
                case 2:
                    setUpMovement();
                    if (movement)
                    {
                        responseStage++;
                    }
                    else
                    {
                        responseStage = 6;
                    }
                    break;
                case 3:
                    moveBlocks(gameTime);
                    break;
                case 4:
                    checkBlockDestruction();
                    responseStage++;
                    break;
                case 5:
                    updatePulses(gameTime);
                    if (destroyBlocks(gameTime) == true)
                    {
                        if (momentum == true)
                        {
                            responseStage = 2;
                        }
                        else
                        {
                            responseStage++;
                            if (points > 0)
                            {
                                hud.updateScore(1, points * multiplier);
                                setUpMultiplierString();
                                updateHUDStarProgress();
                            }
                        }
                    }
                    break;
                case 6:
                    if (updatePulses(gameTime))
                    {
                        if (!updateMultiplerString())
                        {
                            responseStage++;
                        }
                    }
                    break;
                case 7:
                    checkGameEndChallenge();
                    break;
            }
        }

        private void updateHUDStarProgress()
        {
            hud.updateStarProgress();
        }

        /// <summary>
        /// Animates monsters every frame, then reads input, runs a move or, once the level has
        /// ended, counts down timer; when timer reaches zero the goal result and score go to
        /// updateLevelData, whose return value is passed to the level summary.
        /// </summary>
        private void updateStandardChallenge(GameTime gameTime)
        {
            animateMonster(gameTime);

            switch (gamePlayState)
            {
                case 0:
                    updatePlayerInput();
                    break;
                case 1:
                    updateResponseChallenge(gameTime);
                    break;
                case 2:
                    // The delay only counts down in gamePlayState 2, so it begins when the level
                    // ends.
                    timer -= gameTime.ElapsedGameTime.Milliseconds;
                    if (timer <= 0)
                    {
                        Game1.worldMap.showLevelSummary(currentLevel.updateLevelData(checkChallengeComplete(), hud.score));
                    }
                    break;
            }
        }

        /// <summary>
        /// Ticks the level clock only during input and moves, by draining secondCounter and adding
        /// 1000 back so overshoot carries over. For a 60-second level, the 60th tick sets timeLeft
        /// to 0, plays the end sound and ends the level.
        /// </summary>
        private void updateTimer(GameTime gameTime)
        {
            if (gamePlayState < 2)
            {
                secondCounter -= gameTime.ElapsedGameTime.Milliseconds;

                if (secondCounter <= 0)
                {
                    secondCounter += 1000;
                    timeLeft--;
                    hud.updateTime(timeLeft);

                    if (timeLeft <= 0)
                    {
                        gameEnd.Play();
                        gamePlayState = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the level's goal is met. challengeGoal selects the test: score target,
        /// no trapped monsters, score with a monster still trapped, no floor marks, score with
        /// floor marks remaining, no index-8 blocks, or a board free of all three. Any other goal
        /// value fails.
        /// </summary>
        private bool checkChallengeComplete()
        {
            switch (currentLevel.challengeGoal)
            {
                case 0://Score
                    if (hud.score >= currentLevel.scores[0])
                    {
                        return true;
                    }
                    return false;
                case 1://Get Free
                    for (int i = 0; i < gridSize; i++)
                    {
                        for (int j = 0; j < gridSize; j++)
                        {
                            if (blocks[i, j].isTrapped)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                case 2://Score & Keep Trapped
                    // These goals can't pass while a time-only level still has time or a
                    // moves-only level still has moves; other types, including 3 with both limits,
                    // are tested at once.
                    if ((currentLevel.challengeType == 1 && timeLeft > 0) || (currentLevel.challengeType == 2 && movesLeft > 0)) //can only complete this goal at end of level
                    {
                        return false;
                    }
                    
                    if (hud.score >= currentLevel.scores[0])
                    {
                        for (int i = 0; i < gridSize; i++)
                        {
                            for (int j = 0; j < gridSize; j++)
                            {
                                if (blocks[i, j].isTrapped)
                                {
                                    // One trapped block anywhere is enough once the score target
                                    // is met.
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                case 3://Floor Clean
                    for (int i = 0; i < gridSize; i++)
                    {
                        for (int j = 0; j < gridSize; j++)
                        {
                            if (blocks[i, j].floorIndex > 0)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                case 4://Score & Keep Floor
                    if ((currentLevel.challengeType == 1 && timeLeft > 0) || (currentLevel.challengeType == 2 && movesLeft > 0)) //can only complete this goal at end of level
                    {
                        return false;
                    }
                    
                    if (hud.score >= currentLevel.scores[0])
                    {
                        for (int i = 0; i < gridSize; i++)
                        {
                            for (int j = 0; j < gridSize; j++)
                            {
                                if (blocks[i, j].floorIndex > 0)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                case 5://Destroy Stones
                    for (int i = 0; i < gridSize; i++)
                    {
                        for (int j = 0; j < gridSize; j++)
                        {
                            if (blocks[i, j].index == 8)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                case 6://CLear Level
                    for (int i = 0; i < gridSize; i++)
                    {
                        for (int j = 0; j < gridSize; j++)
                        {
                            // A clear board has no trapped block, no floor mark and no block of
                            // index 8.
                            if (blocks[i, j].isTrapped || blocks[i, j].floorIndex > 0 || blocks[i, j].index == 8)
                            {
                                return false;
                            }
                        }
                    }
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Decides after each challenge move whether the level ends: a full board, no possible
        /// move, running out of moves, or losing the last trapped block or floor mark on keep-style
        /// goals. Otherwise play returns to input.
        /// </summary>
        private void checkGameEndChallenge()
        {
            bool noMoreMovement = true;
            for (int i = 0; i < Gameplay.gridSize; i++)
            {
                for (int j = 0; j < Gameplay.gridSize; j++)
                {
                    if (blocks[i, j].index == 0)
                    {
                        noMoreMovement = false;
                        break;
                    }
                }
                if (noMoreMovement == false)
                {
                    break;
                }
            }
            // A move that neither slid nor inserted anything may mean the board is stuck, so only
            // then is the full possibility scan run.
            if (!movement && !addBlock)
            {
                if (!canPlayerStillMove())
                {
                    noMoreMovement = true;
                }
            }

            // Types 2 and 3 have a move limit. A press that changed nothing costs no move; with 1
            // move left, a move that slides or inserts takes it to 0 and ends the level.
            if (currentLevel.challengeType > 1)//Moves
            {
                if (movement || addBlock)
                {
                    movesLeft--;
                    hud.updateMoves(movesLeft);

                    if (movesLeft <= 0)
                    {
                        noMoreMovement = true;
                    }
                }
            }

            // For the keep-trapped goal, freeing the last trapped monster ends the level at once,
            // since checkChallengeComplete needs at least one trapped block for this goal.
            if (currentLevel.challengeGoal == 2 && !noMoreMovement)//Score and Keep Trapped
            {
                bool anyTrapped = false;
                for (int i = 0; i < Gameplay.gridSize; i++)
                {
                    for (int j = 0; j < Gameplay.gridSize; j++)
                    {
                        if (blocks[i, j].isTrapped)
                        {
                            anyTrapped = true;
                            break;
                        }
                    }
                    if (anyTrapped)
                    {
                        break;
                    }
                }
                if (!anyTrapped)
                {
                    noMoreMovement = true;
                }
            }
            else if (currentLevel.challengeGoal == 4 && !noMoreMovement)//Score and Keep Floor
            {
                // The same for the keep-floor goal: removing the last floor mark ends the level.
                bool anyFloor = false;
                for (int i = 0; i < Gameplay.gridSize; i++)
                {
                    for (int j = 0; j < Gameplay.gridSize; j++)
                    {
                        if (blocks[i, j].floorIndex > 0)
                        {
                                anyFloor = true;
                                break;
                        }
                    }
                    if (anyFloor)
                    {
                        break;
                    }
                }
                if (!anyFloor)
                {
                    noMoreMovement = true;
                }
            }

            // Ending here does not decide the result; updateStandardChallenge evaluates the goal
            // after the baseTime delay.
            if (noMoreMovement)
            {
                gameEnd.Play();
                gamePlayState = 2;
            }
            else
            {
                responseStage = 0;
                gamePlayState = 0;
            }
        }

        /// <summary>
        /// Like drawClassic, but it also draws the time and move panels by challengeType, star
        /// progress, floor marks under the monsters, the tutorial speech in state 0 and the
        /// challenge-over panel at the end.
        /// </summary>
        private void drawChallenge(SpriteBatch spriteBatch)
        {
            switch (currentLevel.challengeType)
            {
                case 0:
                    break;
                case 1:
                    hud.drawTime(spriteBatch);
                    break;
                case 2:
                    hud.drawMoves(spriteBatch);
                    break;
                case 3:
                    hud.drawTime(spriteBatch);
                    hud.drawMoves(spriteBatch);
                    break;
            }
            hud.drawScore(spriteBatch);
            hud.drawBestScore(spriteBatch);
            hud.drawStarProgress(spriteBatch);
            hud.drawNext(spriteBatch);

            spriteBatch.Begin();
            nextBlock.draw(spriteBatch);
            for (int x = 0; x < gridSize; x++)
            {
                for (int y = 0; y < gridSize; y++)
                {
                    spriteBatch.Draw(gridModule, gridVects[x, y], Color.White);
                    // Floors are drawn in the tile pass, so every monster drawn in the next pass
                    // covers them.
                    blocks[x, y].drawFloor(spriteBatch);
                }
            }
            for (int x = 0; x < gridSize; x++)
            {
                for (int y = 0; y < gridSize; y++)
                {
                    blocks[x, y].draw(spriteBatch);

                    if (responseStage == 5)
                    {
                        blocks[x, y].drawPoints(spriteBatch);
                    }
                }
            }
            spriteBatch.End();

            switch (state)
            {
                case 0: //Example Monster
                    // The speech set by setChallengeState stays on screen until A moves on to the
                    // countdown.
                    hud.drawTutorialMessage(spriteBatch);
                    break;
                case 1: //Count Down
                    drawCountDownString(spriteBatch);
                    break;
                case 2: //Gameplay
                    if (gamePlayState == 1)
                    {
                        if (responseStage >= 5)
                        {
                            spriteBatch.Begin();
                            drawPulses(spriteBatch);
                            if (display)
                            {
                                spriteBatch.DrawString(Game1.font1, multiplierString, multiplierStringVect, multiplierColor, 0f, Vector2.Zero, scale, SpriteEffects.None, 0f);
                            }
                            spriteBatch.End();
                        }
                    }
                    else if (gamePlayState == 2)
                    {
                        hud.drawChallengeOver(spriteBatch);
                    }
                    break;
            }
        }
        #endregion
        #region Utility
        /// <summary>
        /// Shuffles by repeatedly drawing a random remaining value from a copy and writing the
        /// draws back into the same array, which is also returned. For example [0, 1, 2] might
        /// become [2, 0, 1]; the values stay the same and only the order changes. An empty array
        /// comes back unchanged.
        /// </summary>
        public int[] randomiseIntArray(int[] numbers)
        {
            List<int> numberList = new List<int>();
            for (int i = 0; i < numbers.Length; i++)
            {
                numberList.Add(numbers[i]);
            }
            for (int i = 0; i < numbers.Length; i++)
            {
                // Next's upper bound is exclusive, so index is always a valid position in the
                // shrinking list.
                int index = random.Next(0, numberList.Count());
                numbers[i] = numberList[index];
                numberList.RemoveAt(index);
            }
            return numbers;
        }
        #endregion
    }
}
