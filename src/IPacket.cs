/*
 * Declares matching reader and writer contracts for packet fields: uid, success state, session,
 * numeric and text values, and nested packets. The writer also takes an opcode and exposes its
 * bytes through GetBuff.
 */
#region
public interface IPacketReader
{
    long ReadUId();
    int ReadSucc();
    string ReadSession();
    double ReadD();
    short ReadS();
    byte ReadB();
    float ReadF();
    int ReadI();
    long ReadL();
    string ReadT(int len = 0);
    /// <summary>
    /// Nested reads take a BaseServerPacket.GetPacket callback rather than a concrete packet
    /// object.
    /// </summary>
    object ReadPackge( BaseServerPacket.GetPacket getPacketFunc );
    void SetLevel(int level);
}

public interface IPacketWriter
{
    void WriteOpcode( int op_code ,string op_command);
    void WriteUId(long uid);
    void WriteSucc(int state);
    void WriteSession(string session);
    void WriteD( double value );
    void WriteS( short value );
    void WriteB( byte value );
    void WriteF( float value );
    void WriteI( int value );
    void WriteL( long value );
    void WriteT( string value );
    void WritePackge( BaseClientPacket packet );
    byte[] GetBuff();
    void SetLevel(int level);
};
#endregion
