/// <summary>
/// The prizes of the net game's ribbon box, in the order of the prize strip (typeRibbonBox / 8).
/// </summary>
public class Script_Net_ReceiveItemBox
{
	public enum RibbonBox
	{
		EquipedItem = 0,
		IceBreaker = 1,
		ChangeColor = 2,
		DoubleBurnItem = 3,
		QucikBurnItem = 4,
		FruitsBombItem = 5,
		FiverItem = 6,
		PineAttack = 7,
	}
}
