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

        public static Color Red { get { return new Color(255, 0, 0); } }
        public static Color Blue { get { return new Color(0, 0, 255); } }
        public static Color Gray { get { return new Color(136, 136, 136); } }
        public static Color LightGray { get { return new Color(204, 204, 204); } }
        public static Color Rgb(int red, int green, int blue) { return new Color(red, green, blue); }
        public int ToArgb() { return (A << 24) | (R << 16) | (G << 8) | B; }
        public static implicit operator int(Color color) { return color.ToArgb(); }
    }
}
