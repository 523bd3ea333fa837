/// <summary>
/// GoatCamera reads its Offsets entry at this value's number, so the order and count of these nine
/// modes must match that table.
/// </summary>
public enum GoatCameraMode
{
	TopDown,
	FrontViewClose,
	ThirdPersonClose,
	ThirdPersonCloseLeft,
	ThirdPersonCloseRight,
	ThirdPersonMedium,
	ThirdPersonFar,
	ThirdPersonVeryFar,
	ClueClose
}
