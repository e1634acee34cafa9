/// <summary>
/// Shared token definition: an id, a name and an effect setting.
/// </summary>
public class TokenTemplate
{
    public int id;
    public string name;
    public int effSet;
}
