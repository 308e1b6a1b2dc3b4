/*
 * Tests the generators that turn saved price lists in data/ninja.*.json into filter blocks in
 * gen/SECTION.filter. Each test writes a price list, runs a generator, and splits the output into
 * blocks at their section headers. Most tests run the generator a second time on new prices. Since
 * the blocks from that run follow the first ones in the same file, these checks show that a run
 * lists only its own prices and carries nothing over from the run before.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PoE_ElvoVan.generator;
using Xunit;

namespace PoEElvoVan.Tests
{
    public class GeneratorTests : Work
    {
        public GeneratorTests()
        {
            // The generators read from data and write to gen, so both folders must exist in the
            // fresh working folder.
            Directory.CreateDirectory("data");
            Directory.CreateDirectory("gen");
        }

        /// <summary>
        /// The blocks of gen/SECTION.filter, each from its "#### SECTION:" header on.
        /// </summary>
        static string[] Blocks(string section)
        {
            // Splitting on the header removes it, and RemoveEmptyEntries drops the empty piece
            // before the first header. Each block therefore starts with its section title, as in
            // "tier (Bow)(Dex)" followed by a newline.
            return File.ReadAllText("gen/" + section + ".filter").Split(new[] { "#### SECTION: " }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void AccessoryListsBasesAtOrAboveTheThreshold()
        {
            // The threshold is inclusive: 50 at a threshold of 50 is listed and 49 is not.
            File.WriteAllText("data/ninja.accessory.json", "{'lines':[{'baseType':'Prismatic Ring','chaosValue':50},{'baseType':'Paua Amulet','chaosValue':49}]}");

            AccessoryGenerator.GenAccessory("accessory", 50);

            string block = Blocks("accessory").Single();
            Assert.Contains("\"Prismatic Ring\"", block);
            Assert.DoesNotContain("Paua Amulet", block);
            Assert.Contains("    Rarity = Unique", block);

            // A second call lists only its own prices.
            File.WriteAllText("data/ninja.accessory.json", "{'lines':[{'baseType':'Paua Amulet','chaosValue':50}]}");
            AccessoryGenerator.GenAccessory("accessory", 50);
            // Index 1 is the block from the second call, appended after the first one.
            Assert.DoesNotContain("Prismatic Ring", Blocks("accessory")[1]);
        }

        [Fact]
        public void WeaponListsASharedBaseOnceAndLeavesOutLinkedEntries()
        {
            // Two entries share Jewelled Foil, and the one with links set is expected to be left
            // out.
            File.WriteAllText("data/ninja.weapon.json", "{'lines':[{'name':'A','baseType':'Jewelled Foil','chaosValue':60}," +
                "{'name':'B','baseType':'Jewelled Foil','chaosValue':70},{'name':'C','baseType':'Harbinger Bow','links':6,'chaosValue':400}]}");

            weapon.Gen("weapon", 50);

            string block = Blocks("weapon").Single();
            // Splitting on the quoted name and skipping the first piece counts its occurrences,
            // and there must be exactly one.
            Assert.Single(block.Split(new[] { "\"Jewelled Foil\"" }, StringSplitOptions.None).Skip(1));
            Assert.DoesNotContain("Harbinger Bow", block);

            File.WriteAllText("data/ninja.weapon.json", "{'lines':[{'name':'C','baseType':'Harbinger Bow','chaosValue':400}]}");
            weapon.Gen("weapon", 50);
            Assert.DoesNotContain("Jewelled Foil", Blocks("weapon")[1]);
        }

        [Fact]
        public void FossilListsFossilsAtOrAboveTheThreshold()
        {
            // With the threshold at 5, the fossil at 5 is listed and the one at 4 is not.
            File.WriteAllText("data/ninja.fossil.json", "{'lines':[{'name':'Jagged Fossil','chaosValue':5},{'name':'Dense Fossil','chaosValue':4}]}");

            fossil.Gen("fossil", 5);

            string block = Blocks("fossil").Single();
            Assert.Contains("\"Jagged Fossil\"", block);
            Assert.DoesNotContain("Dense Fossil", block);

            File.WriteAllText("data/ninja.fossil.json", "{'lines':[{'name':'Jagged Fossil','chaosValue':4},{'name':'Dense Fossil','chaosValue':5}]}");
            fossil.Gen("fossil", 5);
            Assert.DoesNotContain("Jagged Fossil", Blocks("fossil")[1]);
        }

        [Fact]
        public void ScarabPutsEachPriceInTheBlockOfItsBand()
        {
            string[] names = { "Rusted Test Scarab", "Polished Test Scarab", "Gilded Test Scarab", "Winged Test Scarab", "Golden Test Scarab" };
            // Each price is expected in a different band, in the order of the names, so block i
            // must hold name i and no other.
            double[] prices = { 1.4, 5, 6, 10.6, 101 };
            File.WriteAllText("data/ninja.scarab.json", "{'lines':[" + string.Join(",", names.Select((n, i) => "{'name':'" + n + "','chaosValue':" + prices[i] + "}")) + "]}");

            scarab.Gen("scarab");

            string[] blocks = Blocks("scarab");
            Assert.Equal(5, blocks.Length);
            for (int band = 0; band < 5; band++)
            {
                for (int i = 0; i < 5; i++)
                {
                    Assert.Equal(band == i, blocks[band].Contains("\"" + names[i] + "\""));
                }
            }

            // Priced again, a scarab is only in the band of its new price.
            File.WriteAllText("data/ninja.scarab.json", "{'lines':[{'name':'Rusted Test Scarab','chaosValue':101}]}");
            scarab.Gen("scarab");
            // After the second run the file holds ten blocks, and Skip(5) takes the new ones. The
            // scarab at 101 must appear only in the fifth of them.
            Assert.Equal(new[] { false, false, false, false, true }, Blocks("scarab").Skip(5).Select(b => b.Contains("\"Rusted Test Scarab\"")));
            // Golden Test Scarab was priced only in the first run, so the last block must not
            // carry it.
            Assert.DoesNotContain("Golden Test Scarab", Blocks("scarab")[9]);
        }

        [Fact]
        public void TierFilterTakesBasesByTypeSwitchAndListsAndSortsThemByAttribute()
        {
            File.WriteAllText("data/ninja.base.json", "{'lines':[" +
                "{'baseType':'Thicket Bow','itemType':'Bow','levelRequired':56,'chaosValue':20}," +
                "{'baseType':'Spine Bow','itemType':'Bow','levelRequired':64,'chaosValue':90}," +
                "{'baseType':'Short Bow','itemType':'Bow','levelRequired':5,'chaosValue':19}," +
                "{'baseType':'Imperial Bow','itemType':'Bow','levelRequired':87,'chaosValue':90}," +
                "{'baseType':'Grove Bow','itemType':'Bow','levelRequired':66,'variant':'Shaper','chaosValue':90}," +
                "{'baseType':'Astral Plate','itemType':'Body Armour','levelRequired':62,'chaosValue':90}," +
                "{'baseType':'Necromancer Silks','itemType':'Body Armour','levelRequired':48,'chaosValue':90}," +
                "{'baseType':'Vaal Regalia','itemType':'Body Armour','levelRequired':68,'chaosValue':90}," +
                "{'baseType':'Vaal Axe','itemType':'Two Handed Axe','levelRequired':64,'chaosValue':90}," +
                "{'baseType':'Despot Axe','itemType':'Two Handed Axe','levelRequired':66,'chaosValue':90}]}");

            // The switches and threshold are passed positionally. The assertions below check only
            // which blocks appear and which bases they hold.
            TierFilter.Gen("tier", 20, false, false, true, false, false, false, false, false, false, false, false, false, true, false, false, false, false, false,
                new List<string> { "Vaal Axe" }, new List<string> { "Spine Bow" });

            string[] blocks = Blocks("tier");
            // Blocks come in this order, each headed by the section name, then the item type, then
            // the attribute group.
            Assert.Equal(new[] { "tier (Two Handed Axe)(Base)", "tier (Bow)(Dex)", "tier (Body Armour)(Base)", "tier (Body Armour)(Int)", "tier (Body Armour)(Str)" },
                blocks.Select(b => b.Substring(0, b.IndexOf(Environment.NewLine))));
            // The name must be followed directly by a newline, so each BaseType line holds that
            // one base alone.
            Assert.Contains("BaseType  \"Vaal Axe\"" + Environment.NewLine, blocks[0]);
            Assert.Contains("BaseType  \"Thicket Bow\"" + Environment.NewLine, blocks[1]);
            Assert.Contains("BaseType  \"Vaal Regalia\"" + Environment.NewLine, blocks[2]);
            Assert.Contains("BaseType  \"Necromancer Silks\"" + Environment.NewLine, blocks[3]);
            Assert.Contains("BaseType  \"Astral Plate\"" + Environment.NewLine, blocks[4]);
        }
    }
}
