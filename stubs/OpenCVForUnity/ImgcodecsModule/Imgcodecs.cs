// Stand-in for OpenCV for Unity's Imgcodecs (OpenCVForUnity.ImgcodecsModule): writes PNG files with
// StbImageWriteSharp.
using System;
using System.IO;
using OpenCVForUnity.CoreModule;
using StbImageWriteSharp;

namespace OpenCVForUnity.ImgcodecsModule
{
    public static class Imgcodecs
    {
        /// <summary>
        /// Saves an 8-bit matrix of 1, 3 or 4 channels as PNG. Colour channels are in OpenCV's order,
        /// B G R (A). Returns false when the file cannot be written.
        /// </summary>
        public static bool imwrite(string filename, Mat img)
        {
            if (!filename.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("Only PNG files can be written: " + filename);
            }
            int cn = img.channels;
            if (img.depth != CvType.CV_8U || cn == 2 || cn > 4)
            {
                throw new NotSupportedException("PNG needs an 8-bit matrix of 1, 3 or 4 channels.");
            }
            byte[] bytes = new byte[img.data.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = (byte)img.data[i];
            }
            if (cn >= 3)
            {
                for (int i = 0; i < bytes.Length; i += cn)
                {
                    (bytes[i], bytes[i + 2]) = (bytes[i + 2], bytes[i]);
                }
            }
            ColorComponents components = cn == 1 ? ColorComponents.Grey : cn == 3 ? ColorComponents.RedGreenBlue : ColorComponents.RedGreenBlueAlpha;
            try
            {
                using (FileStream stream = File.Create(filename))
                {
                    new ImageWriter().WritePng(bytes, img.cols(), img.rows(), components, stream);
                }
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
