/*
 * The direction a SawSpawner sends its saws.
 */
public enum SpawnerType
{
	left,
	right,
	down,
	up
}
