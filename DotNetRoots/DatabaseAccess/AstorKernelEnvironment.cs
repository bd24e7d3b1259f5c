using System;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The kernel environment database: the fields (tokens) list templates can show, and the names of the steel object kinds.
    /// </summary>
    public class AstorKernelEnvironment : DatabaseAccessBasis
    {
        private static AstorKernelEnvironment s_instance;

        private AstorKernelEnvironment() : base("AstorKernelEnvironment")
        {
        }

        public static AstorKernelEnvironment Instance
        {
            get { return s_instance ?? (s_instance = new AstorKernelEnvironment()); }
        }

        public DataTable getTemplateFieldTable() { return ReadTable("TemplateField"); }

        public DataTable getTemplateFieldHeaderTable() { return ReadTable("TemplateFieldHeader"); }

        public DataTable getTemplateFieldPictureTable() { return ReadTable("TemplateFieldPicture"); }

        public DataTable getTemplateField_BomSpecificTable() { return ReadTable("TemplateField_BomSpecific"); }

        public DataTable getTemplateReportObjectsTable() { return ReadTable("TemplateReportObjects"); }
    }
}
