/*
 * Moves and draws the player sprite on a play area that wraps at 800 by 480 pixels. LoadAnimations
 * loads three four-frame animations, move shifts the sprite sideways and update applies gravity.
 * Both test the map against the sprite's rectangle and against copies of it 800 pixels to the left
 * and right. draw paints nine copies offset by ±800 horizontally and ±480 vertically, so a sprite
 * crossing an edge also shows on the opposite side. LoadAnimations must run first, because
 * getRect, draw and update all read currentAnimation.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
 
namespace Ludum22
{
    class Avatar
    {
        public Vector2 position = new Vector2(100, 200);
 
        private Texture2D[] currentAnimation;
        private float yPos = 200;
 
        List<Texture2D[]> avatarAnimations;
 
        /// <summary>
        /// Frame timer: frameStatus drops by one per call, and at 0 the frame advances and the
        /// timer resets to frameDuration. Starting from 10, each frame therefore lasts 11 calls.
        /// </summary>
        private int frameDuration = 10;
        private int frameStatus = 10;
        private int currentFrame = 0;
 
        /// <summary>
        /// Vertical speed in pixels per update. It grows by 0.3 each update while falling and
        /// resets to 0 on contact.
        /// </summary>
        private float ySpeed = 0;
 
        public enum Direction
        {
            NoDirection,
            Right,
            Left,
            Up,
            Down
        }
        public enum MoveState
        {
            IdleState,
            MoveRightState,
            MoveLeftState,
            FallingState,
        }
 
        /// <summary>
        /// setAnimation uses its integer value as an index into avatarAnimations, so the enum order
        /// must match the order in which LoadAnimations adds the arrays.
        /// </summary>
        MoveState state = MoveState.IdleState;
 
 
        public Avatar()
        {
 
        }
        public Rectangle getRect()
        {
            return new Rectangle((int)position.X, (int)position.Y, currentAnimation[0].Width, currentAnimation[0].Height);
        }
 
        public void draw(SpriteBatch spriteBatch)
        {
            // Vector2 is a struct, so moving copy leaves position alone. The Y steps of +480 then
            // -960 give offsets of 0, +480 and -480 in each column.
            Vector2 copy = position;
            spriteBatch.Draw(currentAnimation[currentFrame], position, Color.White);
            copy.Y += 480;
            spriteBatch.Draw(currentAnimation[currentFrame], copy, Color.White);
            copy.Y -= 480 * 2;
            spriteBatch.Draw(currentAnimation[currentFrame], copy, Color.White);
 
 
            copy = position;
            copy.X += 800;
            spriteBatch.Draw(currentAnimation[currentFrame], copy, Color.White);
            copy.Y += 480;
            spriteBatch.Draw(currentAnimation[currentFrame], copy, Color.White);
            copy.Y -= 480 * 2;
            spriteBatch.Draw(currentAnimation[currentFrame], copy, Color.White);
            copy = position;
            copy.X -= 800;
            spriteBatch.Draw(currentAnimation[currentFrame], copy, Color.White);
            copy.Y += 480;
            spriteBatch.Draw(currentAnimation[currentFrame], copy, Color.White);
            copy.Y -= 480 * 2;
            spriteBatch.Draw(currentAnimation[currentFrame], copy, Color.White);
        }
 
        public void LoadAnimations(ContentManager content)
        {
            avatarAnimations = new List<Texture2D[]>();
 
            Texture2D[] idleAnimation = new Texture2D[4];
            Texture2D[] rightAnimation = new Texture2D[4];
            Texture2D[] leftAnimation = new Texture2D[4];
 
            for (int i = 0; i < 4; ++i)
            {
                idleAnimation[i] = content.Load<Texture2D>("avatar/idle/idle" + (i + 1));
            }
            // Set here so getRect and draw have frames before the first setAnimation call.
            currentAnimation = idleAnimation;
            // Adding idle, right and left in that order gives indices 0, 1 and 2, matching
            // IdleState, MoveRightState and MoveLeftState.
            avatarAnimations.Add(idleAnimation);
 
            for (int i = 0; i < 4; ++i)
            {
                rightAnimation[i] = content.Load<Texture2D>("avatar/moveright/right" + (i + 1));
            }
            avatarAnimations.Add(rightAnimation);
 
 
            for (int i = 0; i < 4; ++i)
            {
                leftAnimation[i] = content.Load<Texture2D>("avatar/moveLeft/Left" + (i + 1));
            }
            avatarAnimations.Add(leftAnimation);
 
        }
 
        public void update(GameTime gameTime, Map map)
        {
            // Game1 calls move before update in the same tick, so stepping the frame here only
            // when idle keeps a walking animation from advancing twice.
            if (state == MoveState.IdleState)
            {
                if (frameStatus == 0)
                {
                    currentFrame++;
                    frameStatus = frameDuration;
                }
                else if (frameStatus > 0)
                {
                    frameStatus--;
                }
                if (currentFrame > 3)
                {
                    currentFrame = 0;
                }
            }
 
 
            Rectangle rect = getRect();
            rect.Y += (int)ySpeed;
            Rectangle left = rect;
            Rectangle right = rect;
 
            left.X -= 800;
            right.X += 800;
 
 
            // On contact the avatar stays put and loses its speed. Otherwise it drops to the
            // tested Y, truncated to a whole pixel, and speeds up.
            if (map.collisionCheck(rect, false) || map.collisionCheck(left, false) || map.collisionCheck(right, false))
            {
                ySpeed = 0;
            }
            else
            {
                position.Y = rect.Y;
                ySpeed += 0.3f;
            }
 
 
 
 
            // Vertical wrap: with a 40-pixel-tall frame, a Y of 441 exceeds 440 and becomes -39,
            // and draw's +480 copy still shows the sprite at 441.
            if (position.Y > 480 - currentAnimation[currentFrame].Height)
            {
                position.Y -= 480;
            }
        }
 
        public void move(Direction direction, GameTime gameTime, Map map)
        {
            Rectangle rect = getRect();
 
            if (direction == Direction.Right)
            {
                // The step is 100 pixels per second; at a 1/30 s step that is 3.33 pixels.
                // Truncation toward zero takes X from 100 to 103 going right but from 100 to 96
                // going left.
                rect.X = (int)(position.X + (100 * gameTime.ElapsedGameTime.TotalSeconds));
                setAnimation(MoveState.MoveRightState);
            }
            else if (direction == Direction.Left)
            {
                rect.X = (int)(position.X - (100 * gameTime.ElapsedGameTime.TotalSeconds));
                setAnimation(MoveState.MoveLeftState);
            }
 
            if (frameStatus == 0)
            {
                currentFrame++;
                frameStatus = frameDuration;
            }
            else if (frameStatus > 0)
            {
                frameStatus--;
            }
 
            if (currentFrame > 3)
            {
                currentFrame = 0;
            }
 
            Rectangle left = rect;
            Rectangle right = rect;
 
            left.X -= 800;
            right.X += 800;
 
            // A blocked step is dropped entirely, leaving X unchanged rather than moving the
            // sprite up against the block.
            if (!map.collisionCheck(rect, false) && !map.collisionCheck(left, false) && !map.collisionCheck(right, false))
            {
                position.X = rect.X;
            }
 
            // Horizontal wrap once half the sprite is past an edge: with a 40-pixel-wide frame, an
            // X of -21 becomes 780 and an X of 781 becomes -19.
            if (position.X < -currentAnimation[currentFrame].Width / 2)
            {
                position.X = 800 - currentAnimation[currentFrame].Width / 2;
            }
            if (position.X + currentAnimation[currentFrame].Width / 2 > 800)
            {
                position.X -= 800;
            }
        }
 
        /// <summary>
        /// currentFrame is not reset here. All three loaded arrays hold four frames, so an index
        /// from 0 to 3 stays valid.
        /// </summary>
        public void setAnimation(MoveState state)
        {
            currentAnimation = avatarAnimations[(int)state];
            this.state = state;
        }
    }
}
