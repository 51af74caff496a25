// Stand-in for OpenCV for Unity's Core (OpenCVForUnity.CoreModule): the array operations the game calls.
namespace OpenCVForUnity.CoreModule
{
    public static class Core
    {
        /// <summary>
        /// dst = src1 * alpha + src2 * beta + gamma, element by element.
        /// </summary>
        public static void addWeighted(Mat src1, double alpha, Mat src2, double beta, double gamma, Mat dst)
        {
            dst.Reset(src1.rows(), src1.cols(), src1.type, Mat.Combine(src1, src2, src1.type, (a, b) => a * alpha + b * beta + gamma));
        }

        /// <summary>
        /// dst = src1 / src2, element by element; an 8-bit division by zero gives 0, as in OpenCV.
        /// </summary>
        public static void divide(Mat src1, Mat src2, Mat dst)
        {
            bool integer = src1.depth == CvType.CV_8U;
            dst.Reset(src1.rows(), src1.cols(), src1.type, Mat.Combine(src1, src2, src1.type, (a, b) => integer && b == 0 ? 0 : a / b));
        }

        /// <summary>
        /// The mean of each channel; unused channels are 0.
        /// </summary>
        public static Scalar mean(Mat src)
        {
            int cn = src.channels;
            double[] sum = new double[4];
            for (int i = 0; i < src.data.Length; i++)
            {
                sum[i % cn] += src.data[i];
            }
            double count = (double)src.rows() * src.cols();
            if (count == 0) return new Scalar(0, 0, 0, 0);
            return new Scalar(sum[0] / count, sum[1] / count, sum[2] / count, sum[3] / count);
        }
    }
}
