/*
 * Looks up six bitmaps by name in the assembly's embedded resources through one ResourceManager.
 * That manager is created on first use and then shared by every property. Each bitmap property
 * asks the manager for the object under its own name and casts it to Bitmap. A name with no entry
 * gives null rather than an error.
 */
namespace ExceptionBox
{
    namespace Properties
    {
        /// <summary>
        /// Reads the icons of Properties/Resources.resx.
        /// </summary>
        internal class Resources
        {
            /// <summary>
            /// Left null until ResourceManager is first read; every later read returns this same
            /// instance.
            /// </summary>
            static System.Resources.ResourceManager resMgr;

            internal Resources()
            {
            }

            /// <summary>
            /// Returns the cached ResourceManager instance used by this class.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager
            {
                get
                {
                    if ((resMgr == null))
                    {
                        // The base name must equal the name the resources were embedded under in
                        // this assembly, or the GetObject lookups fail.
                        resMgr = new global::System.Resources.ResourceManager("ExceptionBox.Properties.Resources", typeof(Resources).Assembly);
                    }
                    return resMgr;
                }
            }

            /// <summary>
            /// These six names match the six ExceptionIcons members one for one, and
            /// EachIconHasAnImage expects an image for every member.
            /// </summary>
            internal static global::System.Drawing.Bitmap Check
            {
                get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Check"); }
            }

            internal static global::System.Drawing.Bitmap Exception
            {
                get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Exception"); }
            }

            internal static global::System.Drawing.Bitmap Exclamation
            {
                get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Exclamation"); }
            }

            internal static global::System.Drawing.Bitmap Information
            {
                get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Information"); }
            }

            internal static global::System.Drawing.Bitmap Question
            {
                get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Question"); }
            }

            internal static global::System.Drawing.Bitmap Stop
            {
                get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Stop"); }
            }
        }
    }
}
