/// <summary>
/// Holds one token instance: its shared TokenTemplate, looked up by id through GameLoader, plus its
/// source type, value, duration, owning match id and skill. In the default unchecked context the
/// constructor narrows its int arguments to byte and short, so a tokenTime of 300 is stored as 44.
/// </summary>
public class MatchToken
{
    public const byte TOKEN_ENCHANT = 1;
    public const byte TOKEN_BUFF = 2;
    public const byte TOKEN_DESTINIED = 3;
    public const byte TOKEN_ORI = 4;

    public int matchId;
    public TokenTemplate token;
    public byte srcType;
    public short tokenValue;
    public byte tokenTime;
    public byte tokenSkill;

    public MatchToken(int tokenId, int src_type, int tokenValue, int tokenTime, int matchId, int skill)
    {
        this.token = GameLoader.Instance().GetToken(tokenId);
        this.srcType = (byte)src_type;
        this.tokenValue = (short)tokenValue;
        this.tokenTime = (byte)tokenTime;
        this.matchId = matchId;
        this.tokenSkill = (byte)skill;
    }
}
