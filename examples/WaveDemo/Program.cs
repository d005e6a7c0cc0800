using System;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ClassLibraryWave;

namespace WaveDemo
{
    //示例: 在一个窗口里让波浪动起来
    //     args[0]     marching (默认), standing, group 或 stokes
    //     args[1]     stokes 的阶级 1, 2, 3
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string kind = args.Length > 0 ? args[0] : "marching";
            int rank = args.Length > 1 ? int.Parse(args[1]) : 1;

            // Stokes trails start at series 3 and there are five by default, so 8 series serve every class.
            var chart = new Chart { Dock = DockStyle.Fill };
            for (int i = 0; i < 8; i++) chart.Series.Add(new Series());

            // StandingWave and StokesWave hide Set, Calc and Show, so each class is used through its own type.
            Action<double> step;
            switch (kind)
            {
                case "standing":
                    var standing = new StandingWave();
                    standing.Set(1, 2, 40, 8, 10);
                    step = t => { standing.Calc(t); standing.Show(chart); };
                    break;
                case "group":
                    var group = new WaveGroup();
                    group.Set(1, 2, 40, 8, 10);
                    step = t => { group.Calc(t); group.Show(chart); };
                    break;
                case "stokes":
                    var stokes = new StokesWave();
                    stokes.Set(rank, 2, 40, 8, 10);
                    stokes.SetTraj();
                    step = t =>
                    {
                        stokes.Calc(t);
                        stokes.Show(chart);
                        // At rank 3 series 3 holds the sum, so trails are drawn at ranks 1 and 2 only.
                        if (rank < 3) { stokes.CalcTraj(t); stokes.ShowTraj(chart); }
                    };
                    break;
                default:
                    var marching = new MarchingWave();
                    marching.Set(1, 2, 40, 8, 10);
                    marching.SetTraj();
                    step = t => { marching.Calc(t); marching.Show(chart); marching.CalcTraj(t); marching.ShowTraj(chart); };
                    break;
            }

            double time = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) => { time += 0.1; step(time); chart.Invalidate(); };

            var form = new Form { Text = "WaveDemo: " + kind, Width = 800, Height = 600 };
            form.Controls.Add(chart);
            timer.Start();
            Application.Run(form);
        }
    }
}
