/*
 * Exercises the game end to end through xUnit. Each test builds a Game1 and runs one frame so its
 * graphics device and content exist, then drives Map, Avatar, Block, Particle and Button directly
 * or by running more frames. Private fields of Game1 and Map are read and written by name through
 * reflection, so renaming one of them breaks these tests at run time, not at compile time. A fixed
 * GameTime serves as the frame wherever update or move is called by hand, and the asserted
 * positions and counts assume that step.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

namespace Ludum22.Tests
{
    // Every test opens a Game1 for its graphics device and content; games share one display.
    [CollectionDefinition("game", DisableParallelization = true)]
    public class GameCollection { }

    [Collection("game")]
    public class GameTests
    {
        /// <summary>
        /// 333333 ticks of 100 ns is about 33 ms, roughly a thirtieth of a second, passed as the
        /// elapsed time of every hand-driven step.
        /// </summary>
        static readonly GameTime frame = new GameTime(TimeSpan.Zero, TimeSpan.FromTicks(333333));

        static Game1 start()
        {
            Game1 game = new Game1();
            // Turning off the fixed time step lets each RunOneFrame do one update and one draw
            // without waiting on the game clock.
            game.IsFixedTimeStep = false;
            game.RunOneFrame();
            return game;
        }

        static T get<T>(object owner, string name)
        {
            // Only private instance fields declared on the runtime type are found. A misspelt name
            // makes GetField return null, and the call then throws NullReferenceException instead
            // of failing an assertion.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static void set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }

        static List<Block> goals(Map map)
        {
            return get<List<Block>>(map, "blockList").FindAll(b => b.goal);
        }

        static Avatar avatarIn(Game1 game, Map map, int level)
        {
            Avatar avatar = new Avatar();
            avatar.LoadAnimations(game.Content);
            avatar.position = new Vector2(-1, -1);
            map.loadLevel(avatar, "levels/level" + level + ".txt");
            return avatar;
        }

        static void frames(Game1 game, int count)
        {
            for (int i = 0; i < count; ++i)
            {
                game.RunOneFrame();
            }
        }

        // A straight burst from the avatar to the centre of a block, moved on as Game1.Update does.
        static Particle[] fire(Map map, Vector2 from, Block target)
        {
            // The aim is the block's centre, so every particle in the burst travels along the same
            // line.
            Vector2 dir = target.getRect().Center.ToVector2() - from;
            Particle[] particles = new Particle[30];
            for (int i = 0; i < 30; ++i)
            {
                particles[i] = new Particle();
                particles[i].burst(from, Math.Atan2(dir.Y, dir.X), 10);
            }
            for (int f = 0; f < 100; ++f)
            {
                foreach (Particle particle in particles)
                {
                    // Collision is tested before update, so a particle that already overlaps a
                    // block stops where it is instead of moving once more. The loop runs a fixed
                    // 100 frames whether or not all particles have stopped.
                    if (!particle.stopped && map.collisionCheck(particle.getRect(), true))
                    {
                        particle.stop();
                    }
                    particle.update(frame);
                }
            }
            return particles;
        }

        [Fact]
        public void startLoadsLevelOneAndShowsItsIntroduction()
        {
            using (Game1 game = start())
            {
                Map map = get<Map>(game, "map");
                Assert.Equal(1, get<int>(game, "currentLevel"));
                // This value is read after the single frame that start has already run.
                Assert.Equal(99, get<int>(game, "introduction"));
                // Index 12 is the thirteenth line of the level file, which the test expects to
                // hold the introduction text.
                Assert.Equal(System.IO.File.ReadAllLines("Content/levels/level1.txt")[12], map.introduction);
                Assert.NotEmpty(goals(map));
                Assert.Equal(new Vector2(160, 400), get<Avatar>(game, "mAvatar").position);
            }
        }

        [Fact]
        public void avatarWalksStopsAtBlocksAndWraps()
        {
            using (Game1 game = start())
            {
                Map map = new Map();
                // Level 4 starts the avatar at x 360 between walls at x 160 and 480.
                Avatar avatar = avatarIn(game, map, 4);

                avatar.move(Avatar.Direction.Right, frame, map);
                // From x 360, one frame moves the avatar 3 to the right, and the next assertion
                // expects 359 after moving left, a step of 4.
                Assert.Equal(363, avatar.position.X);
                avatar.move(Avatar.Direction.Left, frame, map);
                Assert.Equal(359, avatar.position.X);

                // Placing the avatar's right edge, 24 wide, flush with the wall at 480 means a
                // move right must leave x unchanged.
                avatar.position.X = 480 - 24;
                avatar.move(Avatar.Direction.Right, frame, map);
                Assert.Equal(456, avatar.position.X);

                // Near the right edge a move right wraps to a small negative x, and from -10 a
                // move left wraps to 788.
                avatar.position.X = 790;
                avatar.move(Avatar.Direction.Right, frame, map);
                Assert.Equal(-7, avatar.position.X);
                avatar.position.X = -10;
                avatar.move(Avatar.Direction.Left, frame, map);
                Assert.Equal(788, avatar.position.X);

                Button right = get<Button>(game, "rightButton");
                // The two points sit either side of the button's edge, one just inside and one
                // just outside.
                Assert.True(right.pressed(new Vector2(731, 211)));
                Assert.False(right.pressed(new Vector2(729, 220)));
            }
        }

        [Fact]
        public void avatarFallsOntoTheFloorAndWrapsFromTheBottom()
        {
            using (Game1 game = start())
            {
                Map map = new Map();
                Avatar avatar = avatarIn(game, map, 1);
                for (int i = 0; i < 60; ++i)
                {
                    avatar.update(frame, map);
                    // The floor's top is at 440 and the avatar is 36 high.
                    Assert.InRange(avatar.position.Y, 400, 404);
                }
                // Above 402 shows the avatar has actually settled onto the floor and is not
                // hovering higher up.
                Assert.True(avatar.position.Y > 402);

                // A fresh Map with no level loaded has nothing to land on, so falling from 440
                // must wrap to a negative y within 30 frames.
                map = new Map();
                avatar.position.Y = 440;
                bool wrapped = false;
                for (int i = 0; i < 30 && !wrapped; ++i)
                {
                    avatar.update(frame, map);
                    wrapped = avatar.position.Y < 0;
                }
                Assert.True(wrapped);
            }
        }

        [Fact]
        public void burstLightsTheGoalItHitsAndVictoryNeedsEveryGoal()
        {
            using (Game1 game = start())
            {
                Map map = get<Map>(game, "map");
                Avatar avatar = get<Avatar>(game, "mAvatar");
                map.loadLevel(avatar, "levels/level2.txt");
                List<Block> lights = goals(map);

                foreach (Particle particle in fire(map, avatar.position, lights[0]))
                {
                    Assert.True(particle.stopped);
                    Assert.True(particle.getRect().Intersects(lights[0].getRect()));
                }
                // Each particle adds 60 frames until the status reaches 600.
                Assert.Equal(600, lights[0].status);
                // One lit goal is not enough for victory here. Lighting the second makes it true,
                // and after 60 map updates the lights have faded and victory is lost again.
                Assert.False(map.checkVictory());
                lights[1].hit();
                Assert.True(map.checkVictory());
                for (int i = 0; i < 60; ++i)
                {
                    map.update();
                }
                Assert.False(map.checkVictory());
            }
        }

        [Fact]
        public void litBlockFadesInThenFollowsItsStatus()
        {
            Block block = new Block(0, 0, true);
            block.hit();
            block.update();
            // After one update the status reads 59 while the indicator has only faded in to 10.
            // Five more updates raise the indicator by 10 each to 60.
            Assert.Equal(59, block.status);
            Assert.Equal(10, block.statusIndicator);
            for (int i = 0; i < 5; ++i)
            {
                block.update();
            }
            Assert.Equal(60, block.statusIndicator);
            block.update();
            // From here the indicator follows the status: seven updates after the hit, 60 less 7
            // gives 53, and 60 more updates bring both to 0.
            Assert.Equal(53, block.statusIndicator);
            for (int i = 0; i < 60; ++i)
            {
                block.update();
            }
            Assert.Equal(0, block.statusIndicator);
        }

        [Fact]
        public void winningWaitsThenLoadsTheNextLevelAndEndsAfterTen()
        {
            using (Game1 game = start())
            {
                Map map = get<Map>(game, "map");
                set(game, "introduction", 0);
                goals(map).ForEach(b => b.hit());
                // With the goals lit, the level change needs exactly 100 frames: after 99 it is
                // still level 1, and the hundredth loads level 2 and resets the introduction
                // counter to 100.
                frames(game, 99);
                Assert.Equal(1, get<int>(game, "currentLevel"));
                frames(game, 1);
                Assert.Equal(2, get<int>(game, "currentLevel"));
                Assert.Equal(100, get<int>(game, "introduction"));
                Assert.Equal(System.IO.File.ReadAllLines("Content/levels/level2.txt")[12], map.introduction);

                set(game, "currentLevel", 10);
                set(game, "introduction", 0);
                goals(map).ForEach(b => b.hit());
                // Winning level 10 ends the game instead of loading another level.
                frames(game, 100);
                Assert.True(get<bool>(game, "gameEnded"));
            }
        }

        [Fact]
        public void everyLevelHasAStartAFloorAnIntroductionAndGoalsInReach()
        {
            using (Game1 game = start())
            {
                for (int level = 1; level <= 10; ++level)
                {
                    Map map = new Map();
                    Avatar avatar = avatarIn(game, map, level);
                    Vector2 start = avatar.position;
                    Assert.NotEqual(new Vector2(-1, -1), start);
                    // The pattern accepts only printable ASCII from space to tilde and rejects an
                    // empty introduction.
                    Assert.Matches("^[ -~]+$", map.introduction);
                    Assert.NotEmpty(goals(map));

                    for (int i = 0; i < 60; ++i)
                    {
                        avatar.update(frame, map);
                    }
                    // After 60 frames the avatar must rest within 4 pixels below where it started,
                    // so every start sits on a floor.
                    Assert.InRange(avatar.position.Y, start.Y, start.Y + 4);
                    foreach (Block goal in goals(map))
                    {
                        // Each goal must be reachable by a straight burst from the resting
                        // position, with no block in the way.
                        fire(map, avatar.position, goal);
                        Assert.True(goal.status > 0, "level " + level + " goal " + goal.getRect());
                    }
                }
            }
        }
    }
}
