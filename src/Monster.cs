/*
 * Holds one slot of the playfield: a monster of one of six kinds, an empty slot or a stone block,
 * along with its bubble trap, glow, floor goo and the score text shown when it pops. Art, sounds
 * and frame sizes are shared statics filled by load. load must run before any constructor, because
 * the constructor reads the sparkle, floor and frame sizes and measures text with Game1.font1. A
 * slot is refilled in place through reallocate, slides home through move, idles through
 * updateAnimation, and runs a three-stage sequence in updateDestroy once destroyMonster or
 * destroyMonsterPulse starts it. draw, drawFloor and drawPoints render these states in separate
 * calls so the caller can layer them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;

namespace Sliding_Threes
{
    /// <summary>
    /// Type codes held in index: 0 empty, 1–6 the monster kinds, 7 a fixed stone block, 8 a
    /// breakable stone block, as set by reallocate.
    /// </summary>
    public class Monster
    {
        /// <summary>
        /// One generator shared by every instance, so idle poses, shake offsets, voice choice and
        /// pop pitch all draw from one sequence.
        /// </summary>
        static Random random = new Random();

        /// <summary>
        /// Sprite sheets for the six monster kinds, each a single row of ten frames; the frame size
        /// is taken from monster1 alone, so all six are cut with the same frameWidth and
        /// frameHeight.
        /// </summary>
        static Texture2D monster1;
        static Texture2D monster2;
        static Texture2D monster3;
        static Texture2D monster4;
        static Texture2D monster5;
        static Texture2D monster6;

        /// <summary>
        /// Both stone kinds share this sheet: type 7 shows its first frame, type 8 its second, and
        /// a destroyed type 8 steps through the frames after that.
        /// </summary>
        static Texture2D stoneBlock;

        /// <summary>
        /// Overlays drawn over special monsters with the same source rectangle as the body, tinted
        /// by specialColor so they pulse.
        /// </summary>
        static Texture2D monster1Outline;
        static Texture2D monster2Outline;
        static Texture2D monster3Outline;
        static Texture2D monster4Outline;
        static Texture2D monster5Outline;
        static Texture2D monster6Outline;
        /// <summary>
        /// Four-frame sparkle strip drawn behind special monsters.
        /// </summary>
        static Texture2D specialSparkle;
        /// <summary>
        /// Five columns by ten rows; reallocate picks rows 0–7 for traps, and updateDestroy
        /// switches a free monster's body to this sheet with a row offset taken from its kind.
        /// </summary>
        static Texture2D bubbles;
        /// <summary>
        /// Goo drawn under a slot, tinted by setFloor.
        /// </summary>
        static Texture2D floor;

        /// <summary>
        /// One shared currentVoice means at most one voice plays at once across all monsters, since
        /// a new clip is started only when the current one reports Stopped.
        /// </summary>
        static SoundEffectInstance[] voices = new SoundEffectInstance[3];
        static SoundEffectInstance currentVoice;

        /// <summary>
        /// Three instances let up to three pops overlap; when all three are playing, pop3 is
        /// replayed.
        /// </summary>
        static SoundEffectInstance pop1;
        static SoundEffectInstance pop2;
        static SoundEffectInstance pop3;

        /// <summary>
        /// Derived from sheet sizes in load.
        /// </summary>
        static int frameHeight;
        static int specialFrameWidth;
        static int bubbleFrameWidth;
        static int bubbleFrameHeight;

        /// <summary>
        /// Pixels moved per axis per move call, so sliding speed follows the call rate, not elapsed
        /// time.
        /// </summary>
        static float velocity = 2.5f;

        /// <summary>
        /// Milliseconds between wobble steps while moving, also reused as the frame time of the
        /// destruction animation.
        /// </summary>
        float movementAnimationSpeed = 32;
        float movementTimer;

        float animationTimer;
        float specialAnimationTimer;

        /// <summary>
        /// Glow and fade steps. Both divide 255 (51 × 5 and 15 × 17), so a colour starting at full
        /// alpha lands exactly on 0 going down and exactly on 255 coming back up; fadeFactor2 also
        /// paces the score fade.
        /// </summary>
        static byte fadeFactor1 = 5;
        static byte fadeFactor2 = 17;

        /// <summary>
        /// Position and colour of the score text; its alpha running out ends the score stage.
        /// </summary>
        Vector2 pointsVect;
        Color pointsColor;

        /// <summary>
        /// Hits left on a black bubble (trap code 10 and up); each destruction while above 1
        /// removes one hit instead of popping it.
        /// </summary>
        int blackBubbleHealth;
        Vector2 blackBubbleHealthStringVect;
        Color blackBubbleHealthStringColor = Color.White;

        static float bubbleScale = 1.25f;
        /// <summary>
        /// Half the extra size of one bubble frame at bubbleScale, subtracted in draw so the
        /// enlarged bubble stays centred; an 80-pixel frame gives 80 × 0.25 / 2 = 10 pixels.
        /// </summary>
        static Vector2 bubbleScaleVect;

        /// <summary>
        /// Width of one monster frame, set by load; also the step used for bubble-trap frames.
        /// </summary>
        public static int frameWidth;

        /// <summary>
        /// Current frame within texture: X selects the column (animation frame), Y the row.
        /// </summary>
        Rectangle source;

        /// <summary>
        /// Current frame of the sparkle strip.
        /// </summary>
        Rectangle specialSource;

        /// <summary>
        /// Current frame of the trap bubble; Y picks the trap row, X advances while it bursts.
        /// </summary>
        Rectangle bubbleTrapSource;

        /// <summary>
        /// Bottom-centre of a frame, so rotation rocks the sprite on its base; draw adds it to the
        /// position so an unrotated sprite still has its top-left at currentPosition.
        /// </summary>
        Vector2 origin;

        Vector2 specialOrigin;

        /// <summary>
        /// Tilt in radians while sliding; rotateLeft gives the direction of the next 0.1 step.
        /// </summary>
        float rotation;
        bool rotateLeft;

        /// <summary>
        /// Idle animation runs only when set; frame is the column shown, 0–9.
        /// </summary>
        bool animate = true;
        int frame = 0;

        /// <summary>
        /// Stage in updateDestroy: 0 shaking before the pop, 1 playing burst frames, 2 floating the
        /// score.
        /// </summary>
        int destructionState = 0;

        Texture2D texture;

        Texture2D specialTexture;

        /// <summary>
        /// Type code chosen by reallocate or reallocateNext.
        /// </summary>
        public int index;

        /// <summary>
        /// 0 none; 1–6 and 9 bubble traps, 7 and 8 glowing specials with slow and fast pulse, 10 a
        /// multi-hit black bubble.
        /// </summary>
        public int specialIndex;

        /// <summary>
        /// 0 means no goo; cleared when the piece on it finishes bursting and either matches the
        /// floor kind or the floor is 7.
        /// </summary>
        public int floorIndex;

        /// <summary>
        /// Per-instance pulse step, copied from fadeFactor1 or fadeFactor2 by reallocate for
        /// specials 7 and 8.
        /// </summary>
        byte fadeFactor;
        Color floorColor;
        /// <summary>
        /// Top-left of the goo, centred on the home slot once in the constructor.
        /// </summary>
        Vector2 floorVect; 

        string points = "10";
        string blackBubbleHealthString = "10";

        /// <summary>
        /// Direction of the glow pulse: true while dimming, false while brightening.
        /// </summary>
        bool fade;

        /// <summary>
        /// specialColor is the current pulsing tint; specialColorBase is the kind's full colour,
        /// which the pulse climbs back to and the score text starts from.
        /// </summary>
        Color specialColor = Color.White;
        Color specialColorBase = Color.White;

        /// <summary>
        /// Home slot position; floor, score and hit-count text are placed relative to it, not to
        /// currentPosition.
        /// </summary>
        public Vector2 basePosition;

        /// <summary>
        /// Where the body is drawn; differs from basePosition while sliding or shaking.
        /// </summary>
        public Vector2 currentPosition;

        public Vector2 specialPosition;

        /// <summary>
        /// Set from the start of destruction until the score fade ends or a black bubble absorbs a
        /// hit; while set, destroyMonster and destroyMonsterPulse do nothing.
        /// </summary>
        public bool destroy;

        /// <summary>
        /// Milliseconds left in the current destruction stage or frame.
        /// </summary>
        float destructionTimer;

        /// <summary>
        /// Set by reallocate; trapping forces mobile off. Within this class only isTrapped is read.
        /// </summary>
        public bool destructable;
        public bool isTrapped;
        public bool mobile;

        /// <summary>
        /// Places the piece at its home slot and sizes its rectangles from the static frame sizes,
        /// so load must have run first.
        /// </summary>
        public Monster(Vector2 Position)
        {
            basePosition = Position;
            currentPosition = basePosition;

            // Centres the sparkle frame on the slot, using frameWidth for both axes.
            specialPosition.X = currentPosition.X + frameWidth / 2 - specialFrameWidth / 2;
            specialPosition.Y = currentPosition.Y + frameWidth / 2 - specialFrameWidth / 2;

            source = new Rectangle(0, 0, frameWidth, frameHeight);

            origin.X = source.Width / 2;
            origin.Y = source.Height;


            specialSource = new Rectangle(0, 0, specialFrameWidth, specialSparkle.Height);
            specialOrigin.X = specialSource.Width / 2;
            specialOrigin.Y = specialSource.Height;           

            bubbleTrapSource = new Rectangle(0, 0, bubbleFrameWidth, bubbleFrameHeight);

            resetPointsPosition();

            floorVect.X = basePosition.X + source.Width / 2 - floor.Width / 2;
            floorVect.Y = basePosition.Y + source.Height / 2 - floor.Height / 2;

        }

        /// <summary>
        /// Loads the shared content and derives frame sizes from the sheets: monster sheets have
        /// ten columns, sparkle four, bubbles five by ten; an 800-pixel monster sheet gives
        /// frameWidth 80.
        /// </summary>
        public static void load(ContentManager Content)
        {
            monster1 = Content.Load<Texture2D>("Monsters/monster1"); frameWidth = monster1.Width / 10; frameHeight = monster1.Height / 1;
            monster2 = Content.Load<Texture2D>("Monsters/monster2");
            monster3 = Content.Load<Texture2D>("Monsters/monster3");
            monster4 = Content.Load<Texture2D>("Monsters/monster4");
            monster5 = Content.Load<Texture2D>("Monsters/monster5");
            monster6 = Content.Load<Texture2D>("Monsters/monster6");

            stoneBlock = Content.Load<Texture2D>("Monsters/stoneBlock");

            monster1Outline = Content.Load<Texture2D>("Monsters/monster1Outline4");
            monster2Outline = Content.Load<Texture2D>("Monsters/monster2Outline4");
            monster3Outline = Content.Load<Texture2D>("Monsters/monster3Outline4");
            monster4Outline = Content.Load<Texture2D>("Monsters/monster4Outline4");
            monster5Outline = Content.Load<Texture2D>("Monsters/monster5Outline4");
            monster6Outline = Content.Load<Texture2D>("Monsters/monster6Outline4");

            specialSparkle = Content.Load<Texture2D>("Monsters/specialSparkle"); specialFrameWidth = specialSparkle.Width / 4;

            voices[0] = Content.Load<SoundEffect>("SoundEffects/monster1").CreateInstance();
            voices[1] = Content.Load<SoundEffect>("SoundEffects/monster2").CreateInstance();
            voices[2] = Content.Load<SoundEffect>("SoundEffects/monster3").CreateInstance();

            // Gives destroyMonster a voice instance to check before any voice has played.
            currentVoice = voices[0];

            pop1 = Content.Load<SoundEffect>("SoundEffects/pop1").CreateInstance();
            pop2 = Content.Load<SoundEffect>("SoundEffects/pop2").CreateInstance();
            pop3 = Content.Load<SoundEffect>("SoundEffects/pop3").CreateInstance();

            bubbles = Content.Load<Texture2D>("Monsters/bubbles"); bubbleFrameWidth = bubbles.Width / 5; bubbleFrameHeight = bubbles.Height / 10;

            // Must follow the bubble frame sizes computed just above.
            bubbleScaleVect = new Vector2(bubbleFrameWidth * (bubbleScale - 1f), bubbleFrameHeight * (bubbleScale - 1f)) / 2f;

            floor = Content.Load<Texture2D>("Monsters/goo");

        }

        /// <summary>
        /// Swaps only the kind and art and resets frame and tilt; flags, position, special and trap
        /// state stay as they were. Type 0 and types 7 and 8 keep the previous texture.
        /// </summary>
        public void reallocateNext(int type)
        {
            index = type;

            switch (index)
            {
                case 0:
                    break;

                case 1:
                    texture = monster1;
                    specialTexture = monster1Outline;
                    break;

                case 2:
                    texture = monster2;
                    specialTexture = monster2Outline;
                    break;

                case 3:
                    texture = monster3;
                    specialTexture = monster3Outline;
                    break;

                case 4:
                    texture = monster4;
                    specialTexture = monster4Outline;
                    break;

                case 5:
                    texture = monster5;
                    specialTexture = monster5Outline;
                    break;

                case 6:
                    texture = monster6;
                    specialTexture = monster6Outline;
                    break;
            }

            source.X = 0;
            source.Y = 0;
            rotation = 0;

        }

        /// <summary>
        /// Refills this object in place: the type sets art and flags, then specialType is applied
        /// over them. Position sets only currentPosition, so a later move slides the piece from
        /// there to basePosition.
        /// </summary>
        public void reallocate(int type, int specialType, Vector2 Position)
        {
            index = type;

            switch (index)
            {
                // Empty slot: draw skips it because index is 0.
                case 0:
                    animate = false;
                    mobile = false;
                    destructable = false;
                    isTrapped = false;
                    break;

                case 1:
                    texture = monster1;
                    // Each kind's glow colour also becomes its score text colour in updateDestroy.
                    specialTexture = monster1Outline; specialColorBase = Color.Violet;
                    specialColor = specialColorBase;
                    animate = true;
                    mobile = true;
                    destructable = true;
                    isTrapped = false;
                    break;

                case 2:
                    texture = monster2;
                    specialTexture = monster2Outline;           specialColorBase = Color.LightGreen;
                    specialColor = specialColorBase;
                    animate = true;
                    mobile = true;
                    destructable = true;
                    isTrapped = false;
                    break;

                case 3:
                    texture = monster3;
                    specialTexture = monster3Outline;           specialColorBase = Color.Red;
                    specialColor = specialColorBase;
                    animate = true;
                    mobile = true;
                    destructable = true;
                    isTrapped = false;
                    break;

                case 4:
                    texture = monster4;
                    specialTexture = monster4Outline;           specialColorBase = Color.Orange;
                    specialColor = specialColorBase;
                    animate = true;
                    mobile = true;
                    destructable = true;
                    isTrapped = false;
                    break;

                case 5:
                    texture = monster5;
                    specialTexture = monster5Outline;           specialColorBase = Color.Yellow;
                    specialColor = specialColorBase;
                    animate = true;
                    mobile = true;
                    destructable = true;
                    isTrapped = false;
                    break;

                case 6:
                    texture = monster6;
                    specialTexture = monster6Outline;           specialColorBase = Color.Blue;
                    specialColor = specialColorBase;
                    animate = true;
                    mobile = true;
                    destructable = true;
                    isTrapped = false;
                    break;

                // Fixed stone, first frame of the stone sheet.
                case 7:
                    texture = stoneBlock;
                    source.X = 0;
                    animate = false;
                    mobile = false;
                    destructable = false;
                    isTrapped = false;
                    break;

                // Breakable stone, second frame of the stone sheet.
                case 8:
                    texture = stoneBlock;
                    source.X = frameWidth;
                    animate = false;
                    mobile = false;
                    destructable = true;
                    isTrapped = false;
                    break;

            }

            // Monsters start on frame 0 of row 0; stone kinds keep the column set in the switch.
            if (index < 7)
            {
                source.X = 0;
                source.Y = 0;
            }

            rotation = 0;

            currentPosition = Position;
            
            specialPosition.X = currentPosition.X + frameWidth / 2 - specialFrameWidth / 2;
            specialPosition.Y = currentPosition.Y + frameWidth / 2 - specialFrameWidth / 2;

            specialIndex = specialType;

            if (specialIndex > 0)
            {
                // Every special code except 7 and 8 traps the piece in a bubble and pins it in
                // place.
                if (specialIndex != 7 && specialIndex != 8)
                {
                    mobile = false;
                    isTrapped = true;
                    bubbleTrapSource.X = 0;
                }

                // Codes 1–6 and 9 pick bubble rows 0–6; 7 and 8 only choose the glow speed and do
                // not trap.
                switch (specialIndex)
                {
                    case 1:
                        bubbleTrapSource.Y = 0;
                        break;
                    case 2:
                        bubbleTrapSource.Y = bubbleFrameHeight;
                        break;
                    case 3:
                        bubbleTrapSource.Y = bubbleFrameHeight * 2;
                        break;
                    case 4:
                        bubbleTrapSource.Y = bubbleFrameHeight * 3;
                        break;
                    case 5:
                        bubbleTrapSource.Y = bubbleFrameHeight * 4;
                        break;
                    case 6:
                        bubbleTrapSource.Y = bubbleFrameHeight * 5;
                        break;
                    case 7:
                        fadeFactor = fadeFactor1;
                        break;
                    case 8:
                        fadeFactor = fadeFactor2;
                        break;
                    case 9:
                        bubbleTrapSource.Y = bubbleFrameHeight * 6;
                        break;
                }

                // Codes 10 and up all mean a black bubble with specialType − 9 hits, folded to 10:
                // specialType 12 gives 3 hits on row 7.
                if (specialIndex >= 10)
                {
                    bubbleTrapSource.Y = bubbleFrameHeight * 7;
                    blackBubbleHealth = specialIndex - 9;
                    resetblackBubbleHealthPosition();
                    specialIndex = 10;
                }
            }
        }

        /// <summary>
        /// Records the goo kind and tint; 0 keeps the old tint but drawFloor then skips it, and
        /// values above 7 keep whatever colour was set before.
        /// </summary>
        public void setFloor(int FloorIndex)
        {
            floorIndex = FloorIndex;

            switch (floorIndex)
            {
                case 0:
                    break;

                case 1:
                    floorColor = Color.Yellow;
                    break;

                case 2:
                    floorColor = Color.Red;
                    break;

                case 3:
                    floorColor = Color.Green;
                    break;

                case 4:
                    floorColor = Color.Blue;
                    break;

                case 5:
                    floorColor = Color.Purple;
                    break;

                case 6:
                    floorColor = Color.Orange;
                    break;

                case 7:
                    floorColor = new Color(65,65,65);
                    break;
            }
        }

        /// <summary>
        /// Clears to an empty slot at home with no special; the floor is left as it is.
        /// </summary>
        public void empty()
        {
            reallocate(0, 0, basePosition);
        }

        /// <summary>
        /// Centres the score text on the home slot, using source.Width for both axes.
        /// </summary>
        private void resetPointsPosition()
        {
            pointsVect = Game1.font1.MeasureString(points);
            pointsVect.X = basePosition.X + source.Width / 2 - pointsVect.X / 2;
            pointsVect.Y = basePosition.Y + source.Width / 2 - pointsVect.Y / 2;
        }

        /// <summary>
        /// Rebuilds the hit-count text, centred horizontally with its top at the slot's vertical
        /// middle.
        /// </summary>
        private void resetblackBubbleHealthPosition()
        {
            blackBubbleHealthString = blackBubbleHealth.ToString();
            blackBubbleHealthStringVect = Game1.font1.MeasureString(blackBubbleHealthString);
            blackBubbleHealthStringVect.X = basePosition.X + source.Width / 2 - blackBubbleHealthStringVect.X / 2;
            blackBubbleHealthStringVect.Y = basePosition.Y + source.Height / 2;
        }

        /// <summary>
        /// Steps currentPosition toward basePosition by velocity on each axis and rocks the sprite
        /// while travelling. Returns true while travelling and false once within one step, after
        /// snapping home and levelling the tilt. A piece 10 pixels off on X takes three calls:
        /// distances 7.5, then 5, then 2.5, which snaps.
        /// </summary>
        public bool move(GameTime gameTime)
        {
            if (currentPosition.X < basePosition.X)
            {
                currentPosition.X += velocity;
            }
            else if (currentPosition.X > basePosition.X)
            {
                currentPosition.X -= velocity;
            }

            if (currentPosition.Y > basePosition.Y)
            {
                currentPosition.Y -= velocity;
            }
            else if (currentPosition.Y < basePosition.Y)
            {
                currentPosition.Y += velocity;
            }

            specialPosition.X = currentPosition.X + frameWidth / 2 - specialFrameWidth / 2;
            specialPosition.Y = currentPosition.Y + frameWidth / 2 - specialFrameWidth / 2;

            // Checked after stepping, so a leftover shorter than one step, such as 0.5, snaps
            // instead of overshooting back and forth.
            if(Math.Abs((currentPosition - basePosition).Length()) <= velocity)
            {
                rotation = 0;
                currentPosition = basePosition;
                specialPosition.X = currentPosition.X + frameWidth / 2 - specialFrameWidth / 2;
                specialPosition.Y = currentPosition.Y + frameWidth / 2 - specialFrameWidth / 2;
                return false;
            }

            // Every 32 ms the tilt moves 0.1 radians, bouncing between about −0.2 and +0.2; adding
            // the interval rather than assigning it carries leftover time into the next step.
            movementTimer -= gameTime.ElapsedGameTime.Milliseconds;

            if (movementTimer <= 0)
            {
                movementTimer += movementAnimationSpeed;
                
                if (rotateLeft)
                {
                    rotation += 0.1f;

                    if (rotation >= 0.2f)
                    {
                        rotateLeft = false;
                    }
                }
                else
                {
                    rotation -= 0.1f;

                    if (rotation <= -0.2f)
                    {
                        rotateLeft = true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Starts destruction after a random 500–1499 ms shake and returns true; if destruction is
        /// already under way it changes nothing and returns false.
        /// </summary>
        public bool destroyMonster()
        {
            if (!destroy)
            {
                destructionState = 0;
                destructionTimer = random.Next(500, 1500);
                destroy = true;
                // Picks a voice only when the shared one has stopped, so simultaneous destructions
                // do not stack voices.
                if (currentVoice.State == SoundState.Stopped)
                {
                    currentVoice = voices[random.Next(0, 3)];
                    currentVoice.Play();
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same as destroyMonster, but with a fixed 256 ms shake.
        /// </summary>
        public bool destroyMonsterPulse()
        {
            if (!destroy)
            {
                destructionState = 0;
                destructionTimer = 16 * 16;
                destroy = true;
                if (currentVoice.State == SoundState.Stopped)
                {
                    currentVoice = voices[random.Next(0, 3)];
                    currentVoice.Play();
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Advances destruction by one frame. Returns 0 when idle, 2 on the one frame where the
        /// shake ends, and 1 on every other frame while destroy is set. State 0 shakes in place,
        /// state 1 plays burst frames every 32 ms, and state 2 floats and fades the score.
        /// </summary>
        public int updateDestroy(GameTime gameTime)
        {
            int returnValue = 0;

            if (destroy)
            {
                returnValue = 1;

                switch (destructionState)
                {
                    case 0:
                        destructionTimer -= gameTime.ElapsedGameTime.Milliseconds;


                        if (destructionTimer <= 0)
                        {
                            // A breakable stone skips the sound and texture swap and plays the
                            // rest of its own sheet in state 1.
                            if (index == 8)
                            {
                                destructionTimer = movementAnimationSpeed;
                                destructionState++;
                                returnValue = 2;
                            }
                            else
                            {
                                destructionTimer = movementAnimationSpeed;
                                destructionState++;

                                // A free monster's body is replaced by its bursting frames on the
                                // bubbles sheet; a trapped one keeps its body, and its bubble
                                // bursts instead.
                                if (!isTrapped)
                                {
                                    texture = bubbles;
                                    source.X = bubbleFrameHeight;
                                    source.Y = frameHeight * (index - 1);
                                }

                                // Uses the first pop that is not playing, so up to three pops
                                // overlap; pitch is picked from 0.0 to 0.9.
                                if (pop1.State != SoundState.Playing)
                                {
                                    pop1.Pitch = random.Next(0, 10) / 10f;
                                    pop1.Play();
                                }
                                else if (pop2.State != SoundState.Playing)
                                {
                                    pop2.Pitch = random.Next(0, 10) / 10f;
                                    pop2.Play();
                                }
                                else
                                {
                                    pop3.Pitch = random.Next(0, 10) / 10f;
                                    pop3.Play();
                                }

                                returnValue = 2;
                            }
                        }
                        else
                        {
                            // Jitters up to 3 pixels either way around home; Next's upper bound is
                            // exclusive, so the range is −3 to 3.
                            currentPosition.X = basePosition.X + random.Next(-3, 4);
                            currentPosition.Y = basePosition.Y + random.Next(-3, 4);
                            specialPosition.X = currentPosition.X + frameWidth / 2 - specialFrameWidth / 2;
                            specialPosition.Y = currentPosition.Y + frameWidth / 2 - specialFrameWidth / 2;
                        }
                        break;

                    case 1:
                        destructionTimer -= gameTime.ElapsedGameTime.Milliseconds;

                        if (destructionTimer <= 0)
                        {
                            destructionTimer = movementAnimationSpeed;

                            if (isTrapped)
                            {
                                // A black bubble with hits to spare loses one and ends destruction
                                // here without reaching state 2, so the piece stays trapped; on
                                // its last hit it bursts like the others below.
                                if (specialIndex == 10 && blackBubbleHealth > 1)
                                {
                                    currentPosition = basePosition;
                                    rotation = 0;

                                    blackBubbleHealth--;
                                    resetblackBubbleHealthPosition();
                                    
                                    destroy = false;
                                }
                                else
                                {
                                    // Steps the bubble along its row; once past the sheet's right
                                    // edge the monster is freed but stays in the slot, and its
                                    // score starts.
                                    bubbleTrapSource.X += frameWidth;

                                    if (bubbleTrapSource.Right > bubbles.Bounds.Right)
                                    {
                                        pointsColor = specialColorBase;
                                        resetPointsPosition();

                                        destructionState++;
                                        mobile = true;
                                        isTrapped = false;
                                        specialIndex = 0;
                                        currentPosition = basePosition;
                                        rotation = 0;
                                    }
                                }
                            }
                            else
                            {
                                // Steps through the burst frames; once past the texture's right
                                // edge the slot is emptied.
                                source.X += frameWidth;

                                if (source.Right > texture.Bounds.Right)
                                {
                                    pointsColor = specialColorBase;
                                    resetPointsPosition();

                                    destructionState++;

                                    // Must run before reallocate, which sets index to 0 and would
                                    // make the kind comparison fail.
                                    if (floorIndex > 0)
                                    {
                                        if (floorIndex == index || floorIndex == 7)
                                        {
                                            floorIndex = 0;
                                        }
                                    }

                                    // reallocate leaves destroy and destructionState alone, so the
                                    // emptied slot still runs state 2 and drawPoints shows the
                                    // score.
                                    reallocate(0, 0, basePosition);
                                }
                            }
                        }
                        break;

                    case 2:
                        // Each call lifts the text one pixel and dims it by 17; from full alpha
                        // that takes 15 calls to reach 0, and then 0 < 17 ends destruction.
                        if (pointsColor.A >= fadeFactor2)
                        {
                            pointsVect.Y--;
                            pointsColor.A -= fadeFactor2;

                            if (pointsColor.R >= fadeFactor2)
                            {
                                pointsColor.R -= fadeFactor2;
                            }
                            else
                            {
                                pointsColor.R = 0;
                            }

                            if (pointsColor.G >= fadeFactor2)
                            {
                                pointsColor.G -= fadeFactor2;
                            }
                            else
                            {
                                pointsColor.G = 0;
                            }

                            if (pointsColor.B >= fadeFactor2)
                            {
                                pointsColor.B -= fadeFactor2;
                            }
                            else
                            {
                                pointsColor.B = 0;
                            }
                        }
                        else
                        {
                            destroy = false;
                        }
                        break;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Runs the idle pose cycle, the special glow and the sparkle, all only while animate is
        /// set.
        /// </summary>
        public void updateAnimation(GameTime gameTime)
        {
            if (animate)
            {
                animationTimer -= gameTime.ElapsedGameTime.Milliseconds;

                if (animationTimer <= 0)
                {
                    // Frame 1 is a brief in-between pose; after it, half the time frame 0 and
                    // otherwise one of 2–6 is held for 500–2499 ms.
                    if (frame == 1)
                    {
                        if (random.Next(0, 2) == 0)
                        {
                            frame = 0;
                        }
                        else
                        {
                            frame = random.Next(2, 7);
                        }

                        animationTimer = random.Next(500, 2500);
                    }
                    else if (frame >= 6)
                    {
                        frame++;

                        if (frame >= 10)
                            frame = random.Next(0, 10) == 0? 1 : 7;

                        animationTimer = 80;
                    }
                    else
                    {
                        // After a held 0 or 2–5 pose, frame 1 shows for 160 ms.
                        frame = 1;
                        animationTimer = 160;
                    }

                    source.X = frame * frameWidth;
                }

                // Runs for trapped pieces too, though draw shows the glow only when untrapped.
                if (specialIndex > 0)
                {
                    if (fade)
                    {
                        // Dims alpha and each channel by fadeFactor, clamping channels at 0; once
                        // alpha is below one step the direction flips.
                        if (specialColor.A >= fadeFactor)
                        {
                            specialColor.A -= fadeFactor;

                            if (specialColor.R >= fadeFactor)
                            {
                                specialColor.R -= fadeFactor;
                            }
                            else
                            {
                                specialColor.R = 0;
                            }

                            if (specialColor.G >= fadeFactor)
                            {
                                specialColor.G -= fadeFactor;
                            }
                            else
                            {
                                specialColor.G = 0;
                            }

                            if (specialColor.B >= fadeFactor)
                            {
                                specialColor.B -= fadeFactor;
                            }
                            else
                            {
                                specialColor.B = 0;
                            }
                        }
                        else
                        {
                            fade = false;
                        }
                    }
                    else
                    {
                        // Brightens alpha; each channel climbs and is set to the kind's base
                        // colour once it reaches or passes it.
                        if (specialColor.A < 255)
                        {
                            specialColor.A += fadeFactor;

                            if (specialColor.R < specialColorBase.R)
                            {
                                specialColor.R += fadeFactor;
                            }
                            else
                            {
                                specialColor.R = specialColorBase.R;
                            }

                            if (specialColor.G < specialColorBase.G)
                            {
                                specialColor.G += fadeFactor;
                            }
                            else
                            {
                                specialColor.G = specialColorBase.G;
                            }

                            if (specialColor.B < specialColorBase.B)
                            {
                                specialColor.B += fadeFactor;
                            }
                            else
                            {
                                specialColor.B = specialColorBase.B;
                            }
                        }
                        else
                        {
                            fade = true;
                        }
                    }


                    specialAnimationTimer -= gameTime.ElapsedGameTime.Milliseconds;

                    // Sparkle advances every 64 ms through its four frames and wraps to the first.
                    if (specialAnimationTimer <= 0)
                    {
                        specialAnimationTimer = 64;

                        specialSource.X += specialFrameWidth;

                        if (specialSource.Right > specialSparkle.Width)
                        {
                            specialSource.X = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws nothing for an empty slot. Layers are sparkle behind, then body, then the tinted
        /// outline; a trapped piece shows its bubble over the body instead of the glow.
        /// </summary>
        public void draw(SpriteBatch spriteBatch)
        {
            if (index > 0)
            {
                if (specialIndex > 0 && !isTrapped)
                {
                    spriteBatch.Draw(specialSparkle, specialPosition + specialOrigin, specialSource, Color.White, rotation, specialOrigin, 1, 0, 0);
                }

                spriteBatch.Draw(texture, currentPosition + origin, source, Color.White, rotation, origin, 1, 0, 0);

                if (specialIndex > 0 && !isTrapped)
                {
                    spriteBatch.Draw(specialTexture, currentPosition + origin, source, specialColor, rotation, origin, 1, 0, 0);
                }

                if (isTrapped)
                {
                    // Scaled about origin × bubbleScale, then shifted back by bubbleScaleVect so
                    // the larger bubble stays centred on the body and tilts with it.
                    spriteBatch.Draw(bubbles, currentPosition - bubbleScaleVect + origin * bubbleScale, bubbleTrapSource, Color.White, rotation, origin, bubbleScale, 0, 0);
                    if (specialIndex == 10)
                    {
                        spriteBatch.DrawString(Game1.font1, blackBubbleHealthString, blackBubbleHealthStringVect, blackBubbleHealthStringColor);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the tinted goo at its fixed spot on the home slot; floorIndex 0 means none.
        /// </summary>
        public void drawFloor(SpriteBatch spriteBatch)
        {
            if (floorIndex > 0)
            {
                spriteBatch.Draw(floor, floorVect, floorColor);
            }
        }

        /// <summary>
        /// Shows the score only during destruction and while the text has not faded; pointsColor
        /// starts zeroed, so nothing shows before state 1 first assigns it.
        /// </summary>
        public void drawPoints(SpriteBatch spriteBatch)
        {
            if (destroy && pointsColor.A > 0)
            {
                spriteBatch.DrawString(Game1.font1, points, pointsVect, pointsColor);
            }
        }
    }
}
