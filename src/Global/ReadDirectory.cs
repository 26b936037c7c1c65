using System;
using System.Collections.Generic;
using System.IO;

namespace DependencyAnalyzer.Global
{
    public static class ReadDirectory
    {
        /// <summary>
        /// Finds every file in a folder and its subfolders that matches one of the patterns
        /// </summary>
        /// <param name="path">The folder to search</param>
        /// <param name="patterns">The file patterns, separated by ';' (for example "*.cpp;*.h")</param>
        /// <returns>The full paths of the files found, sorted</returns>
        public static string[] readDir(string path, string patterns)
        {
            List<string> files = new List<string>();
            foreach (string pattern in patterns.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                foreach (string file in Directory.GetFiles(path, pattern, SearchOption.AllDirectories))
                {
                    string fullPath = Path.GetFullPath(file);
                    if (!files.Contains(fullPath))
                    {
                        files.Add(fullPath);
                    }
                }
            }
            files.Sort(StringComparer.Ordinal);
            return files.ToArray();
        }
    }
}
