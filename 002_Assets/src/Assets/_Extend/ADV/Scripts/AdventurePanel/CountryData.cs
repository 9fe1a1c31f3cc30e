namespace CountryData
{
}
