// Stands in for the host's command parameters (GCSNetLib.ParametersContainer): named values a command reads.
using System.Collections.Generic;

namespace GCSNetLib
{
    public class ParametersContainer
    {
        private readonly List<KeyValuePair<string, object>> m_params = new List<KeyValuePair<string, object>>();

        public void AddParam(string name, object value)
        {
            m_params.Add(new KeyValuePair<string, object>(name, value));
        }

        /// <summary>The parameters in the order they were added.</summary>
        public IList<KeyValuePair<string, object>> Params
        {
            get { return m_params.AsReadOnly(); }
        }

        /// <summary>The value last added under the name, or null.</summary>
        public object GetParam(string name)
        {
            for (int i = m_params.Count - 1; i >= 0; i--)
                if (m_params[i].Key == name)
                    return m_params[i].Value;
            return null;
        }
    }
}
