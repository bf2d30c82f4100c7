public enum ForceType
{
	FORCE,
	TORQUE,
	FORCE_TORQUE
}
