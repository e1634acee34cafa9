/// <summary>
/// Data record for one server entry: its name, state, prohibition time and service addresses.
/// </summary>
public class ServerInfo
{
    public string name;
    public int state;
    public long prohibitTime;
    public string configAddress;
    public string loginAddress;
    public string billAddress;
    public string resourceAddress;
    public string versionLimit;
    public string newVewsionAddress;
}
