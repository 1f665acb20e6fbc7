/// <summary>
/// Holds two integer counters, both starting at zero: added-to-max and current.
/// </summary>
public class AttackData
{
	public int addedValueToMax = 0;
	public int currentValue = 0;
}
