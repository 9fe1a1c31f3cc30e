namespace UniLinq
{
}
