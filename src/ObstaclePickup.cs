/// <summary>
/// Pickup with no behavior of its own beyond the Pickup base class.
/// </summary>
public class ObstaclePickup : Pickup
{

}
