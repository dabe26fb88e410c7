/// <summary>
/// None for a button click, No for a back action.
/// </summary>
public enum GUIDialogResult
{
	None,
	No
}
