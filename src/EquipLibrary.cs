/// <summary>
/// Equip holds one weapon's four values, and GenerateWeapon copies its four arguments unchanged
/// into a new one.
/// </summary>
public class Equip
{
	public bool MELEE;
	public int RARITY, LEVEL, TYPE;
}

public class EquipLibrary
{
	internal Equip GenerateWeapon(bool melee, int rarity, int level, int type)
	{
		Equip NEWEQ = new Equip();
		NEWEQ.MELEE = melee;
		NEWEQ.RARITY = rarity;
		NEWEQ.LEVEL = level;
		NEWEQ.TYPE = type;
		return NEWEQ;
	}
}
