/*
 * Plain data holders: Broadcast carries a type, a body and a loop count, and CardTemplate holds a
 * card's static definition, cost and skills; S2CBaseType1 maps a type code to a first-level card
 * type.
 */
using UnityEngine;

public class Broadcast
{
public int type;
public string body;
public int loop;
public Broadcast(){}
}

public class CardTemplate
{
	public const byte TB1_CARD_CREATURE = 0;
	public const byte TB1_CARD_EQUIPMENT = 1;
	public const byte TB1_CARD_SPELL = 2;
	public const byte TB1_CARD_COUNT = 3;
	
	public const byte TB2_CARD_WEAPON = 0;                          
	public const byte TB2_CARD_AMOR = 1;                          
	public const byte TB2_CARD_ECHANTMENT = 0;                         
	public const byte TB2_CARD_TRAP = 1;                          
	public const byte TB2_CARD_SPELL = 2;                          
	public const byte  TB2_CARD_DEV= 1;

	
	public int id;
	public string name;
	
	public byte 	cClass;
	public byte		quality;
	public byte		limit;
	public byte		baseType;
	public byte 	baseType1;

	public byte     childType;
	public byte     childType1;
	
	public byte 	role;
	public byte		side;
	
	public int 	maxUsed;
	public string 	backDesc;
	public string   artist;
	
	/// <summary>
	/// SelectCanCast compares this against the player's mp before offering the player skill.
	/// </summary>
	public short price;

	public string headSprite;
	public int faceId;
    public string desc;

	public string[] sounds;
	
	public MatchSkill[] skills;
	
    /// <summary>
    /// Code 1 maps to creature, 3 to equipment and every other value, 2 included, to spell.
    /// </summary>
    public static byte S2CBaseType1(int s_type) {
		if(s_type == 1)return TB1_CARD_CREATURE;
		if(s_type == 3)return TB1_CARD_EQUIPMENT;
		return TB1_CARD_SPELL;
	}	

}
