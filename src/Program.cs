using System;

namespace WP7_Framework
{
#if WINDOWS || XBOX
    public static class Program
    {
        public static int nPreferredWidth = 800;
        public static int nPreferredHeight = 480;
        public static int nMakeFullscreen = 0;
        static void Main(string[] args)
        {
            using (Game1 Game = new Game1())
            {
                if (args.Length == 3)
                {
                    nPreferredWidth = System.Convert.ToInt32(args[0]);
                    nPreferredHeight = System.Convert.ToInt32(args[1]);
                    nMakeFullscreen = System.Convert.ToInt32(args[2]);
                }
                Game.SetDimensions(nPreferredWidth, nPreferredHeight, nMakeFullscreen);
                Game.Run();
            }
        }
    }
#endif
}
