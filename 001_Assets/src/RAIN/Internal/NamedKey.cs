/*
 * Pairs a name with a key. Matches uses ordinal string equality, so the comparison is
 * case-sensitive and a null key matches only null.
 */
namespace RAIN.Internal
{
    internal class NamedKey
    {
        private string _name;
        private string _key;

        public NamedKey(string name, string key)
        {
            _name = name;
            _key = key;
        }

        public bool Matches(string key)
        {
            return key == _key;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
