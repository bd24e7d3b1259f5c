/*
 * Singleton string lookup. The indexer first asks AstorJointsCalculation.Instance for the key. It
 * then falls back to the assembly's embedded resources, and finally returns the key followed by "
 * not found", so a missing key yields readable text instead of null.
 */
using System.Text;
using System.Reflection;
using System.Resources;
using DotNetRoots.DatabaseAccess;

namespace EC3JointDesign
{
    class Prompts
    {
        private static ResourceManager m_RM = new ResourceManager("EC3JointDesign.Properties.Resources", Assembly.GetExecutingAssembly());
        private static Prompts m_instance = new Prompts();

        private Prompts()
        {
        }

        private static string LoadString(string ResourceKey)
        {
            string value = AstorJointsCalculation.Instance.getResourceValueEC3(ResourceKey);

            // Only a null from the first source triggers the fallback; an empty string is returned
            // as is.
            if (value == null)
            {
                value = m_RM.GetString(ResourceKey);
                if (value == null)
                    value = ResourceKey + " not found";
            }

            return value;
        }

        static public Prompts Instance
        {
            get
            {
                return m_instance;
            }
        }

        public string this[string index]
        {
            get
            {
                return LoadString(index);
            }
        }
    }
}
