using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace Calrebex.Debugging.Tests
{
    /// <summary>
    /// The language dictionaries (Calrebex.Styles/Language) must hold every key the code reads:
    /// a missing key makes globalresdic[key] return null and the caller's ToString() throw.
    /// </summary>
    public class LanguageDictionaryTests
    {
        private static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        // Strings and char literals are kept as they are, comments are blanked.
        private static readonly Regex CodeToken = new Regex(
            @"@""(?:[^""]|"""")*""|""(?:\\.|[^""\\\n])*""|'(?:\\.|[^'\\\n])+'|//[^\n]*|/\*[\s\S]*?\*/");

        private static readonly Regex CodeKey = new Regex(
            @"globalresdic\[\s*""([^""]+)""\s*\]|dicTempMCULanNames\.(\w+)");

        private static readonly Regex XamlKey = new Regex(@"\{DynamicResource\s+([^\s}]+)\s*\}");

        private static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Calrebex.sln")))
                dir = dir.Parent;
            Assert.NotNull(dir);
            return dir.FullName;
        }

        private static HashSet<string> DictionaryKeys(string root, string language) =>
            XDocument.Load(Path.Combine(root, "Calrebex.Styles", "Language", language + ".xaml"))
                .Root.Elements().Select(e => (string)e.Attribute(Xaml + "Key")).ToHashSet(StringComparer.Ordinal);

        private static IEnumerable<string> SourceFiles(string root, string pattern) =>
            Directory.EnumerateFiles(root, pattern, SearchOption.AllDirectories)
                .Where(f => !Path.GetRelativePath(root, f).Split(Path.DirectorySeparatorChar)
                    .Any(d => d == "bin" || d == "obj" || d == "tests"));

        [Fact]
        public void BothLanguagesHoldTheSameKeys()
        {
            var root = RepositoryRoot();
            var zh = DictionaryKeys(root, "zh-cn");
            var en = DictionaryKeys(root, "en-us");

            Assert.DoesNotContain(null, zh);
            Assert.Empty(zh.Except(en));
            Assert.Empty(en.Except(zh));
        }

        [Fact]
        public void EveryKeyTheCodeReadsIsInBothDictionaries()
        {
            var root = RepositoryRoot();
            var zh = DictionaryKeys(root, "zh-cn");
            var en = DictionaryKeys(root, "en-us");

            var used = new SortedSet<string>(StringComparer.Ordinal);
            foreach (var file in SourceFiles(root, "*.cs"))
            {
                var code = CodeToken.Replace(File.ReadAllText(file), m => m.Value[0] == '/' ? " " : m.Value);
                foreach (Match m in CodeKey.Matches(code))
                    used.Add(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value);
            }
            foreach (var file in SourceFiles(root, "*.xaml"))
                foreach (Match m in XamlKey.Matches(File.ReadAllText(file)))
                    used.Add(m.Groups[1].Value);

            var missing = used.Where(k => !zh.Contains(k) || !en.Contains(k)).ToList();
            Assert.NotEmpty(used);
            Assert.True(missing.Count == 0, "Missing from a language dictionary: " + string.Join(", ", missing));
        }
    }
}
