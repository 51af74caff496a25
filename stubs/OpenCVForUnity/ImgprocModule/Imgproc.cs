// Stand-in for OpenCV for Unity's Imgproc (OpenCVForUnity.ImgprocModule): Gaussian blur and convex
// polygon fill, computed in managed code.
using System;
using System.Buffers;
using System.Numerics;
using System.Runtime.CompilerServices;
using OpenCVForUnity.CoreModule;

namespace OpenCVForUnity.ImgprocModule
{
    public static class Imgproc
    {
        /// <summary>
        /// Separable Gaussian filter (sigmaY = sigmaX) with float sums, as OpenCV does for float images;
        /// pixels outside mirror the image without repeating the edge (OpenCV's default BORDER_REFLECT_101).
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        public static void GaussianBlur(Mat src, Mat dst, Size ksize, double sigmaX)
        {
            int kw = (int)ksize.width;
            int kh = (int)ksize.height;
            if (kw <= 0 || kh <= 0 || kw % 2 == 0 || kh % 2 == 0)
            {
                throw new ArgumentException("ksize must be positive and odd.");
            }
            int rows = src.rows();
            int cols = src.cols();
            int cn = src.channels;
            int line = cols * cn;
            float[] s = src.data;
            float[] kx = Kernel(kw, sigmaX);
            float[] ky = Kernel(kh, sigmaX);

            // Rows: each row is padded with its mirrored ends, then every output element sums its taps.
            float[] tmp = ArrayPool<float>.Shared.Rent(s.Length);
            float[] padded = new float[(cols + kw - 1) * cn];
            for (int y = 0; y < rows; y++)
            {
                Array.Copy(s, y * line, padded, kw / 2 * cn, line);
                for (int x = 0; x < kw / 2; x++)
                {
                    Array.Copy(s, y * line + Reflect101(x - kw / 2, cols) * cn, padded, x * cn, cn);
                    Array.Copy(s, y * line + Reflect101(cols + x, cols) * cn, padded, (cols + kw / 2 + x) * cn, cn);
                }
                Span<float> row = tmp.AsSpan(y * line, line);
                row.Clear();
                for (int k = 0; k < kw; k++)
                {
                    AddScaled(row, padded.AsSpan(k * cn, line), kx[k]);
                }
            }

            // Columns: each output row sums the mirrored rows around it.
            float[] result = new float[s.Length];
            int d = src.depth;
            for (int y = 0; y < rows; y++)
            {
                Span<float> row = result.AsSpan(y * line, line);
                for (int k = 0; k < kh; k++)
                {
                    AddScaled(row, tmp.AsSpan(Reflect101(y + k - kh / 2, rows) * line, line), ky[k]);
                }
                for (int i = 0; i < line; i++)
                {
                    row[i] = Mat.Saturate(d, row[i]);
                }
            }
            ArrayPool<float>.Shared.Return(tmp);
            dst.Reset(rows, cols, src.type, result);
        }

        /// <summary>
        /// OpenCV's getGaussianKernel: exp(-x²/2σ²) normalised to sum 1; σ ≤ 0 is derived from the size.
        /// </summary>
        private static float[] Kernel(int n, double sigma)
        {
            if (sigma <= 0) sigma = 0.3 * ((n - 1) * 0.5 - 1) + 0.8;
            double[] k = new double[n];
            double total = 0;
            for (int i = 0; i < n; i++)
            {
                double x = i - (n - 1) * 0.5;
                k[i] = Math.Exp(-x * x / (2 * sigma * sigma));
                total += k[i];
            }
            float[] kernel = new float[n];
            for (int i = 0; i < n; i++)
            {
                kernel[i] = (float)(k[i] / total);
            }
            return kernel;
        }

        /// <summary>
        /// The index of position i after BORDER_REFLECT_101 (…2 1 | 0 1 2…).
        /// </summary>
        private static int Reflect101(int i, int length)
        {
            if (length == 1) return 0;
            while (i < 0 || i >= length)
            {
                i = i < 0 ? -i : 2 * length - 2 - i;
            }
            return i;
        }

        /// <summary>
        /// dst += src * k, several elements at a time where the hardware allows.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveOptimization)]
        private static void AddScaled(Span<float> dst, ReadOnlySpan<float> src, float k)
        {
            int i = 0;
            Vector<float> vk = new Vector<float>(k);
            for (; i <= dst.Length - Vector<float>.Count; i += Vector<float>.Count)
            {
                (new Vector<float>(dst.Slice(i)) + new Vector<float>(src.Slice(i)) * vk).CopyTo(dst.Slice(i));
            }
            for (; i < dst.Length; i++)
            {
                dst[i] += src[i] * k;
            }
        }

        /// <summary>
        /// Fills the polygon row by row between its leftmost and rightmost edge crossings, ends included.
        /// </summary>
        public static void fillConvexPoly(Mat img, MatOfPoint points, Scalar color)
        {
            int n = points.xs.Length;
            if (n == 0) return;
            int rows = img.rows();
            int cols = img.cols();
            int cn = img.channels;
            float[] value = new float[cn];
            for (int c = 0; c < cn; c++)
            {
                value[c] = Mat.Saturate(img.depth, color.val[c]);
            }

            int top = int.MaxValue;
            int bottom = int.MinValue;
            foreach (int y in points.ys)
            {
                top = Math.Min(top, y);
                bottom = Math.Max(bottom, y);
            }
            for (int y = Math.Max(top, 0); y <= Math.Min(bottom, rows - 1); y++)
            {
                double left = double.MaxValue;
                double right = double.MinValue;
                for (int i = 0; i < n; i++)
                {
                    int j = (i + 1) % n;
                    int y0 = points.ys[i];
                    int y1 = points.ys[j];
                    if (y < Math.Min(y0, y1) || y > Math.Max(y0, y1)) continue;
                    double x0 = points.xs[i];
                    double x1 = points.xs[j];
                    double xa = y0 == y1 ? Math.Min(x0, x1) : x0 + (x1 - x0) * (y - y0) / (y1 - y0);
                    double xb = y0 == y1 ? Math.Max(x0, x1) : xa;
                    left = Math.Min(left, xa);
                    right = Math.Max(right, xb);
                }
                int from = Math.Max((int)Math.Round(left), 0);
                int to = Math.Min((int)Math.Round(right), cols - 1);
                for (int x = from; x <= to; x++)
                {
                    for (int c = 0; c < cn; c++)
                    {
                        img.data[(y * cols + x) * cn + c] = value[c];
                    }
                }
            }
        }
    }
}
