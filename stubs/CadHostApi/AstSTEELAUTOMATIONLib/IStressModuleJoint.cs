// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IStressModuleJoint.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IStressModuleJoint
    {
        string JointName { get; }
        AstObjectsArr InputObjects { get; }
        AstObjectsArr CreatedObjects { get; }
        IUnitsManager Units { get; }
        bool UseDetailedTorsors { get; set; }
        string GetModuleOutputFileName(object module);
        object GetJointNSAModuleSpecificData(object module, string key);
        void SetJointNSAModuleSpecificData(object module, object value, string key);
        JointLoadingCases GetJointNSAModuleLoadingCases(object module);
        void SetJointNSAModuleLoadingCases(object module, IJointLoadingCases cases);
        JointEffort CreateJointEffort();
        JointEfforts CreateJointEfforts();
        JointLoadingCase CreateJointLoadingCase();
        long GetNodeInputObjectIds(IAstObject beam, ref string ids, ref string names);
        long GetNodeEffortSetsLengthAtId(string id);
        EffortSet GetNodeEffortSetAtId(string id, int index);
        object GetJointParam(string key, ref bool exists);
        void SetJointParam(object value, string key);
        object GetCreator();
        RulePage CreateRulePage();
        AstObjectsArr CreateObjectsArray();
        void DisplayMessage(int promptId, bool warning);
    }
}
