/*
 * Appends a filter block for fossils to gen/<section>.filter, listing the name of every entry in
 * data/ninja.fossil.json whose price meets the fossilv threshold. It follows the same read, filter
 * and append sequence as the accessory generator. It matches on name instead of base type, and it
 * restricts the block to the Stackable Currency class.
 */
using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace PoE_ElvoVan.generator
{
    class fossil
    {
        /// <summary>
        /// Reset to null at the start of Gen so names from an earlier call are not carried into
        /// this block.
        /// </summary>
        static string iB;
        public static void Gen(string section, int fossilv)
        {
            /*
            Fossile
            */
            iB = null;
            var contents = File.ReadAllText("data/ninja.fossil.json", Encoding.UTF8);
            var jsonData = JsonConvert.DeserializeObject<Root>(contents);
            foreach (Line l in jsonData.lines)
            {
                // Convert.ToInt32 turns the price into an int before the inclusive comparison, so
                // a fossil is listed only when that int is at least fossilv.
                int chaosValue = Convert.ToInt32(l.chaosValue);
                if (chaosValue < fossilv)
                {
                    continue;
                }

                iB += string.Format(" \"{0}\"", l.name);
            }
            if (iB == null)
                iB = "\"\"";
            var filePath = "gen/" + section + ".filter";
            File.AppendAllText(filePath, string.Format("#### SECTION: {0}", section) + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(filePath, Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(filePath, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(filePath, "    Class \"Stackable Currency\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(filePath, "    BaseType" + iB + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(filePath, "    SetTextColor 255 165 0 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(filePath, "    SetBackgroundColor 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(filePath, "    SetBorderColor 255 165 0 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(filePath, "    SetFontSize 40" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(filePath, "    CustomAlertSound \"mx_fossil.mp3\"", Encoding.UTF8);
            File.AppendAllText(filePath, Environment.NewLine, Encoding.UTF8);
        }
    }
}
