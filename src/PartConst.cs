/// <summary>
/// Holds one integer constant, ADS_PART, set to 1.
/// </summary>
public class PartConst {
    public const int ADS_PART = 1;
}
