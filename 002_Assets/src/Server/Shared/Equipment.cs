/*
 * Defines the table records and databases for equippable, figure and house items and for friend
 * NPC stat rows, plus the rule that decides which accessory slots or hair to hide. Each record is
 * filled in one of two ways: from a list of text columns at fixed positions, or from a binary
 * stream whose field order its Serialize writes. Each database's Create builds a fresh record and
 * reads it from that stream. Item records chain to their CommonItemData base, so base fields come
 * first in the binary layout, while the column parser fills the record's own fields before the
 * common ones. GetDisplayOffParts folds the display_off_parts_id of up to three worn accessories
 * into one AccessoryDisplayOffParts value, and GetFromIdBond picks a friend NPC row by NPC id and
 * bond range.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

/// <summary>
/// Holds EquippableItemData records, each read from the binary stream by Create, and offers the
/// static resolver that merges the hide rules of hat, glasses and mask.
/// </summary>
sealed class EquippableItemDatabase : Database<EquippableItemDatabase, EquippableItemData>
{
	internal EquippableItemDatabase() : base("equippable_items", 1) {}

	/// <summary>
	/// Gives the hat priority, then the glasses, then the mask. A later item is skipped when an
	/// earlier one already hides it. An item whose rule would hide an earlier item that already
	/// hides something is hidden itself instead. Some rules return at once; otherwise the collected
	/// hide flags are mapped to one combined value at the end. With nothing worn, ids without
	/// records, or no rules set, the result is Non.
	/// </summary>
	internal static AccessoryDisplayOffParts GetDisplayOffParts(int hat_item_id, int glasses_item_id, int mask_item_id)
	{
		// hasHat and hasGlasses record that the hat or glasses already hides something; later
		// items check them to decide whether they may hide that item or must yield and be hidden.
		bool hasHat = false;
		bool hasGlasses = false;
		// The needHide flags collect every part that ends up hidden and are only combined into a
		// single value after all three items are processed.
		bool needHideHair = false;
		bool needHideHat = false;
		bool needHideGlasses = false;
		bool needHideMask = false;
		AccessoryDisplayOffParts hat_display_off_parts = AccessoryDisplayOffParts.Non;
		AccessoryDisplayOffParts glasses_display_off_parts = AccessoryDisplayOffParts.Non;
		AccessoryDisplayOffParts mask_display_off_parts = AccessoryDisplayOffParts.Non;
		AccessoryDisplayOffParts resultValue = AccessoryDisplayOffParts.Non;

		EquippableItemData hatData = null;
		EquippableItemData glassesData = null;
		EquippableItemData maskData = null;
		//帽子に設定されている隠し情報の取得
		if (hat_item_id != 0) {
			// An id of 0 means the slot is empty and skips the lookup; an id with no record also
			// leaves that item's rule at Non.
			hatData = EquippableItemDatabase.Get (hat_item_id);
			if (hatData != null) {
				hat_display_off_parts = hatData.display_off_parts_id;
			}
		}

		//メガネに設定されている隠し情報の取得
		if (glasses_item_id != 0) {
			glassesData = EquippableItemDatabase.Get (glasses_item_id);
			if (glassesData != null) {
				glasses_display_off_parts = glassesData.display_off_parts_id;
			}
		}

		//マスクに設定されている隠し情報の取得
		if (mask_item_id != 0) {
			maskData = EquippableItemDatabase.Get (mask_item_id);
			if (maskData != null) {
				mask_display_off_parts = maskData.display_off_parts_id;
			}
		}

		//帽子の隠し情報の取得
		if (hat_display_off_parts == AccessoryDisplayOffParts.Hair) {
			// Each of these hat rules sets hasHat, so glasses and mask can no longer hide the hat
			// and yield to it instead. Values not listed here, such as Hat, set nothing.
			needHideHair = true;
			hasHat = true;
		} else if (hat_display_off_parts == AccessoryDisplayOffParts.Glasses) {
			needHideGlasses = true;
			hasHat = true;
		} else if(hat_display_off_parts == AccessoryDisplayOffParts.Mask) {
			needHideMask = true;
			hasHat = true;
		} else if (hat_display_off_parts == AccessoryDisplayOffParts.HairAndGlasses) {
			needHideHair = true;
			needHideGlasses = true;
			hasHat = true;
		} else if (hat_display_off_parts == AccessoryDisplayOffParts.HairAndMask) {
			needHideHair = true;
			needHideMask = true;
			hasHat = true;
		} else if (hat_display_off_parts == AccessoryDisplayOffParts.GlassesAndMask) {
			// GlassesAndMask and OtherHat from the hat are returned directly, without looking at
			// the glasses or mask rules and without setting hasHat.
			resultValue = AccessoryDisplayOffParts.GlassesAndMask;
		} else if (hat_display_off_parts == AccessoryDisplayOffParts.OtherHat) {
			resultValue = AccessoryDisplayOffParts.OtherHat;
		}

		//取得した情報で解決したのかチェックする
		if (resultValue != AccessoryDisplayOffParts.Non) {
			return resultValue;
		}

		//眼鏡の隠し情報の取得
		if (needHideGlasses == false) {
			// The glasses are not evaluated when the hat already hides them. A glasses rule that
			// hides the hat applies only when the hat hides nothing; otherwise the glasses are
			// hidden instead. Example: hat rule Hair and glasses rule Hat set needHideHair and
			// needHideGlasses, so the result is HairAndGlasses.
			if (glasses_display_off_parts == AccessoryDisplayOffParts.Hat) {
				if (hasHat == false) {
					hasGlasses = true;
					needHideHat = true;
				} else {
					needHideGlasses = true;
				}
			} else if(glasses_display_off_parts == AccessoryDisplayOffParts.Mask) {
				// A Mask rule applies whether or not a hat is worn, and marks the glasses as
				// hiding something so the mask step below is skipped.
				needHideMask = true;
				hasGlasses = true;
			} else if (glasses_display_off_parts == AccessoryDisplayOffParts.HairAndHat) {
				if (hasHat == false) {
					hasGlasses = true;
					needHideHat = true;
					needHideHair = true;
				} else {
					needHideGlasses = true;
				}
			} else if (glasses_display_off_parts == AccessoryDisplayOffParts.HatAndMask) {
				if (hasHat == false) {
					// HatAndMask and OtherGlasses are returned directly when the hat hides
					// nothing; otherwise the glasses are hidden.
					resultValue = AccessoryDisplayOffParts.HatAndMask;
				} else {
					needHideGlasses = true;
				}
			} else if (glasses_display_off_parts == AccessoryDisplayOffParts.OtherGlasses) {
				if (hasHat == false) {
					resultValue = AccessoryDisplayOffParts.OtherGlasses;
				} else {
					needHideGlasses = true;
				}
			}
		}

		//取得した情報で解決したのかチェックする
		if (resultValue != AccessoryDisplayOffParts.Non) {
			return resultValue;
		}
		//マスクの隠し情報の取得
		if (needHideMask == false) {
			// The mask is not evaluated when hat or glasses already hide it. It may hide the hat
			// only when the hat hides nothing, and the glasses only when the glasses hide nothing;
			// otherwise the mask itself is hidden.
			if (mask_display_off_parts == AccessoryDisplayOffParts.Hat) {
				if (hasHat == false) {
					needHideHat = true;
				} else {
					needHideMask = true;
				}
			} else if(mask_display_off_parts == AccessoryDisplayOffParts.Glasses) {
				if (hasGlasses == false) {
					needHideGlasses = true;
				} else {
					needHideMask = true;
				}
			} else if (mask_display_off_parts == AccessoryDisplayOffParts.HairAndHat) {
				if (hasHat == false) {
					// HairAndHat is returned directly when the hat hides nothing; HatAndGlasses
					// and OtherMask only when neither hat nor glasses hides anything.
					resultValue = AccessoryDisplayOffParts.HairAndHat;
				} else {
					needHideMask = true;
				}
			} else if (mask_display_off_parts == AccessoryDisplayOffParts.HatAndGlasses) {
				if (hasHat == false && hasGlasses == false) {
					resultValue = AccessoryDisplayOffParts.HatAndGlasses;
				} else {
					needHideMask = true;
				}
			} else if (mask_display_off_parts == AccessoryDisplayOffParts.OtherMask) {
				if (hasHat == false && hasGlasses == false) {
					resultValue = AccessoryDisplayOffParts.OtherMask;
				} else {
					needHideMask = true;
				}
			}
		}

		//取得した情報で解決したのかチェックする
		if (resultValue != AccessoryDisplayOffParts.Non) {
			return resultValue;
		}

		// The first matching branch wins, so three-part sets are checked before pairs and pairs
		// before single parts. A set of three hidden parts is named by the Other value of the one
		// part left shown: hair, glasses and mask give OtherHat. Trace: hat rule HairAndGlasses
		// with mask rule Hat sets hair and glasses, skips the glasses step, then the mask yields
		// to the hat and hides itself, so the first branch matches.
		if (needHideHair && needHideGlasses && needHideMask) {
			resultValue = AccessoryDisplayOffParts.OtherHat;
		} else if (needHideHair && needHideHat && needHideMask) {
			resultValue = AccessoryDisplayOffParts.OtherGlasses;
		} else if (needHideHair && needHideHat && needHideGlasses) {
			resultValue = AccessoryDisplayOffParts.OtherMask;
		} else if (needHideHair && needHideHat){
			resultValue = AccessoryDisplayOffParts.HairAndHat;
		} else if (needHideHair && needHideGlasses) {
			resultValue = AccessoryDisplayOffParts.HairAndGlasses;
		} else if (needHideHair && needHideMask) {
			resultValue = AccessoryDisplayOffParts.HairAndMask;
		} else if (needHideHat && needHideGlasses) {
			resultValue = AccessoryDisplayOffParts.HatAndGlasses;
		} else if (needHideHat && needHideMask) {
			resultValue = AccessoryDisplayOffParts.HatAndMask;
		} else if (needHideGlasses && needHideMask) {
			resultValue = AccessoryDisplayOffParts.GlassesAndMask;
		} else if (needHideHair) {
			resultValue = AccessoryDisplayOffParts.Hair;
		} else if (needHideHat) {
			resultValue = AccessoryDisplayOffParts.Hat;
		} else if (needHideGlasses) {
			resultValue = AccessoryDisplayOffParts.Glasses;
		} else if (needHideMask) {
			resultValue = AccessoryDisplayOffParts.Mask;
		}
		// Stays Non when no flag was set.
		return resultValue;
	}

	/// <summary>
	/// Builds an empty record and fills it from the stream, leaving the reader positioned after
	/// that record.
	/// </summary>
	internal override DatabaseData Create(BinaryReader reader)
	{
		EquippableItemData item = new EquippableItemData();
		item.Deserialize(reader);
		return item;
	}
}

/// <summary>
/// Item record tagged with ItemCategory.Figure that adds a figure category, sex, model id and color
/// id to the common item fields.
/// </summary>
[Serializable]
sealed class FigureItemData : CommonItemData
{
	/// <summary>
	/// Decides in AfterSetup whether color_id is checked as a skin color or a hair color.
	/// </summary>
	internal FigureItemCategory				category_id;
	internal Sex							sex;
	internal int							model_id;
	internal int							color_id;
	/// <summary>
	/// Not serialized; derived from color_id in AfterSetup and left at its default for categories
	/// other than SkinColor and HairColor.
	/// </summary>
	[NonSerialized] internal SkinColor		skinColor;
	[NonSerialized] internal HairColor		hairColor;

	internal FigureItemData() {}

	/// <summary>
	/// Serialization constructor that hands restoring the fields to SerializeUtility.
	/// </summary>
	private FigureItemData(SerializationInfo info, StreamingContext context) { SerializeUtility.Constructor(this, info, context); }

	/// <summary>
	/// Runs the base common setup, then tags the record's item category as Figure.
	/// </summary>
	internal override void ConstructorCommon()
	{
		base.ConstructorCommon();
		this.setItemCategory(ItemCategory.Figure);
	}

	/// <summary>
	/// For the SkinColor and HairColor categories, checks color_id against the matching enum and
	/// caches the cast value; an id the enum does not define throws and stops setup. Other
	/// categories skip the check entirely.
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		switch(this.category_id) {
			case FigureItemCategory.SkinColor:
				if(Utility.IsEnumDefined(typeof(SkinColor), this.color_id) == false) {
					throw new System.Exception("wrong skin color=" + color_id);
				}
				this.skinColor = (SkinColor)this.color_id;
				break;
			case FigureItemCategory.HairColor:
				if(Utility.IsEnumDefined(typeof(HairColor), this.color_id) == false) {
					throw new System.Exception("wrong hair color=" + color_id);
				}
				this.hairColor = (HairColor)this.color_id;
				break;
		}
	}


	/// <summary>
	/// Writes the base fields first unless isDeclaredOnly, then this class's fields as four Int32
	/// values in the order Deserialize reads them. When baseClassType still names another class
	/// after checkBaseClassType, this class writes nothing of its own.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if(isDeclaredOnly == false) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if(baseClassType != null) { return; }
		// Enums are converted to Int32 so the layout matches the ReadInt32 calls in Deserialize.
		writer.Write((int)System.Convert.ChangeType(this.category_id, typeof(int)));
		writer.Write((int)System.Convert.ChangeType(this.sex, typeof(int)));
		writer.Write(model_id);
		writer.Write(color_id);
	}

	/// <summary>
	/// A baseClassType equal to this class means this class's own fields are wanted, so it is
	/// cleared to null; any other type is kept and makes Serialize and Deserialize skip this
	/// class's fields.
	/// </summary>
	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if(baseClassType != null && typeof(FigureItemData) == baseClassType) { baseClassType = null; }
	}

	/// <summary>
	/// Mirror of Serialize: base fields first unless isDeclaredOnly, then category, sex, model and
	/// color as Int32. The order must match Serialize exactly or every later field is misread.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if(isDeclaredOnly == false) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if(baseClassType != null) { return; }
		this.category_id = (FigureItemCategory)reader.ReadInt32();
		this.sex = (Sex)reader.ReadInt32();
		model_id = reader.ReadInt32();
		color_id = reader.ReadInt32();
	}

	/// <summary>
	/// Fills the record from one text row by fixed column index: this class's columns 5 and 16 to
	/// 18 first, then the common item columns 1 to 15. tempInt32 is reused as scratch for every
	/// enum and Bool column. Column 0 is not read.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;
		this.tryParse(columns, ref tempInt32, "tempInt32", 5, null);
		this.category_id = (FigureItemCategory)tempInt32;
		this.tryParse(columns, ref tempInt32, "tempInt32", 16, null);
		this.sex = (Sex)tempInt32;
		this.tryParse(columns, ref this.model_id, "model_id", 17);
		this.tryParse(columns, ref this.color_id, "color_id", 18);
		// execute both class's Deserialize.
		this.tryParse(columns, ref this.id, "id", 1);
		// Column 2 feeds both name and name_ja.
		this.tryParse(columns, ref this.name, "name", -1, -1, 2, 3);
		this.tryParse(columns, ref this.name_ja, "name_ja", 2);
		this.tryParse(columns, ref this.description, "description", -1, -1, 6, 7);
		this.tryParse(columns, ref this.image_id, "image_id", 8);
		this.tryParse(columns, ref this.rarity, "rarity", 9);
		this.tryParse(columns, ref tempInt32, "tempInt32", 10);
		this.can_trade = (Bool)tempInt32;
		this.tryParse(columns, ref tempInt32, "tempInt32", 11);
		this.can_sell = (Bool)tempInt32;
		this.tryParse(columns, ref this.sell_price, "sell_price", 12);
		this.tryParse(columns, ref this.sell_silver_symbol_count, "sell_silver_symbol_count", 13);
		this.tryParse(columns, ref this.sell_gold_symbol_count, "sell_gold_symbol_count", 14);
		this.tryParse(columns, ref this.sell_platinum_symbol_count, "sell_platinum_symbol_count", 15);
	}
}

/// <summary>
/// Holds FigureItemData records; Create reads each one from the binary stream.
/// </summary>
sealed class FigureItemDatabase : Database<FigureItemDatabase, FigureItemData>
{
	internal FigureItemDatabase() : base("figure_items", 1) {}

	internal override DatabaseData Create(BinaryReader reader)
	{
		FigureItemData item = new FigureItemData();
		item.Deserialize(reader);
		return item;
	}
}

/// <summary>
/// Stat row for a friend NPC, chosen by GetFromIdBond when a bond value lies between min_bond and
/// max_bond; holds combat stats, element values, resistances, attributes and four ability chain
/// ids.
/// </summary>
[Serializable]
sealed class FriendNpcData : DatabaseData
{
	internal int id;
	internal int npc_id;
	/// <summary>
	/// min_bond and max_bond are inclusive bounds matched by FriendNpcDatabase.GetFromIdBond.
	/// </summary>
	internal int min_bond;
	internal int max_bond;
	internal int level;
	internal int hp;
	internal int attack;
	internal int shock;
	internal int penetration;
	internal int cut;
	internal int accuracy;
	/// <summary>
	/// attack_delay and crit_bonus_rate are the only float fields and go through the stream as
	/// Single; all other fields are Int32.
	/// </summary>
	internal float attack_delay;
	internal int critical_rate;
	internal float crit_bonus_rate;
	internal int magic_attack;
	internal int fire;
	internal int ice;
	internal int thunder;
	internal int wind;
	internal int light;
	internal int dark;
	internal int defense;
	internal int dodge;
	internal int shock_resistance;
	internal int penetration_resistance;
	internal int cut_resistance;
	internal int magic_defense;
	internal int fire_resistance;
	internal int ice_resistance;
	internal int thunder_resistance;
	internal int wind_resistance;
	internal int light_resistance;
	internal int dark_resistance;
	internal int strength;
	internal int dexterity;
	internal int agility;
	internal int vitality;
	internal int intelligence;
	internal int mind;
	internal int ability_chain_1_id;
	internal int ability_chain_2_id;
	internal int ability_chain_3_id;
	internal int ability_chain_4_id;

	internal FriendNpcData() {}

	private FriendNpcData(SerializationInfo info, StreamingContext context) { SerializeUtility.Constructor(this, info, context); }

	/// <summary>
	/// Left empty, so no derived values are built after loading.
	/// </summary>
	public override void AfterSetup()
	{}

	/// <summary>
	/// Writes base fields unless isDeclaredOnly, then all 43 fields in declaration order.
	/// Deserialize reads them in that same order, so a new field needs the same position in both
	/// methods.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if(isDeclaredOnly == false) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if(baseClassType != null) { return; }
		writer.Write(id);
		writer.Write(npc_id);
		writer.Write(min_bond);
		writer.Write(max_bond);
		writer.Write(level);
		writer.Write(hp);
		writer.Write(attack);
		writer.Write(shock);
		writer.Write(penetration);
		writer.Write(cut);
		writer.Write(accuracy);
		writer.Write(attack_delay);
		writer.Write(critical_rate);
		writer.Write(crit_bonus_rate);
		writer.Write(magic_attack);
		writer.Write(fire);
		writer.Write(ice);
		writer.Write(thunder);
		writer.Write(wind);
		writer.Write(light);
		writer.Write(dark);
		writer.Write(defense);
		writer.Write(dodge);
		writer.Write(shock_resistance);
		writer.Write(penetration_resistance);
		writer.Write(cut_resistance);
		writer.Write(magic_defense);
		writer.Write(fire_resistance);
		writer.Write(ice_resistance);
		writer.Write(thunder_resistance);
		writer.Write(wind_resistance);
		writer.Write(light_resistance);
		writer.Write(dark_resistance);
		writer.Write(strength);
		writer.Write(dexterity);
		writer.Write(agility);
		writer.Write(vitality);
		writer.Write(intelligence);
		writer.Write(mind);
		writer.Write(ability_chain_1_id);
		writer.Write(ability_chain_2_id);
		writer.Write(ability_chain_3_id);
		writer.Write(ability_chain_4_id);
	}

	/// <summary>
	/// Clears baseClassType when it names this class, as in the other records.
	/// </summary>
	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if(baseClassType != null && typeof(FriendNpcData) == baseClassType) { baseClassType = null; }
	}

	/// <summary>
	/// Reads the fields back in the exact order Serialize wrote them, using ReadSingle for the two
	/// float fields.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if(isDeclaredOnly == false) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if(baseClassType != null) { return; }
		id = reader.ReadInt32();
		npc_id = reader.ReadInt32();
		min_bond = reader.ReadInt32();
		max_bond = reader.ReadInt32();
		level = reader.ReadInt32();
		hp = reader.ReadInt32();
		attack = reader.ReadInt32();
		shock = reader.ReadInt32();
		penetration = reader.ReadInt32();
		cut = reader.ReadInt32();
		accuracy = reader.ReadInt32();
		attack_delay = reader.ReadSingle();
		critical_rate = reader.ReadInt32();
		crit_bonus_rate = reader.ReadSingle();
		magic_attack = reader.ReadInt32();
		fire = reader.ReadInt32();
		ice = reader.ReadInt32();
		thunder = reader.ReadInt32();
		wind = reader.ReadInt32();
		light = reader.ReadInt32();
		dark = reader.ReadInt32();
		defense = reader.ReadInt32();
		dodge = reader.ReadInt32();
		shock_resistance = reader.ReadInt32();
		penetration_resistance = reader.ReadInt32();
		cut_resistance = reader.ReadInt32();
		magic_defense = reader.ReadInt32();
		fire_resistance = reader.ReadInt32();
		ice_resistance = reader.ReadInt32();
		thunder_resistance = reader.ReadInt32();
		wind_resistance = reader.ReadInt32();
		light_resistance = reader.ReadInt32();
		dark_resistance = reader.ReadInt32();
		strength = reader.ReadInt32();
		dexterity = reader.ReadInt32();
		agility = reader.ReadInt32();
		vitality = reader.ReadInt32();
		intelligence = reader.ReadInt32();
		mind = reader.ReadInt32();
		ability_chain_1_id = reader.ReadInt32();
		ability_chain_2_id = reader.ReadInt32();
		ability_chain_3_id = reader.ReadInt32();
		ability_chain_4_id = reader.ReadInt32();
	}

	/// <summary>
	/// Maps text columns 1 to 43 onto the fields in declaration order; column 0 is not read.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.npc_id, "npc_id", 2);
		this.tryParse(columns, ref this.min_bond, "min_bond", 3);
		this.tryParse(columns, ref this.max_bond, "max_bond", 4);
		this.tryParse(columns, ref this.level, "level", 5);
		this.tryParse(columns, ref this.hp, "hp", 6);
		this.tryParse(columns, ref this.attack, "attack", 7);
		this.tryParse(columns, ref this.shock, "shock", 8);
		this.tryParse(columns, ref this.penetration, "penetration", 9);
		this.tryParse(columns, ref this.cut, "cut", 10);
		this.tryParse(columns, ref this.accuracy, "accuracy", 11);
		this.tryParse(columns, ref this.attack_delay, "attack_delay", 12);
		this.tryParse(columns, ref this.critical_rate, "critical_rate", 13);
		this.tryParse(columns, ref this.crit_bonus_rate, "crit_bonus_rate", 14);
		this.tryParse(columns, ref this.magic_attack, "magic_attack", 15);
		this.tryParse(columns, ref this.fire, "fire", 16);
		this.tryParse(columns, ref this.ice, "ice", 17);
		this.tryParse(columns, ref this.thunder, "thunder", 18);
		this.tryParse(columns, ref this.wind, "wind", 19);
		this.tryParse(columns, ref this.light, "light", 20);
		this.tryParse(columns, ref this.dark, "dark", 21);
		this.tryParse(columns, ref this.defense, "defense", 22);
		this.tryParse(columns, ref this.dodge, "dodge", 23);
		this.tryParse(columns, ref this.shock_resistance, "shock_resistance", 24);
		this.tryParse(columns, ref this.penetration_resistance, "penetration_resistance", 25);
		this.tryParse(columns, ref this.cut_resistance, "cut_resistance", 26);
		this.tryParse(columns, ref this.magic_defense, "magic_defense", 27);
		this.tryParse(columns, ref this.fire_resistance, "fire_resistance", 28);
		this.tryParse(columns, ref this.ice_resistance, "ice_resistance", 29);
		this.tryParse(columns, ref this.thunder_resistance, "thunder_resistance", 30);
		this.tryParse(columns, ref this.wind_resistance, "wind_resistance", 31);
		this.tryParse(columns, ref this.light_resistance, "light_resistance", 32);
		this.tryParse(columns, ref this.dark_resistance, "dark_resistance", 33);
		this.tryParse(columns, ref this.strength, "strength", 34);
		this.tryParse(columns, ref this.dexterity, "dexterity", 35);
		this.tryParse(columns, ref this.agility, "agility", 36);
		this.tryParse(columns, ref this.vitality, "vitality", 37);
		this.tryParse(columns, ref this.intelligence, "intelligence", 38);
		this.tryParse(columns, ref this.mind, "mind", 39);
		this.tryParse(columns, ref this.ability_chain_1_id, "ability_chain_1_id", 40);
		this.tryParse(columns, ref this.ability_chain_2_id, "ability_chain_2_id", 41);
		this.tryParse(columns, ref this.ability_chain_3_id, "ability_chain_3_id", 42);
		this.tryParse(columns, ref this.ability_chain_4_id, "ability_chain_4_id", 43);
	}
}

/// <summary>
/// Holds FriendNpcData records and looks them up by NPC id and bond value.
/// </summary>
sealed class FriendNpcDatabase : Database<FriendNpcDatabase, FriendNpcData>
{
	internal FriendNpcDatabase() : base("friend_npcs", 1) {}

	/// <summary>
	/// Scans AllData in order and returns the first row whose npc_id matches and whose inclusive
	/// bond range holds bond. Example: rows for one NPC with ranges 0 to 9 and 10 to 19 give the
	/// second row for bond 10. With overlapping ranges the earlier row in AllData wins. With no
	/// match an error is logged and null is returned, so callers must handle null.
	/// </summary>
	internal static FriendNpcData GetFromIdBond(int npcid, int bond)
	{
		FriendNpcData retData = null;
		foreach (FriendNpcData data in FriendNpcDatabase.AllData) {
			if (data.npc_id == npcid && data.min_bond <= bond && data.max_bond >= bond) {
				retData = data;
				break;
			}
		}
		if (retData == null) {
			Debug.LogError("指定したデータは存在しません. database=" + FriendNpcDatabase.managerName + " npcId=[" + npcid + "] level=["+bond+"]");
		}
		return retData;
	}

	public override void AfterSetup()
	{}

	internal override DatabaseData Create(BinaryReader reader)
	{
		FriendNpcData item = new FriendNpcData();
		item.Deserialize(reader);
		return item;
	}
}

/// <summary>
/// Item record tagged with ItemCategory.House that adds a house category, model name and model
/// angle to the common item fields.
/// </summary>
[Serializable]
sealed class HouseItemData : CommonItemData
{
	internal HouseItemCategory			house_category_id;
	internal string						model_name;
	internal float						model_angle;

	internal HouseItemData() {}

	private HouseItemData(SerializationInfo info, StreamingContext context) { SerializeUtility.Constructor(this, info, context); }

	internal override void ConstructorCommon()
	{
		base.ConstructorCommon();
		this.setItemCategory(ItemCategory.House);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();
	}

	/// <summary>
	/// Left empty, so nothing runs for this record once all databases have been created.
	/// </summary>
	internal override void ProcessAfterAllDatabasesCreated()
	{}

	/// <summary>
	/// Writes base fields unless isDeclaredOnly, then the category as Int32, model_name through
	/// writeStringWithNull and model_angle as Single, in the same order Deserialize reads them.
	/// </summary>
	internal override void Serialize(BinaryWriter writer, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if(isDeclaredOnly == false) {
			base.Serialize(writer, isDeclaredOnly, baseClassType);
		}
		if(baseClassType != null) { return; }
		writer.Write((int)System.Convert.ChangeType(this.house_category_id, typeof(int)));
		writeStringWithNull(writer, model_name);
		writer.Write(model_angle);
	}

	private static void checkBaseClassType(ref System.Type baseClassType)
	{
		if(baseClassType != null && typeof(HouseItemData) == baseClassType) { baseClassType = null; }
	}

	/// <summary>
	/// Reads the three fields in Serialize's order; model_name goes through readStringWithNull to
	/// pair with writeStringWithNull.
	/// </summary>
	internal override void Deserialize(BinaryReader reader, bool isDeclaredOnly = false, System.Type baseClassType = null)
	{
		checkBaseClassType(ref baseClassType);
		if(isDeclaredOnly == false) {
			base.Deserialize(reader, isDeclaredOnly, baseClassType);
		}
		if(baseClassType != null) { return; }
		this.house_category_id = (HouseItemCategory)reader.ReadInt32();
		model_name = readStringWithNull(reader);
		model_angle = reader.ReadSingle();
	}

	/// <summary>
	/// House rows place their own columns at 14 to 16, after the common columns 1 to 13, so the
	/// common indices differ from FigureItemData's: description here is read from 4 and 5, not 6
	/// and 7.
	/// </summary>
	internal override void Deserialize(List<string> columns)
	{
		int tempInt32 = 0;
		this.tryParse(columns, ref tempInt32, "tempInt32", 14);
		this.house_category_id = (HouseItemCategory)tempInt32;
		this.tryParse(columns, ref this.model_name, "model_name", 15);
		this.tryParse(columns, ref this.model_angle, "model_angle", 16);
		// execute both class's Deserialize.
		this.tryParse(columns, ref this.id, "id", 1);
		this.tryParse(columns, ref this.name, "name", -1, -1, 2, 3);
		this.tryParse(columns, ref this.name_ja, "name_ja", 2);
		this.tryParse(columns, ref this.description, "description", -1, -1, 4, 5);
		this.tryParse(columns, ref this.image_id, "image_id", 6);
		this.tryParse(columns, ref this.rarity, "rarity", 7);
		this.tryParse(columns, ref tempInt32, "tempInt32", 8);
		this.can_trade = (Bool)tempInt32;
		this.tryParse(columns, ref tempInt32, "tempInt32", 9);
		this.can_sell = (Bool)tempInt32;
		this.tryParse(columns, ref this.sell_price, "sell_price", 10);
		this.tryParse(columns, ref this.sell_silver_symbol_count, "sell_silver_symbol_count", 11);
		this.tryParse(columns, ref this.sell_gold_symbol_count, "sell_gold_symbol_count", 12);
		this.tryParse(columns, ref this.sell_platinum_symbol_count, "sell_platinum_symbol_count", 13);
	}
}

/// <summary>
/// Holds HouseItemData records; Create reads each one from the binary stream.
/// </summary>
sealed class HouseItemDatabase : Database<HouseItemDatabase, HouseItemData>
{
	internal HouseItemDatabase() : base("house_items", 1) {}

	internal override DatabaseData Create(BinaryReader reader)
	{
		HouseItemData item = new HouseItemData();
		item.Deserialize(reader);
		return item;
	}
}
