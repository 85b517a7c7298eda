/*
 * Finds regions where two bitmaps differ by dividing their overlapping area into block-sized tiles
 * and reporting each tile that holds at least one pixel whose RGB bytes differ. Both bitmaps are
 * locked as 24-bit RGB for read-only pointer access and unlocked in a finally block; CompareImage
 * loads two files and runs the whole-image variant.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ComparerTest.Core
{
    public class ImageComparer
    {
        /// <summary>
        /// Overlays one 24-bit pixel in locked bitmap memory, whose bytes are stored blue, green,
        /// red.
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        private unsafe struct ICColor{
            [FieldOffset(0)]
            public byte B;
            [FieldOffset(1)]
            public byte G;
            [FieldOffset(2)]
            public byte R;
        }
        public static List<Rectangle> Compare(Bitmap bmp1, Bitmap bmp2)
        {
            // Using bmp2's full size as the block makes the overlap a single tile, so the result
            // holds at most one rectangle.
            return Compare(bmp1, bmp2, new System.Drawing.Size(bmp2.Width, bmp2.Height));
        }
        /// <summary>
        /// Tiles start at multiples of the block size from the top-left, and a tile's scan stops at
        /// its first differing pixel, so each tile is listed at most once; block width and height
        /// must be positive or the tile loops never advance.
        /// </summary>
        public static unsafe List<Rectangle> Compare(Bitmap bmp1, Bitmap bmp2, System.Drawing.Size block)
        { 
            List<Rectangle> resultList = new List<Rectangle>();
            System.Drawing.Imaging.PixelFormat format = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
            System.Drawing.Imaging.BitmapData data = bmp1.LockBits(new System.Drawing.Rectangle(0, 0, bmp1.Width, bmp1.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, format);
            System.Drawing.Imaging.BitmapData data2 = bmp2.LockBits(new System.Drawing.Rectangle(0, 0, bmp2.Width, bmp2.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, format);
            try
            {
                int j = 0; 
                for (int i = 0; i < data.Height && i < data2.Height; i += block.Height)
                {
                    // Points at each tile's top row; row l inside the tile is reached by adding l
                    // strides, because a stride can include padding beyond width times 3.
                    byte* scan0 = (byte*)data.Scan0 + i * data.Stride;
                    byte* scan2 = (byte*)data2.Scan0 + i * data2.Stride;
                    for (j = 0; j < data.Width && j < data2.Width; j += block.Width)
                    {
                        bool found = false;
                        for (int k = 0; k < block.Width; k++)
                        {
                            int x = j + k;
                            if (x >= data.Width || x >= data2.Width) {  break; }

                            for (int l = 0; l < block.Height; l++)
                            {
                                int y = i + l;
                                if (y >= data.Height || y >= data2.Height) { break; }

                                ICColor* pxl1 = (ICColor*)(scan0 + (x * 3) + (data.Stride * l));
                                ICColor* pxl2 = (ICColor*)(scan2 + (x * 3) + (data2.Stride * l));
                                if ((pxl1->R != pxl2->R) || (pxl1->G != pxl2->G) || (pxl1->B != pxl2->B))
                                {
                                    // The rectangle is clipped to bmp1's size: with 16x16 blocks
                                    // on a 40x20 image, the tile at (32,16) reports width 8 and
                                    // height 4.
                                    int w = Math.Min(block.Width, data.Width - j);
                                    int h = Math.Min(block.Height, data.Height - i);
                                    resultList.Add(new Rectangle(j, i, w, h));
                                    found = true;
                                    break;
                                }
                            }
                            if (found) { break; }
                        }
                    }
                }
            }
            finally
            {
                // Both bitmaps are unlocked even if the scan throws.
                bmp1.UnlockBits(data);
                bmp2.UnlockBits(data2);
            }
            return resultList;
        }
        public static void CompareImage(String Sourcepath, String Targetpath)
        {
            //啟動計時器。  
            Stopwatch sw = new Stopwatch();
            sw.Start();
            using (Bitmap BS = new Bitmap(Sourcepath))
            using (Bitmap BT = new Bitmap(Targetpath))
            {
                //3.重疊比對
                Compare(BS, BT);
            }
        }
    }
}
