/*
 * An on-screen image button. loadContent must set the texture before draw or pressed is called.
 * pressed hit-tests a point against the image bounds widened by 10 pixels on every side.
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
    class Button
    {
        public Vector2 position;
 
        private Texture2D tex;
        public Button(int x, int y)
        {
            position = new Vector2(x, y);
        }
 
        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(tex, position, Color.White);
        }
 
        public void loadContent(String contentName, ContentManager content)
        {
            tex = content.Load<Texture2D>(contentName);
        }
 
        public bool pressed(Vector2 tl)
        {
            // A 40 by 40 image at (740, 220) accepts x from 730 to 789 and y from 210 to 269,
            // since Contains excludes the right and bottom edges.
            Rectangle rect = new Rectangle((int)position.X - 10, (int)position.Y - 10, tex.Width + 20, tex.Height + 20);
            return rect.Contains((int)tl.X, (int)tl.Y);
        }
    }
}
