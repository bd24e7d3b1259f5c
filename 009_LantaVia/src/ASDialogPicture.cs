/*
 * Displays a dialog bitmap in a PictureBox, loading it either from a native resource DLL found
 * through an install path in the registry, or from a resource embedded in the assembly. The Win32
 * imports serve only the first route: the DLL is loaded, the named bitmap comes back as a GDI
 * handle and is turned into an Image, and then the library is released. Both loaders catch and
 * discard every exception, so the caller never sees an error.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.Win32;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LantaVia
{
    public class ASDialogPicture : PictureBox
    {
        // Methods
        public ASDialogPicture()
        {
        }

        [DllImport("kernel32", EntryPoint = "LoadLibraryExA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern int LoadLibraryEx([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpLibFileName, int hFile, int dwFlags);

        [DllImport("user32", EntryPoint = "LoadImageA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern int LoadImageString(int hInst, [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpsz, int uType, int cx, int cy, int uFlags);

        [DllImport("kernel32", EntryPoint = "LoadLibraryA", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern int LoadLibrary([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpLibFileName);

        [DllImport("kernel32", EntryPoint = "FreeLibrary", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = true)]
        private static extern int FreeLibrary(int hLibModule);
        /// <summary>
        /// ID_KEY names a bitmap resource inside the DLL. The DLL path is the svTarget registry
        /// value joined to a fixed relative path with a backslash.
        /// </summary>
        public void LoadPictureFromResourceFile(string ID_KEY)
        {
            try
            {
                RegistryKey Key = Registry.LocalMachine;
                Key = Key.OpenSubKey(@"SOFTWARE\DSC CAD/CAM-Technologien\Hyper");
                string TargetPath = Conversions.ToString(Key.GetValue("svTarget"));
                Key.Close();
                string ResourcePath = TargetPath + @"\Steel\Support\ValvonixJointBitmapsSteelUk.dll";
                int hInst = LoadLibrary(ref ResourcePath);
                // Type 0 is IMAGE_BITMAP. Zero width, height and flags load the bitmap at its
                // stored size from the module just loaded.
                int hBitmap = LoadImageString(hInst, ref ID_KEY, 0, 0, 0, 0);
                // The Image is built while the module is still loaded, before FreeLibrary releases
                // it.
                Image = System.Drawing.Image.FromHbitmap(new IntPtr(hBitmap));
                FreeLibrary(hInst);
                return;
            }
            catch (Exception exception)
            {
                // Records and then clears the Visual Basic error state. The exception is otherwise
                // dropped and the method returns normally.
                ProjectData.SetProjectError(exception);
                Exception ex = exception;
                ProjectData.ClearProjectError();
                return;
            }
            finally
            {
            }
        }

        /// <summary>
        /// GetType().Assembly searches the assembly of the runtime type, so a subclass declared in
        /// another assembly looks in its own resources.
        /// </summary>
        public void LoadPictureFromEmbeddedResource(string ID_KEY)
        {
            try
            {
                System.IO.Stream bitmapResource = GetType().Assembly.GetManifestResourceStream(ID_KEY);

                if (bitmapResource != null)
                {
                    System.Drawing.Bitmap bitmapDialogPicture = new System.Drawing.Bitmap(bitmapResource);
                    if (bitmapDialogPicture != null)
                    {
                        this.Image = bitmapDialogPicture;
                    }
                }
                else
                {
                    // Caught just below and discarded, so a missing resource leaves Image
                    // unchanged.
                    throw new Exception("The bitmap specified has not been found within the resources");
                }
            }
            catch (Exception exception)
            {
                ProjectData.SetProjectError(exception);
                Exception ex = exception;
                ProjectData.ClearProjectError();
                return;
            }
            finally
            {
            }
        }

        // Fields
        private const int IMAGE_BITMAP = 0;
    }
}
