/*
 * Builds one filter block for unique accessories from a local price file. It reads
 * data/ninja.accessory.json, keeps the base type of every line priced at or above a threshold, and
 * appends a Show block listing those base types to gen/<section>.filter. The static iB holds the
 * quoted names between the read and the writes, and each call resets it first.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace PoE_ElvoVan.generator
{
    class AccessoryGenerator
    {
        /// <summary>
        /// Each kept line adds a space and then its name in double quotes, so kept names come out
        /// quoted and separated by spaces.
        /// </summary>
        static string iB;

        /// <summary>
        /// Gathers base types whose chaosValue, as an int, is at least uniquev. The path is
        /// relative to the working directory.
        /// </summary>
        public static void GenAccessory(string section, int uniquev)
        {
            iB = null;
            var contents = File.ReadAllText("data/ninja.accessory.json", Encoding.UTF8);
            var jsonData = JsonConvert.DeserializeObject<Root>(contents);
            foreach (Line l in jsonData.lines)
            {
                int chaosValue = Convert.ToInt32(l.chaosValue);
                // The threshold is inclusive: with uniquev 10, a line that converts to 10 is kept
                // and one that converts to 9 is skipped.
                if (chaosValue < uniquev)
                {
                    continue;
                }

                iB += string.Format(" \"{0}\"", l.baseType);
            }
            // With no qualifying accessory the list becomes an empty quoted string, so the block is
            // still written.
            if (iB == null) { iB = "\"\""; }
            // Every write appends, so a second call with the same section adds a second block. The
            // gen directory must already exist, or AppendAllText throws.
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
            File.AppendAllText(file, "    PlayEffect White", Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
        }

    }
}
