/*
 * Plays level scenes through the host's typed commands (wait, hold, click, touch) and checks the
 * ninja, the enemies, the drawn labels, buttons and textures, the printed ad lines and the saved
 * player record. Each test begins with GameTest's Start or Play, which save the given record and
 * start the engine with seed 1 unless told otherwise, so random outcomes repeat between runs. Play
 * also waits out the briefing and clicks START, so play is under way when the test's own steps
 * begin. WalkTo and InFront set the positions that the later damage and distance checks depend on.
 */
using System;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The jobs of a level scene.</summary>
    public class LevelTests : GameTest
    {
        /// <summary>
        /// Read fresh on each use, since Ninja finds the player by name in whatever scene is
        /// loaded.
        /// </summary>
        static float X { get { return Ninja.transform.position.x; } }

        /// <summary>
        /// Exact names, so spawned copies are looked up as name(Clone), the name Object.Instantiate
        /// gives them.
        /// </summary>
        static bool Exists(string name)
        {
            return Engine.Objects.Any(o => o.name == name);
        }

        [Fact]
        public void L1_the_briefing_shows_the_mission_and_starts_it_after_the_delay()
        {
            // With no missions done, all three briefing labels are up at 0.1 s but START is not
            // yet offered.
            Start(new PlayerInformation());
            Engine.LoadLevel(1);
            Run("wait 0.1");
            Assert.Equal(new[] { "Graveyard - level 1", "First blood: reach the end.", "Walk east through the graveyard." }, Drawn("Label"));
            Assert.DoesNotContain("START", Drawn("Button"));
            // START can be clicked at 2.1 s in all; Play's 2.5 s wait relies on the same delay.
            Run("wait 2");
            Run("click START");
            Assert.Equal(GameStatusEnum.Game, Ninja.gameStatus);

            // Second run with mission 1 recorded as done: Start saves this record and restarts at
            // the menu, and the walking hint is expected to be left out of the briefing.
            var done = new PlayerInformation();
            done.Missions.Add(new PlayerMission { MissionID = 1 });
            Start(done);
            Engine.LoadLevel(1);
            Run("wait 2.5");
            Assert.DoesNotContain("Walk east through the graveyard.", Drawn("Label"));
            Run("click MAIN MENU");
            Assert.Equal(0, Application.loadedLevel);
        }

        [Fact]
        public void L2_the_ninja_walks_by_keys_and_drags_within_the_bounds_and_the_camera_follows()
        {
            Play(1, new PlayerInformation { BonusHP = 50 });
            // One second of D is expected to carry the ninja about 3 units east, with the camera's
            // x exactly equal to his.
            Run("hold D 1");
            Assert.InRange(X, 2.8f, 3.1f);
            Assert.Equal(X, GameObject.Find("Main Camera").transform.position.x);
            // Two seconds of A would take him about 6 units west from about 3, so stopping between
            // -0.11 and 0 shows a bound at x 0; likewise W for 3 s stops near z 7 and S for 5 s
            // near z -6.
            Run("hold A 2");
            Assert.InRange(X, -0.11f, 0f);
            Run("hold W 3");
            Assert.InRange(Ninja.transform.position.z, 7f, 7.11f);
            Run("hold S 5");
            Assert.InRange(Ninja.transform.position.z, -6.11f, -6f);

            float before = X;
            // A 100-pixel drag to the right, then holding still, is expected to move him 0.15 to
            // 0.25 units east.
            Run("touch Began 100 100", "touch Moved 200 100", "touch Stationary 200 100");
            Assert.InRange(X - before, 0.15f, 0.25f);
        }

        [Fact]
        public void L2_a_stop_line_holds_the_ninja_until_its_part_is_left_then_the_next_part_applies()
        {
            Play(3, new PlayerInformation { BonusHP = 50 });
            var parts = Level.mission.Parts;
            // WalkTo gives up after ten 0.2 s holds without progress, so it returns near x 12, the
            // first stop, rather than at 20.
            WalkTo(20);
            Assert.InRange(X, 12, 12.2f);
            Assert.Same(parts[0], Level.CurrentLevelPart);

            // Killing the first enemy and waiting 3 s frees the way to the next stop near x 24,
            // where part two applies and no victory is drawn yet.
            Level.CurrentEnemies[0].ReceiveDamage(1000);
            Run("wait 3");
            WalkTo(30);
            Assert.InRange(X, 24, 24.2f);
            Assert.Same(parts[1], Level.CurrentLevelPart);
            Assert.DoesNotContain("Victory!", Drawn("Label"));

            // The copy keeps the loop valid if a kill removes the enemy from CurrentEnemies.
            foreach (var enemy in Level.CurrentEnemies.ToList())
                enemy.ReceiveDamage(1000);
            Run("wait 3");
            Assert.Null(Level.CurrentLevelPart);
            Assert.Contains("Victory!", Drawn("Label"));
        }

        [Fact]
        public void L3_a_normal_attack_hurts_the_enemy_ahead_and_a_kill_adds_its_points()
        {
            Play(1, new PlayerInformation { BonusHP = 20, Combo = 1 });
            WalkTo(8.5f);
            var enemy = InFront();
            // One tap is expected to take exactly currentDamage off, draw that number as a label,
            // and add one combo charge, drawn as the texture 1.
            Run("hold Space 0.1", "wait 0.1");
            Assert.Equal(enemy.MaximumHp - enemy.currentDamage, enemy.CurrentHp);
            Assert.Contains(enemy.currentDamage.ToString(), Drawn("Label"));
            Assert.Equal(1, Ninja.comboCharge);
            Assert.Contains("1", Drawn("Texture"));

            // Five seconds of Space finish the enemy; the kill is expected to score exactly its
            // MaximumHp in TotalPoints.
            Run("hold Space 5");
            Assert.Equal(0, enemy.CurrentHp);
            Assert.Equal(enemy.MaximumHp, Ninja.TotalPoints);
        }

        [Fact]
        public void L4_a_strong_attack_hits_harder_knocks_down_and_then_cools_down()
        {
            Play(1, new PlayerInformation { BonusHP = 20, StrongAttack = 1, ChanceOnTheGround = 50 });
            WalkTo(8.5f);
            var enemy = InFront();
            int hp = enemy.CurrentHp;
            Assert.Contains("StrongReady", Drawn("Texture"));
            // The strong strike takes 15 and knocks this enemy down, and its icon turns from
            // StrongReady to Strong.
            Run("hold LeftAlt 0.1", "wait 0.1");
            Assert.Equal(hp - 15, enemy.CurrentHp);
            Assert.Equal(EnemyStateEnum.HitOnGround, enemy.status);
            Assert.Contains("Strong", Drawn("Texture"));

            // A second strike 3.2 s after the first, with the enemy put back in front, still
            // leaves hp - 15, so the cooldown outlasts that gap.
            Run("wait 3");
            InFront();
            Run("hold LeftAlt 0.1", "wait 0.1");
            Assert.Equal(hp - 15, enemy.CurrentHp);
        }

        [Fact]
        public void L5_a_combo_with_five_stars_hurts_every_enemy_around()
        {
            Play(1, new PlayerInformation { BonusHP = 20, Combo = 1 });
            WalkTo(8.5f);
            var near = InFront(1.5f);
            var far = Level.CurrentEnemies[1];
            int nearHp = near.CurrentHp, farHp = far.CurrentHp;
            // With no combo charge, Return is expected to leave the enemy 1.5 units ahead
            // untouched.
            Run("hold Return 0.1");
            Assert.Equal(nearHp, near.CurrentHp);

            // The charge is set straight to 5 rather than earned, after which the texture 5 and
            // ComboReady are drawn.
            Ninja.comboCharge = 5;
            Run("wait 0.1");
            Assert.Contains("5", Drawn("Texture"));
            Assert.Contains("ComboReady", Drawn("Texture"));
            // The near enemy loses 10 and the charge is spent; the far one keeps its HP because
            // InFront left it 20 units behind.
            Run("hold Return 0.1", "wait 0.6");
            Assert.Equal(nearHp - 10, near.CurrentHp);
            Assert.Equal(farHp, far.CurrentHp);
            Assert.Equal(0, Ninja.comboCharge);
        }

        [Fact]
        public void L6_spells_fly_explode_and_heal_and_each_icon_shows_its_own_cooldown()
        {
            var player = new PlayerInformation { BonusHP = 5, SpecialEffectSlot = 3 };
            // Each spell is both owned and selected, its Index being the slot it fills, 0 to 2.
            foreach (var id in new[] { 1, 5, 8 })
            {
                player.Effects.Add(new PlayerSpecialEffect { SpecialEffectID = id, RankTimer = 12 });
                player.SelectedEffects.Add(new PlayerSelectedEffect { Index = player.SelectedEffects.Count, SpecialEffectID = id });
            }
            Play(1, player);
            WalkTo(8.5f);

            // One HP below maximum makes the heal visible; afterwards the cooldown 45 is drawn in
            // place of the Healing icon, while ArcaneExposion is still drawn.
            Ninja.CurrentHp = Ninja.MaximumHp - 1;
            Run("hold B 0.1", "wait 0.2");
            Assert.Equal(Ninja.MaximumHp, Ninja.CurrentHp);
            Assert.Contains("45", Drawn("Label"));
            Assert.DoesNotContain("Healing", Drawn("Texture"));
            Assert.Contains("ArcaneExposion", Drawn("Texture"));

            Run("wait 1");
            var enemy = InFront(3);
            int hp = enemy.CurrentHp;
            // A spell on an enemy 3 units ahead takes 25 within a second, its Fireball clone is
            // already gone, and a cooldown 4 is drawn.
            Run("hold T 0.1", "wait 1");
            Assert.Equal(hp - 25, enemy.CurrentHp);
            Assert.False(Exists("Fireball(Clone)"));
            Assert.Contains("4", Drawn("Label"));

            Run("wait 1");
            InFront();
            // The second enemy goes 2 units behind and every enemy gets 100 HP, so G is expected
            // to leave each at 80 and on the ground, behind the ninja as well as ahead.
            Level.CurrentEnemies[1].transform.position = Ninja.transform.position + new Vector3(-2, 0, 0);
            Level.CurrentEnemies.ForEach(e => e.CurrentHp = 100);
            Run("hold G 0.1", "wait 0.2");
            Assert.All(Level.CurrentEnemies, e => Assert.True(e.CurrentHp == 80 && e.status == EnemyStateEnum.HitOnGround));
        }

        [Fact]
        public void L6_a_spell_key_for_an_empty_slot_casts_nothing()
        {
            Play(1, new PlayerInformation());
            // A fresh record has no selected spells, so T must neither log an engine error nor
            // move the ninja out of Idle.
            Run("hold T 0.1");
            Assert.Empty(Engine.Errors);
            Assert.Equal(PlayerGameStateEnum.Idle, Ninja.status);
        }

        [Fact]
        public void L7_zombies_rise_walk_beside_the_ninja_claw_and_sink_away()
        {
            Play(1, new PlayerInformation { BonusHP = 100 });
            WalkTo(9);
            // Walking to x 9 brings the zombies up, each starting in Rise with its climb animation
            // playing.
            Assert.All(Level.CurrentEnemies, e => Assert.True(e.status == EnemyStateEnum.Rise && e.animation.IsPlaying("climb")));
            var zombie = InFront(8);
            // Put 8 units ahead, the zombie is expected within 7 s to stand about 2 units ahead,
            // within 0.6 of the ninja in z, and to have clawed him.
            Run("wait 7");
            Assert.InRange(zombie.transform.position.x - X, 1.9f, 2.2f);
            Assert.InRange(Math.Abs(zombie.transform.position.z - Ninja.transform.position.z), 0, 0.6f);
            Assert.True(Ninja.CurrentHp < Ninja.MaximumHp);
            Assert.True(Exists("clawBase(Clone)"));
            // As the claw test counts, each enemy alive over two seconds adds an HP texture
            // besides the ninja's pips, so the +2 matches two such zombies.
            Assert.Equal(Ninja.CurrentHp + 2, Drawn("Texture").Count(t => t == "HP"));

            // Three seconds after the kill the zombie is out of CurrentEnemies and the scene, and
            // a poisonFumeBase clone is present.
            zombie.ReceiveDamage(1000);
            Run("wait 3");
            Assert.DoesNotContain(zombie, Level.CurrentEnemies);
            Assert.DoesNotContain(zombie.gameObject, Engine.Objects);
            Assert.True(Exists("poisonFumeBase(Clone)"));
        }

        [Fact]
        public void L7_an_outside_spawn_beyond_the_floor_s_end_still_sends_its_zombies()
        {
            Play(1, new PlayerInformation { BonusHP = 100 });
            // The floor is moved far east and the spawn switched to LeftOutside before the ninja
            // walks in; two zombies are still expected, both west of x 0.
            GameObject.Find("Floor").transform.position = new Vector3(1000, -2, 0);
            GameObject.Find("SpawnPoint").GetComponent<SpawnPoint>().spawnType = SpawnTypeEnum.LeftOutside;
            WalkTo(9);
            Assert.Equal(2, Level.CurrentEnemies.Count);
            Assert.All(Level.CurrentEnemies, e => Assert.True(e.transform.position.x < 0));
        }

        [Fact]
        public void L7_ranged_zombies_spit_acid_and_leaders_heal_the_others()
        {
            Play(12, new PlayerInformation { BonusHP = 100 }, 15);
            WalkTo(21);
            Assert.True(Exists("pentagramRitual(Clone)"));
            var ranged = Level.CurrentEnemies.OfType<RangeZombie>().First();
            var zombie = Level.CurrentEnemies.OfType<Zombie>().First();
            Assert.NotEmpty(Level.CurrentEnemies.OfType<LeaderZombie>());
            bool spat = false;
            // Each frame is checked because a spat ball may be gone again before the 150 frames
            // end.
            for (int frame = 0; frame < 150; frame++)
            {
                Engine.Step();
                spat |= Exists("acidBallBase(Clone)");
            }
            Assert.True(spat);

            // Ten below maximum, the zombie is expected to be healed to four below within 2.1 s,
            // that is 6 HP.
            zombie.CurrentHp = zombie.MaximumHp - 10;
            Run("wait 2.1");
            Assert.Equal(zombie.MaximumHp - 4, zombie.CurrentHp);
        }

        [Fact]
        public void L8_each_claw_takes_a_pip_and_at_none_the_mission_is_failed()
        {
            Play(1, new PlayerInformation());
            // A record without bonus starts with 3 pips; each loop below waits in 0.5 s steps for
            // up to 30 s, first for one claw, then for the mission to end.
            Assert.Equal(3, Drawn("Texture").Count(t => t == "HP"));
            WalkTo(8.5f);
            for (int i = 0; i < 60 && Ninja.CurrentHp == 3; i++)
                Run("wait 0.5");
            Assert.Equal(2, Ninja.CurrentHp);
            // Enemies alive over two seconds draw an HP texture too, so they are subtracted to
            // leave the ninja's 2 pips.
            Assert.Equal(2, Drawn("Texture").Count(t => t == "HP") - Level.CurrentEnemies.Count(e => e.LifeTimer > 2));
            for (int i = 0; i < 60 && Ninja.gameStatus == GameStatusEnum.Game; i++)
                Run("wait 0.5");
            Assert.Equal(PlayerGameStateEnum.Dying, Ninja.status);
            Assert.Equal("ads: IAB_LEADERBOARD banner shown at right top", LastAd);
            Assert.Equal(new[] { "You failed" }, Drawn("Label"));
            Assert.Equal(new[] { "RESTART", "MAIN MENU" }, Drawn("Button"));
            // RESTART reloads this level at its briefing.
            Run("click RESTART");
            Assert.Contains("Graveyard - level 1", Drawn("Label"));
        }

        [Fact]
        public void L9_past_the_end_the_mission_is_won_rewarded_and_saved()
        {
            Play(1, new PlayerInformation { BonusHP = 20 });
            // Past x 31 the mission is won; the record is expected to hold mission 1, the third
            // swing as NormalAttack 3, and 2550 points after the 50 gained.
            WalkTo(31);
            Run("wait 0.5");
            Assert.Equal("ads: IAB_LEADERBOARD banner shown at right top", LastAd);
            Assert.Equal(new[] { "Victory!", "You gained: 50 points", "You learned a third sword swing." }, Drawn("Label"));
            Assert.Equal(new[] { "RESTART", "NEXT MISSION", "MAIN MENU" }, Drawn("Button"));
            var saved = Saved;
            Assert.Equal(1, saved.Missions.Single().MissionID);
            Assert.Equal(3, saved.NormalAttack);
            Assert.Equal(2550, saved.Points);
            Run("click NEXT MISSION");
            Assert.Equal(2, Application.loadedLevel);
        }

        [Fact]
        public void L10_escape_pauses_until_resume()
        {
            Play(1, new PlayerInformation());
            Run("hold Escape 0.1");
            Assert.Equal(new[] { "RESUME", "MAIN MENU", "RESTART" }, Drawn("Button"));
            // While paused, a second of D leaves X at exactly 0; after RESUME the same hold moves
            // him about 3 units, as in the walking test.
            Run("hold D 1");
            Assert.Equal(0, X);
            Run("click RESUME", "hold D 1");
            Assert.InRange(X, 2.8f, 3.1f);
            Run("hold Escape 0.1", "click MAIN MENU");
            Assert.Equal(0, Application.loadedLevel);
        }

        [Fact]
        public void L11_a_player_who_has_not_paid_sees_the_banner_at_the_briefing_and_a_pause()
        {
            // An unpaid record: the banner shows at the briefing and in the pause menu and is
            // hidden during play.
            Start(new PlayerInformation());
            Engine.LoadLevel(1);
            Run("wait 2.5");
            Assert.Equal("ads: IAB_LEADERBOARD banner shown at right top", LastAd);
            Run("click START");
            Assert.Equal("ads: banner hidden", LastAd);
            Run("hold Escape 0.1");
            Assert.Equal("ads: IAB_LEADERBOARD banner shown at right top", LastAd);
            Run("click RESUME");
            Assert.Equal("ads: banner hidden", LastAd);

            Start(new PlayerInformation { IsPaid = true });
            // Marks where the output stood, so only lines printed after the paid start are
            // searched for ad lines.
            int printed = Output.Length;
            Engine.LoadLevel(1);
            Run("wait 0.1", "click START", "hold Escape 0.1");
            Assert.DoesNotContain("ads:", Output.Substring(printed));
            Assert.Equal(GameStatusEnum.PauseMenu, Ninja.gameStatus);
        }
    }
}
