// The poem files of 002_data/Resources/poems as TextAssets, as the Unity editor would hand them to
// the scripts' TextAsset fields. Files are named <id>_<nl|de|en>.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
    public class PoemLibrary
    {
        /// <summary>The order of the poem buttons: the game's list of poem ids (UserStatsUtils); others follow by name.</summary>
        static readonly string[] Order = {
            "introGame", "campert_nacht", "campert_jeugd", "campert_vergeefs", "hirsch_dichter", "hirsch_geleden",
            "hirsch_oostwest", "lasters_kuip", "lasters_plan", "lasters_zwem", "vanhee_reeen", "vanhee_buitenland", "vanhee_zomerochtend",
        };

        static readonly Dictionary<string, Language> Suffixes = new Dictionary<string, Language> {
            { "nl", Language.Dutch }, { "de", Language.German }, { "en", Language.English },
        };

        readonly Dictionary<string, Dictionary<Language, TextAsset>> assets = new Dictionary<string, Dictionary<Language, TextAsset>>();

        public string Folder { get; private set; }

        /// <summary>The ids of the playable poems, in menu order.</summary>
        public List<string> Ids { get; private set; }

        public PoemLibrary(string folder = null)
        {
            Folder = folder ?? FindFolder();
            var ids = new List<string>();
            if (Folder != null)
            {
                foreach (string file in Directory.GetFiles(Folder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
                {
                    string name = Path.GetFileNameWithoutExtension(file);
                    int cut = name.LastIndexOf('_');
                    if (cut <= 0 || !Suffixes.TryGetValue(name.Substring(cut + 1), out Language language)) continue;
                    string id = name.Substring(0, cut);
                    if (!assets.TryGetValue(id, out var perLanguage)) assets[id] = perLanguage = new Dictionary<Language, TextAsset>();
                    var asset = new TextAsset(File.ReadAllText(file));
                    asset.name = name;
                    perLanguage[language] = asset;
                    if (!ids.Contains(id)) ids.Add(id);
                }
            }
            Ids = ids.Where(id => id != MyPoemId)
                .OrderBy(id => Array.IndexOf(Order, id) < 0 ? int.MaxValue : Array.IndexOf(Order, id))
                .ThenBy(id => id, StringComparer.Ordinal).ToList();
        }

        /// <summary>The own-poem template (empty slots), if the poem folder has one.</summary>
        public const string MyPoemId = "myPoem";

        public bool Has(string id) { return assets.ContainsKey(id); }

        public TextAsset Get(string id, Language language)
        {
            if (assets.TryGetValue(id, out var perLanguage) && perLanguage.TryGetValue(language, out TextAsset asset)) return asset;
            return null;
        }

        /// <summary>The parsed poem (title, writer) in a language, for Inspector texts such as button captions.</summary>
        public data.json.Poem Parse(string id, Language language)
        {
            TextAsset asset = Get(id, language) ?? Get(id, Language.Dutch);
            return asset == null ? null : JsonUtility.FromJson<data.json.Poem>(asset.text);
        }

        /// <summary>The poem folder: next to the program (copied there by the build), else up from the working folder.</summary>
        static string FindFolder()
        {
            var starts = new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() };
            foreach (string start in starts)
            {
                string local = Path.Combine(start, "poems");
                if (Directory.Exists(local) && Directory.GetFiles(local, "*.json").Length > 0) return local;
            }
            foreach (string start in starts)
            {
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "002_data", "Resources", "poems");
                    if (Directory.Exists(candidate)) return candidate;
                }
            }
            return null;
        }
    }
}
