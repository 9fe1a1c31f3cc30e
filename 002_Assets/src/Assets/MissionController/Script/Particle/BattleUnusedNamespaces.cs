namespace CodeStage.AntiCheat.ObscuredTypes
{
}

namespace CruFramework.Audio
{
}
