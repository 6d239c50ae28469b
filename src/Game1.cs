/*
 * Runs the game loop. LoadContent builds the avatar, buttons, textures and first level. Each
 * Update either counts down the intro text or, during play, turns a held left mouse button into
 * walking via the two buttons or into a particle burst toward the cursor. Particles touching
 * blocks heat them through Map.collisionCheck, and once every goal block is heated the game waits
 * 100 updates and loads the next level. Draw chooses the intro, play or ending screen from
 * introduction and gameEnded.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Ludum22
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
 
        Button rightButton;
        Button leftButton;
 
        Particle[] particles;
        Map map;
 
        Song music;
        SpriteFont font;
 
        Random rand = new Random();
 
        int wait;
 
        int currentLevel = 1;
        int introduction = 100;
        bool victory;
        bool gameEnded;
 
        MouseState mouseState;
 
        Avatar mAvatar;
 
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

 
            // 333333 ticks is 1/30 second, so each per-update count in this game is in thirtieths
            // of a second.
            TargetElapsedTime = TimeSpan.FromTicks(333333);
            InactiveSleepTime = TimeSpan.FromSeconds(1);
        }
 
        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // map must exist here because base.Initialize calls LoadContent, which loads the first
            // level into it.
            particles = new Particle[30];
 
            for (int i = 0; i < 30; ++i)
            {
                particles[i] = new Particle();
            }
 
            map = new Map();
 
            base.Initialize();
        }
 
        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
 
            mAvatar = new Avatar();
            mAvatar.LoadAnimations(Content);
 
            rightButton = new Button(740, 220);
            leftButton = new Button(7, 220);

            rightButton.loadContent("button/right", Content);
            leftButton.loadContent("button/left", Content);
 
            Particle.loadGraphics(Content);
 
            Block.loadContent(Content);
 
            map.loadLevel(mAvatar, "levels/level" + currentLevel + ".txt");
 
            music = Content.Load<Song>("clip11");
            // Starts the looping song only when nothing is already playing.
            if (MediaPlayer.State.Equals(MediaState.Stopped) || MediaPlayer.State.Equals(MediaState.Paused))
            {
                MediaPlayer.Play(music);
                MediaPlayer.IsRepeating = true;
            }
 
            font = Content.Load<SpriteFont>("SpriteFont1");
       }
 
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }
 
        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // introduction counts the updates left on the intro text, 100 being about 3.3 seconds.
            // After the game ends this branch returns on every update and the counter keeps
            // falling below 0; the ending screen does not depend on it.
            if (introduction > 0 || gameEnded)
            {
                introduction--;
                return;
            }
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            mouseState = Mouse.GetState();
            if (mouseState.LeftButton == ButtonState.Pressed)
            {
                Vector2 tl = new Vector2(mouseState.X, mouseState.Y);
                if (rightButton.pressed(tl))
                {
                    mAvatar.move(Avatar.Direction.Right, gameTime, map);
                }
                else if (leftButton.pressed(tl))
                {
                    mAvatar.move(Avatar.Direction.Left, gameTime, map);
                }
                else
                {
                    mAvatar.setAnimation(Avatar.MoveState.IdleState);
 
                    // The spread widens with cursor distance, measured from the avatar's top-left
                    // corner. At 120 pixels angleDeviation is 20, so each particle gets a random
                    // offset of -20 to 19 sixtieths of a radian. Under 6 pixels, Random.Next(0, 0)
                    // returns 0.
                    Vector2 dir = tl - mAvatar.position;
                    double angle = Math.Atan2(dir.Y, dir.X);
                    double angleDeviation = dir.Length() / 6;
                    // Each update with the button held restarts every particle at the avatar, so
                    // they only fly free after release.
                    foreach (Particle particle in particles)
                    {
                        particle.burst(mAvatar.position, angle + rand.Next(-(int)angleDeviation, (int)angleDeviation) / 60.0, 10);
                    }
                }
            }
            else
            {
                mAvatar.setAnimation(Avatar.MoveState.IdleState);
            }
            mAvatar.update(gameTime, map);
            map.update();
            // victory latches, so the 100-update wait starts once; the level changes when wait
            // reaches 0.
            if (map.checkVictory() && !victory)
            {
                victory = true;
                wait = 100;
            }
            if (victory)
            {
                wait--;
            }
 
            if (victory && wait == 0)
            {
                currentLevel++;
                // Levels 1 to 10 come from files; reaching 11 ends the game without loading
                // anything.
                if (currentLevel == 11)
                {
                    gameEnded = true;
                    return;
                }
                map.loadLevel(mAvatar, "levels/level" + currentLevel + ".txt");
                introduction = 100;
                victory = false;
            }
 
            foreach (Particle particle in particles)
            {
                // Only moving particles are tested, so each burst heats at most one block once.
                if (!particle.stopped && map.collisionCheck(particle.getRect(), true))
                {
                    particle.stop();
                }
 
                particle.update(gameTime);
            }
           
            base.Update(gameTime);
        }
 
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
 
            spriteBatch.Begin();
            if (introduction == 0 && !gameEnded)
            {
                map.draw(spriteBatch);
 
                mAvatar.draw(spriteBatch);
                leftButton.draw(spriteBatch);
                rightButton.draw(spriteBatch);

                foreach (Particle particle in particles)
                {
                    particle.draw(spriteBatch);
                }
 
                // The cursor uses the particle texture; ContentManager returns the cached asset
                // after the first load.
                spriteBatch.Draw(Content.Load<Texture2D>("particle/particle"), new Vector2(mouseState.X, mouseState.Y), Color.Aqua);
               
            }
            else if (!gameEnded)
            {
                spriteBatch.DrawString(font, map.introduction, new Vector2(100, 100), Color.White);
            }
            else
            {
                spriteBatch.DrawString(font, "And this is how I wake up", new Vector2(100, 100), Color.White);
                spriteBatch.DrawString(font, "Fearing every coming night", new Vector2(100, 150), Color.White);
                spriteBatch.DrawString(font, "Fearing not to find the light", new Vector2(100, 200), Color.White);
                spriteBatch.DrawString(font, "Fearing that my time is up", new Vector2(100, 250), Color.White);
 
                spriteBatch.DrawString(font, "Alex Dupont, Ludum Dare 22, 11min till the deadline", new Vector2(100, 350), Color.White);
            }
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
