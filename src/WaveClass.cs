/*
 * Generates water-surface profiles and particle paths for linear travelling, standing and grouped
 * waves and for second- and third-order Stokes waves, then plots them on a Windows Forms chart.
 * Calls go in order: Set fixes the parameters and sizes the arrays, and SetTraj places the
 * particle start depths. Calc and CalcTraj then fill coordinates for a time t, which Show and
 * ShowTraj copy into chart series. The arrays x and z, the shared a, k and w, and the trajectory
 * arrays live in the base class and every subclass reuses them. Methods declared with new hide the
 * base method instead of overriding it, so they run only when called through the subclass's own
 * type.
 */
using System;
using System.Windows.Forms.DataVisualization.Charting;

namespace ClassLibraryWave
{
    /// <summary>
    /// Abstract base that holds the shared wave state; subclasses fill the protected arrays in
    /// place.
    /// </summary>
    public abstract class Wave
    {
        protected int rank;                        //波浪的阶级, 所谓的阶级, 即波浪的非线性程度, 为1时是 Airy 波, 为2, 3时越来越接近摆线波
        protected double H;                        //波浪的波高
        protected double L;                        //波浪的波长
        protected double T;                        //波浪的周期
        protected double d;                        //水深

        protected double a;                        //幅值
        protected double k;                        //波数
        protected double w;                        //频率
        protected double t;                        //时间
        /// <summary>
        /// SetTraj stores this as the fraction times L, so the trajectory formulas read it as a
        /// distance; for example, 0.25 with L=100 gives 25.
        /// </summary>
        protected double x0;                       //粒子轨迹的初时位置, +0.25L波峰, -0.25L波谷
        protected double[] z0;                     //粒子轨迹的初时高度

        /// <summary>
        /// Equals nPoint*nWave+1, so the last wavelength ends on a closing point; x, z and the
        /// subclass arrays all have this length.
        /// </summary>
        protected int nDim;                        //x,y的维度
        protected double[] x;                      //波浪的横坐标
        protected double[] z;                      //波浪的高度
        protected double[] xt;                     //粒子的横坐标
        protected double[] zt;                     //粒子的高度

        public double Height                       //重载 H 的 get, set 方法
        {
            get { return H; }
            set { H = value; }
        }

        protected int nPoint;                      //一个波浪的点个数
        protected int nWave;                       //总波浪的波浪个数

        protected int nTraj;                       //作为运动开始位置的轨迹条数

        public int NTraj                           //重载 nTraj 的 get, set 方法
        {
            get { return nTraj; }
            set { nTraj = value; }
        }
        public int NWave                             //重载 nWave 的 get, set 方法
        {
            get { return nWave; }
            set { nWave = value; }
        }
        public int NPoint                            //重载 nPoint 的 get, set 方法
        {
            get { return nPoint; }
            set { nPoint = value; }
        }

        //================================抽象方法部分==================================

        //设置波形的基本参数
        //     waveRank    波浪类型
        //     waveH       波高
        //     waveL       波长
        //     waveT       周期
        //     waveDepth   水深
        //     nPoint      一个波长包含的点的个数
        //     nWave       波浪总个数
        public abstract void Set(int waveRank, double waveH, double waveL, double waveT, double waveDepth, int nPoint, int nWave);
        //计算 t 时刻的波形
        //     t           时间
        public abstract void Calc(double t);
        //画 t时刻 的波形
        //     chart       绘制图形的 chart1
        public abstract void Show(Chart chart1);
        //画 粒子轨迹
        //     chart       绘制图形的 chart1
        public abstract void ShowTraj(Chart chart1);

        //设置作为粒子运动开始位置的轨迹
        //     x0          横坐标 相对于中心位置的 距离 除以 波长 (头中心尾 : -0.25, 0, +0.25 波长)
        //     nTraj       轨迹条数 (由于Airy波不涉及深度相关, 只取一条作为所有粒子的运动规律)
        public abstract void SetTraj(double x0, int nTraj);

        //波浪类里专门写一个计算粒子运动的函数
        //计算粒子运动
        //     t           时间
        public abstract void CalcTraj(double t);

    }

    //====================================小振幅表面波======================================

