// Which linked message drives a LinkedMovement, LinkedMovementCurve or LinkedTexture.
public enum LinkedMovementMode
{
	Rotation,
	Translation,
	FreeRotation
}
