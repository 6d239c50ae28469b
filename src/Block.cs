/*
 * A map tile that shares one texture with all other tiles and carries a heat counter. hit adds 60
 * to the counter unless it is already 600 or more, and update counts it down by one per call.
 * update also eases the drawn gray level toward the counter, and draw tints the tile with that
 * level.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
 
namespace Ludum22
{
    internal class Block
    {
        public static int BLOCK_SIZE = 30;
        private Rectangle mRect;
        public bool goal;
        static Texture2D tex;
        public int status;
        public int statusIndicator;

        public Block(int x, int y, bool isGoal)
        {
            mRect = new Rectangle(x, y, BLOCK_SIZE, BLOCK_SIZE);
            goal = isGoal;
        }
 
        public static void loadContent(ContentManager content)
        {
            tex = content.Load<Texture2D>("rect");
        }
 
        public Rectangle getRect()
        {
            return mRect;
        }
 
        public void update()
        {
            if (status > 0)
            {
                status--;
            }
            // While it is below both status and 245, the gray level climbs 10 per update.
            // Otherwise it snaps straight to status, so falling heat shows at once.
            if (statusIndicator < status && statusIndicator < 245)
            {
                statusIndicator += 10;
            }
            else
            {
                statusIndicator = status;
            }
        }
        public void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(tex, mRect, new Color(statusIndicator, statusIndicator, statusIndicator));
        }
 
        public void hit()
        {
            if (status < 600)
            {
                status += 60;
            }
        }
    }
}
