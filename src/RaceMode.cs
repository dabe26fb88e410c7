/// <summary>
/// Each level's race kind: tutorial levels are time attacks, levels of other modes regattas.
/// </summary>
public enum RaceMode
{
	Regatta,
	TimeAttack
}
