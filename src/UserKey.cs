using System.Windows.Forms;

namespace UBT
{
    /// <summary>
    /// A key the user can choose, known by its name
    /// </summary>
    public class UserKey
    {
        public UserKey(Keys key)
        {
            Key = key;
            Name = key.ToString();
        }

        public Keys Key { get; private set; }

        /// <summary>
        /// Name of the key, which preferences are saved and loaded by
        /// </summary>
        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
