// Namespaces that battle files name in a `using` but call nothing from (another version's anti-cheat and
// audio libraries): declared empty so the `using` lines stay.
namespace CodeStage.AntiCheat.ObscuredTypes
{
}

namespace CruFramework.Audio
{
}
