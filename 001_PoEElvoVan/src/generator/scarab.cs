/*
 * Sorts scarabs from data/ninja.scarab.json into five price bands and appends one Show block per
 * band to gen/<section>.filter, with a larger font for dearer bands. Gen fills five static strings
 * in a single pass over the price lines, then writes the bands from cheapest to dearest. The
 * strings are reset at the start of each call, so repeated calls do not carry names over. All five
 * blocks are written every time, even for a band that holds no scarabs.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using System.Text;

namespace PoE_ElvoVan.generator
{
    class scarab
    {
        /// <summary>
        /// One string per band, holding the quoted scarab names. A value of null means the band is
        /// still empty.
        /// </summary>
        static string iBbasic, iB5c, iB10c, iB100c, iBhigh;
        public static void Gen(string section)
        {
            // Cleared first because the fields are static and would otherwise still hold names
            // from an earlier call.
            iBbasic = iB5c = iB10c = iB100c = iBhigh = null;
            // scarabs
            Root overview = JsonConvert.DeserializeObject<Root>(File.ReadAllText("data/ninja.scarab.json", Encoding.UTF8));
            // Each line's name goes into the BaseType list of its band.
            foreach (Line l in overview.lines)
            {
                // Convert.ToInt32 rounds rather than truncates: 1.4 counts as 1 and 1.6 as 2. A
                // tie goes to the even number, so 4.5 counts as 4 (2-5 band) and 5.5 counts as 6
                // (6-10 band). A price beyond the int range throws here.
                int chaosValue = Convert.ToInt32(l.chaosValue);
                // <= 1c
                if (chaosValue <= 1)
                {
                    // The bands <= 1, 2-5, 6-10, 11-100 and > 100 are disjoint and together cover
                    // every integer, so each scarab lands in exactly one band. Zero and negative
                    // prices fall into this first band.
                    // Each name is added as a space and then the quoted name, so the band string
                    // reads like  "A" "B" and can follow "BaseType" directly.
                    iBbasic = iBbasic + String.Format(" \"{0}\"", l.name);
                }
                // <= 5c
                if (chaosValue <= 5 && chaosValue > 1)
                {
                    iB5c = iB5c + String.Format(" \"{0}\"", l.name);
                }
                // <= 10c
                if (chaosValue <= 10 && chaosValue > 5)
                {
                    iB10c = iB10c + String.Format(" \"{0}\"", l.name);
                }
                // <= 100c
                if (chaosValue <= 100 && chaosValue > 10)
                {
                    iB100c = iB100c + String.Format(" \"{0}\"", l.name);
                }
                // > 100c
                if (chaosValue > 100)
                {
                    // Example: a price of 100.4 rounds to 100 and stays in the 11-100 band, while
                    // 100.6 rounds to 101 and lands here.
                    iBhigh = iBhigh + String.Format(" \"{0}\"", l.name);
                }
            }
            // <= 1c
            string file = "gen/" + section + ".filter";
            // An empty band gets an empty quoted name so its BaseType line is not left bare.
            if (iBbasic == null) { iBbasic = "\"\""; }
            // The same section header is repeated before each band's block.
            File.AppendAllText(file, String.Format("#### SECTION: {0}", section) + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            // Class "Map Fragment" limits each block to items of that class, on top of the name
            // list.
            File.AppendAllText(file, "    Class \"Map Fragment\"" + Environment.NewLine, Encoding.UTF8);
            // No space follows BaseType, because each name in the band string already begins with
            // one.
            File.AppendAllText(file, "    BaseType" + iBbasic + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBackgroundColor 94 3 3" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            // The font size grows with the band: 25, 30, 35, 40 and 42.
            File.AppendAllText(file, "    SetFontSize 25" + Environment.NewLine, Encoding.UTF8);
            // This line is written without a line break; the next call adds it, so no blank line
            // separates this block from the next header.
            File.AppendAllText(file, "    CustomAlertSound \"mx_scarab.mp3\"", Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            // <= 5c
            if (iB5c == null) { iB5c = "\"\""; }
            File.AppendAllText(file, String.Format("#### SECTION: {0}", section) + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Class \"Map Fragment\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType" + iB5c + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBackgroundColor 94 3 3" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 30" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_scarab.mp3\"", Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            // <= 10c
            if (iB10c == null) { iB10c = "\"\""; }
            File.AppendAllText(file, String.Format("#### SECTION: {0}", section) + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Class \"Map Fragment\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType" + iB10c + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBackgroundColor 94 3 3" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 35" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_scarab.mp3\"", Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            // <= 100c
            if (iB100c == null) { iB100c = "\"\""; }
            File.AppendAllText(file, String.Format("#### SECTION: {0}", section) + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Class \"Map Fragment\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType" + iB100c + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBackgroundColor 94 3 3" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 40" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_scarab.mp3\"", Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            // > 100c
            if (iBhigh == null) { iBhigh = "\"\""; }
            File.AppendAllText(file, String.Format("#### SECTION: {0}", section) + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "Show" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    Class \"Map Fragment\"" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    BaseType" + iBhigh + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetTextColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            // Only the top band gets a white background; the other four use dark red.
            File.AppendAllText(file, "    SetBackgroundColor 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetBorderColor 0 255 255 255" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    SetFontSize 42" + Environment.NewLine, Encoding.UTF8);
            File.AppendAllText(file, "    CustomAlertSound \"mx_scarab.mp3\"", Encoding.UTF8);
            File.AppendAllText(file, Environment.NewLine, Encoding.UTF8);
        }
    }
}
