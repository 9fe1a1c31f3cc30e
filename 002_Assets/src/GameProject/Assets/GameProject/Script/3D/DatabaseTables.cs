// EvlatroContent names the namespace DatabaseTables in a using but calls nothing from it.
namespace DatabaseTables
{
}
