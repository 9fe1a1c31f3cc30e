/*
 * Builds a vertical list of label rows that shows an ability's battle parameters, or the names of
 * the abilities it holds. Init creates one row (name, colon and value labels, a box collider and a
 * drag component) for each paramDatas entry, and does this only once. Every Renew overload ends in
 * Renew(AbilityData, level), which builds battleParameter, hides every row, destroys the previous
 * own-ability rows, then lays out the rows for the current mode from the top down. Init must run
 * before Renew, because Renew calls SetActive on each row's group; Start runs the default Init if
 * nothing has done so yet.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
sealed class LabelSetterStatusAbilityBond : MonoBehaviour
{
	/// <summary>
	/// The order matters: Param and ParamNonCost come before OwnAbility, so Renew's "dispMode &lt;
	/// DispMode.OwnAbility" test picks the parameter layout for both of them.
	/// </summary>
	internal enum DispMode
	{
		Param,
		ParamNonCost,
		OwnAbility,

		Max
	}

	/// <summary>
	/// One row per text key; the key is passed to MenuUtility.GetText for the visible name and also
	/// goes into the group's name.
	/// </summary>
	private class ParamData
	{
		internal string			key;
		internal GameObject		group;
		internal UILabel		labelName;
		internal UILabel		labelColon;
		internal UILabel		labelParam;

		public ParamData( string key )
		{
			this.key = key;
		}


		/// <summary>
		/// The group sits at the parent's origin; Renew sets its Y later. The collider is 400 wide,
		/// CellH tall and centred at z -1. Each label is created only while its field is null. The
		/// name label is left-pivoted at posNameX, the colon sits at x 0, and the value is
		/// right-pivoted, so its right edge lines up at posParamX. The placeholder "999" is
		/// replaced by Renew.
		/// </summary>
		public void Init( int idx, GameObject parent, float posNameX, float posParamX, bool isDispColon )
		{
			int fontSizeW	= FontSizeW;
			int fontSizeH	= FontSizeH;

			group = Utility.NewGameObject( parent );
			group.name = "Group (" + idx + " " + key + ")";
			MenuUtility.SetLocalPositionXY( group, 0, 0 );

			BoxCollider		collider	= group.AddComponent<BoxCollider>();
			collider.center				= new Vector3( 0, 0, -1 );
			collider.size				= new Vector3( 400, CellH, 1 );

			group.AddComponent<UIDragPanelContentsLimit>();

			if ( labelName == null )
			{
				labelName	= MenuUtility.LabelCreate( group, MenuUtility.GetText( key ), fontSizeW, fontSizeH, UIWidget.Pivot.Left );
				GameObject go	= labelName.gameObject;
				MenuUtility.SetLocalPositionX( go, posNameX );
				go.name			= "Label (ParamName)";
			}

			if ( labelColon == null )
			{
				labelColon	= MenuUtility.LabelCreate( group, ":", fontSizeW, fontSizeH, UIWidget.Pivot.Left );
				GameObject go	= labelColon.gameObject;
				MenuUtility.SetLocalPositionX( go, 0 );
				go.name			= "Label (Colon)";

				go.SetActive( isDispColon );
			}

			if ( labelParam == null )
			{
				labelParam	= MenuUtility.LabelCreate( group, "999", fontSizeW, fontSizeH, UIWidget.Pivot.Right );
				GameObject go	= labelParam.gameObject;
				MenuUtility.SetLocalPositionX( go, posParamX );
				go.name			= "Label (Param)";
			}
		}
	}

	/// <summary>
	/// A name-only row for one held ability; Renew creates these fresh each time and destroys them
	/// on the next call.
	/// </summary>
	private class OwnAbilityDispData
	{
		internal GameObject		group;
		internal UILabel		labelName;
		internal AbilityData	data;

		public void Init( int idx, AbilityData data, GameObject parent, float posNameX )
		{
			this.data	= data;

			int fontSizeW	= FontSizeW;
			int fontSizeH	= FontSizeH;

			group = Utility.NewGameObject( parent );
			group.name = "Group (" + idx + " " + this.data.name + ")";
			MenuUtility.SetLocalPositionXY( group, 0, 0 );

			BoxCollider		collider	= group.AddComponent<BoxCollider>();
			collider.center				= new Vector3( 0, 0, -1 );
			collider.size				= new Vector3( 400, CellH, 1 );

			group.AddComponent<UIDragPanelContentsLimit>();

			if ( labelName == null )
			{
				labelName	= MenuUtility.LabelCreate( group, this.data.name, fontSizeW, fontSizeH, UIWidget.Pivot.Left );
				GameObject go	= labelName.gameObject;
				MenuUtility.SetLocalPositionX( go, posNameX );
				go.name			= "Label (ParamName)";
			}
		}
	}

	/// <summary>
	/// CellH is both the collider height and the vertical step between laid-out rows.
	/// </summary>
	private static readonly int			FontSizeW			= 35;
	private static readonly int			FontSizeH			= 40;
	private static readonly float		CellH				= 35f;


	/// <summary>
	/// Set once rows exist, so a later Init or Start does not build a second set.
	/// </summary>
	private bool						blInit;

	private DispMode					dispMode;

	internal BattleParameterAbilityBond battleParameter;


	/// <summary>
	/// Keeps the rows from the last OwnAbility layout so the next Renew can destroy them.
	/// </summary>
	private List<OwnAbilityDispData>	listOwnAbilityDispData	= new List<OwnAbilityDispData>();

	/// <summary>
	/// Renew reads this array by fixed index, 0 for cost and 1 to 34 for the stats in this order,
	/// so inserting or reordering keys shifts every row onto the wrong value.
	/// </summary>
	private ParamData[]					paramDatas =
	new ParamData[]
	{
		new ParamData( "C_MENU_STATUS_ABILITY_COST" ),

		new ParamData( "C_MENU_STATUS_CHARACTER_HP" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_ATTACK" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_SHOCK" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_PENETRATION" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_CUT" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_ACCURACY" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_ATTACK_DELAY" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_CRITICAL_RATE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_CRIT_BONUS_RATE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_MAGIC_ATTACK" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_FIRE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_ICE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_THUNDER" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_WIND" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_LIGHT" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_DARK" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_DEFENSE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_DODGE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_SHOCK_RESISTANCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_PENETRTION_RESISTANCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_CUT_RESISTANCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_MAGIC_DEFENSE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_FIRE_RESISTANCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_ICE_RESISTANCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_THUNDER_RESISTANCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_WIND_RESISTANCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_LIGHT_RESISTANCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_DARK_RESISTANCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_STRENGTH" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_DEXTERITY" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_AGILITY" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_VITALITY" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_INTELLIGENCE" ),
		new ParamData( "C_MENU_STATUS_CHARACTER_MIND" ),
	};


	/// <summary>
	/// Uses the default Param layout only when no caller ran Init before the first frame.
	/// </summary>
	private void Start()
	{
		if ( blInit == false )
		{
			Init();
		}
	}


	internal void Init()
	{
		Init( DispMode.Param, -200, 100 );
	}

	/// <summary>
	/// The mode is stored before the blInit check, so a second call changes the mode but ignores
	/// the new positions, because the rows are already built.
	/// </summary>
	internal void Init( DispMode dispMode, float posNameX, float posParamX )
	{
		this.dispMode = dispMode;

		if ( blInit == true )
		{
			return;
		}

		for ( int i = 0; i < paramDatas.Length; i++ )
		{
			ParamData	paramData	= paramDatas[i];

			paramData.Init( i, gameObject, posNameX, posParamX, true );
		}


		blInit = true;
	}


	/// <summary>
	/// userData is not read; the call simply forwards.
	/// </summary>
	internal void Renew( UserData userData, OwnedAbilityData ownedAbilityData )
	{
		Renew( ownedAbilityData );
	}

	/// <summary>
	/// Items that are not abilities return early and leave the current display as it was.
	/// </summary>
	internal void Renew( OwnedAbilityData ownedAbilityData )
	{
		if ( MenuUtility.IsItemAbility( ownedAbilityData.itemData ) == false )
		{
			return;
		}

		Renew( ownedAbilityData.itemData.abilityData, ownedAbilityData.level );
	}

	/// <summary>
	/// Item data with no owned level is shown at level 1.
	/// </summary>
	internal void Renew( ItemData itemData )
	{
		if ( MenuUtility.IsItemAbility( itemData ) == false )
		{
			return;
		}

		Renew( itemData.abilityData, 1 );
	}

	/// <summary>
	/// Every row is hidden first, so anything the current mode does not lay out, such as cost in
	/// ParamNonCost, stays hidden.
	/// </summary>
	internal void Renew( AbilityData abilityData, int level )
	{
		battleParameter		= BattleParameterAbilityBond.Create( abilityData, level );

		foreach( ParamData paramData in paramDatas )
		{
			paramData.group.SetActive( false );
		}

		foreach( OwnAbilityDispData ownAbilityDispData in listOwnAbilityDispData )
		{
			MenuUtility.Destroy( ownAbilityDispData.group );
		}
		listOwnAbilityDispData.Clear();


		// Relies on the DispMode order: Param and ParamNonCost both take this branch.
		if ( dispMode < DispMode.OwnAbility )
		{
			// Starts half a cell down, so the first row is centred at -17.5, the next at -52.5,
			// and so on. Only rows that are actually shown move posY.
			float posY = -CellH / 2f;
			if ( dispMode != DispMode.ParamNonCost )
			{
				RenewParamDispInt( paramDatas[0], ref posY, true, battleParameter.cost );
			}


			RenewParamDispInt	( paramDatas[ 1], ref posY, true, battleParameter.hp );
			RenewParamDispInt	( paramDatas[ 2], ref posY, true, battleParameter.attack );
			RenewParamDispInt	( paramDatas[ 3], ref posY, true, battleParameter.shock );
			RenewParamDispInt	( paramDatas[ 4], ref posY, true, battleParameter.penetration );
			RenewParamDispInt	( paramDatas[ 5], ref posY, true, battleParameter.cut );
			RenewParamDispInt	( paramDatas[ 6], ref posY, true, battleParameter.accuracy );
			// Attack delay is scaled by game speed, the critical rate gets a percent sign, and the
			// crit bonus is printed as a plain float.
			RenewParamDispTime	( paramDatas[ 7], ref posY, true, battleParameter.attack_delay );
			RenewParamDispRate	( paramDatas[ 8], ref posY, true, battleParameter.critical_rate );
			RenewParamDispFloat	( paramDatas[ 9], ref posY, true, battleParameter.crit_bonus_rate );
			RenewParamDispInt	( paramDatas[10], ref posY, true, battleParameter.magic_attack );
			RenewParamDispInt	( paramDatas[11], ref posY, true, battleParameter.fire );
			RenewParamDispInt	( paramDatas[12], ref posY, true, battleParameter.ice );
			RenewParamDispInt	( paramDatas[13], ref posY, true, battleParameter.thunder );
			RenewParamDispInt	( paramDatas[14], ref posY, true, battleParameter.wind );
			RenewParamDispInt	( paramDatas[15], ref posY, true, battleParameter.light );
			RenewParamDispInt	( paramDatas[16], ref posY, true, battleParameter.dark );
			RenewParamDispInt	( paramDatas[17], ref posY, true, battleParameter.defense );
			RenewParamDispInt	( paramDatas[18], ref posY, true, battleParameter.dodge );
			RenewParamDispInt	( paramDatas[19], ref posY, true, battleParameter.shock_resistance );
			RenewParamDispInt	( paramDatas[20], ref posY, true, battleParameter.penetration_resistance );
			RenewParamDispInt	( paramDatas[21], ref posY, true, battleParameter.cut_resistance );
			RenewParamDispInt	( paramDatas[22], ref posY, true, battleParameter.magic_defense );
			RenewParamDispInt	( paramDatas[23], ref posY, true, battleParameter.fire_resistance );
			RenewParamDispInt	( paramDatas[24], ref posY, true, battleParameter.ice_resistance );
			RenewParamDispInt	( paramDatas[25], ref posY, true, battleParameter.thunder_resistance );
			RenewParamDispInt	( paramDatas[26], ref posY, true, battleParameter.wind_resistance );
			RenewParamDispInt	( paramDatas[27], ref posY, true, battleParameter.light_resistance );
			RenewParamDispInt	( paramDatas[28], ref posY, true, battleParameter.dark_resistance );
			RenewParamDispInt	( paramDatas[29], ref posY, true, battleParameter.strength );
			RenewParamDispInt	( paramDatas[30], ref posY, true, battleParameter.dexterity );
			RenewParamDispInt	( paramDatas[31], ref posY, true, battleParameter.agility );
			RenewParamDispInt	( paramDatas[32], ref posY, true, battleParameter.vitality );
			RenewParamDispInt	( paramDatas[33], ref posY, true, battleParameter.intelligence );
			RenewParamDispInt	( paramDatas[34], ref posY, true, battleParameter.mind );
		}
		else if ( dispMode == DispMode.OwnAbility )
		{
			// Rows are indexed by the current list count and placed at x -100, one CellH apart, in
			// battleParameter.listOwnAbility order.
			float posY = -CellH / 2f;

			foreach ( AbilityData data in battleParameter.listOwnAbility )
			{
				OwnAbilityDispData	ownAbilityDispData	= new OwnAbilityDispData();
				ownAbilityDispData.Init( listOwnAbilityDispData.Count, data, gameObject, -100 );

				MenuUtility.SetLocalPositionY( ownAbilityDispData.group, posY );

				listOwnAbilityDispData.Add( ownAbilityDispData );
				posY -= CellH;
			}
		}
	}


	/// <summary>
	/// A zero value hides the row and leaves posY unchanged, so visible rows pack together with no
	/// gaps. For example, if hp is 0 and attack is 10, attack takes the slot hp would have used.
	/// </summary>
	private void RenewParamDispInt( ParamData paramData, ref float posY, bool isPositiveGood, int value )
	{
		bool blDisp = ( value != 0 );

		if ( blDisp == true )
		{
			paramData.labelParam.text = GetStringParamA( value );

			MenuUtility.SetLocalPositionY( paramData.group, posY );
			posY -= CellH;
		}

		paramData.group.SetActive( blDisp );
	}

	/// <summary>
	/// Same as the int version, but the value is formatted with two decimals.
	/// </summary>
	private void RenewParamDispFloat( ParamData paramData, ref float posY, bool isPositiveGood, float value )
	{
		bool blDisp = ( value != 0 );

		if ( blDisp == true )
		{
			paramData.labelParam.text = GetStringParamA( value );

			MenuUtility.SetLocalPositionY( paramData.group, posY );
			posY -= CellH;
		}

		paramData.group.SetActive( blDisp );
	}

	/// <summary>
	/// Same as the float version, with "%" appended even when the formatter returns "--", which
	/// gives "--%".
	/// </summary>
	private void RenewParamDispRate( ParamData paramData, ref float posY, bool isPositiveGood, float value )
	{
		bool blDisp = ( value != 0 );

		if ( blDisp == true )
		{
			paramData.labelParam.text = GetStringParamA( value ) + "%";

			MenuUtility.SetLocalPositionY( paramData.group, posY );
			posY -= CellH;
		}

		paramData.group.SetActive( blDisp );
	}

	/// <summary>
	/// The value is divided by the BATTLE_SPEED_NORMAL constant only when it is nonzero. For
	/// example, 2 with a normal speed of 0.5 shows "4.00".
	/// </summary>
	private void RenewParamDispTime( ParamData paramData, ref float posY, bool isPositiveGood, float value )
	{
		bool blDisp = ( value != 0 );

		if ( blDisp == true )
		{
			float		normalSpeed	= Database<GameConstantDatabase, GameConstantData>.Get( "BATTLE_SPEED_NORMAL" ).FloatValue;
			value					/= normalSpeed;

			paramData.labelParam.text = GetStringParamA( value );

			MenuUtility.SetLocalPositionY( paramData.group, posY );
			posY -= CellH;
		}

		paramData.group.SetActive( blDisp );
	}


	/// <summary>
	/// Values at or above BattleParameterAbility.IntParamMax print "--" instead of a number; a
	/// value equal to the limit also gives "--".
	/// </summary>
	private string GetStringParamA( int val )
	{
		string str = "--";
		
		if( val < BattleParameterAbility.IntParamMax )
		{
			str = "" + val;
		}

		return str;
	}

	/// <summary>
	/// Values below FloatParamMax use two decimal places in the current culture, so 1.5 becomes
	/// "1.50"; anything at or above the limit prints "--".
	/// </summary>
	private string GetStringParamA( float val )
	{
		string str = "--";
		
		if( val < BattleParameterAbility.FloatParamMax )
		{
			str = val.ToString("F2");
		}

		return str;
	}
}
