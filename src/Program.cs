using System;

namespace WP7_Framework
{
#if WINDOWS || XBOX
    public static class Program
    {
        public static int fPreferredWidth = 800;
        public static int fPreferredHeight = 480;
        public static int fMakeFullscreen = 0;
        static void Main(string[] args)
        {
            using (Game1 Game = new Game1())
            {
                if (args.Length == 3)
                {
                    fPreferredWidth = System.Convert.ToInt32(args[0]);
                    fPreferredHeight = System.Convert.ToInt32(args[1]);
                    fMakeFullscreen = System.Convert.ToInt32(args[2]);
                }
                Game.SetDimensions(fPreferredWidth, fPreferredHeight, fMakeFullscreen);
                Game.Run();
            }
        }
    }
#endif
}
