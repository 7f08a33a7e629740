/*
 * One upgrade shop entry: its text, icon, grid column, row and page, plus price, rank and
 * affordability flags filled in by CalculatePrice.
 */
using UnityEngine;


public class UpgradeItem
{
    public string Name;
    public int Price;
    public string Description;
    public Texture2D Icon;
    public int X;
    public int Y;
    public int Page;
    public bool IsUnlocked;
    public bool IsEnoughPoints;
    public bool IsMaximumRank;
    public UpgradeTypeEnum Type;
    public int Rank;
    public int MaximumRank;
    public bool IsSpecialEffect;
    public int SpecialEffectID;
    public bool IsTimer;

    public UpgradeItem(string name,string description,Texture2D icon,int x,int y,UpgradeTypeEnum upgradeType,bool isUnlocked)
    {
        this.Name = name;
        this.Description = description;
        this.Icon = icon;
        this.X = x;
        this.Y = y;
        this.Type = upgradeType;
        this.IsUnlocked = isUnlocked;
    }

    /// <summary>
    /// Compounds the price by priceIncrement percent per rank. With start 800, 8% and rank 2, the
    /// price goes 800, 864, 933.12 and is stored as 933. Rank 0 returns right after the start price
    /// and affordability check, so IsMaximumRank is never set there. Flags are only ever turned
    /// true here.
    /// </summary>
    public void CalculatePrice(int rank,int startPrice,int priceIncrement,int maximumRank,int playerPoints)
    {
        Rank = rank;
        MaximumRank = maximumRank;
        if (rank == 0)
        {
            this.Price = startPrice;
            if (this.Price <= playerPoints)
                this.IsEnoughPoints = true;
            return;
        }

        float currentPrice = startPrice;
        for (int i = 1; i <= rank; i++)
        {
            currentPrice += (float) priceIncrement/100*currentPrice;
        }

        this.Price = (int)currentPrice;
        if (this.Price <= playerPoints)
            this.IsEnoughPoints = true;
        if (rank >= MaximumRank)
            this.IsMaximumRank = true;
    }
}
