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

            using (var stream = File.OpenRead(path))
            {
                if (Converter.Convert(stream, TorqueUnits.Nm))
                {
                    AddCurve("Torque [Nm]", Converter.Torque, Converter.HasTorqueCurve, Color.Red, Converter.MinTorque, Converter.MaxTorque);
                    AddCurve("Angle [°]", Converter.Angle, Converter.HasAngleCurve, Color.Blue, Converter.MinAngle, Converter.MaxAngle);
                    AddCurve("Speed [rpm]", Converter.Speed, Converter.HasSpeedCurve, Color.Green, Converter.MinSpeed, Converter.MaxSpeed);
                    AddCurve("Position", Converter.Position, Converter.HasPositionCurve, Color.Brown);
                    AddCurve("Current [A]", Converter.Current, Converter.HasCurrentCurve, Color.Orange, Converter.MinCurrent, Converter.MaxCurrent);
                    AddCurve("Temperature [°C]", Converter.Temperature, Converter.HasTemperatureCurve, Color.Magenta);
                    AddCurve("Motor torque [Nm]", Converter.TorqueMotor, Converter.HasTorqueMotorCurve, Color.DarkRed);
                    AddCurve("Motor angle [°]", Converter.AngleMotor, Converter.HasAngleMotorCurve, Color.DarkBlue, Converter.MinAngleMotor, Converter.MaxAngleMotor);
                    AddCurve("Torque sensor 1 [Nm]", Converter.TorqueMeasUnit1, Converter.HasTorqueMeasUnit1Curve, Color.Coral);
                    AddCurve("Angle sensor 1 [°]", Converter.AngleMeasUnit1, Converter.HasAngleMeasUnit1Curve, Color.SteelBlue, Converter.MinAngleMeasUnit1, Converter.MaxAngleMeasUnit1);
                    AddCurve("Torque sensor 2 [Nm]", Converter.TorqueMeasUnit2, Converter.HasTorqueMeasUnit2Curve, Color.Crimson);
                    AddCurve("Angle sensor 2 [°]", Converter.AngleMeasUnit2, Converter.HasAngleMeasUnit2Curve, Color.Navy, Converter.MinAngleMeasUnit2, Converter.MaxAngleMeasUnit2);
                    AddCurve("Extra 1", Converter.Extra1, Converter.HasExtra1Curve, Color.Olive, Converter.MinExtra1, Converter.MaxExtra1);
                    AddCurve("Extra 2", Converter.Extra2, Converter.HasExtra2Curve, Color.Teal, Converter.MinExtra2, Converter.MaxExtra2);
                    AddCurve("Extra 3", Converter.Extra3, Converter.HasExtra3Curve, Color.Purple, Converter.MinExtra3, Converter.MaxExtra3);
                    AddCurve("Extra 4", Converter.Extra4, Converter.HasExtra4Curve, Color.Gray, Converter.MinExtra4, Converter.MaxExtra4);
                    AddCurve("Extra 5", Converter.Extra5, Converter.HasExtra5Curve, Color.Black, Converter.MinExtra5, Converter.MaxExtra5);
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
