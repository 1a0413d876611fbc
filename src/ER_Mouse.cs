/*
 * Declares shared label sets for vehicles, field and item stages, products, game modes, lights and
 * coupling. Each enum uses default numbering starting at zero.
 */
using UnityEngine;

public enum CarEvents
{
	Refilling,
	Repairing,
	Garage,
	Shop,
	Home,
	Train,
	Bakery,
	Grainary,
	CantBuyField,
	Forest,
	UnloadingArea,
	AreaForMixer,
	FeederArea,
	MilkStaion,
	DairyFactory,
	Classroom
}
public enum CarType
{
	Traktor,
	Harvester,
	JCB,
	MilkTruck
}
public enum FieldState
{
	PlantGrow,
	ReadyToCutting,
	ReadyToTukMake,
	none
}
public enum ItemType
{
	/// <summary>
	/// No has the value 0, so an unset ItemType field holds No.
	/// </summary>
	No,
	Harvest,
	MakeTuk,
	FeedBought,
	MixerToField,
	FeedToMixer,
	TukToMixer,
	MixerToFeeder,
	TakeMilk,
	SoldMilk,
	Refuel,
	Repaired,
	DeliveredToHomeStore
}
public enum Products
{
	Seeds,
	Feed
}
public enum TraktorInstrumentType
{
	Harvester,
	TukMaker,
	PricepContainer,
	JCB,
	Mixer
}
public enum GameRegime
{
	Mission,
	Free,
	Classroom
}
public enum Agriculture
{
	Wheat
}
public enum LightStates
{
	OFF,
	NEAR,
	FAR
}
public enum EvacuationState
{
	Coupled,
	Decoupled
}
