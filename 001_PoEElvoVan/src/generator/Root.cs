using System.Collections.Generic;

namespace PoE_ElvoVan.generator
{
    /// <summary>
    /// A poe.ninja item overview, as saved to data/ninja.*.json: one Line per priced item.
    /// </summary>
    class Root
    {
        public List<Line> lines { get; set; }
    }

    class Line
    {
        public string name { get; set; }
        public string baseType { get; set; }
        public string itemType { get; set; }
        public int levelRequired { get; set; }
        public string variant { get; set; }
        public int? links { get; set; }
        public double chaosValue { get; set; }
    }
}
