namespace ZalviRel.Properties {
    
    
    /// <summary>
    /// The strongly typed images of Properties/Resources.resx.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null) {
                    resourceMan = new global::System.Resources.ResourceManager("ZalviRel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Drawing.Bitmap GreenPlay {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("GreenPlay"); }
        }
        
        internal static global::System.Drawing.Bitmap RedPause {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("RedPause"); }
        }
        
        internal static global::System.Drawing.Bitmap eraser48 {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("eraser48"); }
        }
        
        internal static global::System.Drawing.Bitmap filterOnLightGreen {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("filterOnLightGreen"); }
        }
        
        internal static global::System.Drawing.Bitmap filterOff {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("filterOff"); }
        }
    }
}
