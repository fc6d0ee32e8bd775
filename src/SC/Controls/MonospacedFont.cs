using System.Drawing;
using System.Linq;

namespace SC.Controls
{
    static class MonospacedFont
    {
        /// <summary>Consolas where it is installed, else the system's monospaced family.</summary>
        public static readonly FontFamily FontFamily =
            FontFamily.Families.FirstOrDefault(f => f.Name == "Consolas") ?? FontFamily.GenericMonospace;
    }
}
