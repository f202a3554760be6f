/// <summary>
/// Skin states: NotPutOn is 1, AlreadyPutOn is 2, Overdue is 3 and None is zero.
/// </summary>
public enum TankSkinState
{
	None,
	NotPutOn,
	AlreadyPutOn,
	Overdue
}
