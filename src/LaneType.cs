/// <summary>
/// Types 0 to 5 are followed by a road lane; kLaneType6 is the start lane's type.
/// </summary>
public enum LaneType
{
	kLaneType0,
	kLaneType1,
	kLaneType2,
	kLaneType3,
	kLaneType4,
	kLaneType5,
	kLaneType6
}
