// UniLinq (Unity's copy of LINQ): the adventure command files name it in a using but call nothing from it.
namespace UniLinq
{
}
