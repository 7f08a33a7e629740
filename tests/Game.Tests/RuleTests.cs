/*
 * These tests check the game rules below the menus: upgrade prices and purchases, campaign order
 * and unlocking, storage round trips, a level's leave condition, flanking positions, mission end
 * rewards, damage, random draws and healing. Most tests build objects directly and call one method
 * at a time. Make, Enemy and LevelWith build a bare mission with an enemy list and optional level
 * parts, so the level tests work in an empty scene. The mission end test instead plays a real
 * level and then checks the saved record and the menu.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The rules that the jobs rest on, with their branches and edge cases.</summary>
    public class RuleTests : GameTest
    {
        /// <summary>
        /// Creates a new game object with the given name and attaches a fresh component of type T
        /// to it.
        /// </summary>
        static T Make<T>(string name) where T : Component, new()
        {
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>
        /// Builds a 20 HP enemy tied to the given mission. The added collider is what ReceiveDamage
        /// later turns off.
        /// </summary>
        static BaseEnemy Enemy(Mission mission, float x = 0, float z = 0)
        {
            var enemy = Make<BaseEnemy>("enemy");
            enemy.gameObject.AddComponent<Collider>();
            enemy.transform.position = new Vector3(x, 0, z);
            enemy.mission = mission;
            enemy.MaximumHp = enemy.CurrentHp = 20;
            return enemy;
        }

        /// <summary>
        /// Builds a mission from the given parts. With no parts the current part is null. Sound is
        /// off and the enemy list starts empty.
        /// </summary>
        static Mission LevelWith(params LevelPart[] parts)
        {
            var mission = Make<Mission>("LEVEL");
            mission.playerData = new PlayerInformation { IsSound = false };
            mission.mission = new MissionXML();
            mission.mission.Parts.AddRange(parts);
            mission.CurrentLevelPart = parts.FirstOrDefault();
            mission.CurrentEnemies = new List<BaseEnemy>();
            return mission;
        }

        [Fact]
        public void CalculatePrice_compounds_per_rank_and_flags_enough_points_and_the_maximum()
        {
            var item = new UpgradeItem("Hit points", "", null, 0, 1, UpgradeTypeEnum.Health, true);
            // At rank 0 the price is the base price, 800, and 800 points are just enough.
            item.CalculatePrice(0, 800, 8, 2, 800);
            Assert.Equal(800, item.Price);
            Assert.True(item.IsEnoughPoints);
            Assert.False(item.IsMaximumRank);

            item = new UpgradeItem("Hit points", "", null, 0, 1, UpgradeTypeEnum.Health, true);
            // At rank 2 the price is 800 × 1.08 × 1.08 = 933.12, rounded down to 933, so 932
            // points fall one short. The test also expects rank 2 to count as the maximum here.
            item.CalculatePrice(2, 800, 8, 2, 932);
            Assert.Equal(933, item.Price);
            Assert.False(item.IsEnoughPoints);
            Assert.True(item.IsMaximumRank);
        }

        [Fact]
        public void Upgrade_needs_the_points_and_raises_the_matching_rank_or_spell()
        {
            var player = new PlayerInformation { Points = 500 };
            player.Effects.Add(new PlayerSpecialEffect { SpecialEffectID = 3 });
            // A price of 501 is one point more than the 500 owned, so the upgrade is refused.
            // Nothing changes, and nothing is stored under the player key, whose unset value reads
            // as an empty string.
            var dear = new UpgradeItem("", "", null, 1, 1, UpgradeTypeEnum.StrongAttackTimer, true) { Price = 501 };
            UpgradeProcess.Upgrade(dear, player);
            Assert.Equal(0, player.StrongTimeBonus);
            Assert.Equal("", PlayerPrefs.GetString("player"));

            // When the spell and timer flags are set, they decide the outcome despite the Health
            // type. Only the spell's timer rank rises, its rank and BonusHP stay 0, and 200 points
            // are spent (500 becomes 300).
            var spellTimer = new UpgradeItem("", "", null, 0, 1, UpgradeTypeEnum.Health, true)
            { Price = 200, IsSpecialEffect = true, IsTimer = true, SpecialEffectID = 3 };
            UpgradeProcess.Upgrade(spellTimer, player);
            Assert.Equal((1, 0, 0), (player.Effects[0].RankTimer, player.Effects[0].Rank, player.BonusHP));

            // At 300 the points are exactly enough, so the saved points reach 0.
            dear.Price = 300;
            UpgradeProcess.Upgrade(dear, player);
            Assert.Equal(1, player.StrongTimeBonus);
            Assert.Equal(0, Saved.Points);
        }

        [Fact]
        public void Campaign_orders_its_missions_and_finds_the_next_one()
        {
            var campaign = new CampaignXML();
            foreach (var id in new[] { 7, 4, 9 })
                campaign.Missions.Add(new MissionCampaign { ID = id });
            // Orders are given by list position, not by ID: 7, 4, 9 get 1, 2, 3. So the mission
            // after 7 is 4, the last mission has no next (0), and an unknown ID gives the first
            // mission.
            campaign.SortMissions();
            Assert.Equal(new[] { 1, 2, 3 }, campaign.Missions.Select(m => m.Order));
            Assert.Equal(4, campaign.NextMission(7));
            Assert.Equal(0, campaign.NextMission(9));
            Assert.Equal(7, campaign.NextMission(99));
            Assert.Equal(2, campaign.MissionOrder(4));
            Assert.Equal(0, campaign.MissionOrder(99));
        }

        [Fact]
        public void Player_missions_unlock_up_to_the_first_one_not_done_and_spells_fill_slots()
        {
            var player = new PlayerInformation();
            // An unknown mission comes back as an entry with ID 0, not as null.
            Assert.Equal(0, player.GetMission(5).MissionID);
            player.Missions.Add(new PlayerMission { MissionID = 1 });
            player.Missions.Add(new PlayerMission { MissionID = 2 });
            var missions = player.MarkCompletedMissions(Storage.Load(new MissionXML()));
            var campaigns = player.LoadMissions(Storage.Load(new CampaignXML()), missions);
            // With missions 1 and 2 done, the first campaign unlocks up to mission 3, and the
            // second campaign unlocks only its first mission, 11.
            Assert.Equal(new[] { 1, 2, 3 }, campaigns[0].Missions.Where(m => m.Mission.IsUnlocked).Select(m => m.ID));
            Assert.Equal(new[] { 11 }, campaigns[1].Missions.Where(m => m.Mission.IsUnlocked).Select(m => m.ID));

            var fireball = new SpecialEffectXML { ID = 1 };
            var first = player.SelectSpell(0, fireball);
            // Picking a spell for a slot that is already filled returns the same entry and
            // replaces its spell, so no second entry is created for index 0.
            Assert.Same(first, player.SelectSpell(0, new SpecialEffectXML { ID = 2 }));
            player.SelectSpell(1, fireball);
            Assert.Equal(new[] { (0, 2), (1, 1) }, player.SelectedEffects.Select(e => (e.Index, e.SpecialEffectID)));
        }

        [Fact]
        public void Storage_loads_each_kind_and_by_id_and_keeps_the_player_record()
        {
            var missions = Storage.Load(new MissionXML());
            // Thirteen missions load, with build IDs 1 to 13, and every kill-enemies mission has
            // at least one part.
            Assert.Equal(Enumerable.Range(1, 13), missions.Select(m => m.BuildID));
            Assert.All(missions.Where(m => m.MissionEndType == MissionEndTypeEnum.KillEnemies), m => Assert.NotEmpty(m.Parts));
            Assert.Equal(8, Storage.Load(new SpecialEffectXML()).Count);
            var second = Storage.LoadById(2, new CampaignXML());
            Assert.Equal("Dark forest", second.Name);
            Assert.Equal(new[] { 11, 12, 13 }, second.Missions.Select(m => m.ID));
            Assert.Equal(LeaveConditionEnum.KillAllEnemies, Storage.LoadById(3, new MissionXML()).Parts[1].LeaveCondition);
            Assert.Null(Storage.LoadById(99, new MissionXML()));

            var player = new PlayerInformation { Points = 123, IsSound = false, SpecialEffectSlot = 2 };
            player.Missions.Add(new PlayerMission { MissionID = 4, Victories = 2 });
            player.SelectedEffects.Add(new PlayerSelectedEffect { Index = 1, SpecialEffectID = 5 });
            // Serializing a player and filling a fresh record from that text must carry back the
            // plain fields, the mission list, the slot choices and the login date.
            var back = Storage.FillPlayer(new PlayerInformation(), Storage.SerializePlayer(player));
            Assert.Equal((123, false, 2), (back.Points, back.IsSound, back.SpecialEffectSlot));
            Assert.Equal((4, 2), (back.Missions[0].MissionID, back.Missions[0].Victories));
            Assert.Equal((1, 5), (back.SelectedEffects[0].Index, back.SelectedEffects[0].SpecialEffectID));
            Assert.Equal(player.LastLoginDate, back.LastLoginDate);
        }

        [Fact]
        public void CanContinue_holds_the_line_until_the_leave_condition_allows()
        {
            EmptyScene();
            // A level with no part never holds the player back.
            Assert.True(LevelWith().CanContinue(100));
            var cases = new[]
            {
                (LeaveConditionEnum.KillAllEnemies, 0), (LeaveConditionEnum.OneEnemy, 1),
                (LeaveConditionEnum.TwoEnemy, 2), (LeaveConditionEnum.ThreeEnemy, 3),
            };
            // For each case, one enemy more than allowed stays alive. At x 12 or beyond that
            // blocks the player, and killing one enemy clears the way. For example, with TwoEnemy,
            // three live enemies block at 12 and two do not.
            foreach (var (condition, allowed) in cases)
            {
                var mission = LevelWith(new LevelPart { StopSequenceXPos = 12, LeaveCondition = condition });
                for (int i = 0; i <= allowed; i++)
                    mission.CurrentEnemies.Add(Enemy(mission));
                Assert.True(mission.CanContinue(11.9f));
                Assert.False(mission.CanContinue(12));
                mission.CurrentEnemies.RemoveAt(0);
                Assert.True(mission.CanContinue(12));
            }
        }

        [Fact]
        public void DetermineFlankingPosition_gives_each_enemy_a_free_side_of_the_player()
        {
            EmptyScene();
            var mission = LevelWith();
            mission.player = Make<PlayerController>("Player");
            mission.player.transform.position = new Vector3(10, 0, 1);
            // The player stands at (10, 0, 1). The first enemy that asks for Right gets it, at 2
            // units further along x.
            var first = Enemy(mission, 20, 3);
            mission.CurrentEnemies.Add(first);
            mission.DetermineFlankingPosition(first, EnemyFlankingEnum.Right);
            Assert.Equal((EnemyFlankingEnum.Right, new Vector3(12, 0, 1)), (first.FlankingType, first.TargetPoint));

            // Each later enemy asking for Right gets the next free side in this order. Once all
            // six sides are taken, the result is NoWay.
            var order = new[]
            {
                EnemyFlankingEnum.Left, EnemyFlankingEnum.LeftBotom, EnemyFlankingEnum.RightTop,
                EnemyFlankingEnum.LeftTop, EnemyFlankingEnum.RightBotom, EnemyFlankingEnum.NoWay,
            };
            foreach (var expected in order)
            {
                var next = Enemy(mission, 20, 3);
                mission.CurrentEnemies.Add(next);
                mission.DetermineFlankingPosition(next, EnemyFlankingEnum.Right);
                Assert.Equal(expected, next.FlankingType);
            }
            // The enemy at index 2 is the one given LeftBotom, 2 units back in x and 0.6 up in z
            // from the player. The NoWay enemy is sent to the player's own position.
            Assert.Equal(new Vector3(8, 0, 1.6f), mission.CurrentEnemies[2].TargetPoint);
            Assert.Equal(new Vector3(10, 0, 1), mission.CurrentEnemies.Last().TargetPoint);

            // LeftRange places the first enemy at x 20, on the player's z.
            mission.DetermineFlankingPosition(first, EnemyFlankingEnum.LeftRange);
            Assert.Equal(new Vector3(20, 0, 1), first.TargetPoint);
        }

        [Fact]
        public void CalculateMissionEnd_unlocks_on_the_first_win_and_rewards_every_win()
        {
            var player = new PlayerInformation { SpecialEffectSlot = 1, Points = 0 };
            player.Effects.Add(new PlayerSpecialEffect { SpecialEffectID = 1 });
            player.Effects.Add(new PlayerSpecialEffect { SpecialEffectID = 2 });
            player.SelectedEffects.Add(new PlayerSelectedEffect { SpecialEffectID = 1 });
            Play(6, player);
            // The first win on mission 6, with 40 points collected, yields a reward of 340 and
            // opens a second spell slot.
            Ninja.TotalPoints = 40;
            var first = Level.CalculateMissionEnd();
            Assert.Equal((true, true, 340), (first.IsFirstRun, first.IsVictory, first.Reward));
            Assert.Equal(2, Saved.SpecialEffectSlot);
            // The second call is not a first run and reports no victory, yet it adds 340 again: 0
            // + 340 + 340 = 680. The slot count stays at 2, and there is still only one record for
            // mission 6.
            var again = Level.CalculateMissionEnd();
            Assert.Equal((false, false, 340), (again.IsFirstRun, again.IsVictory, again.Reward));
            Assert.Equal((2, 680, 6), (Saved.SpecialEffectSlot, Saved.Points, Saved.Missions.Single().MissionID));

            Engine.LoadLevel(0);
            // With two slots, the menu's spell screen offers the right arrow.
            Run("wait 0.1", "click START", "click SPELLS");
            Assert.Contains("RightArrow", Drawn("Button"));
        }

        [Fact]
        public void ReceiveDamage_kills_once_and_breaks_an_attack_only_when_told()
        {
            EmptyScene();
            var enemy = Enemy(LevelWith());
            enemy.status = EnemyStateEnum.Attack;
            enemy.attackTimer = 0.2f;
            // Passing false keeps the attack going: HP drops from 20 to 15.
            Assert.False(enemy.ReceiveDamage(5, false));
            Assert.Equal((15, EnemyStateEnum.Attack), (enemy.CurrentHp, enemy.status));
            // By default a hit breaks the attack: the state becomes Hit and the attack timer
            // resets to 0.
            Assert.False(enemy.ReceiveDamage(5));
            Assert.Equal((EnemyStateEnum.Hit, 0f), (enemy.status, enemy.attackTimer));

            // Overkill clamps HP to 0, starts dying and turns off the collider. A second lethal
            // hit returns false, so each kill is reported only once.
            Assert.True(enemy.ReceiveDamage(50));
            Assert.Equal((0, EnemyStateEnum.Dying, false), (enemy.CurrentHp, enemy.status, enemy.collider.enabled));
            Assert.False(enemy.ReceiveDamage(50));
        }

        [Fact]
        public void GetRandom_draws_from_one_to_maximum_without_the_last_number()
        {
            Engine.Seed(3);
            // A draw with both numbers 1 returns 1.
            Assert.Equal(1, GlobalSettings.GetRandom(1, 1));
            // With a seed of 3, 200 draws of GetRandom(3, 2) give only 1 and 3, so the second
            // number is left out. GetRandom(3) alone gives 1, 2 and 3.
            var draws = Enumerable.Range(0, 200).Select(i => GlobalSettings.GetRandom(3, 2)).ToList();
            Assert.Equal(new[] { 1, 3 }, draws.Distinct().OrderBy(n => n));
            Assert.Equal(new[] { 1, 2, 3 }, Enumerable.Range(0, 200).Select(i => GlobalSettings.GetRandom(3)).Distinct().OrderBy(n => n));
        }

        [Fact]
        public void Healing_restores_its_amount_up_to_the_maximum()
        {
            EmptyScene();
            var player = Make<PlayerController>("Player");
            player.MaximumHp = 5;
            player.CurrentHp = 2;
            var healing = Make<Healing>("Healing");
            healing.player = player;
            healing.effect = new SpecialEffectXML { CurrentDamage = 2 };
            healing.DoEffect();
            // Healing adds the effect's current damage: 2 HP goes to 4. The second heal is capped
            // at the maximum of 5 rather than reaching 6.
            Assert.Equal(4, player.CurrentHp);
            healing.DoEffect();
            Assert.Equal(5, player.CurrentHp);
        }
    }
}
