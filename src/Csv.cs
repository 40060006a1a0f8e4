using System;
using System.Text;

namespace ChannelImporter
{
    /// <summary>
    /// Escapes one field of a ';' line so that it holds no ';' and no line break:
    /// '\' becomes "\\", ';' becomes "\s", CR becomes "\r" and LF becomes "\n".
    /// </summary>
    public static class Csv
    {
        public static string Escape(string value)
        {
            if (value == null)
                return "";
            return value.Replace("\\", "\\\\").Replace(";", "\\s").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        public static string Unescape(string field)
        {
            StringBuilder result = new StringBuilder(field.Length);
            for (int i = 0; i < field.Length; i++)
            {
                char c = field[i];
                if (c == '\\' && i + 1 < field.Length)
                {
                    i++;
                    switch (field[i])
                    {
                        case 's': c = ';'; break;
                        case 'r': c = '\r'; break;
                        case 'n': c = '\n'; break;
                        default: c = field[i]; break;
                    }
                }
                result.Append(c);
            }
            return result.ToString();
        }
    }
}
