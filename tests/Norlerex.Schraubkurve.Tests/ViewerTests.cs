using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace Norlerex.Schraubkurve.Tests
{
    /// <summary>The viewer window as Main opens it, in German; needs an X display (Xvfb).</summary>
    public class ViewerTests
    {
        private readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Schraubkurve.Tests")).FullName;

        public ViewerTests()
        {
            ScrewingGraph.Params.language = "deutsch";
            ScrewingGraph.Params.X = 10;
            ScrewingGraph.Params.Y = 20;
            ScrewingGraph.Params.Width = 640;
            ScrewingGraph.Params.Height = 480;
            ScrewingGraph.Params.ShowFileLoadBtn = true;
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(1, 0)]
        [InlineData(2, 1)]
        [InlineData(3, 1)]
        public void Window_ShowsTheCurvesOfTheFileFromItsArguments(short tag, short torqueShift)
        {
            // The last record is one the converter leaves unread.
            var file = CurveFile.Write(Path.Combine(Folder, $"tag{tag}.dat"), tag, torqueShift,
                (5000, 1000, 100, 250), (2000, 3500, 40, -50), (0, 6000, 0, 0), (9999, 0, 9, 9));

            using (var dlg = new ScrewingGraphDlg { DataFilePath = file })
            {
                dlg.Show();

                Assert.Equal("Schraubkurve", dlg.Text);
                Assert.Equal(new Rectangle(10, 20, 640, 480), dlg.Bounds);
                Assert.True(dlg.LoadFileButton.Visible);
                var curves = dlg.Graph.GraphPane.CurveList;
                Assert.Equal(new[] { "Drehmoment [Nm]", "Winkel [°]", "Drehzahl [1/min]", "Extra 1" }, curves.Select(c => c.Label.Text));
                Assert.Equal(new[] { 0, 1, 2, 3 }, curves.Select(c => c.YAxisIndex));
                var factor = 0.002 / (1 << torqueShift);
                Assert.Equal(new[] { 5000 * factor, 2000 * factor, 0 }, Points(curves[0]).Select(p => p.Y));
                Assert.Equal(new double[] { 0, 125, 250 }, Points(curves[0]).Select(p => p.X));
                Assert.Equal(new double[] { 0, -90, -180 }, Points(curves[1]).Select(p => p.Y));
                Assert.Equal(new double[] { -100, -40, 0 }, Points(curves[2]).Select(p => p.Y));
                Assert.Equal(new[] { 2.5, -0.5, 0 }, Points(curves[3]).Select(p => p.Y));
                // The rated torque of "TYPE-120" tops the torque axis.
                Assert.Equal(12, dlg.Graph.GraphPane.YAxisList[0].Scale.Max);
                dlg.Close();
            }
        }

        [Fact]
        public void LoadingAnotherFile_ReplacesTheCurves_AndTheGraphSavesAsPng()
        {
            var first = CurveFile.Write(Path.Combine(Folder, "first.dat"), 2, 0, (100, 0, 1, 1), (200, 0, 1, 1), (0, 0, 0, 0));
            var second = CurveFile.Write(Path.Combine(Folder, "second.dat"), 2, 0, (700, 0, 1, 1), (0, 0, 0, 0));
            var png = Path.Combine(Folder, "graph.png");

            using (var dlg = new ScrewingGraphDlg { DataFilePath = first })
            {
                dlg.Show();
                dlg.ShowFile(second);

                Assert.Equal("second.dat", dlg.Graph.GraphPane.Title.Text);
                Assert.Equal(4, dlg.Graph.GraphPane.CurveList.Count);
                Assert.Equal(4, dlg.Graph.GraphPane.YAxisList.Count);
                Assert.Equal(new[] { 700 * 0.002 }, Points(dlg.Graph.GraphPane.CurveList[0]).Select(p => p.Y));

                Assert.True(dlg.SaveGraph(png));
                Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(png).Take(4));
                dlg.Close();
            }
        }

        private static ZedGraph.PointPair[] Points(ZedGraph.CurveItem curve) =>
            Enumerable.Range(0, curve.Points.Count).Select(i => curve.Points[i]).ToArray();
    }
}
