/*
 * Loads every overlay texture once at construction and works out the on-screen positions from the
 * viewport size, texture sizes and font measurements, so each draw method only replays cached
 * strings and vectors. The public setup, update and reposition methods rebuild those cached
 * strings and recentre them whenever a value or layout changes. Each draw method opens and closes
 * its own SpriteBatch Begin/End pair. Several screens share state: the level parameters screen and
 * the level summary screen fill the same level, goal, best and description fields. The score field
 * drives both the score box and the star progress bar. The tutorial, pause and monster-talk
 * screens share monsterSelection and monsterFlip. Construction reads Game1.font1 and
 * Game1.graphics, so both must be set before a HUD is created.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using MyFirstLibrary;

namespace Sliding_Threes
{
    /// <summary>
    /// One instance holds all mutable display state. Writing the public score, time or moves fields
    /// directly does not refresh their displayed text; only updateScore, updateTime and updateMoves
    /// do that.
    /// </summary>
    public class HUD
    {
        /// <summary>
        /// Button prompt drawer; its draw calls are made after this class has ended its own batch,
        /// never inside a Begin/End pair opened here.
        /// </summary>
        ButtonKey buttonKey;
        ActionIcons actionIcons;

        Texture2D textbar;
        Texture2D textBox;

        Random random = new Random();

        /// <summary>
        /// Six talking-monster textures, indexed by monsterSelection.
        /// </summary>
        Texture2D[] monsters = new Texture2D[6];
        /// <summary>
        /// Must stay within 0 to 5 because it indexes monsters directly. setTalkingMonster and
        /// randomiseTalkingMonster both keep it in that range.
        /// </summary>
        int monsterSelection;
        Vector2 talkingMonsterVect;
        /// <summary>
        /// Besides mirroring the talking monster, in drawTutorialMessage this flip also mirrors the
        /// speech bubble and picks which text position and example-monster position are used.
        /// </summary>
        SpriteEffects monsterFlip;

        Texture2D solidWhite;
        /// <summary>
        /// The white texture is tinted black at alpha 175 of 255, so the screen behind shows
        /// through dimmed.
        /// </summary>
        Color faderColor = new Color(0, 0, 0, 175);
        /// <summary>
        /// Covers the whole viewport as it was when the HUD loaded; later viewport changes are not
        /// picked up.
        /// </summary>
        Rectangle faderRect;

        Texture2D speechBox;
        /// <summary>
        /// Text area inside the bubble, as fractions of the bubble texture. A 1000x500 bubble gives
        /// (400, 100, 400, 300).
        /// </summary>
        Rectangle speechBoxRect;
        /// <summary>
        /// Mirror of speechBoxRect: in a 1000-wide bubble, x 400 to 800 mirrors to 200 to 600,
        /// hence X at 0.2 of the width with the same size.
        /// </summary>
        Rectangle speechBoxRectFlipped;
        string speech = "";
        /// <summary>
        /// Text starts half this indent (20 px) in from the rectangle corner, and the full value is
        /// passed to the word wrapper as its margin.
        /// </summary>
        int speechBoxIndent = 40;
        Vector2 speechVect;
        Vector2 speechVectFlipped;
        /// <summary>
        /// Gates both the animation update and the drawing of exampleMonster.
        /// </summary>
        bool displayExample;

        Monster exampleMonster;
        Vector2 exampleMonsterVect;
        Vector2 exampleMonsterVectFlipped;

        Texture2D levelParametersHud;
        Vector2 levelParametersHudVect;
        Texture2D awardedStars;
        Vector2 awardedStarsVect;
        Rectangle awardedStarsSource;
        /// <summary>
        /// The star texture is a vertical strip of four equal frames, chosen by a star count from 0
        /// to 3.
        /// </summary>
        int awardedStarsFrameHeight;
        string levelString = "LEVEL 1";
        Vector2 levelStringVect;
        /// <summary>
        /// Applied both when measuring and when drawing the goal and best strings, so the centring
        /// matches the drawn size.
        /// </summary>
        float goalAndBestScale = 0.75f;
        string goalScore = "0";
        Vector2 goalScoreVect;
        Vector2 goalScoreBarVect;
        string bestScore = "BEST: 0";
        Vector2 bestScoreVect;
        Vector2 bestScoreBarVect;
        string levelDescription = "";
        Vector2 levelDescriptionVect;
        Vector2 levelDescriptionBoxVect;

        Texture2D scoreHud;
        Vector2 scoreHudVect;
        public int score;

        /// <summary>
        /// Uses the scoreHud texture's size for its layout; the best-score box has no texture of
        /// its own.
        /// </summary>
        Vector2 bestScoreHudVect;

        Vector2 timeHudVect;
        public int time;

        Vector2 moveHudVect;
        public int moves;

        /// <summary>
        /// Index 0 is the fixed label drawn in the upper part of the box, and index 1 is the value
        /// drawn lower down. The same pattern holds for the best, time and move arrays.
        /// </summary>
        string[] scoreStrings = new string[] { "SCORE","0"};
        Vector2[] scoreStringVects = new Vector2[2];
        string[] bestScoreStrings = new string[] { "BEST", "0" };
        Vector2[] bestScoreStringVects = new Vector2[2];
        string[] timeStrings = new string[] { "TIME", "0:00" };
        Vector2[] timeStringVects = new Vector2[2];
        string[] moveStrings = new string[] { "MOVES", "0" };
        Vector2[] moveStringVects = new Vector2[2];
        
        Texture2D nextHud;
        Vector2 nextHudVect;
        string nextString = "NEXT";
        Vector2 nextStringVect;
        /// <summary>
        /// Public so other code can place the upcoming monster inside the next box; drawNext draws
        /// only the box and its label.
        /// </summary>
        public Vector2 nextMonsterVect;


        Texture2D gameOverHud;
        Vector2 gameOverHudVect;
        string gameOverString = "GAME OVER";
        Vector2 gameOverStringVect;
        Vector2 gameOverShadowStringVect;
        Vector2 gameOverAVect;
        Vector2 gameOverBVect;
        Vector2 gameOverReplayVect;
        Vector2 gameOverHomeVect;

        Texture2D newHighScoreHud;
        Vector2 newHighScoreHudVect;
        string newHighScoreString = "NEW HIGHSCORE";
        Vector2 newHighScoreStringVect;
        Vector2 newHighScoreShadowStringVect;

        string challengeOverString = "CHALLENGE OVER";
        Vector2 challengeOverStringVect;
        Vector2 challengeOverShadowStringVect;

        /// <summary>
        /// Icon codes follow the list above drawResponse1. Any other value draws no icon, but the
        /// button prompt is still drawn.
        /// </summary>
        int response1Icon;
        int response2Icon;
        Vector2 response1IconVect;
        Vector2 response1ButtonVect;
        Vector2 response2IconVect;
        Vector2 response2ButtonVect;

        Texture2D starProgressBaseHUD;
        Texture2D individualStarProgressHUD;
        Texture2D starProgressBarHUD;
        int starHUDFrameHeight;
        Vector2 starProgressBaseHUDVect;
        /// <summary>
        /// Score thresholds for the first, second and third star, expected in ascending order.
        /// </summary>
        int[] scores = new int[3];
        /// <summary>
        /// For each star segment, the points that one pixel of bar width stands for.
        /// </summary>
        float[] pointsPerPixel = new float[3];
        /// <summary>
        /// Bar widths, in pixels, where each segment starts. Neighbouring entries are 60 px apart,
        /// which matches the divisor of 60 in resetStarProgress.
        /// </summary>
        int[] starBarPositions = new int[] { 25, 85, 145, 205 };
        Rectangle starBarSource;
        Rectangle individualStarSource;

        Texture2D pauseHud;
        Vector2 pauseHudVect;
        /// <summary>
        /// Public menu labels. pauseStringVects is sized from this array once in loadPauseHUD, so
        /// its length must not change after construction.
        /// </summary>
        public string[] pauseStrings = new string[] { "RESUME", "END GAME" ,"CONTROLS" };
        Vector2[] pauseStringVects;

        /// <summary>
        /// The load order matters. textbar and textBox are needed by loadLevelParametersHud.
        /// actionIcons is needed by setupIconVects and loadGameOverHUD. The game over layout is
        /// needed by the high score and challenge over placements. scoreHud is needed by
        /// loadStarProgressHUD.
        /// </summary>
        public HUD(ContentManager Content)
        {
            // Reads Game1.font1, which must already be loaded.
            buttonKey = new ButtonKey(Content,Game1.font1);
            // These two bars are loaded first because loadLevelParametersHud centres elements on
            // their sizes.
            textbar = Content.Load<Texture2D>("HUD/bar");
            textBox = Content.Load<Texture2D>("HUD/textBox");

            
            

            loadTalkingMonster(Content);
            loadLevelParametersHud(Content);
            
            loadScoreHUD(Content);
            loadNextHUD(Content);

            // Created before setupIconVects and loadGameOverHUD, because both read
            // actionIcons.frameWidth.
            actionIcons = new ActionIcons(Content);
            setupIconVects();

            loadGameOverHUD(Content);
            // The new high score banner and the challenge over text are placed relative to
            // gameOverHudVect, so they must follow loadGameOverHUD.
            loadnewHighScoreHUD(Content);
            repositionChallengeOverHUD();
            // repositionStarProgressHUD reads scoreHud and scoreHudVect, so this call must come
            // after loadScoreHUD.
            loadStarProgressHUD(Content);
            loadTalkBox(Content);
            loadPauseHUD(Content);
        }

        private void loadTalkingMonster(ContentManager Content)
        {
            monsters[0] = Content.Load<Texture2D>("HUD/monster1Talk");
            monsters[1] = Content.Load<Texture2D>("HUD/monster2Talk");
            monsters[2] = Content.Load<Texture2D>("HUD/monster3Talk");
            monsters[3] = Content.Load<Texture2D>("HUD/monster4Talk");
            monsters[4] = Content.Load<Texture2D>("HUD/monster5Talk");
            monsters[5] = Content.Load<Texture2D>("HUD/monster6Talk");

            talkingMonsterVect.X = 0;
            talkingMonsterVect.Y = 0;

            solidWhite = Content.Load<Texture2D>("HUD/solidWhiteTexture");
            // Captures the current viewport bounds so the fader dims the full screen.
            faderRect = Game1.graphics.GraphicsDevice.Viewport.Bounds;
        }

        private void setTalkingMonster(int levelNumber)
        {
            // The last digit of the level number picks the side. Digits 0 to 5 draw unflipped and
            // 6 to 9 draw flipped: level 7 flips, level 10 does not.
            int stageNumber = levelNumber % 10;
            monsterFlip = (stageNumber < 6) ? SpriteEffects.None : SpriteEffects.FlipHorizontally;

            // Cycles the six monsters starting from level 1. Level 1 gives 0, level 7 gives 0, and
            // level 10 gives 9 % 6 = 3.
            levelNumber--;
            levelNumber = levelNumber % 6;
            // The C# remainder keeps the sign, so level 0 would give -1; this clamp turns it into
            // 0.
            if(levelNumber<0) levelNumber=0;
            if(levelNumber>5) levelNumber-=6;
            monsterSelection = levelNumber;
        }

        public void randomiseTalkingMonster()
        {
            // The upper bound of Random.Next is exclusive, so this yields 0 to 5 and the next call
            // yields 0 or 1.
            monsterSelection = random.Next(0, 6);
            monsterFlip = (random.Next(0, 2) == 0) ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
        }

        public void drawMonsterTalk(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Drawn at the top-left corner with the current flip.
            spriteBatch.Draw(monsters[monsterSelection], talkingMonsterVect, null, Color.White, 0f, Vector2.Zero, 1f, monsterFlip, 0f);
            spriteBatch.End();
        }

        public void drawBackgroundFader(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(solidWhite, faderRect, faderColor);
            spriteBatch.End();
        }

        /// <summary>
        /// Positions the example monster to the left of the unflipped text area, one frame width
        /// plus the indent away, and to the right of the flipped area. It starts at the unflipped
        /// spot until createSpeech moves it.
        /// </summary>
        private void loadTalkBox(ContentManager Content)
        {
            speechBox = Content.Load<Texture2D>("HUD/speechBubble");

            speechBoxRect = new Rectangle((int)(speechBox.Width* 0.4f), (int)(speechBox.Height * 0.2f),(int)(speechBox.Width*0.4f),(int)(speechBox.Height*0.6f));
            speechBoxRectFlipped = new Rectangle((int)(speechBox.Width * 0.2f), (int)(speechBox.Height * 0.2f), (int)(speechBox.Width * 0.4f), (int)(speechBox.Height * 0.6f));
            speechVect.X = speechBoxRect.X + speechBoxIndent/2;
            speechVect.Y = speechBoxRect.Y + speechBoxIndent/2;
            speechVectFlipped.X = speechBoxRectFlipped.X + speechBoxIndent / 2;
            speechVectFlipped.Y = speechBoxRectFlipped.Y + speechBoxIndent / 2;

            exampleMonsterVect.X = speechBoxRect.X - Monster.frameWidth - speechBoxIndent;
            exampleMonsterVect.Y = speechBoxRect.Y + speechBoxIndent;

            exampleMonsterVectFlipped.X = speechBoxRectFlipped.Right + speechBoxIndent;
            exampleMonsterVectFlipped.Y = speechBoxRectFlipped.Y + speechBoxIndent;

            exampleMonster = new Monster(exampleMonsterVect);
        }

        public void setUpHowToPlay(string Speech)
        {
            // Unlike createSpeech, this does not toggle monsterFlip, so the monster keeps its
            // current side.
            displayExample = false;
            // Wraps against the unflipped rectangle. That also serves the flipped layout, because
            // both rectangles have the same width.
            speech = WrapText.wrapText(Game1.font2, Speech, speechBoxRect, speechBoxIndent);
        }

        public void createSpeech(string Speech)
        {
            // Toggles sides on each call, so consecutive tutorial messages alternate between the
            // left and right of the screen.
            monsterFlip = (monsterFlip == SpriteEffects.None) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            displayExample = false;
            speech = WrapText.wrapText(Game1.font2, Speech, speechBoxRect, speechBoxIndent);
        }

        public void createSpeech(string Speech,int exampleIndex,int exampleSpecialIndex)
        {
            monsterFlip = (monsterFlip == SpriteEffects.None) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            displayExample = true;
            speech = WrapText.wrapText(Game1.font2, Speech, speechBoxRect, speechBoxIndent);
            // The position is chosen after the toggle above, so the example monster lands beside
            // the text on the new side.
            exampleMonster.reallocate(exampleIndex, exampleSpecialIndex, (monsterFlip == SpriteEffects.None) ? exampleMonsterVect : exampleMonsterVectFlipped);
        }

        /// <summary>
        /// Must be called each frame while an example is shown to keep it animating; otherwise it
        /// does nothing.
        /// </summary>
        public void updateExampleMonster(GameTime gameTime)
        {
            if (displayExample)
            {
                exampleMonster.updateAnimation(gameTime);
            }
        }

        /// <summary>
        /// Always draws the bubble and text unflipped, whatever monsterFlip is, and draws no fader
        /// and no talking monster.
        /// </summary>
        public void drawSpeechBox(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(speechBox, Vector2.Zero, Color.White);
            spriteBatch.DrawString(Game1.font2, speech, speechVect, Color.Black);
            if(displayExample)
            {
                exampleMonster.draw(spriteBatch);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// A default Begin draws in call order, so the fader goes underneath and the talking
        /// monster, drawn last, sits on top of the bubble.
        /// </summary>
        public void drawTutorialMessage(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(solidWhite, faderRect, faderColor);
            spriteBatch.Draw(speechBox, Vector2.Zero, null, Color.White,0f,Vector2.Zero,1f,monsterFlip,0f);
            spriteBatch.DrawString(Game1.font2, speech, (monsterFlip == SpriteEffects.None) ? speechVect : speechVectFlipped, Color.Black);
            if (displayExample)
            {
                exampleMonster.draw(spriteBatch);
            }
            spriteBatch.Draw(monsters[monsterSelection], talkingMonsterVect, null, Color.White, 0f, Vector2.Zero, 1f, monsterFlip, 0f);
            spriteBatch.End();
        }

        private void loadLevelParametersHud(ContentManager Content)
        {
            levelParametersHud = Content.Load<Texture2D>("HUD/levelParametersHUD");
            // The panel is centred on the viewport. Every element below is placed at a fraction of
            // its height: stars at 22.5%, goal at 37.5%, best at 50% and the description box at
            // 75%.
            levelParametersHudVect.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - levelParametersHud.Width / 2;
            levelParametersHudVect.Y = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y - levelParametersHud.Height / 2;

            awardedStars = Content.Load<Texture2D>("HUD/awardedStars");
            // Four frames, so each is a quarter of the texture height.
            awardedStarsFrameHeight = awardedStars.Height / 4;
            awardedStarsSource = new Rectangle(0,0,awardedStars.Width,awardedStarsFrameHeight);
            awardedStarsVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2 - awardedStars.Width / 2;
            // Subtracting half a frame height centres the stars vertically on the 22.5% line.
            awardedStarsVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.225f - awardedStarsFrameHeight / 2;

            goalScoreBarVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2-textbar.Width/2;
            goalScoreBarVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.375f-textbar.Height/2;

            bestScoreBarVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2 - textbar.Width / 2;
            bestScoreBarVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.5f - textbar.Height / 2;

            levelDescriptionBoxVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2 - textBox.Width / 2;
            levelDescriptionBoxVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.75f - textBox.Height / 2;
            
            // The description text sits 5 px inside its box.
            levelDescriptionVect.X = levelDescriptionBoxVect.X+5;
            levelDescriptionVect.Y = levelDescriptionBoxVect.Y+5;
        }

        public void setupLevelParametersHud(Level level)
        {
            //set up level number
            levelString = "LEVEL " + level.number;
            // The vector first holds the measured size, then is overwritten with the top-left
            // position that centres that size horizontally at 10% of the panel height.
            levelStringVect = Game1.font1.MeasureString(levelString);
            levelStringVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2 - levelStringVect.X / 2;
            levelStringVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.1f - levelStringVect.Y / 2;

            //set up stars
            awardedStarsSource.Y = level.stars * awardedStarsFrameHeight;

            //set up goal and best score
            if(level.bestScore>= level.scores[1])
            {
                setUpGoalAndBestScore(level.scores[2],level.bestScore);
            }
            else if (level.bestScore >= level.scores[0])
            {
                setUpGoalAndBestScore(level.scores[1], level.bestScore);
            }
            else{
                setUpGoalAndBestScore(level.scores[0], level.bestScore);
            }

            //set up level description
            setUpLevelDescription(level);

            // The level number also decides which monster appears and which side it faces.
            setTalkingMonster(level.number);
        }

        private void setUpGoalAndBestScore(int GoalScore,int BestScore)
        {
            goalScore = "GOAL: " + GoalScore;
            // Scaled by 0.75 so the centring matches the scaled draw in drawLevelParametersHUD.
            goalScoreVect = Game1.font1.MeasureString(goalScore) * goalAndBestScale;
            goalScoreVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2 - goalScoreVect.X / 2;
            goalScoreVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.375f - goalScoreVect.Y / 2;

            bestScore = "BEST: " + BestScore;
            bestScoreVect = Game1.font1.MeasureString(bestScore) * goalAndBestScale;
            bestScoreVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2 - bestScoreVect.X / 2;
            bestScoreVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.5f - bestScoreVect.Y / 2;
        }

        private void setUpLevelDescription(Level level)
        {
            // challengeGoal picks the opening clause and challengeType appends the limit. For
            // example, goal 0, type 1, scores[0] 500 and time 90 give "Reach 500 points in 90
            // seconds to unlock the next level."
            switch (level.challengeGoal)
            {
                case 0:
                    levelDescription = "Reach " + level.scores[0] + " points in ";
                    break;
                case 1:
                    levelDescription = "Release all monsters in ";
                    break;
                case 2:
                    levelDescription = "Reach " + level.scores[0] + " points and ensure 1 monster remains trapped after ";
                    break;
                case 3:
                    levelDescription = "Clean away all goo in ";
                    break;
                case 4:
                    levelDescription = "Reach " + level.scores[0] + " points and ensure 1 floor square contains goo after ";
                    break;
                case 5:
                    levelDescription = "Destroy all the destructable stones in ";
                    break;
                case 6:
                    levelDescription = "Destroy all destructable stones, goo and bubbles in ";
                    break;
            }
            switch (level.challengeType)
            {
                // Type 0 appends no limit.
                case 0:
                    break;
                case 1:
                    levelDescription += level.time + " seconds ";
                    break;
                case 2:
                    levelDescription += level.moves + " moves ";
                    break;
                case 3:
                    levelDescription += level.time + " seconds and " + level.moves + " moves ";
                    break;
            }
            levelDescription += "to unlock the next level.";
            // Wrapped to the description box size with a 10 px margin, using the same font that
            // drawLevelParametersHUD uses.
            levelDescription = WrapText.wrapText(Game1.font2, levelDescription, new Rectangle(0, 0, textBox.Width, textBox.Height), 10);
        }

        public void drawLevelParametersHUD(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            // Each text bar is drawn before its string so the text sits on top of it.
            spriteBatch.Draw(levelParametersHud, levelParametersHudVect, Color.White);
            spriteBatch.DrawString(Game1.font1,levelString, levelStringVect, Color.Yellow);
            spriteBatch.Draw(awardedStars,awardedStarsVect,awardedStarsSource, Color.White);

            spriteBatch.Draw(textbar, goalScoreBarVect,Color.White);
            spriteBatch.DrawString(Game1.font1, goalScore, goalScoreVect, Color.White, 0f, Vector2.Zero, goalAndBestScale, SpriteEffects.None, 0);
            spriteBatch.Draw(textbar, bestScoreBarVect, Color.White);
            spriteBatch.DrawString(Game1.font1, bestScore, bestScoreVect, Color.White, 0f, Vector2.Zero, goalAndBestScale, SpriteEffects.None, 0);

            spriteBatch.Draw(textBox, levelDescriptionBoxVect, Color.White);
            spriteBatch.DrawString(Game1.font2, levelDescription, levelDescriptionVect, Color.White);
            spriteBatch.End();
        }

        private void loadScoreHUD(ContentManager Content)
        {
            scoreHud = Content.Load<Texture2D>("HUD/scoreHUD");
            // Starts on the left at the top of the screen until the game moves it.
            repositionScoreHUD(true, 0);
        }

        public void repositionScoreHUD(bool left, float Y)
        {
            // Left puts the box's left edge at 10% of the viewport width, and right puts its right
            // edge at 90%. With a 1280-wide viewport and a 200-wide box, that gives X = 128 or X =
            // 952.
            scoreHudVect.X = left ? Game1.graphics.GraphicsDevice.Viewport.Width * 0.1f : Game1.graphics.GraphicsDevice.Viewport.Width * 0.9f - scoreHud.Width;
            scoreHudVect.Y = Y;

            scoreStringVects[0] = Game1.font1.MeasureString(scoreStrings[0]);
            scoreStringVects[0].X = scoreHudVect.X + scoreHud.Width / 2 - scoreStringVects[0].X / 2;
            // The label is centred at 28.125% of the box height; the value is centred lower, at
            // 70%.
            scoreStringVects[0].Y = scoreHudVect.Y + scoreHud.Height * 0.28125f - scoreStringVects[0].Y / 2;

            updateScorePosition();
        }

        private void updateScorePosition()
        {
            // Re-measured on every change because the value's width grows with its digit count,
            // and it must stay centred.
            scoreStrings[1] = "" + score;
            scoreStringVects[1] = Game1.font1.MeasureString(scoreStrings[1]);
            scoreStringVects[1].X = scoreHudVect.X + scoreHud.Width / 2 - scoreStringVects[1].X / 2;
            scoreStringVects[1].Y = scoreHudVect.Y + scoreHud.Height * 0.7f - scoreStringVects[1].Y / 2;
        }

        /// <summary>
        /// Code 0 sets the score, 1 adds to it, and 2 subtracts from it with a floor of zero. For
        /// example, a score of 30 with code 2 and quantity 50 becomes 0. Any other code leaves the
        /// score as it is but still refreshes the text. The star bar is not updated here;
        /// updateStarProgress must be called separately.
        /// </summary>
        public void updateScore(int code,int quantity)
        {
            switch (code)
            {
                case 0:
                    score = quantity;
                    break;
                case 1:
                    score += quantity;
                    break;
                case 2:
                    score -= quantity;
                    if(score<0) score=0; //dont want score going below zero.
                    break;
            }
            updateScorePosition();
        }

        public void drawScore(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(scoreHud, scoreHudVect, Color.White);
            spriteBatch.DrawString(Game1.font1, scoreStrings[0], scoreStringVects[0], Color.White);
            spriteBatch.DrawString(Game1.font1, scoreStrings[1], scoreStringVects[1], Color.White);
            spriteBatch.End();
        }

        public void repositionBestScoreHUD(bool left, float Y)
        {
            // Same 10% / 90% placement rule as the score box, using the score box texture's size.
            bestScoreHudVect.X = left ? Game1.graphics.GraphicsDevice.Viewport.Width * 0.1f : Game1.graphics.GraphicsDevice.Viewport.Width * 0.9f - scoreHud.Width;
            bestScoreHudVect.Y = Y;

            bestScoreStringVects[0] = Game1.font1.MeasureString(bestScoreStrings[0]);
            bestScoreStringVects[0].X = bestScoreHudVect.X + scoreHud.Width / 2 - bestScoreStringVects[0].X / 2;
            bestScoreStringVects[0].Y = bestScoreHudVect.Y + scoreHud.Height * 0.28125f - bestScoreStringVects[0].Y / 2;

            updateBestScorePosition();
        }

        /// <summary>
        /// Changes only the displayed text; no numeric best score is stored here.
        /// </summary>
        public void changeBestScore(int newBest)
        {
            bestScoreStrings[1] = "" + newBest;
            updateBestScorePosition();
        }

        private void updateBestScorePosition()
        {
            bestScoreStringVects[1] = Game1.font1.MeasureString(bestScoreStrings[1]);
            bestScoreStringVects[1].X = bestScoreHudVect.X + scoreHud.Width / 2 - bestScoreStringVects[1].X / 2;
            bestScoreStringVects[1].Y = bestScoreHudVect.Y + scoreHud.Height * 0.7f - bestScoreStringVects[1].Y / 2;
        }

        public void drawBestScore(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(scoreHud, bestScoreHudVect, Color.White);
            spriteBatch.DrawString(Game1.font1, bestScoreStrings[0], bestScoreStringVects[0], Color.White);
            spriteBatch.DrawString(Game1.font1, bestScoreStrings[1], bestScoreStringVects[1], Color.White);
            spriteBatch.End();
        }

        public void repositionTimeHUD(bool left, float Y)
        {
            timeHudVect.X = left ? Game1.graphics.GraphicsDevice.Viewport.Width * 0.1f : Game1.graphics.GraphicsDevice.Viewport.Width * 0.9f - scoreHud.Width;
            timeHudVect.Y = Y;

            timeStringVects[0] = Game1.font1.MeasureString(timeStrings[0]);
            timeStringVects[0].X = timeHudVect.X + scoreHud.Width / 2 - timeStringVects[0].X / 2;
            timeStringVects[0].Y = timeHudVect.Y + scoreHud.Height * 0.28125f - timeStringVects[0].Y / 2;

            updateTimePosition();

        }

        private void updateTimePosition()
        {
            // Formats seconds as minutes and zero-padded seconds: 125 gives 2:05, 60 gives 1:00
            // and 9 gives 0:09.
            int minutes = time / 60;
            int seconds = time % 60;
            timeStrings[1] = "" + minutes + (seconds<10 ? ":0" : ":") + seconds;

            timeStringVects[1] = Game1.font1.MeasureString(timeStrings[1]);
            timeStringVects[1].X = timeHudVect.X + scoreHud.Width / 2 - timeStringVects[1].X / 2;
            timeStringVects[1].Y = timeHudVect.Y + scoreHud.Height * 0.7f - timeStringVects[1].Y / 2;
        }

        public void updateTime(int seconds)
        {
            time = seconds;
            // Negative values are shown as 0:00.
            if (time<0) time = 0;
            updateTimePosition();
        }

        public void drawTime(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(scoreHud, timeHudVect, Color.White);
            spriteBatch.DrawString(Game1.font1, timeStrings[0], timeStringVects[0], Color.White);
            spriteBatch.DrawString(Game1.font1, timeStrings[1], timeStringVects[1], Color.White);
            spriteBatch.End();
        }

        public void repositionMoveHUD(bool left, float Y)
        {
            moveHudVect.X = left ? Game1.graphics.GraphicsDevice.Viewport.Width * 0.1f : Game1.graphics.GraphicsDevice.Viewport.Width * 0.9f - scoreHud.Width;
            moveHudVect.Y = Y;

            moveStringVects[0] = Game1.font1.MeasureString(moveStrings[0]);
            moveStringVects[0].X = moveHudVect.X + scoreHud.Width / 2 - moveStringVects[0].X / 2;
            moveStringVects[0].Y = moveHudVect.Y + scoreHud.Height * 0.28125f - moveStringVects[0].Y / 2;

            updateMovePosition();

        }

        private void updateMovePosition()
        {
            moveStrings[1] = "" + moves;

            moveStringVects[1] = Game1.font1.MeasureString(moveStrings[1]);
            moveStringVects[1].X = moveHudVect.X + scoreHud.Width / 2 - moveStringVects[1].X / 2;
            moveStringVects[1].Y = moveHudVect.Y + scoreHud.Height * 0.7f - moveStringVects[1].Y / 2;
        }

        public void updateMoves(int movesLeft)
        {
            moves = movesLeft;
            // A negative count is shown as 0.
            if (moves<0) moves = 0;
            updateMovePosition();
        }

        public void drawMoves(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(scoreHud, moveHudVect, Color.White);
            spriteBatch.DrawString(Game1.font1, moveStrings[0], moveStringVects[0], Color.White);
            spriteBatch.DrawString(Game1.font1, moveStrings[1], moveStringVects[1], Color.White);
            spriteBatch.End();
        }

        private void loadNextHUD(ContentManager Content)
        {
            nextHud = Content.Load<Texture2D>("HUD/nextHUD");
            // Starts on the right at the top of the screen, opposite the default score box.
            repositionNextHUD(false, 0);
        }

        public void repositionNextHUD(bool left, float Y)
        {
            nextHudVect.X = left ? Game1.graphics.GraphicsDevice.Viewport.Width * 0.1f : Game1.graphics.GraphicsDevice.Viewport.Width * 0.9f - nextHud.Width;
            nextHudVect.Y = Y;

            nextStringVect = Game1.font1.MeasureString(nextString);
            nextStringVect.X = nextHudVect.X + nextHud.Width / 2 - nextStringVect.X / 2;
            nextStringVect.Y = nextHudVect.Y + nextHud.Height * 0.28125f - nextStringVect.Y / 2;

            // The upcoming monster is anchored a third of the way across the box and 10 px above
            // its vertical centre.
            nextMonsterVect.X = nextHudVect.X + nextHud.Width * 0.33f;
            nextMonsterVect.Y = nextHudVect.Y + nextHud.Height / 2 -10;
        }

        public void drawNext(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(nextHud, nextHudVect, Color.White);
            spriteBatch.DrawString(Game1.font1, nextString, nextStringVect, Color.White);
            spriteBatch.End();
        }

        private void loadGameOverHUD(ContentManager Content)
        {
            gameOverHud = Content.Load<Texture2D>("HUD/gameOverHUD");
            repositionGameOverHUD();
        }

        public void repositionGameOverHUD()
        {
            // The panel is centred in the viewport.
            gameOverHudVect.X = Game1.graphics.GraphicsDevice.Viewport.Width * 0.5f - gameOverHud.Width / 2;
            gameOverHudVect.Y = Game1.graphics.GraphicsDevice.Viewport.Height * 0.5f - gameOverHud.Height / 2;

            gameOverStringVect = Game1.font1.MeasureString(gameOverString);
            gameOverStringVect.X = gameOverHudVect.X + gameOverHud.Width / 2 - gameOverStringVect.X / 2;
            gameOverStringVect.Y = gameOverHudVect.Y + gameOverHud.Height * 0.28125f - gameOverStringVect.Y / 2;

            // The shadow sits 2 px up and left and is drawn in black before the white text, giving
            // an offset outline.
            gameOverShadowStringVect.X = gameOverStringVect.X-2;
            gameOverShadowStringVect.Y = gameOverStringVect.Y-2;

            // Replay is at 75% of the panel width and home at 25%, both on the 66% height line.
            // Half the icon frame width is subtracted on both axes to centre each icon.
            gameOverReplayVect.X = gameOverHudVect.X + gameOverHud.Width * 0.75f - actionIcons.frameWidth * 0.5f;
            gameOverReplayVect.Y = gameOverHudVect.Y + gameOverHud.Height * 0.66f - (actionIcons.frameWidth / 2);

            gameOverHomeVect.X = gameOverHudVect.X + gameOverHud.Width * 0.25f - actionIcons.frameWidth * 0.5f;
            gameOverHomeVect.Y = gameOverHudVect.Y + gameOverHud.Height * 0.66f - (actionIcons.frameWidth / 2);

            // The A prompt sits under replay and the B prompt under home, half an icon width down.
            // Both take their Y from the replay icon, so the two prompts share one row.
            gameOverAVect.X = gameOverReplayVect.X;
            gameOverAVect.Y = gameOverReplayVect.Y + (actionIcons.frameWidth * 0.5f);

            gameOverBVect.X = gameOverHomeVect.X;
            gameOverBVect.Y = gameOverReplayVect.Y + (actionIcons.frameWidth * 0.5f);
        }

        public void drawGameOver(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(gameOverHud, gameOverHudVect, Color.White);
            spriteBatch.DrawString(Game1.font1, gameOverString, gameOverShadowStringVect, Color.Black);
            spriteBatch.DrawString(Game1.font1, gameOverString, gameOverStringVect, Color.White);
            actionIcons.drawReplay(spriteBatch, gameOverReplayVect);
            actionIcons.drawHome(spriteBatch, gameOverHomeVect);
            spriteBatch.End();
            // The button prompts are drawn after End, outside this method's batch.
            buttonKey.drawATexture(spriteBatch, gameOverAVect);
            buttonKey.drawBTexture(spriteBatch, gameOverBVect);
        }

        private void loadnewHighScoreHUD(ContentManager Content)
        {
            newHighScoreHud = Content.Load<Texture2D>("HUD/newHighScoreHUD");
            repositionnewHighScoreHUD();
        }

        public void repositionnewHighScoreHUD()
        {
            newHighScoreHudVect.X = Game1.graphics.GraphicsDevice.Viewport.Width * 0.5f - newHighScoreHud.Width / 2;
            // The banner's bottom edge meets the top of the game over panel.
            newHighScoreHudVect.Y = gameOverHudVect.Y - newHighScoreHud.Height;

            newHighScoreStringVect = Game1.font1.MeasureString(newHighScoreString);
            newHighScoreStringVect.X = newHighScoreHudVect.X + newHighScoreHud.Width / 2 - newHighScoreStringVect.X / 2;
            newHighScoreStringVect.Y = newHighScoreHudVect.Y + newHighScoreHud.Height / 2 - newHighScoreStringVect.Y / 2;

            // Same 2 px black shadow as the game over title.
            newHighScoreShadowStringVect.X = newHighScoreStringVect.X - 2;
            newHighScoreShadowStringVect.Y = newHighScoreStringVect.Y - 2;
        }

        public void drawnewHighScore(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(newHighScoreHud, newHighScoreHudVect, Color.White);
            spriteBatch.DrawString(Game1.font1, newHighScoreString, newHighScoreShadowStringVect, Color.Black);
            spriteBatch.DrawString(Game1.font1, newHighScoreString, newHighScoreStringVect, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Centred at half the game over panel's height. It runs only from the constructor, so a
        /// later repositionGameOverHUD call does not move this text.
        /// </summary>
        private void repositionChallengeOverHUD()
        {
            challengeOverStringVect = Game1.font1.MeasureString(challengeOverString);
            challengeOverStringVect.X = gameOverHudVect.X + gameOverHud.Width / 2 - challengeOverStringVect.X / 2;
            challengeOverStringVect.Y = gameOverHudVect.Y + gameOverHud.Height * 0.5f - challengeOverStringVect.Y / 2;

            challengeOverShadowStringVect.X = challengeOverStringVect.X - 2;
            challengeOverShadowStringVect.Y = challengeOverStringVect.Y - 2;
        }

        /// <summary>
        /// Reuses the game over panel but draws no icons and no button prompts.
        /// </summary>
        public void drawChallengeOver(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(gameOverHud, gameOverHudVect, Color.White);
            spriteBatch.DrawString(Game1.font1, challengeOverString, challengeOverShadowStringVect, Color.Black);
            spriteBatch.DrawString(Game1.font1, challengeOverString, challengeOverStringVect, Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Overwrites the same level, description, score and best fields that
        /// setupLevelParametersHud fills, so drawLevelParametersHUD then shows the result instead
        /// of the goals.
        /// </summary>
        public void setupLevelSummaryHud(Level level)
        {
            if (level.levelPassed)
            {
                levelString = "SUCCESS";
                // Level 100 gets a completion message instead of the next-level one.
                if (level.number == 100)
                {
                    levelDescription = "Congratulations, you have completed all 100 levels.";
                }
                else
                {
                    levelDescription = "Congratulations, you have unlocked the next level.";
                }
            }
            else
            {
                levelString = "FAILURE";
                levelDescription = "You failed to reach the minimum requirements to unlock the next level. Better luck next time!";
            }
            levelStringVect = Game1.font1.MeasureString(levelString);
            levelStringVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2 - levelStringVect.X / 2;
            levelStringVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.1f - levelStringVect.Y / 2;

            // Wrapped the same way as the level goal description, so it fits the same box.
            levelDescription = WrapText.wrapText(Game1.font2, levelDescription, new Rectangle(0, 0, textBox.Width, textBox.Height), 10);

            awardedStarsSource.Y = level.stars * awardedStarsFrameHeight;
            
            // Shows SCORE with the latest result in place of GOAL, on the same line.
            setUpResultAndBestScore(level.latestScore, level.bestScore);
            setTalkingMonster(level.number);
        }

        private void setUpResultAndBestScore(int score, int BestScore)
        {
            goalScore = "SCORE: " +score;
            goalScoreVect = Game1.font1.MeasureString(goalScore) * goalAndBestScale;
            goalScoreVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2 - goalScoreVect.X / 2;
            goalScoreVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.375f - goalScoreVect.Y / 2;

            bestScore = "BEST: " + BestScore;
            bestScoreVect = Game1.font1.MeasureString(bestScore) * goalAndBestScale;
            bestScoreVect.X = levelParametersHudVect.X + levelParametersHud.Width / 2 - bestScoreVect.X / 2;
            bestScoreVect.Y = levelParametersHudVect.Y + levelParametersHud.Height * 0.5f - bestScoreVect.Y / 2;
        }
        
        private void setupIconVects()
        {
            // The two response icons are centred at 30% and 70% of the viewport width on the 30%
            // height line. Each button prompt sits half an icon width below its icon.
            response1IconVect.X = Game1.graphics.GraphicsDevice.Viewport.Width * 0.3f-actionIcons.frameWidth/2;
            response1IconVect.Y = Game1.graphics.GraphicsDevice.Viewport.Height * 0.3f - actionIcons.frameWidth / 2;
            response1ButtonVect.X = response1IconVect.X;
            response1ButtonVect.Y = response1IconVect.Y + actionIcons.frameWidth / 2;

            response2IconVect.X = Game1.graphics.GraphicsDevice.Viewport.Width * 0.7f - actionIcons.frameWidth / 2;
            response2IconVect.Y = Game1.graphics.GraphicsDevice.Viewport.Height * 0.3f - actionIcons.frameWidth / 2;
            response2ButtonVect.X = response2IconVect.X;
            response2ButtonVect.Y = response2IconVect.Y + actionIcons.frameWidth / 2;
        }

        /// <summary>
        /// Only stores the codes; drawResponse1 and drawResponse2 read them on each draw.
        /// </summary>
        public void setIcons(int response1, int response2)
        {
            response1Icon = response1;
            response2Icon = response2;
        }
        
        //0=play 1=playNext 2=replay 3=back 4=home
        public void drawResponse1(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            switch (response1Icon)
            {
                case 0:
                    actionIcons.drawPlay(spriteBatch, response1IconVect);
                    break;
                case 1:
                    actionIcons.drawPlayNext(spriteBatch, response1IconVect);
                    break;
                case 2:
                    actionIcons.drawReplay(spriteBatch, response1IconVect);
                    break;
                case 3:
                    actionIcons.drawBack(spriteBatch, response1IconVect);
                    break;
                case 4:
                    actionIcons.drawHome(spriteBatch, response1IconVect);
                    break;
                default:
                    break;
            }
            spriteBatch.End();
            // The first response is paired with the B prompt.
            buttonKey.drawBTexture(spriteBatch, response1ButtonVect);
        }

        public void drawResponse2(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            switch (response2Icon)
            {
                case 0:
                    actionIcons.drawPlay(spriteBatch, response2IconVect);
                    break;
                case 1:
                    actionIcons.drawPlayNext(spriteBatch, response2IconVect);
                    break;
                case 2:
                    actionIcons.drawReplay(spriteBatch, response2IconVect);
                    break;
                case 3:
                    actionIcons.drawBack(spriteBatch, response2IconVect);
                    break;
                case 4:
                    actionIcons.drawHome(spriteBatch, response2IconVect);
                    break;
                default:
                    break;
            }
            spriteBatch.End();
            // The second response is paired with the A prompt.
            buttonKey.drawATexture(spriteBatch, response2ButtonVect);
        }

        private void loadStarProgressHUD(ContentManager Content)
        {
            
            starProgressBaseHUD = Content.Load<Texture2D>("HUD/starProgressBaseHUD");
            individualStarProgressHUD= Content.Load<Texture2D>("HUD/individuaStarsProgressHUD");
            starProgressBarHUD = Content.Load<Texture2D>("HUD/starsProgressBarHUD");
            // Four frames, one for each count of 0 to 3 stars reached.
            starHUDFrameHeight = individualStarProgressHUD.Height / 4;
            // Starts at full width; resetStarProgress trims it to the first segment's start.
            starBarSource = new Rectangle(0,0,starProgressBarHUD.Width,starProgressBarHUD.Height);
            individualStarSource=new Rectangle(0,0,individualStarProgressHUD.Width,starHUDFrameHeight);
            repositionStarProgressHUD(true, 0);
        }

        public void repositionStarProgressHUD(bool left, float Y)
        {
            // Same 10% / 90% placement rule as the score box, using the star base texture's width.
            starProgressBaseHUDVect.X = left ? Game1.graphics.GraphicsDevice.Viewport.Width * 0.1f : Game1.graphics.GraphicsDevice.Viewport.Width * 0.9f - starProgressBaseHUD.Width;
            starProgressBaseHUDVect.Y = Y;

            scoreStringVects[0] = Game1.font1.MeasureString(scoreStrings[0]);
            scoreStringVects[0].X = scoreHudVect.X + scoreHud.Width / 2 - scoreStringVects[0].X / 2;
            scoreStringVects[0].Y = scoreHudVect.Y + scoreHud.Height * 0.28125f - scoreStringVects[0].Y / 2;
        }

        public void resetStarProgress(int[] Scores)
        {
            // Keeps a reference to the caller's array, so later changes to that array affect the
            // bar.
            scores = Scores;
            // Each segment spans 60 px. For scores {600, 1500, 3000}, the points per pixel are 10,
            // 15 and 25.
            pointsPerPixel[0] = (float)scores[0] / 60;
            pointsPerPixel[1] = (float)(scores[1] - scores[0])/60;
            pointsPerPixel[2] = (float)(scores[2] - scores[1])/60;
            individualStarSource.Y = 0;
            // The bar starts at its first marker (25 px) with the no-star frame showing.
            starBarSource.Width = starBarPositions[0];
        }

        /// <summary>
        /// Requires resetStarProgress first, and should be called after each score change. With
        /// {600, 1500, 3000}: a score of 300 gives 25 + 300 / 10 = 55 px, a score of 900 shows one
        /// star and 85 + 300 / 15 = 105 px, and 3000 or more shows all three stars and the full
        /// bar.
        /// </summary>
        public void updateStarProgress()
        {
            if (score >= scores[2])
            {
                individualStarSource.Y = 3 * starHUDFrameHeight;
                starBarSource.Width = starProgressBarHUD.Width;
            }
            else if (score >= scores[1])
            {
                individualStarSource.Y = 2 * starHUDFrameHeight;
                starBarSource.Width = (int)(starBarPositions[2] + ((score - scores[1]) / pointsPerPixel[2]));
            }
            else if (score >= scores[0])
            {
                individualStarSource.Y = 1 * starHUDFrameHeight;
                starBarSource.Width = (int)(starBarPositions[1] + ((score - scores[0]) / pointsPerPixel[1]));
            }
            else
            {
                starBarSource.Width = (int)(starBarPositions[0] + (score / pointsPerPixel[0]));
            }
        }

        public void drawStarProgress(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(starProgressBaseHUD,starProgressBaseHUDVect,Color.White);
            // All three layers share one position. The star frame and the cropped bar are drawn
            // over the base, and the bar shows only its left starBarSource.Width pixels.
            spriteBatch.Draw(individualStarProgressHUD,starProgressBaseHUDVect,individualStarSource,Color.White);    
            spriteBatch.Draw(starProgressBarHUD, starProgressBaseHUDVect, starBarSource, Color.White);
            spriteBatch.End();
        }

        private void loadPauseHUD(ContentManager Content)
        {
            pauseHud = Content.Load<Texture2D>("HUD/pauseHUD");
            // Sized once from the label count; repositionPauseHUD fills it in.
            pauseStringVects = new Vector2[pauseStrings.Length];
            repositionPauseHUD();
        }

        public void repositionPauseHUD()
        {
            pauseHudVect.X = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.X - pauseHud.Width / 2;
            pauseHudVect.Y = Game1.graphics.GraphicsDevice.Viewport.Bounds.Center.Y - pauseHud.Height / 2;

            for (int i = 0; i < pauseStrings.Length; i++)
            {
                pauseStringVects[i] = Game1.font1.MeasureString(pauseStrings[i]);
                pauseStringVects[i].X = pauseHudVect.X + pauseHud.Width / 2 - pauseStringVects[i].X/2;
                // The labels are spaced down the panel at 25%, 50% and 75% of its height, by
                // index.
                pauseStringVects[i].Y = pauseHudVect.Y + pauseHud.Height * (0.25f+i*0.25f) - pauseStringVects[i].Y/2;
            }
        }

        /// <summary>
        /// The selected index is drawn in white and the rest in black; an index outside the list
        /// highlights nothing. The fader and the talking monster are drawn underneath the panel.
        /// </summary>
        public void drawPause(SpriteBatch spriteBatch, int selection)
        {
            spriteBatch.Begin();
            spriteBatch.Draw(solidWhite, faderRect, faderColor);
            spriteBatch.Draw(monsters[monsterSelection], talkingMonsterVect, null, Color.White, 0f, Vector2.Zero, 1f, monsterFlip, 0f);
            spriteBatch.Draw(pauseHud, pauseHudVect, Color.White);
            for (int i = 0; i < pauseStrings.Length; i++)
            {
                if (i == selection)
                {
                    spriteBatch.DrawString(Game1.font1, pauseStrings[i], pauseStringVects[i],Color.White);
                }
                else
                {
                    spriteBatch.DrawString(Game1.font1, pauseStrings[i], pauseStringVects[i], Color.Black);
                }
            }
            spriteBatch.End();
        }
    }
}
