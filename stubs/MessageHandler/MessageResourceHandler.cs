// Stand-in for the maker's message text container (torneTec.Common.MessageResourceHandler).
// Message text files (*.msg) hold one text a line: "main;sub;code;text", where the text may name
// parameters as %1, %2, ...; lines starting with '#' are comments.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace torneTec.Common.MessageResourceHandler
{
    public interface ITextResourceContainer
    {
        void AddResourcePath(string path, SearchOption searchOption);
        string GetMessageText(int mainModuleNumber, int subModuleNumber, int messageCode, CultureInfo culture);
    }

    public static class TextResourceContainerFactory
    {
        public static ITextResourceContainer Create()
        {
            return new TextResourceContainer();
        }
    }

    internal class TextResourceContainer : ITextResourceContainer
    {
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        /// <summary>
        /// Reads a text file, or every *.msg file of a folder. A path that does not exist adds
        /// nothing.
        /// </summary>
        public void AddResourcePath(string path, SearchOption searchOption)
        {
            string[] files = File.Exists(path) ? new[] { path }
                : Directory.Exists(path) ? Directory.GetFiles(path, "*.msg", searchOption) : new string[0];
            foreach (string file in files)
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] fields = line.Split(new[] { ';' }, 4);
                    if (line.StartsWith("#") || fields.Length < 4)
                    {
                        continue;
                    }
                    lock (texts)
                    {
                        texts[Key(int.Parse(fields[0]), int.Parse(fields[1]), int.Parse(fields[2]))] = fields[3];
                    }
                }
            }
        }

        public string GetMessageText(int mainModuleNumber, int subModuleNumber, int messageCode, CultureInfo culture)
        {
            string text;
            lock (texts)
            {
                if (texts.TryGetValue(Key(mainModuleNumber, subModuleNumber, messageCode), out text))
                {
                    return text;
                }
            }
            throw new KeyNotFoundException(string.Format("No message text for ({0},{1},{2}).",
                mainModuleNumber, subModuleNumber, messageCode));
        }

        private static string Key(int main, int sub, int code)
        {
            return main + "," + sub + "," + code;
        }
    }
}
