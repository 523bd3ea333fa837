/// <summary>
/// SpawnController indexes its vehicles by this value, and Scene builds that array in this same
/// order.
/// </summary>
public enum PlayerEnum
{
	Police,
	Taxi,
	Ambulance,
	GarbageTruck,
	Firetruck
}
