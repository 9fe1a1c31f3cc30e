namespace DatabaseTables
{
}
