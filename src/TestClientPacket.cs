/// <summary>
/// Test packet whose body is only the given content string, written as one text field.
/// </summary>
public class TestClientPacket : BaseClientPacket
{
    private string iContent;

    public TestClientPacket(string content)
    {
        this.iContent = content;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteT(this.iContent);
    }
}
