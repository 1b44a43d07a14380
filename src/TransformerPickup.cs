/// <summary>
/// Pickup that also stores a vehicle id in transformToVehicle.
/// </summary>
public class TransformerPickup : Pickup
{
	public EntityID transformToVehicle;
}