    //行进波
    public class MarchingWave : Wave
    {
        //设置波形的基本参数
        //     waveRank    波浪类型
        //     waveH       波高
        //     waveL       波长
        //     waveT       周期
        //     waveDepth   水深
        //     nPoint      一个波长包含的点的个数
        //     nWave       波浪总个数
        public override void Set(int waveRank,double waveH,double waveL,double waveT,double waveDepth,int nPoint = 40,int nWave = 2)
        {
            // Must run first, since Calc, SetTraj and CalcTraj all read L, T, d and the arrays
            // sized here.
            rank = waveRank;
            Height = waveH;
            L = waveL;
            T = waveT;
            d = waveDepth;
            
            // The first-order amplitude is half the height; for L=100 and T=8, k is about 0.0628
            // and w about 0.785.
            a = 0.5 * Height;
            k = 2 * Math.PI / L;
            w = 2 * Math.PI / T;
            t = 0;

            NPoint = nPoint;
            NWave = nWave;
            // With the defaults 40 and 2, nDim is 81, so x covers 0 to 2L inclusive.
            nDim = nPoint * nWave + 1;

            x = new double[nDim];
            z = new double[nDim];
        }

        //计算 t 时刻的波形
        //     t           时间
        public override void Calc(double t)
        {
            this.t = t;
            // Points are one NPoint-th of a wavelength apart, which is 2.5 for L=100 and
            // NPoint=40.
            double dx = L / NPoint;

            for (int i = 0; i < nDim; i++)
            {
                x[i] = i * dx;
                // The crest sits at x=0 when t=0 and moves toward +x at speed w/k.
                z[i] = a * Math.Cos(k * x[i] - w * t);
            }
        }

        //画 t时刻 的波形
        //     chart       绘制图形的 chart1
        public override void Show(Chart chart1)
        {
            // Series[0] is cleared on each call, so only the profile at the current t is shown.
            chart1.Series[0].Points.Clear();
            for (int i = 0; i < nDim; i++)
            {
                chart1.Series[0].Points.AddXY(x[i], z[i]);
            }
        }


        //设置作为粒子运动开始位置的轨迹
        //     x0          横坐标 相对于中心位置的 距离 除以 波长 (头中心尾 : -0.25, 0, +0.25 波长)
        //     nTraj       轨迹条数 (由于Airy波不涉及深度相关, 只取一条作为所有粒子的运动规律)
        public override void SetTraj(double x0 = 0.25,int nTraj = 5)
        {
            this.x0 = x0 * L;

            this.NTraj = nTraj;

            z0 = new double[nTraj];
            xt = new double[nTraj];
            zt = new double[nTraj];

            for (int i = 0; i < nTraj; i++)
            {
                // Start depths run evenly from the surface to the bed: nTraj=5 and d=10 give 0,
                // -2.5, -5, -7.5, -10. Math.Max keeps nTraj=1 from dividing by zero and leaves
                // only the surface particle.
                z0[i] = - i * d / Math.Max(nTraj - 1, 1);
            }
        }

        //计算粒子运动
        //     t           时间
        public override void CalcTraj(double t)
        {
            for (int i = 0; i < this.NTraj; i++)
            {
                // The horizontal amplitude is a cosh(k(z0+d))/sinh(kd) and the vertical one is a
                // sinh(k(z0+d))/sinh(kd). At the surface the vertical amplitude equals a, and at
                // the bed (z0=-d) it is zero.
                double coshk = Math.Cosh(k * (z0[i] + d));
                double sinhk = Math.Sinh(k * (z0[i] + d));
                double sinhkd = Math.Sinh(k * d);

                // Both coordinates use the phase at the fixed start x0, so each path is a closed
                // ellipse around (x0, z0).
                xt[i] = this.x0 - a * coshk / sinhkd * Math.Sin(k * this.x0 - w * t);
                zt[i] = z0[i] + a * sinhk / sinhkd * Math.Cos(k * this.x0 - w * t);
            }
        }

        //画 粒子轨迹
        //     chart       绘制图形的 chart1
        public override void ShowTraj(Chart chart1)
        {
            // Adds one point per call to Series[i+1], after the profile series, so the chart needs
            // NTraj+1 series and repeated calls build up each path.
            for (int i = 0; i < this.NTraj; i++)
            {
                chart1.Series[i + 1].Points.AddXY(xt[i], zt[i]);
                // A path is wiped once it reaches T*10 points, which is 80 calls for T=8.
                if (chart1.Series[i + 1].Points.Count >= (T*10)) chart1.Series[i + 1].Points.Clear();
            }
        }
    }

    //驻波
    public class StandingWave : MarchingWave                      //这部分使用 hide 方法, 参考 https://docs.microsoft.com/zh-cn/dotnet/csharp/language-reference/keywords/new-modifier 
    {
        /// <summary>
        /// The two opposing travelling components, kept so that Show can draw them beside their
        /// sum.
        /// </summary>
        private double[] z1;
        private double[] z2;

