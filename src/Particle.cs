/*
 * A projectile fired from the avatar. burst sets its start point and a velocity in pixels per
 * update and gives it 100 updates of life. update moves it by that velocity until the life runs
 * out, then hides it. stop zeroes the velocity when Game1 finds the particle touching a block.
 * loadGraphics must load the shared texture before any draw.
 */
using System;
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
    class Particle
    {
        public bool visible = false;
        private static Texture2D yellowtex;
        public Vector2 position = new Vector2(0, 0);
        private Vector2 speed = new Vector2(0, 0);
 
        public bool stopped = true;
 
        /// <summary>
        /// Remaining updates of life; at 30 updates per second, 100 lasts about 3.3 seconds.
        /// </summary>
        private int returnToAvatar = 0;
 
        public Particle()
        {
        }
 
 
        public static void loadGraphics(ContentManager content)
        {
            yellowtex = content.Load<Texture2D>("particle/particle");
        }
 
 
        public void draw(SpriteBatch spriteBatch)
        {
            if (visible)
            {
                spriteBatch.Draw(yellowtex, position, Color.WhiteSmoke);
            }
        }
 
        public void update(GameTime gameTime)
        {
            if (returnToAvatar > 0)
            {
                returnToAvatar--;
                position.X += speed.X;
                position.Y += speed.Y;
            }
            else
            {
                visible = false;
                return;
            }
        }
 
        public void burst(Vector2 startPosition, Vector2 startSpeed)
        {
            position = startPosition;
            speed = startSpeed;
 
            visible = true;
            returnToAvatar = 100;
        }
        /// <summary>
        /// An angle of 0 at speed 10 gives a velocity of (10, 0), carrying the particle up to 1000
        /// pixels over its life. Unlike the Vector2 overload, this one clears stopped so collision
        /// tests resume.
        /// </summary>
        public void burst(Vector2 startPosition, double angle, double startSpeed)
        {
            position = startPosition;
            speed.X = (float)(startSpeed * Math.Cos(angle));
            speed.Y = (float)(startSpeed * Math.Sin(angle));
 
            visible = true;
            returnToAvatar = 100;
 
            stopped = false;
        }
 
        /// <summary>
        /// The particle stays visible where it stopped until its life runs out.
        /// </summary>
        public void stop()
        {
            speed.X = 0;
            speed.Y = 0;
            stopped = true;
        }
 
        public Rectangle getRect()
        {
            return new Rectangle((int)position.X - 3, (int)(position.Y - 3.0), 6, 6);
        }
    }
}
