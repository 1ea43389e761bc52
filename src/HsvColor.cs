/// <summary>
/// Holds hue in degrees plus saturation and value as given, and exposes all three as floats, with
/// hue divided by 360. ToString prints each value with two decimals.
/// </summary>
public struct HsvColor
{
    public double H;
    public double S;
    public double V;

    public HsvColor(double h, double s, double v)
    {
        this.H = h;
        this.S = s;
        this.V = v;
    }

    public float normalizedH
    {
        get { return (float)H / 360f; }
        set { this.H = value * 360d; }
    }
    public float normalizedS
    {
        get { return (float)S; }
        set { this.S = value; }
    }
    public float normalizedV
    {
        get { return (float)V; }
        set { this.V = value; }
    }

    public override string ToString()
    {
        return "{" + H.ToString("f2") + "," + S.ToString("f2") + "," + V.ToString("f2") + "}";
    }
}