        //设置波形的基本参数
        //     waveRank    波浪类型
        //     waveH       波高
        //     waveL       波长
        //     waveT       周期
        //     waveDepth   水深
        //     nPoint      一个波长包含的点的个数
        //     nWave       波浪总个数
        public new void Set(int waveRank, double waveH, double waveL, double waveT, double waveDepth, int nPoint = 40,int nWave = 4)
        {
            // The base Set allocates x and z first; with the default nWave of 4 there are 161
            // points.
            base.Set(waveRank,waveH,waveL,waveT,waveDepth,nPoint,nWave);
            this.z1 = new double[nDim];
            this.z2 = new double[nDim];

        }

        //计算 t 时刻的波形
        //     t           时间
        public new void Calc(double t)
        {
            this.t = t;
            double dx = L / NPoint;

            for (int i = 0; i < nDim; i++)
            {
                x[i] = dx * i;
                z1[i] = a * Math.Cos(k * x[i] - w * t);
                // cos(-kx - wt) equals cos(kx + wt), which is the same wave moving toward -x.
                z2[i] = a * Math.Cos(-k * x[i] - w * t);
                // The sum is 2a cos(kx)cos(wt). Points at x=L/4, 3L/4 and so on stay at zero,
                // while points at 0, L/2 and so on swing between +2a and -2a.
                z[i] = z1[i] + z2[i];
            }
        }

        /// <summary>
        /// Lifts the forward wave by 3H and the backward wave by 2H so the curves stay apart, and
        /// draws the sum about zero; three series are needed.
        /// </summary>
        public new void Show(Chart chart1)
        {
            chart1.Series[0].Points.Clear();
            for (int i = 0; i < NPoint * NWave + 1; i++)
            {
                chart1.Series[0].Points.AddXY(x[i], z1[i] + 3 * Height);
            }
            chart1.Series[1].Points.Clear();
            for (int i = 0; i < NPoint * NWave + 1; i++)
            {
                chart1.Series[1].Points.AddXY(x[i], z2[i] + 2 * Height);
            }
            chart1.Series[2].Points.Clear();
            for (int i = 0; i < NPoint * NWave + 1; i++)
            {
                chart1.Series[2].Points.AddXY(x[i], z[i]);
            }
        }
    }


    //波群
    public class WaveGroup : MarchingWave                      
    {
        private double[] z1;                   //波浪 1
        private double[] z2;                   //波浪 2
        private double[] z3;                   //波浪的包络线

        /// <summary>
        /// The second component uses wavenumber k(1+dk) and frequency w(1+dw), which is 20% above
        /// the first.
        /// </summary>
        private double dk = 0.2;               //波数增加量
        private double dw = 0.2;               //频率增加量

        //设置波形的基本参数
        //     waveRank    波浪类型
        //     waveH       波高
        //     waveL       波长
        //     waveT       周期
        //     waveDepth   水深
        //     nPoint      一个波长包含的点的个数
        //     nWave       波浪总个数
        public override void Set(int waveRank, double waveH, double waveL, double waveT, double waveDepth,int nPoint = 40, int nWave = 8)
        {
            // The base Set already sized x and z; here they are sized again together with the
            // three component arrays.
            base.Set(waveRank, waveH, waveL, waveT, waveDepth, nPoint, nWave);
            x = new double[nDim];
            z = new double[nDim];
            z1 = new double[nDim];
            z2 = new double[nDim];
            z3 = new double[nDim];
        }

        //计算 t 时刻的波形
        //     t           时间
        public override void Calc(double t)
        {
            this.t = t;

            double dx = L / this.NPoint;

            for(int i = 0; i < nDim; i++)
            {
                x[i] = dx * i;
                z1[i] = 0.5 * this.Height * Math.Cos(k * x[i] - w * t); 
                // Has the same amplitude H/2 as z1 but is slightly shorter and faster, so the two
                // beat.
                z2[i] = 0.5 * Height * Math.Cos(k * (1 +dk) * x[i] - w * (1 +dw) * t);
                z[i] = z1[i] + z2[i];

                // From cos A + cos B = 2cos((A-B)/2)cos((A+B)/2), this slow factor is the
                // envelope. With dk=0.2 its period in x is 2L/dk = 10L, so the default 8
                // wavelengths cover less than one full envelope period.
                z3[i] = 2 * a * Math.Cos(k * dk / 2 * x[i] - w * dw / 2 * t);
            }

        }

