/// <summary>
/// Ids of the AC local variables that the scripts read and set.
/// </summary>
public enum LocalVariable
{
    CaroIsInTrunkWIthPlayer,
    CamperDoorBlocked,
    IsMenuBlocked
}
