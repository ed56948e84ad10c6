/*
 * Holds one character's appearance codes and prints them to the log.
 */
using UnityEngine;

public class CharShow
{
	/// <summary>
	/// AvatarManager casts this to ePlayerGender.
	/// </summary>
	public byte btGender = 0;
	/// <summary>
	/// The default 11 decodes through AvatarManager.getModelMatString to model index 1 and material
	/// variant 1.
	/// </summary>
	public ushort usM_ubody = 11;
	public ushort usM_lbody = 11;
	public ushort usM_hair	= 11;
	public byte btM_emote	= 1;
	public byte btM_face	= 1;
	
	/// <summary>
	/// AvatarManager.setAvatarAssembler does not read the three accessory codes.
	/// </summary>
	public ushort usA_hand   = 0; // accessory
	public ushort usA_back   = 0; // accessory
	public ushort usA_head   = 0; // accessory
	
	public byte btC_skin = 0; // color
	public byte btC_hair = 0; // color
	public void log()
	{
		Debug.Log( "---------- CharShow -------------" );
		Debug.Log( "btGender = " + btGender );
		Debug.Log( "usM_ubody = " + usM_ubody );
		Debug.Log( "usM_lbody = " + usM_lbody );
		Debug.Log( "usM_hair = " + usM_hair );
		Debug.Log( "btM_emote = " + btM_emote );
		Debug.Log( "btM_face = " + btM_face );
		Debug.Log( "usA_hand = " + usA_hand );
		Debug.Log( "usA_back = " + usA_back );
		Debug.Log( "usA_head = " + usA_head );
		Debug.Log( "btC_skin = " + btC_skin );
		Debug.Log( "btC_hair = " + btC_hair );
		Debug.Log( "---------- CharShow -------------" );
	}
}