        /// <summary>
        /// Uses the same layout as StandingWave, plus the envelope on Series[3], so four series are
        /// needed.
        /// </summary>
        public override void Show(Chart chart1)
        {
            chart1.Series[0].Points.Clear();
            for (int i = 0; i < nDim; i++)
            {
                chart1.Series[0].Points.AddXY(x[i], z1[i] + 3 * Height);
            }
            chart1.Series[1].Points.Clear();
            for (int i = 0; i < nDim; i++)
            {
                chart1.Series[1].Points.AddXY(x[i], z2[i] + 2 * Height);
            }
            chart1.Series[2].Points.Clear();
            for (int i = 0; i < nDim; i++)
            {
                chart1.Series[2].Points.AddXY(x[i], z[i]);
            }
            chart1.Series[3].Points.Clear();
            for (int i = 0; i < nDim; i++)
            {
                chart1.Series[3].Points.AddXY(x[i], z3[i]);
            }
        }

    }

    //===========================================有限振幅表面波=============================================

    //Stokes波 (有限波幅微幅表面波) 1、2、3
    public class StokesWave : MarchingWave
    {
        private double[] z2;                             //2阶波形
        private double[] z3;                             //3阶波形

        //设置波形的基本参数
        //     waveRank    波浪类型
        //     waveH       波高
        //     waveL       波长
        //     waveT       周期
        //     waveDepth   水深
        //     nPoint      一个波长包含的点的个数
        //     nWave       波浪总个数
        public new void Set(int waveRank, double waveH, double waveL, double waveT, double waveDepth,int nPoint = 40, int nWave = 2)
        {
            base.Set(waveRank, waveH, waveL, waveT, waveDepth,nPoint,nWave);

            this.x = new double[nDim];
            this.z = new double[nDim];
            this.z2 = new double[nDim];
            this.z3 = new double[nDim];
        }

        //计算 t 时刻的波形
        //     t           时间
        public override void Calc(double t)
        {
            this.t = t;
            double dx = L / this.NPoint;

            for(int i = 0; i < nDim; i++)
            {
                // Every rank starts from the first-order term with amplitude H/2; rank 3 later
                // replaces it with the iterated amplitude.
                double amp = 0.5 * Height;
                x[i] = i * dx;
                double phase = k * x[i] - w * t;
                z[i] = amp * Math.Cos(phase);
                double sinh = Math.Sinh(k * this.d);
                double cosh = Math.Cosh(k * this.d);
                // A rank other than 2 or 3 keeps only this first-order profile and leaves z2 and
                // z3 untouched.
                if (rank == 2)
                {
                    // The second-harmonic amplitude is πH²/(4L)·(1+3/(2sinh²kd))·cosh kd/sinh kd.
                    // It is stored apart from z, and Show adds the parts together.
                    double b = Math.PI * this.Height * this.Height / 4 / L * (1 + 3 / (2 * sinh * sinh)) * cosh / sinh;
                    z2[i] = b * Math.Cos(2 * phase);

                }
                else if (rank == 3)
                {
                    double cosh2kd = Math.Cosh(2 * k * this.d);
                    double b2 = ((2 + cosh2kd) * cosh) / (2 * Math.Pow(sinh, 3));
                    double c = (3.0 / 16.0) * ((1 + 8.0 * Math.Pow(cosh, 6)) / Math.Pow(sinh, 6));

                    // Fixed-point iteration for b in b = H/2 - 2(π/L)²b³c. It starts at H/2 and
                    // stops once a step changes b by at most 1% of its new value. The result does
                    // not depend on i, so every point gets the same b.
                    double bOld = 0.5 * Height;                //求解 a 使得两种迭代算法结果尽可能接近
                    double bNew = bOld;
                    do
                    {
                        bOld = bNew;
                        bNew = 0.5 * Height - 2 * (Math.PI / L) * (Math.PI / L) * bNew * bNew * bNew * c;
                    } while (Math.Abs(bNew - bOld) / bNew > 0.01);

                    // The harmonics use the iterated b at phases θ, 2θ and 3θ, with amplitudes b,
                    // πb²/L·b2 and π²b³/L²·c.
                    z[i] = bNew * Math.Cos(phase);
                    this.z2[i] = Math.PI * bNew * bNew / L * b2 * Math.Cos(2 * phase);
                    this.z3[i] = Math.PI * Math.PI * bNew * bNew * bNew / L / L * c * Math.Cos(3 * phase);
                }
            }
        }

