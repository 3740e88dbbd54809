/*
 * Builds a readable diagnostic report on where three related assemblies were loaded from and
 * whether their informational versions agree. Info computes the report through GetTheInfo and
 * caches it. GetTheInfo reads the AssemblyInformationalVersionAttribute of this component's
 * assembly, of the assembly holding ExpressionHandle and of the one holding MultiAssociationEnd.
 * It classifies each assembly's location with GetLocInfo and appends one CRLF-ended line for each
 * check, with wording that depends on whether the current process is named devenv. The class
 * derives from Component and carries toolbox and designer attributes so it can be placed on a
 * design surface.
 */
using System;
using System.Linq;
using Eco.Handles;
using System.ComponentModel;
using System.Diagnostics;
using System.ComponentModel.Design;
using System.Reflection;
using System.Runtime.CompilerServices;
using Eco.DataRepresentation;

namespace NorviRen.LinqExtender.netStandard
{
    [ToolboxItem(true)]
    [Designer("Eco.Handles.Design.NorviRenGACInfoDesigner, Eco.Handles.Design, Version=7.2.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", typeof(IDesigner))]
    public class NorviRenGACInfo : Component
    {
        /// <summary>
        /// Holds the report after the first successful build of Info.
        /// </summary>
        private string _ChachedValue;
        public NorviRenGACInfo() : base()
        { }
        public string Info
        {
            get
            {
                // An empty report is not kept, so when any version attribute is missing every read
                // of Info runs GetTheInfo again.
                if (string.IsNullOrEmpty(_ChachedValue))
                    _ChachedValue = GetTheInfo();
                return _ChachedValue;
            }
        }

        string GetTheInfo()
        {
            string res = "";
            // The three checks are nested, so if any of the three assemblies lacks an
            // informational version attribute the method returns an empty report with no
            // explanation.
            var v1LinqExtender = this.GetType().Assembly.GetCustomAttributes<AssemblyInformationalVersionAttribute>().FirstOrDefault();
            if (v1LinqExtender != null)
            {
                var v1HandlesAtr = typeof(ExpressionHandle).Assembly.GetCustomAttributes<AssemblyInformationalVersionAttribute>().FirstOrDefault();
                if (v1HandlesAtr != null)
                {
                    var v1InterfacesAtr = typeof(MultiAssociationEnd).Assembly.GetCustomAttributes<AssemblyInformationalVersionAttribute>().FirstOrDefault();
                    if (v1InterfacesAtr != null)
                    {
                        // Each location becomes GAC, Project/NuGet, Extension or ??? through
                        // GetLocInfo, and only GAC counts as the bad case below.
                        string locationLinqExtender = GetLocInfo(this.GetType().Assembly.Location);
                        string locationInterfaces = GetLocInfo(typeof(MultiAssociationEnd).Assembly.Location);
                        string locationHandles = GetLocInfo(typeof(ExpressionHandle).Assembly.Location);
                        // The name is lowered before comparing, so Devenv and DEVENV also select
                        // the design-time wording.
                        bool isDevenv = System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToLower() == "devenv";
                        if (isDevenv)
                        {
                            res += "We are in VisualStudio designtime - process is named devenv\r\n";
                            // Project/NuGet, Extension and ??? all take the good branch, because
                            // only the exact GAC label differs.
                            if (locationInterfaces != "GAC")
                                res += "NorviRen.Interfaces.netStandard not in GAC - Good, \r\n";
                            else
                                res += "Interfaces in GAC; Not Good/confusing on what version you run, \r\n";
                            if (locationHandles != "GAC")
                                res += "NorviRen.Handles.netStandard(" + v1HandlesAtr.InformationalVersion + ") not in GAC - Good, \r\n";
                            else
                                res += "Handles in GAC; Not Good/confusing on what version you run, \r\n";
                        }
                        else
                        {
                            res += "We are in runtime, process NOT named devenv\r\n";
                            if (locationInterfaces != "GAC")
                                res += "NorviRen.Interfaces.netStandard(" + v1InterfacesAtr.InformationalVersion + ") is NOT in GAC - Good, \r\n";
                            else
                                res += "Interfaces in GAC; Not Good/confusing on what version you run \r\n";
                            if (locationHandles != "GAC")
                                res += "NorviRen.Handles.netStandard(" + v1HandlesAtr.InformationalVersion + ") is NOT in GAC - good, \r\n";
                            else
                                res += "Handles in GAC; ; Not Good/confusing on what version you run \r\n \r\n";
                        }
                        // This check runs in both branches, after the Interfaces and Handles
                        // lines.
                        if (locationLinqExtender != "GAC")
                            res += "NorviRen.LinqExtender.netStandard(" + v1LinqExtender.InformationalVersion + ") is nuget; Good, \r\n";
                        else
                            res += "LinqExtender in GAC; ; Not Good/confusing on what version you run \r\n";
                        var versionHandles = v1HandlesAtr.InformationalVersion;
                        if (v1HandlesAtr.InformationalVersion != v1InterfacesAtr.InformationalVersion)
                        {
                            res += "Handels and Interfaces have different versions; Not Good, \r\n";
                            versionHandles += "/" + v1InterfacesAtr.InformationalVersion;
                        }
                        // A mismatch is reported if LinqExtender differs from either of the other
                        // two, and the equal line is written only when all three strings match
                        // exactly.
                        if (v1LinqExtender.InformationalVersion != v1HandlesAtr.InformationalVersion || v1LinqExtender.InformationalVersion != v1InterfacesAtr.InformationalVersion)
                            res += "Version of LinqExtender is " + v1LinqExtender.InformationalVersion + " and versions of Handles/Interfaces are " + versionHandles + ", Not good/Confusing in runtime  \r\n";
                        else
                            res += "Versions are Equal (" + v1LinqExtender.InformationalVersion + "); Good \r\n";
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Matches substrings case-insensitively in order, so a path containing gac_msil is GAC
        /// even if it also contains projectassemblies, and any unmatched path yields ???.
        /// </summary>
        string GetLocInfo(string location)
        {
            string res = "";
            if (location.ToLower().Contains("gac_msil"))
                res = "GAC";
            else if (location.ToLower().Contains("projectassemblies"))
                res = "Project/NuGet";
            else if (location.ToLower().Contains("\\extensions\\norviren ab\\mdrivenframework"))
                res = "Extension";
            else
                res = "???";
            return res;
        }

    }
}
