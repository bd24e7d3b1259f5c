// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.StressModuleJointClass.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>A joint as the host hands it to a design module: the beams it joins and the objects it made, its
    /// parameters, each module's settings and load cases, the efforts at its node, and where reports go.
    /// It keeps whatever is written to it.</summary>
    public class StressModuleJointClass : StressModuleJoint, IAstCreator
    {
        public string JointName { get; set; }
        public AstObjectsArr InputObjects { get; } = new AstObjectsArrClass();
        public AstObjectsArr CreatedObjects { get; } = new AstObjectsArrClass();
        public IUnitsManager Units { get; set; } = new UnitsManagerClass();
        public bool UseDetailedTorsors { get; set; }
        public string OutputFolder { get; set; } = System.IO.Path.GetTempPath();
        public readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        public readonly Dictionary<string, object> ModuleData = new Dictionary<string, object>();
        public readonly Dictionary<string, List<EffortSetClass>> NodeEfforts = new Dictionary<string, List<EffortSetClass>>();
        public readonly List<int> Messages = new List<int>();
        /// <summary>The joint's load cases (the module's simple maximum torsors and detailed cases).</summary>
        public JointLoadingCases LoadingCases { get; set; } = new JointLoadingCasesClass();

        private static string ModuleName(object module) { return module == null ? "" : module.GetType().Name; }

        public string GetModuleOutputFileName(object module)
        {
            return System.IO.Path.Combine(OutputFolder, (JointName ?? "Joint") + "_" + ModuleName(module));
        }

        /// <summary>The module's stored value; like the host, a key never stored is an error.</summary>
        public object GetJointNSAModuleSpecificData(object module, string key)
        {
            object v;
            if (!ModuleData.TryGetValue(key, out v))
                throw new System.Runtime.InteropServices.COMException("No module data " + key, unchecked((int)0x80004005));
            return v;
        }

        public void SetJointNSAModuleSpecificData(object module, object value, string key) { ModuleData[key] = value; }

        public JointLoadingCases GetJointNSAModuleLoadingCases(object module) { return LoadingCases; }

        public void SetJointNSAModuleLoadingCases(object module, IJointLoadingCases cases) { LoadingCases = (JointLoadingCases)cases; }

        public JointEffort CreateJointEffort() { return new JointEffortClass(); }
        public JointEfforts CreateJointEfforts() { return new JointEffortsClass(); }
        public JointLoadingCase CreateJointLoadingCase() { return new JointLoadingCaseClass(); }

        /// <summary>The node id of the beam (its index among the input objects) and its name.</summary>
        public long GetNodeInputObjectIds(IAstObject beam, ref string ids, ref string names)
        {
            for (int i = 0; i < InputObjects.Count; i++)
                if (ReferenceEquals(InputObjects[i], beam))
                {
                    ids = i.ToString();
                    names = "Node" + i;
                    return 1;
                }
            return 0;
        }

        public long GetNodeEffortSetsLengthAtId(string id)
        {
            List<EffortSetClass> l;
            return NodeEfforts.TryGetValue(id ?? "", out l) ? l.Count : 0;
        }

        public EffortSet GetNodeEffortSetAtId(string id, int index) { return NodeEfforts[id][index]; }

        /// <summary>The joint parameter; like the host, a parameter the joint doesn't have is an error.</summary>
        public object GetJointParam(string key, ref bool exists)
        {
            object v;
            exists = Parameters.TryGetValue(key, out v);
            if (!exists)
                throw new System.Runtime.InteropServices.COMException("No joint parameter " + key, unchecked((int)0x80004005));
            return v;
        }

        /// <summary>Stores the parameter; an empty value (null) stores nothing, as the host keeps no empty parameters.</summary>
        public void SetJointParam(object value, string key) { if (value != null) Parameters[key] = value; }

        public object GetCreator() { return this; }
        public RulePage CreateRulePage() { return new RulePage(); }
        public AstObjectsArr CreateObjectsArray() { return new AstObjectsArrClass(); }
        public void DisplayMessage(int promptId, bool warning) { Messages.Add(promptId); }

        public object GetAstID(object id) { return id; }
        public CS3dClass GetUCS() { return new CS3dClass(); }
    }
}
