// Stand-in for OpenCV for Unity's Utils (OpenCVForUnity.UnityUtils): copies pixels between a Texture2D
// and an 8-bit 4-channel Mat, channels in texture order (R G B A).
using System;
using OpenCVForUnity.CoreModule;
using UnityEngine;

namespace OpenCVForUnity.UnityUtils
{
    public static class Utils
    {
        /// <summary>
        /// Texture rows run bottom-up and Mat rows top-down, so flip (the default) turns the image over.
        /// </summary>
        public static void texture2DToMat(Texture2D texture2D, Mat mat, bool flip = true)
        {
            Check(mat, texture2D);
            Color32[] pixels = texture2D.GetPixels32();
            int w = texture2D.width;
            int h = texture2D.height;
            for (int y = 0; y < h; y++)
            {
                int row = flip ? h - 1 - y : y;
                for (int x = 0; x < w; x++)
                {
                    Color32 p = pixels[row * w + x];
                    int i = (y * w + x) * 4;
                    mat.data[i] = p.r;
                    mat.data[i + 1] = p.g;
                    mat.data[i + 2] = p.b;
                    mat.data[i + 3] = p.a;
                }
            }
        }

        public static void matToTexture2D(Mat mat, Texture2D texture2D, bool flip = true)
        {
            Check(mat, texture2D);
            int w = texture2D.width;
            int h = texture2D.height;
            Color32[] pixels = new Color32[w * h];
            for (int y = 0; y < h; y++)
            {
                int row = flip ? h - 1 - y : y;
                for (int x = 0; x < w; x++)
                {
                    int i = (y * w + x) * 4;
                    pixels[row * w + x] = new Color32((byte)mat.data[i], (byte)mat.data[i + 1], (byte)mat.data[i + 2], (byte)mat.data[i + 3]);
                }
            }
            texture2D.SetPixels32(pixels);
        }

        private static void Check(Mat mat, Texture2D texture2D)
        {
            if (mat.type != CvType.CV_8UC4 || mat.cols() != texture2D.width || mat.rows() != texture2D.height)
            {
                throw new ArgumentException("The Mat must be CV_8UC4 and the same size as the Texture2D.");
            }
        }
    }
}
