using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Norlerex.Language;
using Norlerex.Schraubkurve.Interface;
using ZedGraph;

namespace Norlerex.Schraubkurve
{
    /// <summary>
    /// Main window: shows the curves of one screwing data file, each on its own Y axis. Texts,
    /// position and size come from ScrewingGraph.Params on Load, which Main sets after the
    /// constructor has run; the constructor therefore leaves the language alone.
    /// </summary>
    public class ScrewingGraphDlg : Form
    {
        private readonly ScrewingDataConverter Converter = new ScrewingDataConverter();
        internal readonly ZedGraphControl Graph = new ZedGraphControl { Dock = DockStyle.Fill };
        internal readonly Button LoadFileButton = new Button { Name = "LoadFileButton", Text = "@2", AutoSize = true };
        private readonly Button SaveGraphButton = new Button { Name = "SaveGraphButton", Text = "@3", AutoSize = true };

        public ScrewingGraphDlg()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(LoadFileButton);
            buttons.Controls.Add(SaveGraphButton);
            Controls.Add(Graph);
            Controls.Add(buttons);
            StartPosition = FormStartPosition.Manual;
            LoadFileButton.Click += (s, e) => SelectFile();
            SaveGraphButton.Click += (s, e) => SelectSavePath();
        }

        /// <summary>The data file shown when the window opens, and then the one shown.</summary>
        public string DataFilePath { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            LanguageSwitcher.SetLanguage(this);
            Bounds = new Rectangle(ScrewingGraph.Params.X, ScrewingGraph.Params.Y, ScrewingGraph.Params.Width, ScrewingGraph.Params.Height);
            LoadFileButton.Visible = ScrewingGraph.Params.ShowFileLoadBtn;
            if (File.Exists(DataFilePath))
            {
                ShowFile(DataFilePath);
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Replaces the shown curves by those of the file; a file the converter cannot read leaves
        /// the graph empty.
        /// </summary>
        internal void ShowFile(string path)
        {
            DataFilePath = path;
            var pane = Graph.GraphPane;
            pane.CurveList.Clear();
            while (pane.YAxisList.Count > 1)
            {
                pane.YAxisList.RemoveAt(1);
            }
            pane.Title.Text = Path.GetFileName(path);
            pane.XAxis.Title.Text = LanguageSwitcher.TranslateText("Time [ms]");

            var c = Converter;
            using (var stream = File.OpenRead(path))
            {
                if (c.Convert(stream, TorqueUnits.Nm))
                {
                    AddCurve("Torque [Nm]", c.Torque, c.HasTorqueCurve, Color.Red, c.MinTorque, c.MaxTorque);
                    AddCurve("Angle [°]", c.Angle, c.HasAngleCurve, Color.Blue, c.MinAngle, c.MaxAngle);
                    AddCurve("Speed [rpm]", c.Speed, c.HasSpeedCurve, Color.Green, c.MinSpeed, c.MaxSpeed);
                    AddCurve("Position", c.Position, c.HasPositionCurve, Color.Brown);
                    AddCurve("Current [A]", c.Current, c.HasCurrentCurve, Color.Orange, c.MinCurrent, c.MaxCurrent);
                    AddCurve("Temperature [°C]", c.Temperature, c.HasTemperatureCurve, Color.Magenta);
                    AddCurve("Motor torque [Nm]", c.TorqueMotor, c.HasTorqueMotorCurve, Color.DarkRed);
                    AddCurve("Motor angle [°]", c.AngleMotor, c.HasAngleMotorCurve, Color.DarkBlue, c.MinAngleMotor, c.MaxAngleMotor);
                    AddCurve("Torque sensor 1 [Nm]", c.TorqueMeasUnit1, c.HasTorqueMeasUnit1Curve, Color.Coral);
                    AddCurve("Angle sensor 1 [°]", c.AngleMeasUnit1, c.HasAngleMeasUnit1Curve, Color.SteelBlue, c.MinAngleMeasUnit1, c.MaxAngleMeasUnit1);
                    AddCurve("Torque sensor 2 [Nm]", c.TorqueMeasUnit2, c.HasTorqueMeasUnit2Curve, Color.Crimson);
                    AddCurve("Angle sensor 2 [°]", c.AngleMeasUnit2, c.HasAngleMeasUnit2Curve, Color.Navy, c.MinAngleMeasUnit2, c.MaxAngleMeasUnit2);
                    AddCurve("Extra 1", c.Extra1, c.HasExtra1Curve, Color.Olive, c.MinExtra1, c.MaxExtra1);
                    AddCurve("Extra 2", c.Extra2, c.HasExtra2Curve, Color.Teal, c.MinExtra2, c.MaxExtra2);
                    AddCurve("Extra 3", c.Extra3, c.HasExtra3Curve, Color.Purple, c.MinExtra3, c.MaxExtra3);
                    AddCurve("Extra 4", c.Extra4, c.HasExtra4Curve, Color.Gray, c.MinExtra4, c.MaxExtra4);
                    AddCurve("Extra 5", c.Extra5, c.HasExtra5Curve, Color.Black, c.MinExtra5, c.MaxExtra5);
                }
            }
            Graph.AxisChange();
            Graph.Invalidate();
        }

        /// <summary>
        /// The first curve takes the pane's own Y axis, every further one a new axis. The range the
        /// converter found is used where it tracks both ends; otherwise the axis scales itself.
        /// </summary>
        private void AddCurve(string name, PointPairList points, bool shown, Color color, double min = double.NaN, double max = double.NaN)
        {
            if (!shown)
            {
                return;
            }
            var pane = Graph.GraphPane;
            var title = LanguageSwitcher.TranslateText(name);
            var index = pane.CurveList.Count == 0 ? 0 : pane.YAxisList.Add(title);
            var axis = pane.YAxisList[index];
            axis.Title.Text = title;
            axis.Title.FontSpec.FontColor = color;
            axis.Scale.FontSpec.FontColor = color;
            axis.Scale.MinAuto = !(max > min);
            axis.Scale.MaxAuto = !(max > min);
            if (max > min)
            {
                axis.Scale.Min = min;
                axis.Scale.Max = max;
            }
            pane.AddCurve(title, points, color, SymbolType.None).YAxisIndex = index;
        }

        private void SelectFile()
        {
            using (var dialog = new OpenFileDialog { InitialDirectory = ScrewingGraph.Params.DefaultPath })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    ShowFile(dialog.FileName);
                }
            }
        }

        private void SelectSavePath()
        {
            using (var dialog = new SaveFileDialog { Filter = "PNG (*.png)|*.png", FileName = Path.GetFileNameWithoutExtension(DataFilePath) + ".png" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    SaveGraph(dialog.FileName);
                }
            }
        }

        /// <summary>Writes the graph as it is shown to a PNG file.</summary>
        internal bool SaveGraph(string path)
        {
            var image = new MemoryStream();
            using (var bitmap = Graph.MasterPane.GetImage())
            {
                bitmap.Save(image, ImageFormat.Png);
            }
            return Converter.SaveGraph(image, new FileStream(path, FileMode.Create));
        }
    }
}
