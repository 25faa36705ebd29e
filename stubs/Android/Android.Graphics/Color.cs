// Stand-in for the Android host (Mono.Android): Android.Graphics.Color.
namespace Android.Graphics
{
    public partial struct Color
    {
        public Color(int r, int g, int b)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = 255;
        }

        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color Black { get; } = new Color(0, 0, 0);
        public static Color White { get; } = new Color(255, 255, 255);

        public static Color ParseColor(string colorString)
        {
            return default(Color);
        }
    }
}
