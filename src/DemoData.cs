/// <summary>
/// Row type for a config table, looked up by its integer id.
/// </summary>
public class DemoData
{
    // id
    public int id;
}
