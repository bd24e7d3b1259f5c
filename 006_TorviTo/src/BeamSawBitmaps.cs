using System.Drawing;
using System.IO;
using System.Reflection;


namespace TorviTo
{
   /// <summary>
   /// Loads saw-cut bitmaps for a profile section from image files next to the assembly, falling
   /// back to the resource DLL. The file name comes from the profile class and the web flag and
   /// angles.
   /// </summary>
   internal class BeamSawBitmaps
   {
       private string m_SectionType;
       /// <summary>
       /// Static, but it is set only by the constructor, so the static getBitmap needs an instance
       /// created first in order to look in the assembly folder.
       /// </summary>
       private static string m_BitmapPath;

       public BeamSawBitmaps(string _sectionName)
       {
            m_SectionType = BomDbAccess.getProfileTypeClass(_sectionName);
            m_BitmapPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
       }

       public static Bitmap getBitmap(string fileName)
       {
           Bitmap Result = null;
            
           if (!string.IsNullOrEmpty(fileName))
           {
             string fullPathFile = m_BitmapPath + "\\" + fileName;
             if (File.Exists(fullPathFile))
             {
                  // A file that exists but cannot be read as an image is treated as missing, so
                  // the resource DLL is tried next.
                  try { Result = new Bitmap(fullPathFile); }
                  catch { Result = null; }
             }

             if (Result == null)
             {
                Result = ResourceAssembly.getBimapFromResourcesDLL(fileName);
             }
           } 

           return Result;
       }
 
       public Bitmap getBitmap(bool bWeb, double dAngle1, double dAngle2)
       {
           string fileName = BomDbAccess.getBeamSawBitmapFileName(bWeb, dAngle1, dAngle2, m_SectionType);
           return getBitmap(fileName);
       } 
   }
}
