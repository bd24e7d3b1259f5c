/*
 * Runs one stress module's check on a joint that the example host builds, and keeps what came
 * back: the joint, the module, the status flags and the files written. Check reads "key=value"
 * arguments, points "out" at a new folder, builds the joint and module, and applies the optional
 * edit. It then hands the joint to the module and calls CheckJoint, so an edit always lands before
 * the module reads the joint.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AstSTEELAUTOMATIONLib;
using Program.Tests;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace EC3JointDesign.Tests
{
    /// <summary>A module's check of a joint that the example host builds, as the host runs it.</summary>
    internal sealed class JointRun
    {
        public StressModuleJointClass Joint;
        public INodeStressAppModule Module;
        public int Status;
        public string[] Files;

        public static JointRun Check(string module, params string[] args)
        {
            return Check(module, null, args);
        }

        /// <summary>The same check, with the joint that the host built changed by <paramref name="edit"/> first.</summary>
        public static JointRun Check(string module, Action<StressModuleJointClass> edit, params string[] args)
        {
            var a = new Dictionary<string, string>();
            // Each argument splits at its first '=' only, so "a=b=c" gives key "a" and value
            // "b=c", and a repeated key keeps its last value; an argument without '=' has no p[1]
            // and throws.
            foreach (var p in args.Select(s => s.Split(new[] { '=' }, 2))) a[p[0]] = p[1];
            // Set after the arguments, so a caller's own "out" is replaced and every run writes
            // into a folder of its own.
            a["out"] = TestEnvironment.NewFolder();
            var run = new JointRun { Joint = Host.Program.BuildJoint(module, a), Module = Host.Program.CreateModule(module) };
            edit?.Invoke(run.Joint);
            run.Module.Joint = run.Joint;
            run.Status = (int)run.Module.CheckJoint();
            run.Files = Directory.GetFiles(a["out"]);
            return run;
        }

        /// <summary>
        /// Bit 0 of the status; a status of 3, for example, makes both Calculated and NotVerified
        /// true.
        /// </summary>
        public bool Calculated { get { return (Status & 1) != 0; } }
        public bool NotVerified { get { return (Status & 2) != 0; } }

        public double Figure(string key)
        {
            // Converts the entry the module left under key in the joint's module data, so a
            // missing entry or non-numeric text fails here.
            return Convert.ToDouble(Joint.ModuleData[key]);
        }
    }
}
