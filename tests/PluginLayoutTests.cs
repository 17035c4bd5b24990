/*
 * Checks that the built puzzle plugin DLL lands in the out/Plugins layout the paragraph plugin
 * controller scans. It also checks that NG.IsCompatibleAssembly accepts that DLL but rejects the
 * xunit assembly.
 */
using System;
using System.IO;
using Xunit;
using ZalvaRo;

namespace Tests
{
    public class PluginLayoutTests
    {
        private static string Root()
        {
            string folder = AppContext.BaseDirectory;
            // Uses the build output folder when the solution file sits three levels above it, and
            // otherwise starts from the current directory.
            if (!File.Exists(Path.Combine(folder, "..", "..", "..", "ZalvaRo.slnx")))
                folder = Directory.GetCurrentDirectory();
            // Climbs one parent at a time until a folder containing ZalvaRo.slnx is found.
            while (!File.Exists(Path.Combine(folder, "ZalvaRo.slnx")))
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            return folder;
        }

        [Fact]
        public void BuiltPluginLandsWhereItsControllerLooksAndIsLoadable()
        {
            // NGPluginParagraphController.LoadPlugins: <Plugins>/NGPluginParagraph/<folder>/NGPlugin*.dll
            string plugin = Path.Combine(Root(), "out", "Plugins", "NGPluginParagraph", "NGPluginParagraphPuzzle", "NGPluginParagraphPuzzle.dll");
            Assert.True(File.Exists(plugin));
            Assert.True(NG.IsCompatibleAssembly(plugin));
            // The xunit assembly serves as a known non-plugin.
            Assert.False(NG.IsCompatibleAssembly(typeof(FactAttribute).Assembly.Location));
        }
    }
}
