/*
 * Each test drives one ClassLibraryWave class against the Chart control and checks the points that
 * Show or ShowTraj leave in its series against closed-form values for the sample wave. A test
 * builds a chart with NewChart, calls Set with rank, H, L, T and d, then Calc or CalcTraj at a
 * time, then Show or ShowTraj, and reads heights back through Y. Only the constants are shared;
 * every test makes its own chart and wave, so they do not depend on run order.
 */
using System;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using ClassLibraryWave;
using Xunit;

namespace ClassLibraryWave.Tests
{
    // Sample wave: H = 2, L = 40, T = 8, d = 10, so a = 1, k = 2π/40, w = 2π/8.
    public class WaveTests
    {
        private const double H = 2, L = 40, T = 8, d = 10;
        /// <summary>
        /// With L = 40 and d = 10, k·d = π/2 ≈ 1.571, which sets the tanh, sinh and cosh factors
        /// used below.
        /// </summary>
        private static readonly double k = 2 * Math.PI / L, w = 2 * Math.PI / T;

        /// <summary>
        /// The count must reach the highest series index the class writes to, since the tests index
        /// chart.Series directly; StokesWave trails use series 3 to 7, so they need 8.
        /// </summary>
        private static Chart NewChart(int nSeries)
        {
            var chart = new Chart();
            for (int i = 0; i < nSeries; i++) chart.Series.Add(new Series());
            return chart;
        }

        /// <summary>
        /// Points are read in order, so index i refers to the same x in every series of one chart.
        /// </summary>
        private static double[] Y(Chart chart, int series) => chart.Series[series].Points.Select(p => p.YValues[0]).ToArray();

        [Fact]
        public void MarchingWave_ShowsCosineProfileOverNWaveWavelengths()
        {
            var chart = NewChart(1);
            var wave = new MarchingWave();
            wave.Set(1, H, L, T, d);
            wave.Calc(2);
            wave.Show(chart);
            // Showing twice still gives 81 points, so Show replaces the series contents rather
            // than appending.
            wave.Show(chart);

            var points = chart.Series[0].Points;
            // 40 steps per wavelength over two wavelengths, with both ends included, give 81
            // points, and the last x is 2L = 80.
            Assert.Equal(40 * 2 + 1, points.Count);
            Assert.Equal(2 * L, points[80].XValue, 9);
            foreach (var p in points) Assert.Equal(Math.Cos(k * p.XValue - w * 2), p.YValues[0], 9);
        }

        [Fact]
        public void MarchingWave_TrajectoriesFollowAiryOrbitsAndAreWipedAtTenTimesT()
        {
            var chart = NewChart(6);
            var wave = new MarchingWave();
            wave.Set(1, H, L, T, d);
            wave.SetTraj();
            // 79 calls at t = 0 to 7.8 fill 79 points; the next call, at t = 7.9, is the one
            // checked for clearing the trails.
            for (int n = 0; n < 79; n++)
            {
                wave.CalcTraj(n * 0.1);
                wave.ShowTraj(chart);
            }

            Assert.Empty(chart.Series[0].Points);
            for (int i = 0; i < 5; i++)
            {
                // At t = 0 each particle sits at its start depth, spaced from 0 down to -d.
                Assert.Equal(79, chart.Series[i + 1].Points.Count);
                Assert.Equal(-i * d / 4, chart.Series[i + 1].Points[0].YValues[0], 9);
            }
            // The first particle starts at x = 10 − a·coth(kd), about 10 − 1.09 = 8.91, the
            // surface orbit's horizontal semi-axis.
            Assert.Equal(10 - 1 / Math.Tanh(k * d), chart.Series[1].Points[0].XValue, 9);
            Assert.Equal(1, Y(chart, 1).Max(), 9);
            Assert.Equal(-1, Y(chart, 1).Min(), 9);
            // The particle at −d has no vertical motion, because sinh(k(d + z)) is 0 there.
            Assert.All(Y(chart, 5), z => Assert.Equal(-d, z, 9));

            wave.CalcTraj(7.9);
            wave.ShowTraj(chart);
            Assert.All(Enumerable.Range(1, 5), i => Assert.Empty(chart.Series[i].Points));

            // One trajectory, as the comment on SetTraj suggests for Airy waves, starts at the surface.
            wave.SetTraj(0.25, 1);
            wave.CalcTraj(0);
            wave.ShowTraj(chart);
            // After SetTraj(0.25, 1) the first trail starts where the old surface trail did, at
            // height 0.
            Assert.Equal(10 - 1 / Math.Tanh(k * d), chart.Series[1].Points[0].XValue, 9);
            Assert.Equal(0, chart.Series[1].Points[0].YValues[0], 9);
        }

