/*
 * Settings bag that DetailedSafirWindow reads: the names build the title and data path,
 * AccentColor is parsed as a color, and Modules fill the sidebar in list order.
 */
using System.Collections.Generic;

namespace SafirAppFramework
{
    public class SafirAppDefinition
    {
        public string AppName { get; set; }
        public string AppVersion { get; set; }
        public string Brand { get; set; }
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public string AccentColor { get; set; }
        public string DataFileName { get; set; }
        public List<SafirModuleDefinition> Modules { get; set; }
    }
}
