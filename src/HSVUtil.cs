/*
 * Converts between Unity colors and HsvColor values. The Color overload scales each channel to an
 * integer from 0 to 255 before the double overload works on it. The result has H in degrees, S
 * from 0 to 1 and V divided back by 255. ConvertHsvToRgb takes h in degrees and s and v from 0 to
 * 1.
 */
using UnityEngine;

public static class HSVUtil
{
    public static HsvColor ConvertRgbToHsv(Color color)
    {
        // The cast truncates, so a channel of 0.999 becomes 254, not 255.
        return ConvertRgbToHsv((int)(color.r * 255), (int)(color.g * 255), (int)(color.b * 255));
    }

    public static HsvColor ConvertRgbToHsv(double r, double b, double g)
    {
        double delta, min;
        double h = 0, s, v;

        min = System.Math.Min(System.Math.Min(r, g), b);
        v = System.Math.Max(System.Math.Max(r, g), b);
        delta = v - min;

        if (v == 0.0)
            s = 0;
        else
            s = delta / v;

        // A gray or black color sets h to 360, which the final 360 - h turns into a hue of 0. With
        // r = 255 and both other arguments 0: s = 1, h = 0, the wrap below raises it to 360, and H
        // ends as 0 with V = 1.
        if (s == 0)
            h = 360;

        else
        {
            if (r == v)
                h = (g - b) / delta;
            else if (g == v)
                h = 2 + (b - r) / delta;
            else if (b == v)
                h = 4 + (r - g) / delta;

            h *= 60;
            if (h <= 0.0)
                h += 360;
        }

        HsvColor hsvColor = new HsvColor();
        hsvColor.H = 360 - h;
        hsvColor.S = s;
        hsvColor.V = v / 255;

        return hsvColor;
    }

    public static Color ConvertHsvToRgb(double h, double s, double v, float alpha)
    {
        double r, g, b;
        if (s == 0)
        {
            r = v;
            g = v;
            b = v;
        }
        else
        {
            int i;
            double f, p, q, t;

            // A hue of 360 maps to sector 0; any other hue becomes a sector index i with fraction
            // f. For h = 90, s = 1, v = 1: h = 1.5, i = 1, f = 0.5, p = 0, q = 0.5, so case 1
            // gives r = 0.5, g = 1, b = 0.
            if (h == 360)
                h = 0;
            else
                h = h / 60;
            i = (int)h;
            f = h - i;

            p = v * (1.0 - s);
            q = v * (1.0 - (s * f));
            t = v * (1.0 - (s * (1.0 - f)));
            switch (i)
            {
                case 0:
                    r = v;
                    g = t;
                    b = p;
                    break;
                case 1:
                    r = q;
                    g = v;
                    b = p;
                    break;
                case 2:
                    r = p;
                    g = v;
                    b = t;
                    break;
                case 3:
                    r = p;
                    g = q;
                    b = v;
                    break;
                case 4:
                    r = t;
                    g = p;
                    b = v;
                    break;
                // Covers sector 5 and any higher index, such as a hue above 360.
                default:
                    r = v;
                    g = p;
                    b = q;
                    break;
            }
        }
        return new Color((float)r, (float)g, (float)b, alpha);

    }
}
