/*
 * Holds one level's blocks and answers collision and victory queries from the avatar, the
 * particles and the game loop. loadLevel replaces the blocks from a text file of 12 rows by 20
 * columns on a 40-pixel grid, then reads the intro line that follows. Only goal blocks are updated
 * and drawn, but plain blocks still block movement.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
 
namespace Ludum22
{
    class Map
    {
        private const int ROW = 12;
        private const int COL = 20;
 
        // make the structure of the background with block that contain the goal AND make them appear in graphic out or the goal they contain.
        private List<Block> blockList = new List<Block>();
 
        // introduction text is located at the end of the text file for the level
        public string introduction;
 
        public Map()
        {
        }
 
        public void loadLevel(Avatar avatar,string file)
        {
            blockList.Clear();
 
            using Stream stream = TitleContainer.OpenStream("Content/" + file);
 
            using StreamReader reader = new StreamReader(stream);
 
            // Each of the 12 lines needs at least 20 characters, since s[j] indexes them directly.
            // '*' makes a goal block, '#' a plain block, and 's' places the avatar; any other
            // character leaves the cell empty. Row 2, column 5 maps to pixel (200, 80). Blocks are
            // 30 pixels square, so neighbours leave a 10-pixel gap.
            for (int i = 0; i < ROW; ++i)
            {
                string s = reader.ReadLine();
 
                for (int j = 0; j < COL; ++j)
                {
                    switch (s[j])
                    {
                        case '*':
                            blockList.Add(new Block(j * 40, i * 40, true));
                            break;
                        case '#':
                            blockList.Add(new Block(j * 40, i * 40, false));
                            break;
 
                        case 's':
                            avatar.position.X = j * 40;
                            avatar.position.Y = i * 40;
                            break;
 
                    }
                }
            }
            introduction = reader.ReadLine();
        }
 
        public bool collisionCheck(Vector2 point)
        {
            foreach (Block block in blockList)
            {
                if (block.getRect().Contains((int)point.X, (int)point.Y))
                {
                    return true;
                }
            }
            return false;
        }
 
        /// <summary>
        /// Returns at the first intersecting block in load order, so a particle overlapping two
        /// blocks heats only the first.
        /// </summary>
        public bool collisionCheck(Rectangle rect, bool isParticle)
        {
            foreach (Block block in blockList)
            {
                if (block.getRect().Intersects(rect))
                {
                    if (isParticle)
                    {
                        block.hit();
                    }
                    return true;
                }
            }
            return false;
        }
 
        /// <summary>
        /// True when no goal block has a status of 0, including a level with no goal blocks.
        /// </summary>
        public bool checkVictory()
        {
            foreach (Block block in blockList)
            {
                if (block.goal && block.status == 0)
                {
                    return false;
                }
            }
 
            return true;
        }
 
        public void draw(SpriteBatch s)
        {
            foreach (Block block in blockList)
            {
                if (block.goal)
                {
                    block.draw(s);
                }
            }
        }
 
        public void update()
        {
            foreach (Block block in blockList)
            {
                if (block.goal)
                {
                    block.update();
                }
            }
        }
    }
}
