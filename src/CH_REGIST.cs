using System;

/// <summary>
/// Account registration, answered by SH_REGIST. The same fields as CH_LOGIN: p_string_1 name,
/// p_string_2 pass, p_string_3 imei, p_string_4 model; p_int_1 ads, p_int_2 tp_service. No uid or
/// session.
/// </summary>
public class CH_REGIST : BaseClientPacket
{
    public const Int32 opCode     = 1001;
    public const String opCommand = "register";

    public String name;
    public String pass;
    public String imei;
    public String model;
    public Int32 thirdPartService;
    public Int32 adsService;

    public CH_REGIST(String aName, String aPass, String aImei, String aModel, Int32 aTp_service, Int32 aAds_service)
    {
        this.name = aName;
        this.pass = aPass;
        this.imei = aImei;
        // The same 49-character cap on the model as the guest packets.
        if (aModel != null && aModel.Length > 50 - 1)
        {
            aModel = aModel.Substring(0, 50 - 1);
        }
        this.model = aModel;
        this.thirdPartService = aTp_service;
        this.adsService = aAds_service;
    }

    protected override void WriteImpl()
    {
        // Fields are read by position, so keep this write order.
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteT(name);
        this.iPacketWriter.WriteT(pass);
        this.iPacketWriter.WriteT(imei);
        this.iPacketWriter.WriteT(model);
        this.iPacketWriter.WriteI(adsService);
        this.iPacketWriter.WriteI(thirdPartService);
    }
}
