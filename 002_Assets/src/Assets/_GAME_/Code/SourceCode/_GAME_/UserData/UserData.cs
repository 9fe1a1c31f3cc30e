using System;
using System.Collections.Generic;

[Serializable]
internal sealed class UserData : DataBasis
{
	/// <summary>行動力の回復間隔 (秒)</summary>
	internal const int ACTION_POINT_RECOVER_SECONDS = 180;

	internal int id;
	internal string identification_key;
	internal string char_name;
	internal UnixTimeForServer char_name_changed_at;
	internal Sex sex;
	internal int voice;
	internal SchoolClass class_id;
	internal int class_confirmed_phase_id;
	internal int class_point;
	internal int class_point_phase;
	internal int cumulative_class_point;
	internal int level;
	internal int exp;
	internal int level_exp;
	internal int cumulative_exp;
	internal int job_level;
	internal int gill;
	internal int friend_point;
	internal int paid_crystal;
	internal int free_crystal;
	internal int purchase_exp;
	internal int action_point;
	internal int max_action_point;
	internal UnixTimeForServer action_point_recovers_at;
	internal int rescue_action_point;
	internal int max_rescue_action_point;
	internal int trade_action_point;
	internal int max_trade_action_point;
	internal UnixTimeForServer mission_recovers_at;
	internal int item_box_num;
	internal int ability_box_num;
	internal int house_box_num;
	internal int deck_num;
	internal int deck_id;
	internal int episode_id;
	internal List<int> episode_histories = new List<int>();
	internal int last_login_campaign_id;
	internal int login_bonus_cycle;
	internal int attendances_count;
	internal int attendances_count_campaign;
	internal UnixTimeForServer logged_in_at;
	internal UnixTimeForServer created_at;
	internal int created_cour;
	internal int school_class;
	internal string introduction_text;
	internal string visit_greeting_text;
	internal string visit_guild_room_text;
	internal string raid_job_ability_support_text;
	internal string mission_start_text;
	internal string mission_end_text;
	internal string mission_pinch_text;
	internal string mission_praise_text;
	internal string mission_encouragement_text;
	internal string thanks_text;
	internal EquipmentData equipment = new EquipmentData();
	internal FigureData figure = new FigureData();
	internal HouseData house = new HouseData();
	/// <summary>アバターの見た目: 身に着けている見た目アイテムと装備 (所持アイテムのマスター) から (武器の種類も)</summary>
	internal AvatarInformation avatarInformation
	{
		get { return CharMakeData.Create(this, GameManager.FigureItems.ReferenceValue, GameManager.EquippableItems.ReferenceValue).avatarInformation; }
	}
	internal List<UserBoostData> boosts = new List<UserBoostData>();

	internal int ActionPoint { get { return this.action_point; } }
	internal int MaxActionPoint { get { return this.max_action_point; } }
	internal int RescueActionPoint { get { return this.rescue_action_point; } }
	internal int MaxRescueActionPoint { get { return this.max_rescue_action_point; } }
	internal int TradeActionPoint { get { return this.trade_action_point; } }
	internal int MaxTradeActionPoint { get { return this.max_trade_action_point; } }
	internal int PaidCrystal { get { return this.paid_crystal; } }
	internal int FreeCrystal { get { return this.free_crystal; } }
	internal int TotalCrystal { get { return this.paid_crystal + this.free_crystal; } }
	internal int PurchaseExp { get { return this.purchase_exp; } }
	internal int CreatedCour { get { return this.created_cour; } }
	internal SchoolClass AssignedSchoolClass { get { return (SchoolClass)this.school_class; } }

	/// <summary>キャラクター作成直後の既定値を入れる</summary>
	internal void SetDefault()
	{
		if (this.equipment == null)
		{
			this.equipment = new EquipmentData();
		}
		if (this.figure == null)
		{
			this.figure = new FigureData();
		}
		if (this.house == null)
		{
			this.house = new HouseData();
		}
		if (this.episode_histories == null)
		{
			this.episode_histories = new List<int>();
		}
		if (this.boosts == null)
		{
			this.boosts = new List<UserBoostData>();
		}
	}

	/// <summary>時間経過で回復する行動力を進める (毎フレーム)</summary>
	internal void UpdateStatus()
	{
		if (this.action_point_recovers_at == null)
		{
			return;
		}
		DateTime now = GameManager.ServerTime;
		while (this.action_point < this.max_action_point && this.action_point_recovers_at.ToDateTime() <= now)
		{
			this.action_point++;
			this.action_point_recovers_at = new UnixTimeForServer(this.action_point_recovers_at.ToInt64() + ACTION_POINT_RECOVER_SECONDS);
		}
	}

	public UserData()
	{
	}

	/// <summary>性別だけ変えた写し (テストのアドベンチャー画面)</summary>
	internal UserData(UserData src, Sex sex)
	{
		CopyFrom(src);
		this.sex = sex;
	}

	/// <summary>テスト用の仮ユーザー</summary>
	internal static UserData CreateForTest(Sex sex)
	{
		UserData userData = new UserData();
		userData.sex = sex;
		userData.char_name = "TEST";
		userData.level = 1;
		userData.job_level = 1;
		userData.SetDefault();
		return userData;
	}
}
