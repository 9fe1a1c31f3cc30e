// The AbilityEffect_61xx magic buff effects say `using MagicSupport;` but call nothing in it: the namespace is declared empty here.
namespace MagicSupport
{
}
