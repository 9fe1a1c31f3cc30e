// Namespaces that the game's files import with `using` but call nothing in: declared empty here, in one file.
namespace BattleTable { }
namespace EnemyTable { }
namespace ELLATEC.Common { }
namespace Extensions { }
namespace MagicSupport { }
namespace UniLinq { }
