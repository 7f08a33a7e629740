/*
 * Builds the list of upgrade shop entries and applies purchases to the player. PrepareUpgrades
 * adds six stat entries on page 1, laid out by column and row. Strong attack entries unlock only
 * when the player owns strong attack, and combo and knockdown entries only when the player owns
 * combo. It then adds two entries per owned special effect on later pages. Upgrade spends points
 * on a chosen entry, raises the matching rank or bonus, and saves.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UpgradeProcess
{
    List<UpgradeItem> upgrades;
    /// <summary>
    /// The private constructor and list only collect entries while PrepareUpgrades runs.
    /// </summary>
    private UpgradeProcess()
    {
        upgrades = new List<UpgradeItem>();
    }

    /// <summary>
    /// Takes one icon per fixed stat entry and the player whose ranks and points set each price and
    /// affordability.
    /// </summary>
    public static List<UpgradeItem> PrepareUpgrades(Texture2D NormalAttack, Texture2D Health, Texture2D StrongAttack, Texture2D StrongAttackTimer, Texture2D ComboAttack, Texture2D KnockdownChance,PlayerInformation player)
    {
        UpgradeProcess process = new UpgradeProcess();
        
        //normal attack upgrade
        var normalAttack = new UpgradeItem("Normal attack", "Every point increase your normal attack damage",NormalAttack,0,0, UpgradeTypeEnum.NormalAttackDamage,true);
        // Arguments are current rank, start price, percent increment, rank cap and points: 800
        // rising 8% per rank, capped at 30.
        normalAttack.CalculatePrice(player.NormalAttackBonus,800,8,30, player.Points);
        normalAttack.Page = 1;
        process.upgrades.Add(normalAttack);

        //hp upgrade
        var hp = new UpgradeItem("Hit points", "Every point increase your hit points by 1", Health, 0, 1, UpgradeTypeEnum.Health, true);
        // Hit points start at 2000, rise 10% per rank, and cap at 10 ranks.
        hp.CalculatePrice(player.BonusHP, 2000, 10, 10, player.Points);
        hp.Page = 1;
        process.upgrades.Add(hp);

        // The strong attack damage and timer entries share this unlock, set when StrongAttack is
        // positive.
        bool isActiveStrongAttack = false;
        if (player.StrongAttack > 0)
        {
            isActiveStrongAttack = true;
        }

        //strong attack upgrade
        var strongAttack = new UpgradeItem("Strong attack", "Every point increase your strong attack damage", StrongAttack,1,0, UpgradeTypeEnum.StrongAttackDamage, isActiveStrongAttack);
        strongAttack.CalculatePrice(player.StrongAttackBonus, 800, 8, 30, player.Points);
        strongAttack.Page = 1;
        process.upgrades.Add(strongAttack);

        //strong attack timer
        var strongAttackTimer = new UpgradeItem("Strong attack timer", "Every point decrease cooldown of strong attack timer", StrongAttackTimer, 1,1, UpgradeTypeEnum.StrongAttackTimer, isActiveStrongAttack);
        strongAttackTimer.CalculatePrice(player.StrongTimeBonus, 800, 8, 20, player.Points);
        strongAttackTimer.Page = 1;
        process.upgrades.Add(strongAttackTimer);

        // Combo damage and knockdown share this unlock, set when Combo is positive.
        bool isActiveCombo = false;
        if (player.Combo > 0)
        {
            isActiveCombo = true;
        }

        //combo attack upgrade
        var comboAttack = new UpgradeItem("Combo", "Every point increase your combo attack damage", ComboAttack, 2, 0, UpgradeTypeEnum.ComboDamage, isActiveCombo);
        comboAttack.CalculatePrice(player.ComboAttackBonus, 800, 8, 30, player.Points);
        comboAttack.Page = 1;
        process.upgrades.Add(comboAttack);

        //knockdown upgrade
        var knockdown = new UpgradeItem("Knockdown", "Every point increase your chance for knockdown enemy", KnockdownChance, 2, 1, UpgradeTypeEnum.KnockdownChance, isActiveCombo);
        knockdown.CalculatePrice(player.ChanceOnTheGround, 800, 8, 30, player.Points);
        knockdown.Page = 1;
        process.upgrades.Add(knockdown);

        LoadSpecialEffectsUpgrades(player,process);

        return process.upgrades;
    }

    /// <summary>
    /// For each owned effect matched by ID in the stored definitions, adds a damage entry in row 0
    /// and a timer entry in row 1 of the same column. Both cost 800, rising 15% per rank up to 12.
    /// Columns 0 to 2 fill each page starting at page 2, so the fourth effect opens page 3 at
    /// column 0. The Type values on these entries are not read when buying, because Upgrade checks
    /// IsSpecialEffect first.
    /// </summary>
    private static void LoadSpecialEffectsUpgrades(PlayerInformation player,UpgradeProcess process)
    {
        if (player.Effects.Count == 0)
            return;

        int index = 0;
        int page = 2;
        var list = Storage.Load<SpecialEffectXML>(new SpecialEffectXML());
        foreach (var effect in player.Effects)
        {
            foreach (var se in list)
            {
                if (se.ID == effect.SpecialEffectID)
                {
                    se.LoadIcon();
                    var specialEffectItem = new UpgradeItem(se.Name, "Every point increase " + se.Name + " damage by 5",se.Icon, index, 0, UpgradeTypeEnum.NormalAttackDamage, true);
                    specialEffectItem.CalculatePrice(effect.Rank, 800, 15, 12, player.Points);
                    specialEffectItem.IsSpecialEffect = true;
                    specialEffectItem.SpecialEffectID = se.ID;
                    specialEffectItem.Page = page;
                    process.upgrades.Add(specialEffectItem);

                    specialEffectItem = new UpgradeItem(se.Name, "Every point reduce " + se.Name + " timer by 5 seconds", se.Icon, index, 1, UpgradeTypeEnum.Health, true);
                    specialEffectItem.CalculatePrice(effect.RankTimer, 800, 15, 12, player.Points);
                    specialEffectItem.Page = page;
                    specialEffectItem.IsSpecialEffect = true;
                    specialEffectItem.IsTimer = true;
                    specialEffectItem.SpecialEffectID = se.ID;
                    process.upgrades.Add(specialEffectItem);

                    index++;
                    if (index >= 3)
                    {
                        page++;
                        index = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the player unchanged when points are below the price. Special effect entries raise
    /// RankTimer or Rank on each owned effect with the matching ID; other entries raise the bonus
    /// chosen by Type. The price is then deducted, the player saved, and the same instance
    /// returned.
    /// </summary>
    public static PlayerInformation Upgrade(UpgradeItem upgradeItem,PlayerInformation player)
    {
        if (player.Points < upgradeItem.Price)
            return player;

        if (upgradeItem.IsSpecialEffect)
        {
            foreach (var effect in player.Effects)
            {
                if (effect.SpecialEffectID == upgradeItem.SpecialEffectID)
                {
                    if (upgradeItem.IsTimer)
                        effect.RankTimer++;
                    else
                        effect.Rank++;
                }
            }
        }
        else
        {
            switch (upgradeItem.Type)
            {
                case UpgradeTypeEnum.ComboDamage:
                    player.ComboAttackBonus++;
                    break;
                case UpgradeTypeEnum.Health:
                    player.BonusHP++;
                    break;
                case UpgradeTypeEnum.KnockdownChance:
                    player.ChanceOnTheGround++;
                    break;
                case UpgradeTypeEnum.NormalAttackDamage:
                    player.NormalAttackBonus++;
                    break;
                case UpgradeTypeEnum.StrongAttackDamage:
                    player.StrongAttackBonus++;
                    break;
                case UpgradeTypeEnum.StrongAttackTimer:
                    player.StrongTimeBonus++;
                    break;
            }
        }

        player.Points -= upgradeItem.Price;
        player.Save();

        return player;
    }
}
