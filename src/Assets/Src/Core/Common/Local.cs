using System.Collections.Generic;

namespace Assets.Src.Core.Common
{
    /// <summary>
    /// key=value lines; blank lines and lines starting with # are skipped.
    /// </summary>
    public class Properties
    {
        private readonly Dictionary<string, string> mValues = new Dictionary<string, string>();

        public void SetPropertiesText(string text)
        {
            foreach (var line in text.Split('\n'))
            {
                int i = line.IndexOf('=');
                if (i > 0 && !line.TrimStart().StartsWith("#"))
                {
                    mValues[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
                }
            }
        }

        public string Get(string key)
        {
            return mValues.Get(key);
        }
    }

    public enum LocalType { ZH_CN }

    /// <summary>
    /// The texts of the game's language.
    /// </summary>
    public class Local
    {
        public static readonly Local Ins = new Local();

        private Properties mTexts = new Properties();

        public LocalType Type { get; private set; }

        public void Init(LocalType type, Properties texts)
        {
            Type = type;
            mTexts = texts;
        }

        /// <summary>
        /// The text of the key; a key without a text is answered with the key itself.
        /// </summary>
        public string GetText(string key)
        {
            return mTexts.Get(key) ?? key;
        }
    }
}
