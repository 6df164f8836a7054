/// <summary>
/// Where on a target figure a shot lands.
/// </summary>
public enum BodyShotLocation
{
    Head,
    Body
}
