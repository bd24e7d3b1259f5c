/*
 * Gives COM callers a property bag plus an Execute call to create a report without the designer.
 * The caller sets the keys, location, model path, name and communication code, and then calls
 * Execute. Execute passes them to AsAccess.CreateBomAs and stores the resulting derived object for
 * reading afterwards.
 */
using System;

using System.Runtime.InteropServices;
using DSCROOTSCOMLib;
using System.Windows.Forms;

namespace TorviTo
{
    [ComVisible(true)]
    [Guid("3B45F401-5C06-3088-B48A-4C2DD8FC9459")]
    public class AstBomStarter :AstBomStarterInterface
    {
        #region constructor

        public AstBomStarter()
        {
            m_UpdDerivedObject = new UpdReqDerivedObject();
        }
        #endregion

        #region Properties
        public Int32 ModelExtractKey
        {
            get
            {
                return m_nModelExtractKey;
            }
            set
            {
                 m_nModelExtractKey = value;
            }
        }

        public Int32 TemplateKey
        {
            get
            {
                return m_nTemplateKey;
            }
            set
            {
                m_nTemplateKey = value;
            }
        }

        /// <summary>
        /// Held as an integer and cast to eReportLocation when passed on.
        /// </summary>
        public Int32 TemplateLocation
        {
            get
            {
                return m_nTemplateLocation;
            }
            set
            {
                m_nTemplateLocation = value;
            }
        }

        public string ModelPath
        {
            get
            {
                 return m_strModelPath;
            }
            set
            {
                m_strModelPath = value;
            }
        }

        public string ModelName
        {
            get
            {
                return m_strModelName;
            }
            set
            {
                 m_strModelName = value;
            }
        }

        /// <summary>
        /// Sent by reference as the operation code, so after Execute it is -1 if the template was
        /// invalid.
        /// </summary>
        public Int32 CommunicationCode
        {
            get { return m_nCommunicationCode; }
            set { m_nCommunicationCode = value; }
        }


        /// <summary>
        /// Passed on as the saved-file path, which is used only when the communication code is 2,
        /// with its extension changed to "rdf".
        /// </summary>
        public string DetailFullPathName
        {
            get { return m_strDetailFullPathName; }
            set { m_strDetailFullPathName = value; }
        }


        public UpdReqDerivedObject UpdDerivedObject
        {
            get { return m_UpdDerivedObject; }

        }

        #endregion

        #region Private
        /// <summary>
        /// Activate the module externally
        /// </summary> 
        public void Execute()
        {
            bool bAutomaticTests = false;
            // The license utility is told that the code runs inside the CAD process before any
            // report work starts. The two reserved arguments are always 0.
            LicenseUtility.IsRunningInCadProccess = true;
            AsAccess asAccess = new AsAccess(bAutomaticTests);
            Int32 nLoops = asAccess.CreateBomAs(m_nModelExtractKey, m_nTemplateKey, (eReportLocation)m_nTemplateLocation,
                       m_strModelPath, m_strModelName, ref m_nCommunicationCode, m_strDetailFullPathName, 0, 0);

            m_UpdDerivedObject = asAccess.UpdDerivedObject();
        }

        #endregion

        #region Memebers

        Int32 m_nModelExtractKey;
        Int32 m_nTemplateKey;
        Int32 m_nTemplateLocation;
        string m_strModelPath;
        string m_strModelName;
        Int32 m_nCommunicationCode;
        string m_strDetailFullPathName;
        UpdReqDerivedObject m_UpdDerivedObject;

        #endregion
    }
}
