/// <summary>
/// Four skills, whose int values run from 0 to 3 in this order.
/// </summary>
public enum Skill
{
	Sails,
	Acceleration,
	Speed,
	Agility
}
