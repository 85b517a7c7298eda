/*
 * Scores how alike two image files are by histogram: each image is split into channel planes,
 * histogrammed into 1024 bins over 0 to 1024, min-max normalised to 0..1 and compared by
 * correlation.
 */
using System;
using OpenCvSharp;


namespace ComparerTest.Core
{
    static class OpencvCompare
    {
        public static float OpencvCompareImage(string Sourcepath, string Targetpath)
        {
            Mat src_base = Cv2.ImRead(Sourcepath, ImreadModes.AnyColor);
            Mat img2 = Cv2.ImRead(Targetpath, ImreadModes.AnyColor);

            // 將BGR格式的圖像劃分成3個通道
            Mat[] bgr_planes;
            Cv2.Split(src_base, out bgr_planes);
            Mat[] bgr_planes1;
            Cv2.Split(img2, out bgr_planes1);

            // 設定直方圖建立的參數
            int[] histSize = { 1024 };
            Rangef[] ranges ={
                new Rangef(0.0f, 1024.0f)
            };

            Mat b_hist = new Mat();
            Mat b_hist1 = new Mat();

            bool uniform = true;
            bool accumulate = false;

            // Both calls use the same channels, bin count and range, so the two histograms line up
            // bin for bin.
            Cv2.CalcHist(bgr_planes, new int[] { 0, 1, 2 }, null, b_hist, 1, histSize, ranges,
                uniform, accumulate);
            Cv2.CalcHist(bgr_planes1, new int[] { 0, 1, 2 }, null, b_hist1, 1, histSize, ranges,
                uniform, accumulate);

            //計算之前的正規化
            Cv2.Normalize(b_hist, b_hist, 0.0, 1.0, NormTypes.MinMax);
            Cv2.Normalize(b_hist1, b_hist1, 0.0, 1.0, NormTypes.MinMax);
            // Correlation gives 1 for histograms of identical shape and lower values as they
            // diverge; the score is rounded to six decimals, e.g. 0.98765432 becomes 0.987654.
            return float.Parse(Math.Round(Cv2.CompareHist(b_hist, b_hist1, HistCompMethods.Correl),6).ToString());
        }
    }
}
