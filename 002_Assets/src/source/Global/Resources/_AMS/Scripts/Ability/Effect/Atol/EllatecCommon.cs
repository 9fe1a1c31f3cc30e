// AbilityEffect_3000431/3000441 say `using ELLATEC.Common;` but call nothing in it: the namespace is declared empty here.
namespace ELLATEC.Common
{
}
