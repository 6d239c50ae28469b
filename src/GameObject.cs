/*
 * A sprite that, on each update, steps 100 pixels per second of elapsed time toward a target x. It
 * stays still while the target lies between its left edge and its left edge plus the texture
 * width.
 */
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
    class GameObject
    {
        private Texture2D currentFrame;
        public Vector2 position = new Vector2(0, 0);
        public GameObject(Texture2D tex)
        {
            currentFrame = tex;
        }
 
        public virtual void draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(currentFrame, position, Color.White);
        }
 
        public void update(GameTime gameTime,Vector2 tl)
        {
            // At a 1/30 s step each move is about 3.3 pixels; Y never changes.
            if (tl.X > position.X+currentFrame.Width)
            {
                position.X += (float)(100 * gameTime.ElapsedGameTime.TotalSeconds);
            }
            else if (tl.X < position.X)
            {
                position.X -= (float)(100 * gameTime.ElapsedGameTime.TotalSeconds);
            }
        }
    }
}
