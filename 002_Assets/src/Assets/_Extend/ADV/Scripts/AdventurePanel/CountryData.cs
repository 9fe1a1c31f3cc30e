// AdventurePanelBG names the namespace CountryData in a using but calls nothing from it.
namespace CountryData
{
}
