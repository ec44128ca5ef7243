namespace CRViewer
{
    using System;
    using System.IO;

    /// <summary>
    /// Reads settings from an INI file: "[Section]" lines open a section and "name=value" lines
    /// belong to the section above them.
    /// </summary>
    public class ConfReader
    {
        private readonly string path;

        public ConfReader(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Names match whatever their case, as in Windows INI files; a missing setting gives an
        /// empty string, since the callers split and compare every value.
        /// </summary>
        public string key(string section, string key)
        {
            var current = string.Empty;
            foreach (var line in File.ReadAllLines(path))
            {
                var text = line.Trim();
                var equals = text.IndexOf('=');
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    current = text.Substring(1, text.Length - 2).Trim();
                }
                else if (equals > 0
                    && string.Equals(current, section, StringComparison.OrdinalIgnoreCase)
                    && string.Equals(text.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return text.Substring(equals + 1).Trim();
                }
            }
            return string.Empty;
        }
    }
}
