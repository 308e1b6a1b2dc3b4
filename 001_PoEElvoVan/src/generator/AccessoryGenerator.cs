using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace PoE_ElvoVan.generator
{
    class AccessoryGenerator
    {
        static string iB;

        /// <summary>
        /// Gathers base types whose chaosValue, as an int, is at least basev. The path is relative
        /// to the working directory.
        /// </summary>
        public static void GenAccessory(string section, int basev)
        {
            var list = new System.Collections.Generic.List<string>();
            var contents = File.ReadAllText("data/ninja.accessory.json", Encoding.UTF8);
            var jsonData = JsonConvert.DeserializeObject<Root>(contents);
            foreach (Line l in jsonData.lines)
            {
                int value1 = Convert.ToInt32(l.chaosValue);
                int value2 = Convert.ToInt32(basev);
                if (value1 < value2)
                {
                    continue;
                }

                list.Add(l.baseType);
                // Each name gets a leading space and quotes, giving a list such as  "A" "B".
                iB += string.Format(" \"{0}\"", l.baseType);
            }
        }

    }
}
