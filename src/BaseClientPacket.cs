/// <summary>
/// A packet the client sends. WriteImpl writes the fields, in the order the server reads them, into
/// iPacketWriter.
/// </summary>
public abstract class BaseClientPacket : BasePacket
{
    protected IPacketWriter iPacketWriter;

    protected abstract void WriteImpl();

    /// <summary>
    /// Writes this packet into writer and returns the writer's bytes: a whole frame from
    /// ProtoPacketWriter, a text line from StringPacketWriter.
    /// </summary>
    public byte[] GetBuff(IPacketWriter writer)
    {
        this.iPacketWriter = writer;
        this.WriteImpl();
        return writer.GetBuff();
    }
}
