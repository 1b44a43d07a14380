/*
 * Groups entity IDs into fixed arrays by role (traffic obstacles, drivable vehicles, pickups,
 * clickups, transformers) and maps each ID to a folder/name path string for loading its prefab.
 * GetResourcePaths turns a whole array into paths by calling GetResourcePath for each ID, so any
 * ID the switch does not cover is logged and left out of the result.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public static class EntityIDSubsets {

	/// <summary>
	/// Traffic that the player can hit; the declared size 7 must match the number of listed
	/// entries, or the initializer does not compile.
	/// </summary>
	public static readonly EntityID[] obstacleIDs = new EntityID[7]{ 
		EntityID.OnRoadVehicle01,
		EntityID.OnRoadVehicle02,
		EntityID.OnRoadVehicle03,
		EntityID.OnRoadVehicle04,
		EntityID.OnRoadVehicle05,
		EntityID.OnRoadVehicle06,
		EntityID.Ballerina
	};

	/// <summary>
	/// Every vehicle the player can become; all seven have a "Vehicles/" path below, so none is
	/// dropped when these paths are gathered.
	/// </summary>
	public static readonly EntityID[] vehicleIDs = new EntityID[7]{ 
		EntityID.Truck,
		EntityID.GarbageTruck,
		EntityID.SnowBlower,
		EntityID.Boat,
		EntityID.FireTruck,
		EntityID.Bus,
		EntityID.Bulldozer
	};

	public static readonly EntityID[] pickupIDs = new EntityID[4]{ 
		EntityID.GarbageTruckPickup,
		EntityID.BulldozerPickup,
		EntityID.SnowBlowerPickup,
		EntityID.BoatPickup
	};

	public static readonly EntityID[] clickupIDs = new EntityID[2]{ 
		EntityID.FireTruckClickup,
		EntityID.BusClickup
	};

	public static readonly EntityID[] transformerIDs = new EntityID[5]{ 
		EntityID.GarbageTruckTransformer,
		EntityID.SnowBlowerTransformer,
		EntityID.FireTruckTransformer,
		EntityID.BusTransformer,
		EntityID.BulldozerTransformer
	};
		
	/// <summary>
	/// Keeps input order and skips IDs with no path, so the result can be shorter than the input:
	/// {Truck, None} gives just "Vehicles/Truck" plus one error log. An empty array gives an empty
	/// array.
	/// </summary>
	public static string[] GetResourcePaths(EntityID[] entityIDs) {
		List<string> resourcePaths = new List<string>();
		foreach (EntityID entityID in entityIDs) {
			string resourcePath = GetResourcePath(entityID);
			// Compares against the fallback result GetResourcePath returns after logging an
			// unmapped ID.
			if (resourcePath != string.Empty) {
				resourcePaths.Add(GetResourcePath(entityID));
			}
		}
		return resourcePaths.ToArray();
	}

	/// <summary>
	/// Each case returns at once with a path grouped by kind (Vehicles, Environments, Traffic,
	/// Pickups, Clickups, Transformers, Billboards). An ID not listed falls out of the switch, logs
	/// an error naming the ID and returns string.Empty, which GetResourcePaths treats as having no
	/// path.
	/// </summary>
	public static string GetResourcePath(EntityID entityID) {
		switch (entityID) {
		case EntityID.Truck:
			return "Vehicles/Truck";
		case EntityID.FireTruck:
			return "Vehicles/FireTruck";
		case EntityID.GarbageTruck:
			return "Vehicles/GarbageTruck";
		case EntityID.Bus:
			return "Vehicles/Bus";
		case EntityID.Bulldozer:
			return "Vehicles/Bulldozer";
		case EntityID.SnowBlower:
			return "Vehicles/SnowBlower";
		case EntityID.Boat:
			return "Vehicles/Boat";
		case EntityID.Highway:
			return "Environments/Highway";
		case EntityID.HighwayToSea:
			return "Environments/HighwayToSea";
		case EntityID.HighwayFromSea:
			return "Environments/HighwayFromSea";
		case EntityID.SnowyHighway:
			return "Environments/SnowyHighway";
		case EntityID.SnowyHighwayToSea:
			return "Environments/SnowyHighwayToSea";
		case EntityID.SnowyHighwayFromSea:
			return "Environments/SnowyHighwayFromSea";
		case EntityID.Quarry:
			return "Environments/Quarry";
		case EntityID.QuarryToSea:
			return "Environments/QuarryToSea";
		case EntityID.QuarryFromSea:
			return "Environments/QuarryFromSea";
		case EntityID.City:
			return "Environments/City";
		case EntityID.CityToSea:
			return "Environments/CityToSea";
		case EntityID.CityFromSea:
			return "Environments/CityFromSea";
		case EntityID.Sea:
			return "Environments/Sea";
		case EntityID.OnRoadVehicle01:
			return "Traffic/OnRoadVehicle01";
		case EntityID.OnRoadVehicle02:
			return "Traffic/OnRoadVehicle02";
		case EntityID.OnRoadVehicle03:
			return "Traffic/OnRoadVehicle03";
		case EntityID.OnRoadVehicle04:
			return "Traffic/OnRoadVehicle04";
		case EntityID.OnRoadVehicle05:
			return "Traffic/OnRoadVehicle05";
		case EntityID.OnRoadVehicle06:
			return "Traffic/OnRoadVehicle06";
		case EntityID.Ballerina:
			return "Traffic/Ballerina";
		case EntityID.GarbageTruckPickup:
			return "Pickups/GarbageTruckPickup";
		case EntityID.BulldozerPickup:
			return "Pickups/BulldozerPickup";
		case EntityID.SnowBlowerPickup:
			return "Pickups/SnowBlowerPickup";
		case EntityID.BoatPickup:
			return "Pickups/BoatPickup";
		case EntityID.FireTruckClickup:
			return "Clickups/FireTruckClickup";
		case EntityID.BusClickup:
			return "Clickups/BusClickup";
		case EntityID.GarbageTruckTransformer:
			return "Transformers/GarbageTruckTransformer";
		case EntityID.SnowBlowerTransformer:
			return "Transformers/SnowBlowerTransformer";
		case EntityID.FireTruckTransformer:
			return "Transformers/FireTruckTransformer";
		case EntityID.BusTransformer:
			return "Transformers/BusTransformer";
		case EntityID.BulldozerTransformer:
			return "Transformers/BulldozerTransformer";
		case EntityID.Billboard01:
			return "Billboards/Billboard01";
		}
		Debug.LogError("Couldn't get resource path for " + entityID.ToString());
		return string.Empty;
	}
}
