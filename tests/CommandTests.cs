using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.GraphicsInterface;
using Xunit;

namespace TORTERIO.Tests
{
    // The plug-in keeps its cache and its form in statics, so these tests stay in one class, which
    // xunit runs one test after another; each starts on a newly opened drawing with nothing drawn.
    public class CommandTests : IDisposable
    {
        /// <summary>
        /// Expected Shown after the grey overlay: each clone as DXF name, layer and colour in draw
        /// order, with Color.FromRgb(128,128,128) printing as 128,128,128.
        /// </summary>
        private const string Grey = "CIRCLE Frozen 128,128,128 | LINE Frozen 128,128,128 | ARC Off 128,128,128 | TEXT FrozenOff 128,128,128";

        private readonly StringWriter console = new StringWriter();
        private readonly TextWriter standardOutput = Console.Out;

        public CommandTests()
        {
            // ToolWindow uses Single, so the previous test's window must be closed, or two F_Main
            // forms would make it throw.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
                form.Close();
            Console.SetOut(console);
            Host.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "drawing.dxf"));
            // Each load runs the plug-in's Initialize again, and the first test relies on that for
            // the load messages and a visible tool window.
            Host.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TORTERIO.dll"));
            // Reset drops what the plug-in cached in its statics during an earlier test, and
            // clearing Drawn afterwards makes the overlay start empty whatever Reset left.
            Host.Run("TORTERIOLayerContentReset");
            TransientManager.CurrentTransientManager.Drawn.Clear();
        }

        public void Dispose()
        {
            Console.SetOut(standardOutput);
        }

        private static Drawable[] Drawn => TransientManager.CurrentTransientManager.Drawn.ToArray();

        private static string Shown => string.Join(" | ", Drawn.Cast<Entity>().Select(e => e.DxfName + " " + e.Layer + " " + e.Color));

        private static Form ToolWindow => Application.OpenForms.Cast<Form>().Single(f => f.Name == "F_Main");

        /// <summary>
        /// Only the window's direct controls are searched, and an unknown name gives null from
        /// Controls, so the click throws NullReferenceException.
        /// </summary>
        private static void Click(string button)
        {
            ((Button)ToolWindow.Controls[button]).PerformClick();
        }

        [Fact]
        public void LoadingPrintsTheLoadMessagesAndOpensTheToolWindow()
        {
            Assert.Contains("TORTERIO loading (for internal use only)", console.ToString());
            Assert.Contains("Copyright © TORTERIO", console.ToString());
            Assert.True(ToolWindow.Visible);
        }

        [Fact]
        public void ShowFormReusesTheOpenToolWindowAndReplacesAClosedOne()
        {
            var first = ToolWindow;
            Host.Run("TORTERIOLayerContent_ShowForm");
            Assert.Same(first, ToolWindow);
            first.Close();
            Host.Run("TORTERIOLayerContent_ShowForm");
            Assert.NotSame(first, ToolWindow);
            Assert.True(ToolWindow.Visible);
        }

        [Fact]
        public void PelteLorGreyDrawsGreyClonesOfTheEntitiesOnHiddenLayersOnly()
        {
            Host.Run("PelteLorGrey");
            Assert.Equal(Grey, Shown);
            var document = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            var all = document.Editor.SelectAll(new SelectionFilter(new[] { new TypedValue(8, "Visible,Frozen,Off,FrozenOff") }));
            // Every original entity on the four layers must still be ByLayer, which shows that
            // only the clones were recoloured.
            Assert.All(all.Value.GetObjectIds(), id => Assert.Equal("ByLayer", ((Entity)new Transaction().GetObject(id, OpenMode.ForRead)).Color.ToString()));
        }

        [Fact]
        public void PelteLorColorErasesTheGreyOverlayAndDrawsRedClones()
        {
            Host.Run("PelteLorGrey");
            Host.Run("PelteLorColor");
            Assert.Equal(Grey.Replace("128,128,128", "255,0,0"), Shown);
            // The EraseTransient log shows the grey clones were erased, not just covered by the
            // red ones.
            Assert.Contains("erased: TEXT on layer FrozenOff, colour 128,128,128", console.ToString());
        }

        [Fact]
        public void HidePreviousErasesTheOverlayAndPelteLorPreviousDrawsTheSameClonesAgain()
        {
            Host.Run("PelteLorGrey");
            var clones = Drawn;
            Host.Run("TORTERIOLayerContentHidePrevious");
            Assert.Empty(Drawn);
            Host.Run("PelteLorPrevious");
            // Entity does not override Equals, so this passes only if the same clone objects come
            // back in the same order.
            Assert.Equal(clones, Drawn);
        }

        [Fact]
        public void ResetErasesTheOverlayAndDropsTheCache()
        {
            Host.Run("PelteLorGrey");
            Host.Run("TORTERIOLayerContentReset");
            Assert.Empty(Drawn);
            Host.Run("PelteLorPrevious");
            // With the cache dropped, Previous has nothing to draw.
            Assert.Empty(Drawn);
        }

        [Fact]
        public void ToolWindowButtonsShowHideAndShowAgainFromTheCacheThenClearIt()
        {
            Click("CMD_LayerONOFF");
            var clones = Drawn;
            Assert.Equal(Grey, Shown);
            Click("CMD_LayerONOFF");
            Assert.Empty(Drawn);
            Click("CMD_LayerONOFF");
            Assert.Equal(clones, Drawn);
            Click("CMD_ReleaseCache");
            Assert.Empty(Drawn);
            Host.Run("PelteLorPrevious");
            Assert.Empty(Drawn);
        }

        [Fact]
        public void PelteLorGreySaysNothingToShowOnADrawingWithNoHiddenLayer()
        {
            var drawing = Path.GetTempFileName();
            // One layer, Visible, neither frozen (flag 70 is 0) nor off (colour 62 is 7, not
            // negative), holds one LINE, so no entity is on a hidden layer.
            File.WriteAllText(drawing, "0\nSECTION\n2\nTABLES\n0\nLAYER\n2\nVisible\n70\n0\n62\n7\n0\nENDSEC\n0\nSECTION\n2\nENTITIES\n0\nLINE\n8\nVisible\n0\nENDSEC\n0\nEOF\n");
            Host.Open(drawing);
            Host.Run("PelteLorGrey");
            Assert.Empty(Drawn);
            Assert.Contains("nothing to show", console.ToString());
        }
    }
}
