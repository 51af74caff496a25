// Stand-in for OpenCV for Unity's Mat (OpenCVForUnity.CoreModule): a managed matrix with the members
// the game calls. Only 8-bit unsigned and 32-bit float elements are used, so both are held in a float[].
using System;
using System.Runtime.CompilerServices;

namespace OpenCVForUnity.CoreModule
{
    public class Mat
    {
        private int _rows;
        private int _cols;
        private int _type;

        /// <summary>
        /// Elements row by row, channels interleaved, as OpenCV lays them out.
        /// </summary>
        internal float[] data = Array.Empty<float>();

        public Mat()
        {
        }

        public Mat(int rows, int cols, int type)
        {
            Reset(rows, cols, type, null);
        }

        public Mat(int rows, int cols, int type, Scalar s) : this(rows, cols, type)
        {
            int cn = channels;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Saturate(depth, s.val[i % cn]);
            }
        }

        public int rows() => _rows;

        public int cols() => _cols;

        internal int type => _type;
        internal int depth => CvType.depth(_type);
        internal int channels => CvType.channels(_type);

        /// <summary>
        /// Gives the matrix a new size, type and elements (zeros when values is null).
        /// </summary>
        internal void Reset(int rows, int cols, int type, float[] values)
        {
            int d = CvType.depth(type);
            if (d != CvType.CV_8U && d != CvType.CV_32F)
            {
                throw new NotSupportedException("Only CV_8U and CV_32F matrices are supported.");
            }
            _rows = rows;
            _cols = cols;
            _type = type;
            data = values ?? new float[rows * cols * CvType.channels(type)];
        }

        /// <summary>
        /// OpenCV's saturate_cast: 8-bit values are rounded (half to even) and clamped to 0..255.
        /// </summary>
        internal static float Saturate(int depth, double v)
        {
            if (depth == CvType.CV_32F) return (float)v;
            if (double.IsNaN(v)) return 0;
            return (float)Math.Clamp(Math.Round(v), 0, 255);
        }

        /// <summary>
        /// Applies f to each pair of elements of a and b (same size and type) into an element of type.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        internal static float[] Combine(Mat a, Mat b, int type, Func<double, double, double> f)
        {
            if (a._rows != b._rows || a._cols != b._cols || a._type != b._type)
            {
                throw new ArgumentException("The matrices differ in size or type.");
            }
            int d = CvType.depth(type);
            float[] result = new float[a.data.Length];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = Saturate(d, f(a.data[i], b.data[i]));
            }
            return result;
        }

        /// <summary>
        /// m = alpha * this + beta, with the depth of rtype (the same type when rtype is negative).
        /// </summary>
        public void convertTo(Mat m, int rtype, double alpha, double beta)
        {
            int type = rtype < 0 ? _type : CvType.makeType(CvType.depth(rtype), channels);
            m.Reset(_rows, _cols, type, Combine(this, this, type, (a, b) => alpha * a + beta));
        }

        public void convertTo(Mat m, int rtype)
        {
            convertTo(m, rtype, 1, 0);
        }

        /// <summary>
        /// Element-wise product.
        /// </summary>
        public Mat mul(Mat m)
        {
            Mat result = new Mat();
            result.Reset(_rows, _cols, _type, Combine(this, m, _type, (a, b) => a * b));
            return result;
        }

        public static Mat operator -(Mat a, Mat b)
        {
            Mat result = new Mat();
            result.Reset(a._rows, a._cols, a._type, Combine(a, b, a._type, (x, y) => x - y));
            return result;
        }
    }

    public static class CvType
    {
        public const int CV_8U = 0;
        public const int CV_32F = 5;
        public const int CV_8UC4 = 24;

        internal static int depth(int type) => type & 7;
        internal static int channels(int type) => (type >> 3) + 1;
        internal static int makeType(int depth, int channels) => depth + ((channels - 1) << 3);
    }

    public class Scalar
    {
        public double[] val;

        public Scalar(double v0, double v1, double v2, double v3)
        {
            val = new[] { v0, v1, v2, v3 };
        }
    }

    public class Point
    {
        public double x;
        public double y;

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public class Size
    {
        public double width;
        public double height;

        public Size(double width, double height)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// Integer points, as OpenCV's CV_32SC2 matrix holds them (coordinates are truncated).
    /// </summary>
    public class MatOfPoint
    {
        internal readonly int[] xs;
        internal readonly int[] ys;

        public MatOfPoint(params Point[] a)
        {
            xs = new int[a.Length];
            ys = new int[a.Length];
            for (int i = 0; i < a.Length; i++)
            {
                xs[i] = (int)a[i].x;
                ys[i] = (int)a[i].y;
            }
        }
    }
}
