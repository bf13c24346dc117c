/*
 * Converts a multi-monitor desktop layout into rectangles in a raw coordinate range. Calculation
 * takes the union of all monitor rectangles, which always contains the point (0,0). It derives one
 * scale factor per axis from the raw maximum and the size of that union. It then writes each
 * monitor's scaled left/top and right/bottom corners back into the same array. The other helpers
 * find extents or order the entries by position.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Calibration.Mouse
{
    class MouseScale
    {
        /// <summary>
        /// Raw units per desktop pixel on each axis; Calculation sets them.
        /// </summary>
        float bx = 0;
        float by = 0;

        /// <summary>
        /// Each field is pinned to the byte offset in its comment, giving an 18-byte record with no
        /// padding.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1)]
        public struct DesctopLayout
        {
            [FieldOffset( 0)] public short width;       //  Bytes 0x00-0x01
            [FieldOffset( 2)] public short height;      //  Bytes 0x02-0x03
            [FieldOffset( 4)] public short x;           //  Bytes 0x04-0x05
            [FieldOffset( 6)] public short y;           //  Bytes 0x06-0x07
            [FieldOffset( 8)] public short index;       //  Bytes 0x08-0x09  not used
            [FieldOffset(10)] public ushort reft_X;   //  Bytes 0x0A-0x0B
            [FieldOffset(12)] public ushort reft_Y;   //  Bytes 0x0C-0x0D
            [FieldOffset(14)] public ushort right_X;  //  Bytes 0x0E-0x0F
            [FieldOffset(16)] public ushort right_Y;  //  Bytes 0x10-0x11
        };


        public void Calculation(DesctopLayout[] ds, float rawMaxW, float rawMaxH)
        {
            int minX = MinX(ds);
            int minY = MinY(ds);

            int maxX = MaxX(ds);
            int maxY = MaxY(ds);

            int desctopWidth = maxX - minX;
            int desctopHeight = maxY - minY;

            // Two 1920x1080 monitors side by side from x=0 give a width of 3840, so with rawMaxW
            // 65535, bx is about 17.07. An empty array gives zero width and an infinite factor,
            // but the loop then has nothing to write.
            bx = rawMaxW / (float)desctopWidth;
            by = rawMaxH / (float)desctopHeight;

            for (int i = 0;i < ds.Length; ++i)
            {
                // Positions are shifted so the left/top edge of the union becomes 0. Monitors left
                // of or above x=0, y=0 have negative x or y, which MinX and MinY pick up.
                int start_x = ds[i].x - minX;
                int start_y = ds[i].y - minY;

                // Rounding up and clamping at 0 keep the start corner within ushort. In the
                // example above, the second monitor starts at 1920 * 17.07 = 32767.5, which is
                // stored as 32768.
                double spot_x = Math.Ceiling((float)(start_x * bx));
                double spot_y = Math.Ceiling((float)(start_y * by));
                ds[i].reft_X = (ushort)(0 > spot_x ? 0 : spot_x);
                ds[i].reft_Y = (ushort)(0 > spot_y ? 0 : spot_y);

                int end_x = ds[i].width + start_x;
                int end_y = ds[i].height + start_y;

                double spot_x2 = Math.Ceiling((float)(end_x * bx));
                double spot_y2 = Math.Ceiling((float)(end_y * by));
                // The end corner is clamped at 65535; the second monitor's right edge at 3840 maps
                // to exactly 65535.
                ds[i].right_X = (ushort)(ushort.MaxValue < spot_x2 ? ushort.MaxValue : spot_x2);
                ds[i].right_Y = (ushort)(ushort.MaxValue < spot_y2 ? ushort.MaxValue : spot_y2);
            }

            return;
        }

        int MaxX(DesctopLayout[] ds)
        {
            // Because the maximum starts at 0, it is never below 0, so the union always reaches at
            // least the origin.
            int max = 0;
            for (int i = 0; i < ds.Length; ++i)
            {
                int wx = ds[i].width + ds[i].x;
                if (max < wx) { max = wx; }
            }
            return max;
        }
        int MaxY(DesctopLayout[] ds)
        {
            int max = 0;
            for (int i = 0; i < ds.Length; ++i)
            {
                int hy = ds[i].height + ds[i].y;
                if (max < hy) { max = hy; }
            }
            return max;
        }
        int MinX(DesctopLayout[] ds)
        {
            // Because the minimum starts at 0, it is never above 0, so a layout with only positive
            // positions is still measured from the origin.
            int min = 0;
            for (int i = 0; i < ds.Length; ++i)
            {
                if (min > ds[i].x) { min = ds[i].x; }
            }
            return min;
        }
        int MinY(DesctopLayout[] ds)
        {
            int min = 0;
            for (int i = 0; i < ds.Length; ++i)
            {
                if (min > ds[i].y) { min = ds[i].y; }
            }
            return min;
        }

        /// <summary>
        /// Largest single monitor height, regardless of position; 0 for an empty array.
        /// </summary>
        int MaxHeight(DesctopLayout[] ds)
        {
            int max = 0;
            for (int i = 0; i < ds.Length; ++i)
            {
                if (max < ds[i].height) { max = ds[i].height; }
            }
            return max;
        }
        int MaxWight(DesctopLayout[] ds)
        {
            int max = 0;
            for (int i = 0; i < ds.Length; ++i)
            {
                if (max < ds[i].width) { max = ds[i].width; }
            }
            return max;
        }
        /// <summary>
        /// Bubble sort in place, ascending by x and, for equal x, by y; each pass compares
        /// neighbours across the whole array.
        /// </summary>
        void Sort(DesctopLayout[] ds)
        {
            int checkLength = ds.Length;
            DesctopLayout tmp;
            for (int i = 0; i < checkLength - 1; i++)
            {
                for (int ii = 0; ii < checkLength - 1; ii++)
                {
                    if (ds[ii].x == ds[ii + 1].x)
                    {
                        if (ds[ii].y > ds[ii + 1].y)
                        {
                            tmp = ds[ii];
                            ds[ii] = ds[ii + 1];
                            ds[ii + 1] = tmp;
                        }
                    }
                    else if (ds[ii].x > ds[ii + 1].x)
                    {
                        tmp = ds[ii];
                        ds[ii] = ds[ii + 1];
                        ds[ii + 1] = tmp;
                    }
                }
            }
        }

    }
}
