/// <summary>
/// The surfaces that FootStepFx has clips for, chosen by the tag of the ground below.
/// </summary>
public enum GroundType
{
    Grass,
    Rock,
    Sand,
    Wood
}
