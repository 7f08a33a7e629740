using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Each test gets its own prefs file, a seeded engine at the menu, and the printed output; the
    /// commands are the host's own, as a person types them.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly string prefs = Path.GetTempFileName();
        readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected GameTest()
        {
            File.Delete(prefs);
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
            Console.SetOut(output);
            Engine.Errors.Clear();
        }

        public void Dispose()
        {
            Console.SetOut(console);
            File.Delete(prefs);
            Assert.Empty(Engine.Errors);
        }

        protected string Output { get { return output.ToString(); } }

        /// <summary>Saves the player record, then starts the game at the menu.</summary>
        protected void Start(PlayerInformation player = null, int seed = 1)
        {
            if (player != null)
            {
                player.LastLoginDate = DateTime.Now;
                player.Save();
            }
            Commands.Start(1280, 720, seed);
        }

        /// <summary>Starts at the menu, then goes to a level and taps START after the briefing's delay.</summary>
        protected void Play(int level, PlayerInformation player = null, int seed = 1)
        {
            Start(player, seed);
            Engine.LoadLevel(level);
            Run("wait 2.5", "click START");
        }

        protected void Run(params string[] lines)
        {
            foreach (var line in lines)
                Commands.Run(line);
        }

        protected static IEnumerable<string> Drawn(string kind)
        {
            return Engine.Draws.Where(d => d.Kind == kind).Select(d => d.Text);
        }

        protected static PlayerInformation Saved { get { return PlayerInformation.Load(); } }

        protected static PlayerController Ninja { get { return GameObject.Find("Player").GetComponent<PlayerController>(); } }

        protected static Mission Level { get { return GameObject.Find("LEVEL").GetComponent<Mission>(); } }

        /// <summary>Walks right until the ninja's x reaches the given value or the way stays shut for two seconds.</summary>
        protected void WalkTo(float x)
        {
            for (int stalled = 0; Ninja.transform.position.x < x - 0.05f && stalled < 10; )
            {
                float before = Ninja.transform.position.x;
                Run("hold D 0.2");
                stalled = Ninja.transform.position.x > before ? 0 : stalled + 1;
            }
        }

        /// <summary>Clears the scene, for tests of the game's rules on objects they make themselves.</summary>
        protected static void EmptyScene()
        {
            Engine.SceneBuilder = level => { };
            Engine.LoadLevel(1);
        }

        /// <summary>Puts the first enemy in front of the ninja, within his reach, and the others far behind him.</summary>
        protected static BaseEnemy InFront(float distance = 2)
        {
            var enemies = Level.CurrentEnemies;
            for (int i = 0; i < enemies.Count; i++)
                enemies[i].transform.position = Ninja.transform.position + new Vector3(i == 0 ? distance : -20, 0, 0);
            return enemies[0];
        }

        protected string LastAd
        {
            get { return Output.Split('\n').Last(l => l.StartsWith("ads:")).Trim(); }
        }
    }
}
