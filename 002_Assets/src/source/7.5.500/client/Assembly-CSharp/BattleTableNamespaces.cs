// The AbilityEffect_5400xxx effects say `using BattleTable;` and `using EnemyTable;` but call nothing in them:
// the namespaces are declared empty here.
namespace BattleTable
{
}

namespace EnemyTable
{
}
