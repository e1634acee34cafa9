/*
 * Builds the visitor-registration packet from the same inputs as the visitor login. WriteImpl lays
 * them out differently, repeating imei and adsService in several slots.
 */
using System;

public class CH_VISITORREGISTER : BaseClientPacket
{
    public const Int32 opCode     = 1060;
    public const String opCommand = "visitorRegister";

    public String imei;
    public String model;
    public Int32 thirdPartService;
    public Int32 adsService;

    public CH_VISITORREGISTER(String aImei, String aModel, Int32 aTp_service, Int32 aAds_service)
    {
        this.imei = aImei;
        // Truncates model to 49 characters before storing it. Null skips the length check, so a
        // null model is stored as null.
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
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteT(imei);
        this.iPacketWriter.WriteT(imei);
        this.iPacketWriter.WriteT(model);
        this.iPacketWriter.WriteT(imei);
        this.iPacketWriter.WriteI(adsService);
        this.iPacketWriter.WriteI(thirdPartService);
        this.iPacketWriter.WriteI(adsService);
    }
}