        [Fact]
        public void StandingWave_ShowsLiftedComponentsAndTheirSum()
        {
            var chart = NewChart(3);
            var wave = new StandingWave();
            wave.Set(1, H, L, T, d);
            wave.Calc(1);
            wave.Show(chart);

            var x = chart.Series[2].Points.Select(p => p.XValue).ToArray();
            double[] y0 = Y(chart, 0), y1 = Y(chart, 1), y2 = Y(chart, 2);
            Assert.Equal(40 * 4 + 1, x.Length);
            for (int i = 0; i < x.Length; i++)
            {
                // The components are raised by 3H and 2H so they sit above the sum, which is
                // 2·cos(kx)·cos(wt), here with t = 1.
                Assert.Equal(Math.Cos(k * x[i] - w) + 3 * H, y0[i], 9);
                Assert.Equal(Math.Cos(k * x[i] + w) + 2 * H, y1[i], 9);
                Assert.Equal(2 * Math.Cos(k * x[i]) * Math.Cos(w), y2[i], 9);
            }
        }

        [Fact]
        public void WaveGroup_ShowsComponentsSumAndEnvelope()
        {
            var chart = NewChart(4);
            var wave = new WaveGroup();
            wave.Set(1, H, L, T, d);
            wave.Calc(3);
            wave.Show(chart);

            var x = chart.Series[3].Points.Select(p => p.XValue).ToArray();
            double[] y0 = Y(chart, 0), y1 = Y(chart, 1), y2 = Y(chart, 2), y3 = Y(chart, 3);
            Assert.Equal(40 * 8 + 1, x.Length);
            for (int i = 0; i < x.Length; i++)
            {
                // The second component has 1.2 times k and w, so cos A + cos B = 2·cos((A −
                // B)/2)·cos((A + B)/2) gives an envelope of 2·cos(0.1(kx − wt)).
                double z1 = Math.Cos(k * x[i] - w * 3), z2 = Math.Cos(1.2 * k * x[i] - 1.2 * w * 3);
                Assert.Equal(z1 + 3 * H, y0[i], 9);
                Assert.Equal(z2 + 2 * H, y1[i], 9);
                Assert.Equal(z1 + z2, y2[i], 9);
                Assert.Equal(2 * Math.Cos(0.1 * k * x[i] - 0.1 * w * 3), y3[i], 9);
                // The sum never leaves the envelope; 1e-9 absorbs rounding.
                Assert.True(Math.Abs(y2[i]) <= Math.Abs(y3[i]) + 1e-9);
            }
        }

        [Fact]
        public void StokesWave_Rank1_FillsOnlyTheLinearProfile()
        {
            var chart = NewChart(4);
            var wave = new StokesWave();
            wave.Set(1, H, L, T, d);
            wave.Calc(0);
            wave.Show(chart);

            Assert.Equal(81, chart.Series[0].Points.Count);
            Assert.All(chart.Series[0].Points, p => Assert.Equal(Math.Cos(k * p.XValue), p.YValues[0], 9));
            Assert.All(Enumerable.Range(1, 3), i => Assert.Empty(chart.Series[i].Points));
        }

