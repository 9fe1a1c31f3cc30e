namespace Network { }
namespace _TermRanking.DataStore { }
namespace _TermRanking.MenuMessage { }
namespace _TermRanking.DataStructure { }
namespace _Path { }
namespace m2d { }
namespace SMS { }
namespace SmartLocalization { }
namespace SMRpgGameConstants { }
namespace GameDataEnum { }

namespace DataMaster.Treasure
{
	internal enum TreasureCategory { }
}

namespace DataMaster.Quest
{
	internal enum QuestPointType { }
	internal enum BonusType { }
	internal enum QuestMissionRequire { }
}

namespace DataMaster.Ability
{
	internal enum AbilityCategory { }
}

internal static class MenuContentTips
{
	internal enum DisplayType { }
}

internal static class SoundBankMasterUtility
{
	internal enum Vorbis { }
}

internal static class UserProfileGetProfileResponse { }
