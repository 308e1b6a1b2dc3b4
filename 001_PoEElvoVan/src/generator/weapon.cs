/*
 * Writes one Show block to gen/<section>.filter that highlights unique items on every base having
 * a unique weapon priced at or above uniquev in data/ninja.weapon.json. The qualifying bases are
 * collected into one quoted list in a single pass and written after it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using System.Text;

namespace PoE_ElvoVan.generator
{
    class weapon
    {
        static string iB;

        public static void Gen(string section, int uniquev)
        {
            Root overview = JsonConvert.DeserializeObject<Root>(File.ReadAllText("data/ninja.weapon.json", Encoding.UTF8));
            List<string> taken = new List<string>();
            // Reset on every call because the field is static.
            iB = null;
            foreach (Line l in overview.lines)
            {
                // Rounded, not truncated: with uniquev 50, a price of 49.6 becomes 50 and passes
                // the check.
                int chaosValue = Convert.ToInt32(l.chaosValue);
                int? links = l.links;
                // Entries with a link count are skipped. taken keeps each base once when several
                // uniques share it.
                if (chaosValue >= uniquev && !taken.Contains(l.baseType) && links == null)
                {
                    taken.Add(l.baseType);
                    iB = iB + String.Format(" \"{0}\"", l.baseType);
                }
            }
            // With no qualifying base, an empty quoted name keeps the BaseType line filled.
            if (iB == null) { iB = "\"\""; }
            string file = "gen/" + section + ".filter";
            File.AppendAllText(file, String.Format("#### SECTION: {0}", section) + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType " + iB + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Rarity = Unique" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 222 95 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBackgroundColor 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 180 96 0" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 40" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_unique.mp3\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    MinimapIcon 0 White Star" + Environment.NewLine, Encoding.UTF8);
            // Written without a line break; the next call adds it.
            File.AppendAllText(file, "    PlayEffect White", Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
        }
    }
}