        [Fact]
        public void StokesWave_Rank2_SumKeepsHeightHWithSharperCrest()
        {
            var chart = NewChart(4);
            var wave = new StokesWave();
            wave.Set(2, H, L, T, d);
            wave.Calc(0);
            wave.Show(chart);

            var first = Y(chart, 0);
            var second = Y(chart, 1).Select(z => z - 2 * H).ToArray();
            var sum = Y(chart, 2);
            Assert.Equal(1, first.Max(), 9);
            Assert.True(second.Max() > 0);
            // The height stays H while the crest rises above the trough depth, which is the
            // sharper crest the second harmonic adds.
            Assert.Equal(H, sum.Max() - sum.Min(), 9);
            Assert.True(sum.Max() > -sum.Min());
            Assert.Empty(chart.Series[3].Points);
        }

        [Fact]
        public void StokesWave_Rank3_SumsThreeHarmonicsOfTheIteratedAmplitude()
        {
            var chart = NewChart(4);
            var wave = new StokesWave();
            wave.Set(3, H, L, T, d);
            wave.Calc(0);
            wave.Show(chart);

            double[] y0 = Y(chart, 0), y1 = Y(chart, 1), y2 = Y(chart, 2), y3 = Y(chart, 3);
            // At t = 0 the first harmonic peaks at x = 0, so its maximum is its amplitude b.
            double b = y0.Max();
            double sinh = Math.Sinh(k * d), cosh = Math.Cosh(k * d);
            double c = 3.0 / 16.0 * (1 + 8 * Math.Pow(cosh, 6)) / Math.Pow(sinh, 6);
            Assert.True(b < H / 2);
            // b must solve the fixed-point relation to within two decimals; it lies below H/2
            // because the cubic term is subtracted.
            Assert.Equal(H / 2 - 2 * (Math.PI / L) * (Math.PI / L) * b * b * b * c, b, 2);
            for (int i = 0; i < 81; i++)
                Assert.Equal(y0[i] + y1[i] - 2 * H + y2[i] - H, y3[i], 9);
        }

        [Fact]
        public void StokesWave_TrajectoriesDriftForwardEachPeriodFromSeries3On()
        {
            var chart = NewChart(8);
            var wave = new StokesWave();
            wave.Set(2, H, L, T, d);
            wave.SetTraj();
            wave.CalcTraj(0);
            wave.ShowTraj(chart);
            wave.CalcTraj(T);
            wave.ShowTraj(chart);

            Assert.All(Enumerable.Range(0, 3), i => Assert.Empty(chart.Series[i].Points));
            // Drift is the x step between the points at t = 0 and t = T, for the trails in series
            // 3 to 7.
            var drift = Enumerable.Range(3, 5).Select(i => chart.Series[i].Points[1].XValue - chart.Series[i].Points[0].XValue).ToArray();
            for (int i = 0; i < 5; i++)
            {
                // Stokes drift at depth d − i·d/4 (π²/2)(H/L)²(L/T)·cosh(2k(d + z))/sinh²(kd),
                // times T for one period.
                double expected = Math.PI * Math.PI / 2 * (H / L) * (H / L) * (L / T) * Math.Cosh(2 * k * (d - i * d / 4)) / Math.Pow(Math.Sinh(k * d), 2) * T;
                Assert.Equal(expected, drift[i], 9);
                // After a full period the vertical position repeats, so only x drifts.
                Assert.Equal(chart.Series[i + 3].Points[0].YValues[0], chart.Series[i + 3].Points[1].YValues[0], 9);
            }
            // Drift weakens with depth, so the surface trail moves farthest.
            Assert.True(drift[0] > drift[4]);

            // With no CalcTraj, repeated ShowTraj calls keep adding points until series 3 is
            // cleared.
            for (int n = 2; n < 50 * T * 10; n++) wave.ShowTraj(chart);
            Assert.Empty(chart.Series[3].Points);

            // One trajectory starts at the surface, where the first of five started.
            var surface = chart.Series[3];
            wave.CalcTraj(0);
            wave.ShowTraj(chart);
            wave.SetTraj(0.25, 1);
            wave.CalcTraj(0);
            wave.ShowTraj(chart);
            // The new surface trail's first point must match the one the five-trail setup drew at
            // t = 0.
            Assert.Equal(surface.Points[0].XValue, surface.Points[1].XValue, 9);
            Assert.Equal(surface.Points[0].YValues[0], surface.Points[1].YValues[0], 9);
        }
    }
}
