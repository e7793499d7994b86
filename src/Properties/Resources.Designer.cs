namespace MedievalSMP.Properties
{
    // Strongly-typed access to Properties/Resources.resx.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("MedievalSMP.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap LauncherBackground
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("LauncherBackground"))); }
        }

        internal static System.Drawing.Bitmap MedievalSMPLogo
        {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("MedievalSMPLogo"))); }
        }
    }
}
