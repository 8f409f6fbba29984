/// <summary>
/// The same as DCTab under the name some prefabs use.
/// </summary>
public class DCTabSelect : DCTab
{
}
