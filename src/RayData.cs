/// <summary>
/// One ray of a field-of-view edge (see EdgeData).
/// </summary>
public class RayData
{
}
