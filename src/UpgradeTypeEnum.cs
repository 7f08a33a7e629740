/// <summary>
/// Lists six upgrade kinds; NormalAttackDamage is 0, so it's the default value.
/// </summary>
public enum UpgradeTypeEnum
{
	NormalAttackDamage,
	Health,
	StrongAttackDamage,
	StrongAttackTimer,
	ComboDamage,
	KnockdownChance
}
