/*
 * Tests the tool end to end and the filter compiler on its own, each test in the empty working
 * folder that Work makes and removes. Shipped copies folders that ship beside the test binaries
 * into that folder, Block writes one filson block as JSON text, and Compile runs section.Compile
 * and reads back the filter it wrote. The first test serves prices from a local HttpListener and
 * points the tool at it through the ELVOVAN_NINJA variable. The profile tests change main.profile
 * and main.profilename, which Work sets back after each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using PoE_ElvoVan;
using PoE_ElvoVan.compiler;
using PoE_ElvoVan.json;
using Xunit;

namespace PoEElvoVan.Tests
{
    public class ElvoVanTests : Work
    {
        /// <summary>
        /// Copies a folder that ships beside elvovan.exe into the working folder.
        /// </summary>
        static void Shipped(string folder)
        {
            // The trailing separator is trimmed so that home.Length + 1 skips exactly one
            // separator. For example, a base of "C:\t\bin\" becomes "C:\t\bin", and
            // "C:\t\bin\profiles\default\default.json" yields "profiles\default\default.json".
            string home = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
            foreach (string file in Directory.GetFiles(Path.Combine(home, folder), "*", SearchOption.AllDirectories))
            {
                // Write creates any missing subfolders, so the shipped tree keeps its layout under
                // the working folder.
                Write(file.Substring(home.Length + 1), File.ReadAllText(file));
            }
        }

        /// <summary>
        /// The names text is pasted in as it stands before SetTextColor, so when given it must end
        /// with a comma. Conditions and actions default to empty JSON arrays.
        /// </summary>
        static string Block(string type, string text, string conditions = "[]", string actions = "[]", string names = "")
        {
            return "{'Type':'" + type + "','Show':true," + names + "'SetTextColor':['" + text + "'],'SetBackgroundColor':[null],'SetBorderColor':[null],'Conditions':" + conditions + ",'Actions':" + actions + "}";
        }

        static string Compile(string name, string filter)
        {
            // The filter is read from out/FILTER/NAME.filter, and this helper creates that folder
            // before compiling.
            Directory.CreateDirectory("out/" + filter);
            section.Compile(name, filter);
            // Newlines become "\n" so that the expected strings in the tests hold on any platform.
            return File.ReadAllText("out/" + filter + "/" + name + ".filter").Replace(Environment.NewLine, "\n");
        }

        [Fact]
        public void MainBuildsAndInstallsBothFiltersFromServedPricesAndFilsonSections()
        {
            Shipped("profiles");
            Shipped("filson");
            string profile = "profiles/default/default.json";
            // The profile is edited by plain text replacement, so these exact spellings must occur
            // in the shipped file. If they don't, nothing changes, and the install check at the
            // end of the test fails.
            File.WriteAllText(profile, File.ReadAllText(profile).Replace("\"install\": false", "\"install\": true").Replace("\"path\": \"\"", "\"path\": \"game\""));
            Directory.CreateDirectory("game");
            // The keys are the type values in the price query. Any type not listed here gets a 404
            // from the server.
            var prices = new Dictionary<string, string>
            {
                { "BaseType", "{'lines':[{'baseType':'Thicket Bow','itemType':'Bow','levelRequired':56,'chaosValue':35}]}" },
                { "Fossil", "{'lines':[{'name':'Faceted Fossil','chaosValue':30}]}" },
                { "Scarab", "{'lines':[{'name':'Winged Legion Scarab','chaosValue':45}]}" },
                { "UniqueWeapon", "{'lines':[{'baseType':'Gavel','chaosValue':120}]}" },
                { "UniqueAccessory", "{'lines':[{'baseType':'Heavy Belt','chaosValue':9000}]}" },
            };
            // FreePort returns a port that was free a moment ago, and Serve then binds it.
            int port = FreePort();
            // This redirects price requests to the local server. It is cleared again after Main,
            // so later tests in the process don't see it.
            Environment.SetEnvironmentVariable("ELVOVAN_NINJA", "http://127.0.0.1:" + port + "/api");
            // Only /api/itemoverview requests for league Standard are answered, matched by the end
            // of the query. For example, "?league=Standard&type=Fossil" ends with "=Fossil" and
            // gets the fossil list.
            using (Serve(port, uri => uri.AbsolutePath == "/api/itemoverview" && uri.Query.StartsWith("?league=Standard&type=")
                ? prices.Where(p => uri.Query.EndsWith("=" + p.Key)).Select(p => Encoding.UTF8.GetBytes(p.Value)).FirstOrDefault() : null))
            {
                // Disposing the listener after Main returns ends the serving thread.
                main.Main(new string[0]);
            }
            Environment.SetEnvironmentVariable("ELVOVAN_NINJA", null);

            foreach (string filter in new[] { "Normal", "Strict" })
            {
                string text = File.ReadAllText("out/" + filter + ".filter");
                // The first five names come from the served prices. Mirror of Kalandra and Skill
                // Gems are not priced here, so they must come from the shipped filson sections.
                foreach (string name in new[] { "Thicket Bow", "Gavel", "Heavy Belt", "Faceted Fossil", "Winged Legion Scarab", "Mirror of Kalandra", "Skill Gems" })
                {
                    Assert.Contains("\"" + name + "\"", text);
                }
                // The installed copy in the game folder must match the built filter exactly.
                Assert.Equal(text, File.ReadAllText("game/" + filter + ".filter"));
            }
        }

        [Fact]
        public void StrictHidesNormalBlocksAndWritesNoActionsForThem()
        {
            // The same effect is given to both blocks, so any difference in the output comes from
            // the block type alone.
            string effect = "[{'name':'PlayEffect','va':'Red','vb':'Temp'}]";
            Write("filson/loot.json", "{'blocks':[" + Block("Normal", "1 1 1", actions: effect) + "," + Block("Strict", "2 2 2", actions: effect) + "]}");

            Assert.Equal("\nShow\n    SetTextColor 1 1 1 \n    PlayEffect Red Temp \n\nShow\n    SetTextColor 2 2 2 \n    PlayEffect Red Temp \n", Compile("loot", "Normal"));
            // In the Strict filter the Normal-typed block turns into Hide and loses its actions,
            // while the Strict block stays as it is. Each block starts with a blank line, its
            // lines are indented four spaces, and each line ends with a space.
            Assert.Equal("\nHide\n    SetTextColor 1 1 1 \n\nShow\n    SetTextColor 2 2 2 \n    PlayEffect Red Temp \n", Compile("loot", "Strict"));
        }

        [Fact]
        public void EachBlockListsOnlyItsOwnClassAndBaseTypeNames()
        {
            // The second BaseType list holds a number, which the expected output shows quoted as
            // "7".
            Write("filson/jewels.json", "{'blocks':[" +
                Block("Strict", "1 1 1", names: "'Class':['Rings'],'BaseType':['Gold Ring'],") + "," +
                Block("Strict", "2 2 2", names: "'Class':['Amulets'],'BaseType':['Onyx Amulet', 7],") + "]}");

            // Each Show lists only its own Class and BaseType names, each name after two spaces.
            Assert.Equal("\nShow\n    Class  \"Rings\" \n    BaseType  \"Gold Ring\" \n    SetTextColor 1 1 1 \n" +
                "\nShow\n    Class  \"Amulets\" \n    BaseType  \"Onyx Amulet\" \"7\" \n    SetTextColor 2 2 2 \n", Compile("jewels", "Normal"));
        }

        [Fact]
        public void ConditionsAndActionsKeepTheirLineForms()
        {
            // Where the op is "=", it is dropped from the line (Rarity Rare), and other ops are
            // kept. SocketGroup and HasExplicitMod values are quoted, and the condition named
            // Unknown gives no line.
            string conditions = "[{'name':'ItemLevel','op':'>=','value':'75'},{'name':'Rarity','op':'=','value':'Rare'}," +
                "{'name':'SocketGroup','op':'>=','value':'RGB'},{'name':'HasExplicitMod','op':'=','value':'Tyrannical'}," +
                "{'name':'Corrupted','value':'True'},{'name':'Unknown','op':'=','value':'1'}]";
            // MinimapIcon writes only va to vc, so vd is left out. CustomAlertSound is quoted, and
            // the action named Unknown gives no line.
            string actions = "[{'name':'PlayAlertSound','va':'1','vb':'300'},{'name':'CustomAlertSound','va':'my sound.mp3'}," +
                "{'name':'MinimapIcon','va':'0','vb':'Red','vc':'Star','vd':'x'},{'name':'Unknown','va':'1'}]";
            Write("filson/forms.json", "{'blocks':[" + Block("Strict", "1 1 1", conditions, actions) + "]}");

            // SetTextColor comes first, then the conditions, then the actions, each in the order
            // given.
            Assert.Equal("\nShow\n    SetTextColor 1 1 1 \n    ItemLevel >= 75 \n    Rarity Rare \n    SocketGroup >= \"RGB\" \n" +
                "    HasExplicitMod \"Tyrannical\" \n    Corrupted True \n    PlayAlertSound 1 300 \n    CustomAlertSound \"my sound.mp3\" \n" +
                "    MinimapIcon 0 Red Star \n", Compile("forms", "Normal"));
        }

        [Fact]
        public void NamedProfileCompilesFromItsOwnFilsonFolder()
        {
            Write("filson/loot.json", "{'blocks':[" + Block("Strict", "1 1 1") + "]}");
            Write("profiles/league/filson/loot.json", "{'blocks':[" + Block("Strict", "2 2 2") + "]}");
            // With these set, compiling reads profiles/league/filson instead of filson, so the 2 2
            // 2 block is expected.
            main.profile = true;
            main.profilename = "league";

            Assert.Equal("\nShow\n    SetTextColor 2 2 2 \n", Compile("loot", "Normal"));
        }

        [Fact]
        public void WriteSectionKeepsEveryOtherKey()
        {
            Shipped("profiles");
            string profile = "profiles/default/default.json";
            JObject before = JObject.Parse(File.ReadAllText(profile));

            // The whole profile must stay the same except for "structure", which DeepEquals checks
            // over the entire JSON tree.
            settings.WriteSection("gems");

            before["structure"] = "gems";
            Assert.True(JToken.DeepEquals(before, JObject.Parse(File.ReadAllText(profile))));
        }
    }
}
