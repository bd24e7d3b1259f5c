/*
 * Static, process-wide registry that hands out running order numbers and remembers which bolt,
 * site-bolt and connector descriptions have been given a number. A lookup scans one list and
 * returns the stored number of the first entry with the same description, or -1 when there is
 * none. Registering is a separate Add call that does no duplicate check, so a list can hold equal
 * entries and lookups then return the earliest. The number counters are only exposed as settable
 * properties; nothing here advances them. resetAll restores every counter and empties all three
 * lists, while resetOrder touches only the order counter.
 */
using System.Collections;
using DSCROOTSCOMLib;

namespace TorviTo
{
   public class BomDstvGlobalItemTracker
   {

      /// <summary>
      /// Returned and then advanced by getNextOrder; resetOrder and resetAll set it back to 1.
      /// </summary>
      private static int m_nOrder = 1;
      /// <summary>
      /// These starting numbers are repeated in resetAll, so a change here must be made there too.
      /// </summary>
      private static long m_nBoltNumber = 500000;
      private static long m_nBoltSiteNumber = 600000;
      private static long m_nConnectorNumber = 550000;
      /// <summary>
      /// The lists hold boxed BoltData or ConnectorData values; the lookup loops cast each element
      /// back, so adding any other type makes the next lookup throw InvalidCastException.
      /// </summary>
      private static ArrayList m_BoltTraker = new ArrayList();
      private static ArrayList m_BoltSiteTraker = new ArrayList();
      private static ArrayList m_ConnectorTraker = new ArrayList();

      public struct BoltData
      {
         /// <summary>
         /// The number assigned to this description; it is not part of the equality test.
         /// </summary>
         public long nNumber;
         public string sStandard;
         public string sSetName;
         public double dBoltLength;
         public double dDiameter;
         public string sExternal1;
         public string sExternal3;
      }

      public struct ConnectorData
      {
         public long nNumber;
         public string sStandard;
         public double dDiameter;
      }

      public static int Order
      {
         get { return m_nOrder; }
         set { m_nOrder = value; }
      }
      public static long BoltNumber
      {
         get { return m_nBoltNumber; }
         set { m_nBoltNumber = value; }
      }
      public static long BoltSiteNumber
      {
         get { return m_nBoltSiteNumber; }
         set { m_nBoltSiteNumber = value; }
      }
      public static long ConnectorNumber
      {
         get { return m_nConnectorNumber; }
         set { m_nConnectorNumber = value; }
      }

      private BomDstvGlobalItemTracker() { }

      /// <summary>
      /// Compares every field except nNumber, with exact == on the doubles, so lengths of 20.0 and
      /// 20.0000001 count as different bolts.
      /// </summary>
      static private bool IsEqual_BoltData(BoltData bd1, BoltData bd2)
      {
         bool isEqual = false;
         if (bd1.sStandard == bd2.sStandard
            && bd1.sSetName == bd2.sSetName
            && bd1.dBoltLength == bd2.dBoltLength
            && bd1.dDiameter == bd2.dDiameter
            && bd1.sExternal1 == bd2.sExternal1
            && bd1.sExternal3 == bd2.sExternal3
            )
         {
            isEqual = true;
         }
         return isEqual;
      }
      /// <summary>
      /// Only the standard and the diameter decide equality; nNumber is ignored.
      /// </summary>
      static private bool IsEqual_ConnectorData(ConnectorData cd1, ConnectorData cd2)
      {
         bool isEqual = false;
         if (cd1.sStandard == cd2.sStandard
            && cd1.dDiameter == cd2.dDiameter
            )
         {
            isEqual = true;
         }
         return isEqual;
      }

      public static void resetOrder()
      {
         m_nOrder = 1;
      }

      /// <summary>
      /// Post-increment: after a reset the first call returns 1 and the next returns 2.
      /// </summary>
      public static int getNextOrder()
      {
         return m_nOrder++;
      }
      /// <summary>
      /// Linear scan that returns the number of the first equal entry, or -1 when none matches or
      /// the list is empty.
      /// </summary>
      public static long IsConnectorUsed(ConnectorData cd)
      {
         long nNumber = -1;
         foreach (ConnectorData cdt in m_ConnectorTraker)
         {
            if (IsEqual_ConnectorData(cdt, cd))
            {
               nNumber = cdt.nNumber;
               break;
            }
         }
         return nNumber;
      }


      public static void AddUsedConnector(ConnectorData cd)
      {
         m_ConnectorTraker.Add(cd);
      }

      public static long IsBoltUsed(BoltData bd)
      {
         long nNumber = -1;
         foreach (BoltData bdt in m_BoltTraker)
         {
            if (IsEqual_BoltData(bdt, bd))
            {
               nNumber = bdt.nNumber;
               break;
            }
         }
         return nNumber;
      }


      public static void AddUsedBolt(BoltData bd)
      {
         m_BoltTraker.Add(bd);
      }

      /// <summary>
      /// Uses the separate site list, so an equal bolt registered with AddUsedBolt is not found
      /// here.
      /// </summary>
      public static long IsBoltSiteUsed(BoltData bd)
      {
         long nNumber = -1;
         foreach (BoltData bdt in m_BoltSiteTraker)
         {
            if (IsEqual_BoltData(bdt, bd))
            {
               nNumber = bdt.nNumber;
               break;
            }
         }
         return nNumber;
      }

      public static void AddUsedBoltSite(BoltData bd)
      {
         m_BoltSiteTraker.Add(bd);
      }

      /// <summary>
      /// New lists replace the old ones rather than clearing them, so an ArrayList a caller got
      /// earlier keeps its contents.
      /// </summary>
      public static void resetAll()
      {
         m_nOrder = 1;
         m_nBoltNumber = 500000;
         m_nBoltSiteNumber = 600000;
         m_nConnectorNumber = 550000;
         m_BoltTraker = new ArrayList();
         m_BoltSiteTraker = new ArrayList();
         m_ConnectorTraker = new ArrayList();
      }
   }
}