        public void Show(Chart chart1)
        {
            // The chart layout depends on rank, so for a rank other than 1, 2 or 3 nothing is
            // drawn.
            if (rank == 1)
            {
                chart1.Series[0].Points.Clear();
                for (int i = 0; i < nDim; i++)
                {
                    chart1.Series[0].Points.AddXY(x[i], z[i]);
                }
            }
            // Series[0] holds the first order, Series[1] the second harmonic raised by 2H, and
            // Series[2] their sum as the full profile.
            if(rank == 2)
            {
                chart1.Series[0].Points.Clear();
                chart1.Series[1].Points.Clear();
                chart1.Series[2].Points.Clear();
                for (int i = 0; i < nDim; i++)
                {
                    chart1.Series[0].Points.AddXY(x[i], z[i]);
                    chart1.Series[1].Points.AddXY(x[i], z2[i]+2*Height);
                    chart1.Series[2].Points.AddXY(x[i], z[i] + z2[i]);
                }
            }
            // Puts the third harmonic on Series[2] raised by H and moves the total to Series[3],
            // so four series are needed.
            if(rank == 3)
            {
                chart1.Series[0].Points.Clear();
                chart1.Series[1].Points.Clear();
                chart1.Series[2].Points.Clear();
                chart1.Series[3].Points.Clear();
                for (int i = 0; i < nDim; i++)
                {
                    chart1.Series[0].Points.AddXY(x[i], z[i]);
                    chart1.Series[1].Points.AddXY(x[i], z2[i] + 2 * Height);
                    chart1.Series[2].Points.AddXY(x[i], z3[i] + 1 * Height);
                    chart1.Series[3].Points.AddXY(x[i], z[i] + z2[i] + z3[i]);
                }
            }

        }


        //计算粒子运动
        //     t           时间
        public override void CalcTraj(double t)
        {
            for (int i = 0; i < this.NTraj; i++)
            {
                double coshk = Math.Cosh(k * (z0[i] + d));
                double sinhk = Math.Sinh(k * (z0[i] + d));
                double sinhkd = Math.Sinh(k * d);

                // Powers of sinh(kd) that the second-order terms below reuse.
                var sinhkdSquared = Math.Pow(sinhkd, 2);
                var sinhkdFourth = Math.Pow(sinhkdSquared, 2);

                double cosh2k = Math.Cosh(2 * k * (z0[i] + d));
                double sinh2k = Math.Sinh(2 * k * (z0[i] + d));

                // ka holds H/L and c holds the phase speed L/T; both scale the second-order
                // corrections.
                double ka = H / L;

                double c = L / T;

                double theta = k * x0 - w * t;
 
                // The first two terms form the linear orbit and the sin(2θ) term distorts it. The
                // last term grows linearly with t, so the path does not close and the particle
                // moves forward a little each period.
                xt[i] = x0 - a * coshk / sinhkd * Math.Sin(theta) - a * Math.PI / 2 * ka * (1 / sinhkdSquared) * (-0.5 + 0.75 * cosh2k / sinhkdSquared) * Math.Sin(2 * theta) 
                    + Math.PI * Math.PI / 2 * ka * ka * c * (cosh2k / sinhkdSquared) * t;
                // Vertically only a cos(2θ) correction is added and there is no drift term, so the
                // depth stays bounded.
                zt[i] = z0[i] + a * sinhk / sinhkd * Math.Cos(theta) - H / 2 * (3 * Math.PI / 8) * ka * (sinh2k / sinhkdFourth) * Math.Cos(2 * theta);

            }
        }
        
        //设置作为粒子运动开始位置的轨迹
        //     x0          横坐标 相对于中心位置的 距离 除以 波长 (头中心尾 : -0.25, 0, +0.25 波长)
        //     nTraj       轨迹条数 (由于Stokes波涉及深度相关, 需要提供多层轨迹作为粒子的运动规律)
        public override void SetTraj(double x0 = 0.25, int nTraj = 5)
        {
            this.x0 = x0 * L;

            this.NTraj = nTraj;

            z0 = new double[nTraj];
            xt = new double[nTraj];
            zt = new double[nTraj];

            for (int i = 0; i < nTraj; i++)
            {
                // Uses the same layout as the linear version; five paths sit at 0, -d/4, -d/2,
                // -3d/4 and -d.
                z0[i] = -i * d / Math.Max(nTraj - 1, 1);
            }
        }

        //画 粒子轨迹
        //     chart       绘制图形的 chart1
        public override void ShowTraj(Chart chart1)
        {
            // Paths go on Series[i+3], after the profile series, so the chart needs NTraj+3
            // series.
            for (int i = 0; i < this.NTraj; i++)
            {
                chart1.Series[i + 3].Points.AddXY(xt[i], zt[i]);
                // A path is cleared after 500·T points (4000 for T=8), far more than the linear
                // version's T*10.
                if (chart1.Series[i + 3].Points.Count >= (50 * T * 10)) chart1.Series[i + 3].Points.Clear();
            }
        }
    }
}
