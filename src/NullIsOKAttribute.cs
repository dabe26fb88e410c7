/// <summary>
/// Marks a field that may be left unassigned in the inspector.
/// </summary>
[System.AttributeUsage(System.AttributeTargets.Field)]
public class NullIsOKAttribute : System.Attribute
{
}
