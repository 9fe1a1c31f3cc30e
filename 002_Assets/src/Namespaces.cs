// Namespaces that the game's files import with `using` but call nothing in: declared empty here, in one file.
namespace BattleTable { }
namespace Carnage { }
namespace EnemyTable { }
namespace ELLATEC.Common { }
namespace gu3 { }
namespace Extensions { }
namespace MagicSupport { }
namespace Network { }
namespace PLNetwork { }
namespace SerialId { }
namespace UniLinq { }
namespace Network { }
namespace GameDataEnum { }
namespace SkillEditor { }
namespace Ghost.Extension { }
namespace temp { }
namespace Zenvitia.Util { }
