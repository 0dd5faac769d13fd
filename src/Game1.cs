/*
 * Runs the game as a state machine of screens. Update first advances the online sync component,
 * then retries queued saves, watches the system guide for closing and a changed host, and finishes
 * any pending purchase prompt; only when none of these apply does it read controller input and
 * dispatch on the static state. Draw dispatches on the same state to paint the matching screen.
 * Storage loads and saves run on background threads, and every thread start here first sets the
 * shared accessStorage flag. Setup is a sequence of steps that advances one step per frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using MyFirstLibrary;
using System.Threading;

namespace Sliding_Threes
{
    public class Game1 : Game
    {
        #region variables

        //render
        public const int numberScoreBoards = 2;
        /// <summary>
        /// Used together with numberScoreBoards to build an empty score container when setup finds
        /// no shared storage device.
        /// </summary>
        public const int scoresPerBoard = 10000;
        public const int scoresBoardVersion = 0;
        /// <summary>
        /// Static so other classes can read the viewport, as SelectingGame does when it lays out
        /// its menu text.
        /// </summary>
        public static GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// Shared storage helper. Its save and load methods are used as thread entry points, and
        /// setup and the guide check read and reset its deviceForAll and deviceForOne fields.
        /// </summary>
        public static Storage storage = new Storage();

        //master
        public static OnlineDataSyncManager onlineDataSyncManager;
        /// <summary>
        /// True while a storage thread is expected to run. Setup steps 3 and 7, and the queued
        /// saves in Update, wait for it to turn false before they go on.
        /// </summary>
        public static bool accessStorage = false;
        /// <summary>
        /// Set when a high-score save is asked for while storage is busy, so that Update can retry
        /// it on a later frame.
        /// </summary>
        public static bool requestHighScoreSave = false;
        /// <summary>
        /// Same as requestHighScoreSave, but for player progress.
        /// </summary>
        public static bool requestPlayerDataSave = false;
        /// <summary>
        /// Set together with either request flag. Update clears it only once no save remains
        /// queued.
        /// </summary>
        public static bool storageRequest = false;

        //ui objects
        public static HighScoresDisplay highScoresUI;
        WordStretcher wordstretcher = new WordStretcher();
        public static MonsterTopScoreContainer globalScoreBoards;
        public static ButtonKey buttonKey;
        SaveIcon saveIcon;
        /// <summary>
        /// Remembers that the guide was open, so the first frame after it closes can check whether
        /// the host gamer changed.
        /// </summary>
        static bool guideCheck = false;
        /// <summary>
        /// True from the moment the purchase prompt opens until its answer has been handled. While
        /// it is set, Update skips menu input and the state dispatch.
        /// </summary>
        static bool waitingResult = false;
        /// <summary>
        /// Set when the prompt is answered with its first button. Later frames then wait for the
        /// guide to close before they open the marketplace.
        /// </summary>
        static bool showMarketPlace = false;

        //fonts
        public static SpriteFont font1;
        public static SpriteFont font2;
        SpriteFont catalogFont;
        public static SoundEffectInstance beep;
        public static ControllingPlayers controllingPlayers;

        //mentuing
        public static State state = State.logo;
        LogoScreen logoScreen;
        static StandardTitle title;
        Texture2D titleTexture;
        StandardExtraMenu extras;
        public static StandardOptions options;

        //main game objects
        SelectingGame selectingGame;
        public static Gameplay gameplay;
        public static WorldMap worldMap;

        //game textures
        Texture2D background;
        Texture2D monsterTitle;

        //songs
        Song track1, track2;

        public enum State
        {
            logo,
            advert,
            closingSyncManager,
            title,
            setup,
            options,
            extras,
            highscores,
            selectingGame,
            worldMap,
            playingGame,
            exiting
        }

        #endregion

        /// <summary>
        /// Asks for a 1280x720 back buffer. The gamer services component is what makes the Guide
        /// and the signed-in gamer lists used throughout this class work.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "Content";
            Components.Add(new GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            // Added as a component before base.Initialize so it is initialised along with the
            // other components. Update also calls it explicitly at the start of every frame.
            onlineDataSyncManager = new OnlineDataSyncManager(0, this);
            Components.Add(onlineDataSyncManager);

            base.Initialize();
        }

        protected override void LoadContent()
        {
            //sound effects
            beep = Content.Load<SoundEffect>("SoundEffects/beep2").CreateInstance();

            //mapping
            titleTexture = Content.Load<Texture2D>("prototypeLogo3");
            spriteBatch = new SpriteBatch(GraphicsDevice);
            font1 = Content.Load<SpriteFont>("SpriteFont1");
            font2 = Content.Load<SpriteFont>("SpriteFont3");
            catalogFont = Content.Load<SpriteFont>("SpriteFont2");
            // Logo is centred on the viewport at scale 1.
            logoScreen = new LogoScreen(Content.Load<Texture2D>("prototypeLogo3"), new Vector2(graphics.GraphicsDevice.Viewport.Bounds.Center.X, graphics.GraphicsDevice.Viewport.Bounds.Center.Y), 1.0f);
            // The title, options and extras menus share one WordStretcher and the same beep
            // effect; each then sets its unselected text colour to black.
            title = new StandardTitle(font1, 1.0f, GraphicsDevice.Viewport.Bounds, Content.Load<SoundEffect>("SoundEffects/beep2"),wordstretcher);
            title.changeUnselectedColor = Color.Black;
            options = new StandardOptions(font1, 1.0f, GraphicsDevice.Viewport.Bounds, Content.Load<SoundEffect>("SoundEffects/beep2"), 50, 50, wordstretcher);
            options.changeUnselectedColor = Color.Black;
            extras = new StandardExtraMenu(font1, 1.0f, GraphicsDevice.Viewport.Bounds, Content.Load<SoundEffect>("SoundEffects/beep2"), Content.Load<Texture2D>("DinoraBoxArt"), Content.Load<Texture2D>("UDWBoxArt"), Content.Load<Texture2D>("FFTBoxArt"), Content.Load<Texture2D>("littleFlappersBoxArt"), wordstretcher, catalogFont);
            extras.setTellFriendsMessage("Check out 'Match-a-Monster' on the XBLIG marketplace, its awesome.");
            extras.changeUnselectedColor = Color.Black;
            string[] creditDesign = new string[]
            {
               "CREDITS",
               "GAME DESIGN, PROGRAMMING AND ART",
               "JAMIE CARTER"
            },
                        creditSFX = new string[]
            {
                "SOUND EFFECTS",
                "http://www.freesfx.co.uk"
            },
                        creditSong = new string[]
            {
                "'Monkeys Spinning Monkeys'",
                "by Kevin MacLeod (incompetech.com)",
                "Licensed under Creative Commons:",
                "By Attribution 3.0",
                "http://creativecommons.org/licenses/by/3.0/"
            },
                        creditPlayTest = new string[]
            {
                "PLAY TESTERS",
                "SAM RIVERS",
                "ROBIN GRAY",
                "CHRIS LANE"
            };
            // Each list becomes one block of the credits, in the order given.
            extras.credits.setUpCredits(new List<string>[]{
                new List<string>(creditDesign), new List<string>(creditSFX), new List<string>(creditSong), new List<string>(creditPlayTest)});
            controllingPlayers = new ControllingPlayers();
            Monster.load(Content);

            //game modes
            selectingGame = new SelectingGame();
            gameplay = new Gameplay(Content);
            worldMap = new WorldMap(Content);

            //songs
            track1 = Content.Load<Song>("Music/Montauk Point");
            track2 = Content.Load<Song>("Music/Monkeys");
            // The second track starts here and loops for the rest of the session.
            MediaPlayer.Play(track2);
            MediaPlayer.IsRepeating = true;

            //backgrounds
            background = Content.Load<Texture2D>("background");
            monsterTitle = Content.Load<Texture2D>("title");

            //highscorring
            highScoresUI = new HighScoresDisplay(catalogFont, 10, Content.Load<Texture2D>("HUD/highScoreTable"), Content.Load<Texture2D>("HUD/highScoreTableMonsters"));

            //overlays
            Texture2D texSaveIcon = Content.Load<Texture2D>("saveIcon");
            // Places the icon's bottom-right corner at 90% of the viewport width and height. For
            // example, a 64-pixel icon on 1280x720 is drawn at (1152-64, 648-64) = (1088, 584).
            saveIcon = new SaveIcon(texSaveIcon,new Vector2(graphics.GraphicsDevice.Viewport.Width*0.9f - texSaveIcon.Width, graphics.GraphicsDevice.Viewport.Height*0.9f - texSaveIcon.Height));
        }

        protected override void UnloadContent()
        {

        }
        

        #region update

        protected override void Update(GameTime gameTime)
        {
            // Runs every frame, even while the guide is open or a purchase prompt is pending.
            onlineDataSyncManager.Update(gameTime);

            //Storage manager check
            if (storageRequest)
            {
                // Queued saves are retried only when no storage thread is running. High scores go
                // first, so when both are queued the player data waits for a later frame in which
                // accessStorage is false again.
                if (!accessStorage)
                {
                    if (requestHighScoreSave)
                    {
                        saveHighScores();

                        // saveHighScores has just cleared its own request flag, so this only
                        // checks whether player data is still queued.
                        if (requestPlayerDataSave == false)
                        {
                            storageRequest = false;
                        }
                    }
                    else if (requestPlayerDataSave)
                    {
                        savePlayerData();

                        if (requestHighScoreSave == false)
                        {
                            storageRequest = false;
                        }
                    }
                }
            }

            //has the guide been opened?
            //checks if its visible first, then looks for it to close
            if (Guide.IsVisible)
            {
                // The guide blocks input, so this frame only records that it was seen open.
                guideCheck = true;

            }
            else if (guideCheck)
            {
                //did the host change?

                if (controllingPlayers.returnGamer[0] != Gamer.SignedInGamers[controllingPlayers.returnControllingPlayer[0]])
                {
                    // Runs when the gamer stored for the controlling index no longer matches
                    // whoever is signed in there now. The per-player device is dropped so that
                    // setup asks for one again, and the menus return to the splash screen, after
                    // the sync manager has stopped if it is running.
                    storage.deviceForOne = null;

                    if (onlineDataSyncManager.Enabled)
                    {
                        extras.catalog.randomiseAdvert();
                        // stop calls the delegate when it finishes. Until then the
                        // closingSyncManager state keeps drawing the loading display.
                        onlineDataSyncManager.stop(delegate() { returnToSplashScreen(); },false);
                        state = State.closingSyncManager;
                    }
                    else
                    {
                        returnToSplashScreen();
                    }
                    
                }

                // Cleared whether or not the host changed, so the check runs once for each time
                // the guide closes.
                guideCheck = false;
            }
            else
            {
                // A purchase prompt, and any marketplace display that follows it, blocks all menu
                // input until it is done.
                if (waitingResult)
                {
                    if (showMarketPlace)
                    {
                        waitToShowMarketPlace();
                    }
                    else
                    {
                        waitingForResult();
                    }
                }
                else
                {
                    //menu input
                    controllingPlayers.update();

                    //state select
                    switch (state)
                    {
                        case State.logo:
                            // Returns true once the logo screen has finished; the loading display
                            // is then centred before the advert starts.
                            if (logoScreen.update(gameTime))
                            {
                                extras.catalog.setupLoading(new Vector2(GraphicsDevice.Viewport.Bounds.Center.X, GraphicsDevice.Viewport.Bounds.Center.Y));
                                state = State.advert;
                            }
                            break;
                        // adTime starts at 5000 ms, and nothing in this class sets it again after
                        // it counts down. With 16 ms frames the advert lasts about 313 frames.
                        case State.advert:
                            //load advert for 5 seconds
                            adTime -= gameTime.ElapsedGameTime.Milliseconds;

                            if (adTime <= 0.0f)
                            {
                                state = State.title;
                            }
                            else
                            {
                                extras.catalog.updateLoading(gameTime);
                            }
                            break;
                        // Only animates the loading display. The state is left through the
                        // callback passed to stop.
                        case State.closingSyncManager:
                            extras.catalog.updateLoading(gameTime);
                            break;
                        case State.title:
                            // The return value is a menu code: 0 means nothing chosen, and the
                            // other values select the actions below.
                            switch (title.update(gameTime, controllingPlayers))
                            {
                                case 0:
                                    break;
                                // start sets the selectingGame state itself.
                                case 1:
                                    //play
                                    selectingGame.start();
                                    break;
                                case 2:
                                    //options
                                    state = State.options;
                                    break;
                                case 3:
                                    //extras
                                    state = State.extras;
                                    break;
                                case 4:
                                    // Exits at once only when the sync manager is neither running
                                    // nor stopping. Otherwise Exit is passed to stop and runs when
                                    // stopping completes.
                                    if (!onlineDataSyncManager.isStopping() && !onlineDataSyncManager.Enabled)
                                    {
                                        Exit();
                                    }
                                    else
                                    {
                                        onlineDataSyncManager.stop(delegate() { Exit(); },true);
                                    }

                                    // The exit display is shown while stop completes.
                                    extras.catalog.randomiseAdvert();
                                    state = State.exiting;
                                    break;
                                case 5:
                                    //setup states
                                    enterSetUp();
                                    break;
                                case 6:
                                    // Records the current gamer so that setup step 5 can tell
                                    // whether the profile changed. The return to the splash screen
                                    // happens here only while the sync manager is enabled.
                                    oldGamer = controllingPlayers.returnGamer[0];

                                    if (onlineDataSyncManager.Enabled)
                                    {
                                        extras.catalog.randomiseAdvert();
                                        onlineDataSyncManager.stop(delegate() { returnToSplashScreen(); }, false);
                                        state = State.closingSyncManager;
                                    }

                                    break;
                            }
                            break;
                        case State.options:
                            // Returns true when the player leaves options. The settings save
                            // starts only if no other storage thread is running.
                            if (options.update(gameTime, controllingPlayers))
                            {
                                //save Settings
                                if (!accessStorage)
                                {
                                    accessStorage = true;
                                    Thread saveSet = new Thread(storage.DoSaveGameOptions);
                                    saveSet.Start();
                                }
                                state = State.title;
                            }
                            break;
                        case State.extras:
                            if (extras.update(gameTime,controllingPlayers))
                            {
                                state = State.title;
                            }
                            break;
                        case State.setup:
                            // updateSetup advances one step per frame until it sets the title
                            // state.
                            updateSetup();
                            break;
                        case State.highscores:
                            // Leaving the high-score table goes back to game selection, not to the
                            // title.
                            if (highScoresUI.update(gameTime))
                            {
                                state = State.selectingGame;
                            }
                            break;
                        case State.selectingGame:
                            selectingGame.update();
                            break;
                        case State.worldMap:
                            worldMap.update(gameTime);
                            break;
                        case State.playingGame:
                            gameplay.update(gameTime);
                            break;
                        case State.exiting:
                            extras.catalog.updateLoading(gameTime);
                            break;
                    }
                }
            }

            // Driven by accessStorage on every frame, whichever state is active.
            saveIcon.update(accessStorage);

            base.Update(gameTime);
        }

        #endregion

        #region render

        protected override void Draw(GameTime gameTime)
        {
            // Cleared every frame, and the logo, advert and exiting screens clear again to black.
            GraphicsDevice.Clear(Color.CornflowerBlue);

            switch (state)
            {
                case State.logo:
                    GraphicsDevice.Clear(Color.Black);
                    logoScreen.draw(spriteBatch);
                    break;
                case State.advert:
                    GraphicsDevice.Clear(Color.Black);
                    extras.catalog.drawLoading(spriteBatch);
                    break;
                case State.closingSyncManager:
                    //background
                    spriteBatch.Begin();
                    spriteBatch.Draw(background, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    extras.catalog.drawLoading(spriteBatch);
                    break;
                case State.title:
                    //background
                    spriteBatch.Begin();
                    spriteBatch.Draw(background, Vector2.Zero, Color.White);
                    // The title graphic appears only on the main menu sub-state of the title
                    // screen.
                    if (title.getState == StandardTitle.State.mainMenu)
                    {
                        spriteBatch.Draw(monsterTitle, Vector2.Zero, Color.White);
                    }
                    spriteBatch.End();
                    title.draw(spriteBatch);
                    break;
                case State.options:
                    //background
                    spriteBatch.Begin();
                    spriteBatch.Draw(background, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    options.draw(spriteBatch);
                    break;
                case State.extras:
                    //background
                    spriteBatch.Begin();
                    spriteBatch.Draw(background, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    // The gameplay HUD's fader sits behind every extras page except the menu
                    // itself.
                    if (extras.getState != StandardExtraMenu.State.menu)
                    {
                        gameplay.hud.drawBackgroundFader(spriteBatch);
                    }

                    extras.draw(spriteBatch);
                    break;
                case State.setup:
                    //background
                    spriteBatch.Begin();
                    spriteBatch.Draw(background, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    break;
                case State.highscores:
                    //background
                    spriteBatch.Begin();
                    spriteBatch.Draw(background, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    gameplay.hud.drawBackgroundFader(spriteBatch);
                    highScoresUI.draw(spriteBatch);
                    break;
                case State.selectingGame:
                    //background
                    spriteBatch.Begin();
                    spriteBatch.Draw(background, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    selectingGame.draw(spriteBatch);
                    break;
                case State.worldMap:
                    spriteBatch.Begin();
                    spriteBatch.Draw(background, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    worldMap.draw(spriteBatch);
                    break;
                case State.playingGame:
                    spriteBatch.Begin();
                    spriteBatch.Draw(background, Vector2.Zero, Color.White);
                    spriteBatch.End();
                    gameplay.draw(spriteBatch);
                    break;
                case State.exiting:
                    GraphicsDevice.Clear(Color.Black);
                    extras.catalog.drawExiting(spriteBatch);
                    break;

            }

            // Drawn last so it appears on top of every screen.
            saveIcon.draw(spriteBatch);

            base.Draw(gameTime);
        }

        #endregion

        #region many methods 

        //purchase full version
        public static void setUpPush()
        {
            // Opens a two-button purchase prompt only when the guide is closed and no prompt is
            // pending. Update polls the async handle each frame. Exceptions from the guide are
            // swallowed, leaving waitingResult false so a later call can try again.
            if (!Guide.IsVisible)
            {
                if (!waitingResult)
                {
                    try
                    {
                        // Button 0, "BUY NOW", is the default.
                        result = Guide.BeginShowMessageBox("UNLOCK FULL GAME?","Purchase now for unrestricted access to challenge mode and enable global scoreboards.",new string[]{"BUY NOW", "CANCEL" }, 0,MessageBoxIcon.Alert,null,null);
                        waitingResult = true;
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Called each frame while a prompt is pending. An answer of 0 means the first button; any
        /// other answer, or a null result from dismissing the prompt, ends the wait because null ==
        /// 0 is false.
        /// </summary>
        private void waitingForResult()
        {
            if (result.IsCompleted)
            {
                int? resultValue = Guide.EndShowMessageBox(result);

                if (resultValue == 0)
                {
                    showMarketPlace = true;
                }
                else
                {
                    waitingResult = false;
                }
            }
        }

        /// <summary>
        /// The guide must have closed after the prompt before the marketplace can open. Both flags
        /// are cleared here, so whatever happens next, input resumes on the following frame.
        /// </summary>
        private void waitToShowMarketPlace()
        {
            if (!Guide.IsVisible)
            {
                waitingResult = false;
                showMarketPlace = false;

                SignedInGamer gamer = Gamer.SignedInGamers[controllingPlayers.returnControllingPlayer[0]];

                // Only a signed-in profile that may buy content gets the marketplace; any other
                // case shows a sign-in notice whose result is not polled.
                if (gamer != null && gamer.Privileges.AllowPurchaseContent)
                {
                    try
                    {
                        Guide.ShowMarketplace(controllingPlayers.returnControllingPlayer[0]);
                    }
                    catch (Exception)
                    {

                    }
                }
                else
                {
                    //show message that you need a sign in
                    try
                    {
                        Guide.BeginShowMessageBox("XBOX LIVE PROFILE REQUIRED", "You need to sign in with an appropriate Xbox Live profile in order to purchase.", new string[] { "OK" }, 0, MessageBoxIcon.Alert, null, null);
                    }
                    catch (Exception)
                    {

                    }

                }
            }
        }


        /// <summary>
        /// Handle of the pending purchase prompt, set by setUpPush and ended in waitingForResult.
        /// </summary>
        public static IAsyncResult result;
        #endregion

        #region return to a menu

        /// <summary>
        /// Public and static so it can be passed as the sync manager's stop callback and called
        /// without an instance.
        /// </summary>
        public static void returnToSplashScreen()
        {
            title.returnToSplashScreen();
            state = State.title;
        }

        /// <summary>
        /// Goes back to the title's main menu rather than to its splash screen.
        /// </summary>
        public static void returnToTitle()
        {
            title.returnToMainMenu();
            state = State.title;
        }

        #endregion

        #region save data

        /// <summary>
        /// Starts the save thread at once when storage is idle and clears the request flag first,
        /// so Update does not start the same save again. When storage is busy it queues the request
        /// for Update instead.
        /// </summary>
        public static void saveHighScores()
        {
            if (!(accessStorage))
            {
                requestHighScoreSave = false;
                accessStorage = true;
                Thread saveScore = new Thread(storage.saveHighScores);
                saveScore.Start();
            }
            else
            {
                storageRequest = true;
                requestHighScoreSave = true;
            }
        }

        /// <summary>
        /// Same pattern as saveHighScores, for player progress.
        /// </summary>
        public static void savePlayerData()
        {
            if (!(accessStorage))
            {
                requestPlayerDataSave = false;
                accessStorage = true;
                Thread saveProgress = new Thread(storage.DoSavePlayerData);
                saveProgress.Start();
            }
            else
            {
                storageRequest = true;
                requestPlayerDataSave = true;
            }
        }

        #endregion

        #region set ups
        //title things
        float adTime = 5000.0f;

        //setup things
        int setUpSelection = 0;
        /// <summary>
        /// Set when the title returns code 6 and compared in setup step 5.
        /// </summary>
        Gamer oldGamer;

        /// <summary>
        /// Always restarts the sequence at step 0.
        /// </summary>
        private void enterSetUp()
        {
            setUpSelection = 0;
            state = State.setup;
        }

        /// <summary>
        /// Steps 0 to 4 set up the shared device, high scores, options and online sync. Steps 5 to
        /// 7 set up the per-player device and progress, and step 8 returns to the title.
        /// </summary>
        private void updateSetup()
        {
            switch (setUpSelection)
            {
                // When a shared device is already connected, high-score loading is skipped and
                // setup goes straight to loading options.
                case 0:
                    //skips if content already loaded
                    if(storage.deviceForAll!=null && storage.deviceForAll.IsConnected)
                    {
                        setUpSelection = 2;
                    }
                    else
                    {
                        setUpSelection++;
                    }
                    break;
                case 1:
                    // This step repeats each frame until getStorageForAll returns true.
                    if (storage.getStorageForAll())
                    {
                        if (storage.deviceForAll != null && storage.deviceForAll.IsConnected)
                        {
                            //load score
                            if (globalScoreBoards == null)
                            {
                                // Scores are loaded only if none are in memory yet.
                                accessStorage = true;
                                Thread loadScore = new Thread(storage.loadHighScores);
                                loadScore.Start();
                            }
                            setUpSelection++;
                        }
                        else
                        {
                            if (globalScoreBoards == null)
                            {
                                // With no device, an empty container of 2 boards with 10000 scores
                                // each is used, and options loading is skipped by jumping to step
                                // 4.
                                globalScoreBoards = new MonsterTopScoreContainer(numberScoreBoards, scoresPerBoard);
                            }
                            setUpSelection = 4;
                        }
                    }
                    break;
                case 2:
                    //load game options
                    if (!accessStorage)
                    {
                        accessStorage = true;
                        Thread loadOptions = new Thread(storage.DoLoadGameOptions);
                        loadOptions.Start();
                        setUpSelection++;
                    }
                    break;
                case 3:
                    
                    // Waits until the options load has finished.
                    if (!accessStorage)
                    {
                        setUpSelection++;
                    }
                    break;
                case 4:


                    SignedInGamer g = Gamer.SignedInGamers[controllingPlayers.returnControllingPlayer[0]];
                    // Online sync starts only in the full game, for a profile signed in to the
                    // online service that may join online sessions. The step advances either way.
                    if (!Guide.IsTrialMode && g != null && g.IsSignedInToLive && g.Privileges.AllowOnlineSessions)
                    {
                        onlineDataSyncManager.start(g, globalScoreBoards);
                    }
                     setUpSelection++;
                    break;
                case 5:

                    // A changed profile drops the per-player device so that step 6 asks for one
                    // again.
                    if (controllingPlayers.returnGamer[0] != oldGamer)
                    {
                        storage.deviceForOne = null;
                    }

                    if (storage.deviceForOne != null && storage.deviceForOne.IsConnected)
                    {
                        // An already connected per-player device skips reloading progress.
                        setUpSelection = 8;
                    }
                    else
                    {
                        setUpSelection++;
                    }
                    break;
                case 6:
                    // Repeats each frame until getStorageForOne returns true. Player data is reset
                    // before loading, so the reset values stay in place when no device is
                    // connected.
                    if (storage.getStorageForOne())
                    {
                        worldMap.resetPlayerData();

                        if (storage.deviceForOne != null && storage.deviceForOne.IsConnected)
                        {
                            accessStorage = true;
                            Thread loadProgress = new Thread(storage.DoLoadPlayerData);
                            loadProgress.Start();
                        }
                        setUpSelection++;
                    }
                    break;
                case 7:
                    // Waits until the progress load has finished.
                    if (!accessStorage)
                    {
                        setUpSelection++;
                    }
                    break;
                case 8:
                    state = State.title;
                    break;

            }
            

        }
        #endregion
    }
}
